// The start: does the engine's part. It builds a scene in code out of the game's scripts and runs it
// in frames of 1/60 s with timed input, printing the game's log and a status line each second.
//   dotnet run --project example -- SCENE SECONDS [INPUT]
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using InControl;
using UnityEngine;

public static class Program {
    public const float FrameTime = 1 / 60f;

    public static void Main(string[] args) {
        if (args.Length < 2) {
            Console.WriteLine("usage: dotnet run --project example -- arena|credits|basic SECONDS [INPUT]");
            return;
        }
        Func<string> status = Scenes.Build(args[0]);
        int frames = (int)Math.Round(Parse(args[1]) * 60);
        var events = (args.Length > 2 ? File.ReadAllLines(args[2]) : new string[0])
            .Select(line => line.Trim().Split(' ', 2)).Where(e => e.Length == 2)
            .Select(e => (time: Parse(e[0]), input: e[1])).OrderBy(e => e.time).ToList();
        int next = 0;
        for (int frame = 0; frame < frames; frame++) {
            for (; next < events.Count && events[next].time <= frame * FrameTime + 1e-4f; next++) {
                Input(events[next].input);
            }
            Frame();
            if (Engine.Quit) {
                Console.WriteLine($"ended: the application quit at {Time.time:F2} s");
                return;
            }
            if ((frame + 1) % 60 == 0) {
                Console.WriteLine($"{Time.time:F0} s | {status()}");
            }
        }
        Console.WriteLine($"ended: {Time.time:F0} s have run");
    }

    /// <summary>One input event, without its time: "PLAYER CONTROL VALUE" or "key KEY 1|0".</summary>
    public static void Input(string input) {
        string[] e = input.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float value = Parse(e[2]);
        if (e[0] == "key") {
            KeyCode key = Enum.Parse<KeyCode>(e[1]);
            if (value != 0) { Engine.Keys.Add(key); } else { Engine.Keys.Remove(key); }
        }
        else {
            InputDevice device = InputManager.Devices[int.Parse(e[0])];
            ((InputControl)typeof(InputDevice).GetField(e[1]).GetValue(device)).Value = value;
            InputManager.ActiveDevice = device;
        }
    }

    public static void Frame() {
        Engine.Step(FrameTime);
        InputManager.Update();
    }

    static float Parse(string s) {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
