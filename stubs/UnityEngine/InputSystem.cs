// Stand-in for the Unity engine's Input System (not Unity's code): actions, maps and (host) the
// typed device.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        internal bool pressed;
        internal Vector2 value;

        internal InputAction(string name) { this.name = name; }

        public string name { get; }
        public event Action<CallbackContext> performed, canceled;
        public bool IsPressed() => pressed;

        // Each handler runs on its own, so one that throws leaves the others to run.
        internal void Fire(bool press)
        {
            Action<CallbackContext> handlers = press ? performed : canceled;
            foreach (Action<CallbackContext> h in handlers?.GetInvocationList() ?? new Delegate[0])
            {
                Engine.Safe(() => h(new CallbackContext(this)));
            }
        }

        public struct CallbackContext
        {
            internal CallbackContext(InputAction action) { this.action = action; }
            public InputAction action { get; }
            public T ReadValue<T>() where T : struct => (T)(object)action.value;
            public bool ReadValueAsButton() => action.pressed;
        }
    }

    public class InputActionMap
    {
        internal static readonly List<InputActionMap> maps = new List<InputActionMap>();
        internal readonly Dictionary<string, InputAction> actions;

        public InputActionMap(params string[] actionNames)
        {
            actions = actionNames.ToDictionary(n => n, n => new InputAction(n));
            maps.Add(this);
        }

        public InputAction this[string actionName] => actions[actionName];
        public bool enabled { get; private set; }
        public void Enable() => enabled = true;
        public void Disable() => enabled = false;
    }

    /// <summary>
    /// (host) The device: a press reaches every action of that name in the maps enabled at that
    /// moment, and the action stays pressed, holding its value, until released.
    /// </summary>
    public static class Device
    {
        public static bool Press(string actionName, Vector2 value) => Send(actionName, true, value);
        public static bool Press(string actionName) => Send(actionName, true, default);
        public static bool Release(string actionName) => Send(actionName, false, default);

        private static bool Send(string actionName, bool press, Vector2 value)
        {
            List<InputActionMap> maps = InputActionMap.maps.Where(m => m.actions.ContainsKey(actionName)).ToList();
            List<InputAction> reached = maps.Where(m => m.enabled).Select(m => m[actionName]).ToList();
            // A release reaches the actions of disabled maps too, so that none stays pressed.
            foreach (InputAction a in press ? reached : maps.Select(m => m[actionName]))
            {
                a.pressed = press;
                a.value = value;
            }
            foreach (InputAction a in reached) a.Fire(press);
            return reached.Count > 0;
        }
    }
}
