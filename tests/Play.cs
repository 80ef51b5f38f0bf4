// Runs the start's scenes frame by frame with its input, as the start does, for the tests.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
    /// <summary>A fresh arena, as a new run of the start builds it, with a seeded Random.</summary>
    public static void Arena() {
        // MyPlayer numbers players with a static counter that only a scene unload gives back.
        typeof(MyPlayer).GetField("playerCounter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        UnityEngine.Random.InitState(1);
        Scenes.Arena();
    }

    /// <summary>No disks nor speaker waves on the floor.</summary>
    public static void Calm() {
        foreach (string name in new[] { "DJ", "Speaker Left", "Speaker Right" }) {
            GameObject.Find(name).SetActive(false);
        }
    }

    /// <summary>A calm arena where player 0 sends a sound wave at player 1, just beside it.</summary>
    public static void SoundWaveAtPlayer1() {
        Arena();
        Calm();
        Run(0.1f);
        Player(1).transform.position = Player(0).transform.position + new Vector3(1.5f, 0, 0);
        Program.Input("0 Action1 1");
    }

    public static void Run(float seconds) {
        RunUntil(() => false, seconds);
    }

    public static bool RunUntil(Func<bool> done, float seconds) {
        for (int i = 0; i < Math.Round(seconds * 60); i++) {
            Program.Frame();
            if (done()) { return true; }
        }
        return false;
    }

    public static T Find<T>(string name) {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static MyPlayer Player(int number) {
        return Find<MyPlayer>("Player " + number);
    }

    public static Animator Anim(Component c) {
        return c.GetComponent<Animator>();
    }

    public static T[] Live<T>() where T : UnityEngine.Object {
        return UnityEngine.Object.FindObjectsOfType<T>();
    }

    /// <summary>The game's log meanwhile.</summary>
    public static string Log(Action meanwhile) {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { meanwhile(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>How many times the log says the player was pushed.</summary>
    public static int Pushes(string log, MyPlayer player) {
        return log.Split("Pushed " + player.name + "with").Length - 1;
    }

    public static void Near(Vector3 expected, Vector3 actual) {
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, got {actual}");
    }
}
