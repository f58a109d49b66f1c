// Stand-in for Unity's Input System (Gamepad and its controls) and UnityEngine.XR's devices. The host
// side connects a gamepad or adds a controller and presses their buttons (UnityHost).
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class Gamepad
    {
        public static Gamepad current { get; internal set; }

        public ButtonControl leftShoulder { get; } = new ButtonControl();
        public DpadControl dpad { get; } = new DpadControl();
        public StickControl leftStick { get; } = new StickControl();
        public StickControl rightStick { get; } = new StickControl();
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl
    {
        internal bool down;
        internal int downFrame = -1;

        public bool isPressed => down;

        public bool wasPressedThisFrame => down && downFrame == Time.frameCount;
    }

    public class DpadControl
    {
        public ButtonControl up { get; } = new ButtonControl();
        public ButtonControl down { get; } = new ButtonControl();
        public ButtonControl left { get; } = new ButtonControl();
        public ButtonControl right { get; } = new ButtonControl();
    }

    public class StickControl
    {
        internal Vector2 value;

        public Vector2 ReadValue() => value;
    }
}

namespace UnityEngine.XR
{
    [Flags]
    public enum InputDeviceCharacteristics : uint
    {
        None = 0,
        HeadMounted = 1 << 0,
        HeldInHand = 1 << 2,
        TrackedDevice = 1 << 5,
        Controller = 1 << 6,
        Left = 1 << 8,
        Right = 1 << 9
    }

    public struct InputFeatureUsage<T>
    {
        public InputFeatureUsage(string usageName) { name = usageName; }

        public string name { get; }
    }

    public static class CommonUsages
    {
        public static InputFeatureUsage<bool> menuButton = new InputFeatureUsage<bool>("MenuButton");
    }

    internal class DeviceState
    {
        internal InputDeviceCharacteristics characteristics;
        internal readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
    }

    public struct InputDevice
    {
        internal DeviceState state;

        public bool isValid => state != null && UnityHost.xrDevices.Contains(state);

        public bool TryGetFeatureValue(InputFeatureUsage<bool> usage, out bool value)
        {
            value = false;
            if (!isValid)
                return false;
            // A button never set on a valid device still gives true here, with the value false;
            // Unity returns false when the device lacks the feature.
            state.buttons.TryGetValue(usage.name, out value);
            return true;
        }
    }

    public static class InputDevices
    {
        public static void GetDevicesWithCharacteristics(InputDeviceCharacteristics desiredCharacteristics, List<InputDevice> inputDevices)
        {
            inputDevices.Clear();
            foreach (DeviceState device in UnityHost.xrDevices)
                if ((device.characteristics & desiredCharacteristics) == desiredCharacteristics)
                    inputDevices.Add(new InputDevice { state = device });
        }
    }
}
