// Stand-in for the Unity engine's components and services, so that the game's scripts run without
// it. The host sets what the engine's assets and devices would: animator states, keys held down.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Renderer : Component {
        public Material material = new Material();
    }

    public class Material {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        /// <summary>
        /// Unity's Material.color reads and writes the _Color property, but here this field is kept
        /// apart from the names set through SetColor and read by GetColor.
        /// </summary>
        public Color color;

        public void SetColor(string name, Color value) {
            colors[name] = value;
        }

        public Color GetColor(string name) {
            return colors.GetValueOrDefault(name);
        }
    }

    public struct AnimatorStateInfo {
        internal string name;

        public bool IsName(string name) {
            return this.name == name;
        }
    }

    public class StateMachineBehaviour : Object {
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        }
    }

    /// <summary>
    /// Parameters by name and the current state. The controller, set by the host, stands for the
    /// animator controller asset: each frame it picks the state and sets the root motion.
    /// </summary>
    public class Animator : Component {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        readonly List<(string state, StateMachineBehaviour behaviour)> behaviours = new List<(string, StateMachineBehaviour)>();
        public Action<Animator> controller;
        public string state { get; private set; } = "";
        public Vector3 deltaPosition { get; set; }

        public void Play(string stateName) {
            state = stateName;
        }

        public void AddBehaviour(string stateName, StateMachineBehaviour behaviour) {
            behaviours.Add((stateName, behaviour));
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour {
            return behaviours.Select(p => p.behaviour).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Bools and floats share one table here, so GetBool also reads a float parameter, and a
        /// name that was never set gives false or 0, where Unity warns that the parameter does not
        /// exist.
        /// </summary>
        public void SetBool(string name, bool value) { parameters[name] = value ? 1 : 0; }
        public bool GetBool(string name) { return GetFloat(name) != 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.GetValueOrDefault(name); }

        /// <summary>
        /// layerIndex is ignored here, while Unity reports the state of the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
            return new AnimatorStateInfo { name = state };
        }

        internal void StateUpdate() {
            foreach (var p in behaviours.Where(p => p.state == state).ToList()) {
                p.behaviour.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
            }
        }
    }

    /// <summary>A box in world space, size wide, around the position moved by center.</summary>
    public class Collider : Component {
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        Vector3 Min { get { return transform.position + center - size / 2; } }
        Vector3 Max { get { return transform.position + center + size / 2; } }

        internal bool Overlaps(Collider o) {
            return Min.x <= o.Max.x && o.Min.x <= Max.x && Min.y <= o.Max.y && o.Min.y <= Max.y && Min.z <= o.Max.z && o.Min.z <= Max.z;
        }

        internal float Distance(Vector3 p) {
            return Vector3.Distance(p, new Vector3(Math.Clamp(p.x, Min.x, Max.x), Math.Clamp(p.y, Min.y, Max.y), Math.Clamp(p.z, Min.z, Max.z)));
        }
    }

    public class CharacterController : Collider {
        public void Move(Vector3 motion) {
            transform.position += motion;
        }

        /// <summary>Moves at speed across the ground; there is no ground here to fall to.</summary>
        public void SimpleMove(Vector3 speed) {
            transform.position += new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
        }
    }

    public static class Physics {
        public static Collider[] OverlapSphere(Vector3 position, float radius) {
            return Engine.Live<Collider>().Where(c => c.Distance(position) <= radius).ToArray();
        }
    }

    public class AudioSource : Component {
        public float volume = 1;
        public bool isPlaying;

        public void Play() {
            isPlaying = true;
        }
    }

    public class Camera : Component {
        /// <summary>
        /// Unity gives the first enabled camera tagged MainCamera, but this stub gives the first
        /// live camera, whatever its tag.
        /// </summary>
        public static Camera main { get { return Engine.Live<Camera>().FirstOrDefault(); } }
    }

    public class Sprite : Object {
    }

    public static class Application {
        public static void Quit() {
            Engine.Quit = true;
        }
    }

    public enum KeyCode { Return = 13, Space = 32 }

    public static class Input {
        public static bool GetKey(KeyCode key) {
            return Engine.Keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key) {
            return Engine.Keys.Contains(key) && !Engine.keysBefore.Contains(key);
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public class HideInInspectorAttribute : Attribute {
    }

    public class TooltipAttribute : Attribute {
        public TooltipAttribute(string tooltip) {
        }
    }
}

namespace UnityEngine.UI {
    public class Image : Component {
        public Sprite sprite;
        public Color color;
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>Unloads every scene object not kept by DontDestroyOnLoad; no scene is loaded.</summary>
        public static void LoadScene(string sceneName) {
            Console.WriteLine("LoadScene " + sceneName);
            foreach (GameObject g in Engine.scene.Where(g => g.transform.parent == null && !g.kept).ToList()) {
                Engine.Remove(g, true);
            }
        }
    }
}

namespace UnityEngine.Networking {
    class Namespace {
    }
}

namespace UnityEngine.Events {
    class Namespace {
    }
}
