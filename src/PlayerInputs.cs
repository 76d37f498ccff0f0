/*
 * Stores the latest player input as public fields that the movement, rotation, shooting and weapon
 * scripts read each frame; each On method receives an Input System message and overwrites its
 * field.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerInputs : MonoBehaviour
{
    public Vector2 movement;
    public Vector2 rotation;
    public bool jump;
    public bool sprint;

    /// <summary>
    /// Readers reset some of these flags themselves after acting, such as jump after the thrust and
    /// fire after a shot, so a value can be false while the button is still held.
    /// </summary>
    public bool fire;
    public bool fireAuto;
    public bool reload;
    public bool aim;
    public bool switchWeapon;
    public bool healing;
    public bool launchGrenade;
    public bool interact;

    /// <summary>
    /// Analog actions store the Vector2; the button handlers below store isPressed, so a release
    /// message writes false.
    /// </summary>
    public void OnMovement(InputValue value)
    {
        movement = value.Get<Vector2>();
    }
    public void OnRotation(InputValue value)
    {
        rotation = value.Get<Vector2>();
    }
    public void OnJump(InputValue value)
    {
        jump = value.isPressed;
    }
    public void OnSprint(InputValue value)
    {
        sprint = value.isPressed;
    }
    public void OnFire(InputValue value)
    {
        fire = value.isPressed;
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
    public void OnHealing(InputValue Value)
    {
        healing = Value.isPressed;
    }
    public void OnGrenadeLaunch(InputValue Value)
    {
        launchGrenade = Value.isPressed;
    }


}
