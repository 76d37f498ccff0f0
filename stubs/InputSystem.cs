// Stand-in for Unity's Input System: actions read by name, and the PlayerInput component that sends
// On<Action> messages to its object. The host performs actions in place of the devices.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputValue
    {
        readonly object value;

        internal InputValue(object value)
        {
            this.value = value;
        }

        public bool isPressed => InputAction.Actuated(value);
        public T Get<T>() => value is T t ? t : default;
    }

    public class InputAction
    {
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();
        object value;
        int performedFrame = -1;

        public InputAction(string name)
        {
            this.name = name;
        }

        public string name { get; }

        // True for the frame in which the action was performed.
        public bool triggered => performedFrame == Time.frameCount;

        public void Enable()
        {
            if (!enabledActions.Contains(this))
            {
                enabledActions.Add(this);
            }
        }

        public void Disable()
        {
            enabledActions.Remove(this);
        }

        // As in Unity, reading a value of another type than the control's throws.
        public T ReadValue<T>()
        {
            if (value != null && !(value is T))
            {
                throw new InvalidOperationException($"Cannot read value of type '{typeof(T).Name}' from action '{name}' (value type '{value.GetType().Name}')");
            }
            return value is T t ? t : default;
        }

        internal void Perform(object newValue)
        {
            value = newValue;
            if (Actuated(newValue))
            {
                performedFrame = Time.frameCount + 1;
            }
        }

        // A button is pressed and a stick moved when the value is not its type's default.
        internal static bool Actuated(object v) => v != null && !v.Equals(Activator.CreateInstance(v.GetType()));
    }

    public class PlayerInput : MonoBehaviour
    {
    }

    public static class InputSystem
    {
        /// <summary>
        /// Host side: a device performs the named action with a value (a bool for a button, a
        /// Vector2 for a stick); it reaches the enabled actions of that name and every PlayerInput,
        /// in the frame that runs next.
        /// </summary>
        public static void Perform(string actionName, object value)
        {
            // A button's value is a float, as in Unity: 1 while pressed.
            if (value is bool pressed)
            {
                value = pressed ? 1f : 0f;
            }
            foreach (InputAction action in enabledActions())
            {
                if (action.name == actionName)
                {
                    action.Perform(value);
                }
            }
            foreach (PlayerInput input in Engine.Live<PlayerInput>())
            {
                if (input.isActiveAndEnabled)
                {
                    input.gameObject.SendMessage("On" + actionName, new InputValue(value));
                }
            }
        }

        static InputAction[] enabledActions() => InputAction.enabledActions.ToArray();
    }
}
