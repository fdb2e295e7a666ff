// Stand-in for the Unity engine, not the engine: input actions read from a played input device.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public class InputAction
    {
        /// <summary>
        /// Carries only the phase; Unity's CallbackContext also gives the action, the control and
        /// ReadValue.
        /// </summary>
        public struct CallbackContext
        {
            public InputActionPhase phase { get; internal set; }
            public bool started => phase == InputActionPhase.Started;
        }

        public string name { get; }
        public string binding { get; }
        public InputActionMap actionMap { get; internal set; }
        public event Action<CallbackContext> started, performed, canceled;

        public InputAction(string name, string binding) { this.name = name; this.binding = binding; }

        /// <summary>The bound control's value while the map is enabled, else the default.</summary>
        public T ReadValue<T>() where T : struct
        {
            if (actionMap == null || !actionMap.enabled) return default;
            object v = InputDevices.Get(binding);
            if (v is T t) return t;
            // A stored value of a type other than T gives default here, unlike Unity, which throws
            // InvalidOperationException when T does not match the control's value type.
            return default;
        }

        internal void Changed(object before, object after)
        {
            if (actionMap == null || !actionMap.enabled) return;
            bool wasOn = InputDevices.IsActuated(before), isOn = InputDevices.IsActuated(after);
            if (!wasOn && isOn) { Raise(started, InputActionPhase.Started); Raise(performed, InputActionPhase.Performed); }
            else if (wasOn && isOn) Raise(performed, InputActionPhase.Performed);
            else if (wasOn) Raise(canceled, InputActionPhase.Canceled);
        }

        /// <summary>As in Unity, an exception in a callback is logged and input goes on; Host.Errors keeps it.</summary>
        void Raise(Action<CallbackContext> handler, InputActionPhase phase)
        {
            try { handler?.Invoke(new CallbackContext { phase = phase }); }
            catch (Exception e) { Host.Errors.Add(e); Debug.LogError($"{name} callback: {e}"); }
        }
    }

    public class InputActionMap
    {
        public string name { get; }
        public bool enabled { get; private set; }
        public IReadOnlyList<InputAction> actions { get; }

        public InputActionMap(string name, params InputAction[] actions)
        {
            this.name = name;
            this.actions = actions;
            foreach (var a in actions) a.actionMap = this;
        }

        public void Enable() { if (!enabled) { enabled = true; InputDevices.maps.Add(this); } }
        public void Disable() { enabled = false; InputDevices.maps.Remove(this); }
    }

    /// <summary>The host's input device: sets a control's value by binding path, as a gamepad or keyboard would.</summary>
    public static class InputDevices
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static readonly List<InputActionMap> maps = new List<InputActionMap>();

        internal static object Get(string path) => values.TryGetValue(path, out var v) ? v : null;
        internal static bool IsActuated(object v) => v is float f ? f != 0 : v is Vector2 v2 && v2.sqrMagnitude > 0;

        public static void Set(string path, float value) => SetValue(path, value);
        public static void Set(string path, Vector2 value) => SetValue(path, value);

        /// <summary>A button press: down, then up.</summary>
        public static void Press(string path) { Set(path, 1f); Set(path, 0f); }

        static void SetValue(string path, object value)
        {
            object before = Get(path);
            values[path] = value;
            foreach (var map in maps.ToArray())
                foreach (var action in map.actions)
                    if (action.binding == path) action.Changed(before, value);
        }

        internal static void Reset() { values.Clear(); maps.Clear(); }
    }
}
