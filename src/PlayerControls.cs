/*
 * Holds the game's input actions in two groups and switches all six on or off together. Enable and
 * Disable both go through the single list Actions builds, so an action added to either group is
 * toggled only once it is also added there.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions: the Gameplay map read by GameplayInput and the UI map read by
/// MenuInput.
/// </summary>
public class PlayerControls
{
    public GameplayActions Gameplay = new GameplayActions();
    public UIActions UI = new UIActions();

    public void Enable()
    {
        foreach (InputAction action in Actions())
        {
            action.Enable();
        }
    }

    public void Disable()
    {
        foreach (InputAction action in Actions())
        {
            action.Disable();
        }
    }

    private InputAction[] Actions()
    {
        // Pause belongs to the UI group but is toggled along with the gameplay actions.
        return new[] { Gameplay.Movement, Gameplay.Rotation, Gameplay.Jump, Gameplay.Sprint, Gameplay.Fire, UI.Pause };
    }

    public class GameplayActions
    {
        public InputAction Movement = new InputAction("Movement");
        public InputAction Rotation = new InputAction("Rotation");
        public InputAction Jump = new InputAction("Jump");
        public InputAction Sprint = new InputAction("Sprint");
        public InputAction Fire = new InputAction("Fire");
    }

    public class UIActions
    {
        public InputAction Pause = new InputAction("Pause");
    }
}
