/*
 * Wraps one PlayerControls action set and exposes gameplay input in two ways. The polling methods
 * read the Movement, Rotation, Jump, Sprint and Fire actions directly, while the On… handlers that
 * take an InputValue copy button state into the public bool fields. The actions are enabled and
 * disabled together with the component, and the static instance points to the first component that
 * awakened.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class GameplayInput : MonoBehaviour
{
    private PlayerControls controls;
    private static GameplayInput _instance;
    public static GameplayInput instance { get { return _instance; } }

    public Vector2 movement;
    public Vector2 rotation;
    public bool jump;
    public bool sprint;
    public bool fire;
    public bool fireAuto;
    public bool reload;
    public bool aim;
    public bool switchWeapon;
    public bool interact;

    void Awake()
    {
        // A later duplicate destroys only this component, not its GameObject, so instance keeps
        // pointing at the first one.
        if (_instance != null && _instance != this)
        {
            Destroy(this);
        }
        else
        {
            _instance = this;
        }    
        controls = new PlayerControls();
    }

    private void OnEnable()
    {
        controls.Enable();
    }

    private void OnDisable()
    {
        controls.Disable();
    }

    // Update is called once per frame
    void Update()
    {
    }
    public Vector2 OnMovement()
    {
        return controls.Gameplay.Movement.ReadValue<Vector2>();
    }

    public Vector2 OnRotation()
    {
        return controls.Gameplay.Rotation.ReadValue<Vector2>();
    }

    public bool OnJump()
    {
        // triggered is true only in the frame the action fires, so a caller has to poll every
        // frame to catch a press.
        return controls.Gameplay.Jump.triggered;
    }

    public bool OnSprint()
    {
        return controls.Gameplay.Sprint.triggered;
    }

    public bool OnFire()
    {
        // A button's value is a float, above 0 while pressed.
        return controls.Gameplay.Fire.ReadValue<float>() > 0;
    }

    public void OnFireAuto(InputValue value)
    {
        fireAuto = value.isPressed;

    }

    public void OnReload(InputValue value)
    {
        reload = value.isPressed;
    }

    public void OnAim(InputValue value)
    {
        aim = value.isPressed;
    }

    public void OnSwitchWeapon(InputValue value)
    {
        switchWeapon = value.isPressed;
    }

    public void OnInteract(InputValue Value)
    {
        interact = Value.isPressed;   
    }
}
