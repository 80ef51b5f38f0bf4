// Stand-in for InControl, the gamepad input asset, so that the game's scripts run without it. The
// host attaches the devices and gives each control its value.
using System.Collections.Generic;

namespace InControl {
    public static class InputManager {
        public static List<InputDevice> Devices = new List<InputDevice>();
        public static InputDevice ActiveDevice;

        /// <summary>Ends a frame: a control down now was already down in the next one.</summary>
        public static void Update() {
            foreach (InputDevice d in Devices) {
                foreach (InputControl c in new[] { d.LeftStickX, d.LeftStickY, d.Action1, d.Action2, d.RightBumper }) {
                    c.last = c.Value;
                }
            }
        }
    }

    public class InputDevice {
        public InputControl LeftStickX = new InputControl(), LeftStickY = new InputControl();
        public InputControl Action1 = new InputControl(), Action2 = new InputControl(), RightBumper = new InputControl();
    }

    public class InputControl {
        public float Value;
        internal float last;
        public bool IsPressed { get { return Value != 0; } }
        public bool WasPressed { get { return Value != 0 && last == 0; } }

        public static implicit operator float(InputControl control) {
            return control.Value;
        }
    }
}
