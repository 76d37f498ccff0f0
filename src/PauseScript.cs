/*
 * Toggles the pause screen when the pause button is pressed, freezes time and hides the HUD while
 * that screen is shown. The other handlers reload the current scene or the main menu through
 * LevelLoader.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseScript : MonoBehaviour
{
    public GameObject PauseUI;
    public GameObject HUD;
    public MenuInput input;

    // Start is called before the first frame update
    private void Start()
    {
        input = MenuInput.instance;
    }

    // Update is called once per frame
    private void Update()
    {
        // timeScale is recomputed from the panel every frame. It is set before the toggle below,
        // so a new pause state changes time on the next frame.
        Time.timeScale = PauseUI.activeInHierarchy ? 0 : 1;
        if (input.pauseButton)
            Resume();


        HUD.SetActive(!PauseUI.activeInHierarchy);
    }

    public void Resume()
    {
        PauseUI.SetActive(!PauseUI.activeInHierarchy);
    }

    public void BackMainMenu()
    {
        LevelLoader.instance.LoadLevel("MainMenu");
    }

    public void restartLevel()
    {
        LevelLoader.instance.LoadLevel(SceneManager.GetActiveScene().name);
    }
}
