// The start's scenes: what the engine's scene files would hold, built in code out of the game's
// scripts, and the animator controllers that the engine would read from its assets. Each builder
// starts a new scene and returns the status line that the start prints each second.
using System;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

    public static Func<string> Build(string scene) {
        return scene switch {
            "arena" => Arena(),
            "credits" => Credits(),
            "basic" => Basic(),
            _ => throw new ArgumentException("no scene " + scene + "; the scenes are arena, credits, basic")
        };
    }

    /// <summary>
    /// The dance floor: the round, four players, their waves, the DJ, two speakers, the strobe ball,
    /// four floors and the field's border.
    /// </summary>
    public static Func<string> Arena() {
        NewScene();
        JamManager jam = Add<JamManager>("JamManager", Vector3.zero);
        jam.jamTime = 40;
        Add<Camera>("Main Camera", new Vector3(0, 14, -12)).transform.Rotate(new Vector3(50, 0, 0));
        ParticleWaveEffect sound = Wave<ParticleWaveEffect>("SoundWave", 5, 0.5f);
        ParticleWaveEffectBeam beam = Wave<ParticleWaveEffectBeam>("ShockWave", 1, 1);
        beam.speed = 10;

        Vector3[] points = { new Vector3(-3, 0, 0), new Vector3(3, 0, 0), new Vector3(0, 0, -3), new Vector3(0, 0, 3) };
        jam.players = new MyPlayer[points.Length];
        for (int i = 0; i < points.Length; i++) {
            GameObject ui = new GameObject("UI " + i);
            Add<Image>("Player_Skin", Vector3.zero).transform.SetParent(ui.transform);
            GameObject bar = new GameObject("StaminaBar");
            bar.transform.SetParent(ui.transform);
            Add<Image>("Image (1)", Vector3.zero).transform.SetParent(bar.transform);

            MyPlayer player = Add<MyPlayer>("Player " + i, points[i]);
            player.lerpRotationSpeed = 8;
            player.staminaLosedPerSecond = 2;
            player.staminaGainedPerSecond = 1;
            player.pushForce = 8;
            player.particlePrefabSoundWave = sound.gameObject;
            player.particlePrefabShockWave = beam.gameObject;
            player.defaultPoint = new GameObject("Point " + i) { transform = { position = points[i] } }.transform;
            player.skin = new Sprite { name = "Skin " + i };
            player.myUI = ui;
            CharacterController body = player.gameObject.AddComponent<CharacterController>();
            body.center = new Vector3(0, 1, 0);
            body.size = new Vector3(1, 2, 1);
            Animator animator = player.gameObject.AddComponent<Animator>();
            animator.AddBehaviour("Pushed", new PushedState());
            animator.AddBehaviour("Stunned", new Stunned());
            animator.AddBehaviour("SoundWave", new WaveState { nameOfAnimatorField = "SoundWave" });
            animator.AddBehaviour("ShockWave", new WaveState { nameOfAnimatorField = "ShockWave" });
            animator.controller = PlayerController();
            jam.players[i] = player;
        }

        DJBehaviour dj = Add<DJBehaviour>("DJ", new Vector3(0, 0, 9));
        dj.transform.forward = new Vector3(0, 0, -1);
        dj.throwFrequencyMin = 3;
        dj.throwFrequencyMax = 6;
        dj.spawnPoint = new GameObject("DJ Spawn Point") { transform = { position = new Vector3(0, 1.5f, 8) } }.transform;
        Disk disk = Prefab<Disk>("Disk");
        disk.stunTime = 2;
        disk.speed = 6;
        disk.DestroyTime = 3;
        dj.diskPrefab = disk.gameObject;
        Animator djAnimator = dj.gameObject.AddComponent<Animator>();
        djAnimator.controller = Controller(1, a => null, a => "Idle", ("Throw", "Curve"));

        foreach (int side in new[] { -1, 1 }) {
            Speaker speaker = Add<Speaker>(side < 0 ? "Speaker Left" : "Speaker Right", new Vector3(9 * side, 0, 0));
            speaker.transform.forward = new Vector3(-side, 0, 0);
            speaker.throwFrequencyMin = 4;
            speaker.throwFrequencyMax = 8;
            speaker.wavePrefab = beam.gameObject;
            speaker.gameObject.AddComponent<AudioSource>();
        }

        StroboBehaviour strobo = Add<StroboBehaviour>("Strobo", new Vector3(0, 8, 0));
        strobo.speed = 2;
        strobo.t = 2;
        strobo.amountTime = 2;
        strobo.stroboFallPoint = new GameObject("Strobo Fall Point") { transform = { position = new Vector3(0, 1, 0) } }.transform;
        for (int i = 0; i < 10; i++) {
            new GameObject(Spotlight(i)).transform.SetParent(strobo.transform);
        }
        strobo.gameObject.AddComponent<AudioSource>();
        ParticleWaveEffectFinal explosion = Prefab<ParticleWaveEffectFinal>("Explosion");
        explosion.sizeOverlapped = 8;
        strobo.explosionPrefab = explosion.gameObject;
        strobo.particlesRandom = new[] { Engine.Prefab(new GameObject("Confetti")), Engine.Prefab(new GameObject("Sparks")) };
        jam.strobo = strobo;

        Add<FloorBehaviour>("Floor Red", new Vector3(-5, 0, 5)).gameObject.AddComponent<Renderer>();
        Add<BlueFloorBehaviour>("Floor Blue", new Vector3(5, 0, 5)).gameObject.AddComponent<Renderer>();
        Add<GreenFloorBehaviour>("Floor Green", new Vector3(-5, 0, -5)).gameObject.AddComponent<Renderer>();
        Add<PurpleFloorBehaviour>("Floor Purple", new Vector3(5, 0, -5)).gameObject.AddComponent<Renderer>();
        foreach (Vector3 side in new[] { Vector3.forward, Vector3.right, -Vector3.forward, -Vector3.right }) {
            Collider border = Add<BorderLimitsBehaviour>("Border", side * 11.5f).gameObject.AddComponent<Collider>();
            border.isTrigger = true;
            border.size = side.x == 0 ? new Vector3(26, 4, 3) : new Vector3(3, 4, 26);
        }
        Add<EscManager>("EscManager", Vector3.zero);

        return () => $"countdown {jam.Countdown:F1} | "
            + string.Join(" | ", jam.players.Select(p => $"{p.name} {p.transform.position} {p.GetComponent<Animator>().state} stamina {p.Stamina:F1}{(p.OutOfField ? " out" : "")}"))
            + $" | DJ {djAnimator.state} | disks {UnityEngine.Object.FindObjectsOfType<Disk>().Length} waves {UnityEngine.Object.FindObjectsOfType<ParticleWaveEffect>().Length}"
            + $" | strobo height {strobo.transform.position.y:F2}{(strobo.Falling ? " falling" : "")} lights {Enumerable.Range(0, 10).Count(i => strobo.transform.FindChild(Spotlight(i)).gameObject.activeInHierarchy)}";
    }

    /// <summary>The closing text and the test camera.</summary>
    public static Func<string> Credits() {
        NewScene();
        CanvasTextModifier text = Add<CanvasTextModifier>("Credits Text", Vector3.zero);
        text.reloadMainSceneTime = 10;
        text.gameObject.AddComponent<CreditsMovements>().speed = 1;
        CameraTEST camera = Add<CameraTEST>("Camera", new Vector3(0, 0, -10));
        camera.gameObject.AddComponent<Camera>();
        return () => $"text scale {text.transform.localScale} height {text.transform.position.y:F1} | camera {camera.transform.position}";
    }

    /// <summary>InControl's example object.</summary>
    public static Func<string> Basic() {
        NewScene();
        Transform cube = Add<BasicExample.BasicExample>("Cube", Vector3.zero).transform;
        Renderer renderer = cube.gameObject.AddComponent<Renderer>();
        return () => $"rotation {cube.rotation} colour {renderer.material.color}";
    }

    static string Spotlight(int i) {
        return i == 0 ? "Spotlight" : $"Spotlight ({i})";
    }

    /// <summary>An empty scene with four gamepads attached, the first one active.</summary>
    static void NewScene() {
        Engine.Reset();
        InputManager.Devices = Enumerable.Range(0, 4).Select(i => new InputDevice()).ToList();
        InputManager.ActiveDevice = InputManager.Devices[0];
    }

    static T Add<T>(string name, Vector3 position) where T : Component, new() {
        return new GameObject(name) { transform = { position = position } }.AddComponent<T>();
    }

    static T Prefab<T>(string name) where T : Component, new() {
        return Engine.Prefab(new GameObject(name)).AddComponent<T>();
    }

    static T Wave<T>(string name, float width, float destroyTime) where T : ParticleWaveEffect, new() {
        T wave = Prefab<T>(name);
        wave.destroyTime = destroyTime;
        Collider trigger = wave.gameObject.AddComponent<Collider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(width, 2, width);
        wave.gameObject.AddComponent<AudioSource>();
        return wave;
    }

    /// <summary>
    /// A player's animator controller. Root motion walks along the player's forward at Speed, twice
    /// as fast in Run.
    /// </summary>
    static Action<Animator> PlayerController() {
        Action<Animator> pick = Controller(0.5f,
            a => a.GetBool("Dead") ? (a.GetBool("Sitting") ? "Sitting" : "SearchingState") : a.GetBool("Stunned") ? "Stunned" : null,
            a => a.GetBool("Run") && a.GetFloat("Stamina") > 0 ? "Run" : "Movements",
            ("Pushed", null), ("SoundWave", "SoundAnimationCurve"), ("ShockWave", "ShockAnimationCurve"));
        return a => {
            pick(a);
            float walk = a.state == "Run" ? 6 : a.state == "Movements" ? 3 : 0;
            a.deltaPosition = a.transform.forward * a.GetFloat("Speed") * walk * Time.deltaTime;
        };
    }

    /// <summary>
    /// An animator controller. first may take the state (dead, stunned); else a clip that its bool
    /// starts plays for length seconds to its end, while its curve rises from 0 to 1; else rest
    /// picks the state.
    /// </summary>
    static Action<Animator> Controller(float length, Func<Animator, string> first, Func<Animator, string> rest, params (string clip, string curve)[] clips) {
        float left = 0;
        string playing = null;
        return a => {
            left -= Time.deltaTime;
            string state = first(a);
            if (state != null) {
                left = 0;
            }
            else if (left > 0) {
                state = playing;
            }
            else if ((playing = clips.Select(c => c.clip).FirstOrDefault(a.GetBool)) != null) {
                state = playing;
                left = length;
            }
            else {
                state = rest(a);
            }
            foreach (var c in clips.Where(c => c.curve != null)) {
                a.SetFloat(c.curve, state == c.clip ? 1 - left / length : 0);
            }
            a.Play(state);
        };
    }
}
