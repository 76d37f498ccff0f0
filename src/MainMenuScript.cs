/*
 * Handles the main menu buttons. The settings, inventory and play buttons each toggle their own
 * panel and close the other two, so at most one panel is open. loadMission passes a scene name to
 * the LevelLoader singleton, and ExitButton quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour
{
    public GameObject MissionMenu;
    public GameObject SettingsMenu;
    public GameObject InventoryMenu;

    // Start is called before the first frame update
    void Start()
    {
        // The pause screen sets timeScale to 0, so reaching this menu from a paused level would
        // otherwise leave time frozen.
        Time.timeScale = 1f;
        InventoryMenu.SetActive(false);
        MissionMenu.SetActive(false);
        SettingsMenu.SetActive(false);    
    }
    public void SettingsButton()
    {
        SettingsMenu.SetActive(!SettingsMenu.activeInHierarchy);
        MissionMenu.SetActive(false);
        InventoryMenu.SetActive(false);
    }

    public void InventoryButton()
    {
        InventoryMenu.SetActive(!InventoryMenu.activeInHierarchy);
        MissionMenu.SetActive(false);
        SettingsMenu.SetActive(false);
    }

    public void PlayButton()
    {
        MissionMenu.SetActive(!MissionMenu.activeInHierarchy);
        InventoryMenu.SetActive(false);
        SettingsMenu.SetActive(false);
    }

    public void loadMission(string stage)
    {
        LevelLoader.instance.LoadLevel(stage);
    }

    public void ExitButton()
    {
        Application.Quit();
    }
}
