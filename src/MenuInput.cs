/*
 * Samples the UI map's Pause action once per frame into pauseButton, which PauseScript reads. It
 * keeps a static instance and destroys the GameObject of any later duplicate.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MenuInput : MonoBehaviour
{
    private PlayerControls controls;
    public static MenuInput instance { get { return _instance; } }
    private static MenuInput _instance;
    public bool pauseButton;

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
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
    private void Update()
    {
        // triggered is true only in the frame of the press, so pauseButton stays true for a single
        // frame per press.
        pauseButton = OnPause();
    }

    private bool OnPause()
    {
        return controls.UI.Pause.triggered;
    }
}
