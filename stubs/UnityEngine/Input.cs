// Stand-in of the Unity engine (not the engine itself): Input and KeyCode, own code written from the callers.
// The host sets the keys and the pointer; Down and Up hold for the one frame in which the state changed.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Space = 32,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static bool mouse, mouseDown, mouseUp;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

        // Only the primary button (0) exists here.
        public static bool GetMouseButton(int button) { return button == 0 && mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        // Host: press or release a key.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? keys.Add(key) : keys.Remove(key)) (pressed ? keysDown : keysUp).Add(key);
        }

        // Host: the primary pointer (mouse button 0 or one touch) and where it is, in screen pixels.
        public static void SetMouse(bool pressed, Vector3 position)
        {
            mousePosition = position;
            if (pressed == mouse) return;
            mouse = pressed;
            if (pressed) mouseDown = true; else mouseUp = true;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
            mouseDown = mouseUp = false;
        }

        internal static void ResetState()
        {
            keys.Clear();
            EndFrame();
            mouse = false;
            mousePosition = Vector3.zero;
        }
    }
}
