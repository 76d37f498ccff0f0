/*
 * Drives the main menu, level loader, settings, inventory menu, menu soldier and save helper
 * through their public methods, and checks what each one shows or writes. Engine.Step advances
 * frames wherever a change needs an update. Several tests span two launches: they change
 * something, exit or apply, call Launch, and then check that the saved files bring the state back.
 * Save contents are checked by searching the text of files under Saves, so these tests depend on
 * the exact text the game writes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Joins the names of the active menu panels with commas in a fixed order: mission, settings,
    /// inventory. An empty string means no panel is open, and a single name proves that the other
    /// two were closed.
    /// </summary>
    static string OpenPanels(MainMenuScript menu)
    {
        return string.Join(",", new[] { menu.MissionMenu, menu.SettingsMenu, menu.InventoryMenu }.Where(p => p.activeSelf).Select(p => p.name));
    }

    [Fact]
    public void Main_menu_buttons_toggle_their_own_panel_and_exit_saves()
    {
        MainMenuScript menu = Menu;
        // Each button opens its own panel and closes the others. Pressing the button of the panel
        // already open closes it, which is why the second InventoryButton call leaves no name.
        menu.PlayButton();
        Assert.Equal("MissionMenu", OpenPanels(menu));
        MissionsPanel missions = menu.MissionMenu.GetComponent<MissionsPanel>();
        // loadDescription toggles the description screen for that index: the first call shows
        // screen 0 and the second hides it.
        missions.loadDescription(0);
        Assert.True(missions.descScreens[0].activeSelf);
        missions.loadDescription(0);
        Assert.False(missions.descScreens[0].activeSelf);
        menu.SettingsButton();
        Assert.Equal("SettingsMenu", OpenPanels(menu));
        menu.InventoryButton();
        Assert.Equal("InventoryMenu", OpenPanels(menu));
        menu.InventoryButton();
        Assert.Equal("", OpenPanels(menu));

        // The chosen primary weapon must reach Stats.dat on exit. Exit also stops play, so the
        // file is read only after Application.isPlaying turns false.
        Inventory.Instance.SetPrimaryWeapon(2);
        menu.ExitButton();
        Assert.False(Application.isPlaying);
        Assert.Contains("\"weaponA\":2", File.ReadAllText(Path.Combine(Saves, "Stats.dat")));
    }

    [Fact]
    public void Loading_a_mission_shows_its_progress_and_replaces_the_menu_keeping_loader_and_inventory()
    {
        // Loader and inventory are captured before the load, so the test can later prove that the
        // same objects survive both scene changes.
        LevelLoader loader = LevelLoader.instance;
        Inventory inventory = Inventory.Instance;
        Menu.loadMission("Stage1");
        string shown = "";
        // Progress text is sampled before each step. It reads 0% for two frames, then 33% and 67%,
        // while the bar has already reached 1 by the fourth frame.
        for (int frame = 0; frame < 4; frame++)
        {
            Assert.True(loader.loadingScreen.activeSelf);
            shown += loader.progressText.text + " ";
            Engine.Step();
        }
        Assert.Equal("0% 0% 33% 67% ", shown);
        Assert.Equal(1, loader.loadingBar.value);
        // Two more frames finish the load: the loading screen hides, the menu canvas is gone and a
        // player exists.
        Engine.Step(2);
        Assert.False(loader.loadingScreen.activeSelf);
        Assert.Null(GameObject.Find("MainMenuCanvas"));
        Assert.NotNull(Player);
        Assert.True(loader && inventory);

        // Returning through the pause script's BackMainMenu must not add a second loader: exactly
        // one untagged object named LevelLoader remains, and it is the same instance.
        LoadScene("MainMenu", () => Game.Find<PauseScript>("GameManager").BackMainMenu());
        Assert.Same(loader, LevelLoader.instance);
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "LevelLoader");
        Assert.Same(inventory, Inventory.Instance);
    }

    [Fact]
    public void Settings_reach_mixer_quality_and_screen_apply_saves_and_the_next_start_loads_them()
    {
        // A settings file already exists at start. So the 1920 x 1080 caption comes from it, and
        // Apply stays disabled until something changes.
        Assert.True(File.Exists(Path.Combine(Saves, "SettingsData.dat")));
        Menu.SettingsButton();
        Engine.Step();
        SettingsMenu settings = Game.Find<SettingsMenu>("SettingsMenu");
        Assert.Equal(new[] { "1280 x 720", "1600 x 900", "1920 x 1080" }, settings.resolutionDropdown.options);
        Assert.Equal("1920 x 1080", settings.resolutionDropdown.captionText.text);
        Assert.False(settings.ApplyButton.interactable);

        // Each setter takes effect at once, before Apply. Resolution index 1 is 1600 x 900 in the
        // listed options, which is the width AssertApplied checks.
        settings.SetMasterVolume(-20);
        settings.SetVFXVolume(-5);
        settings.SetBGMVolume(-7);
        settings.SetQuality(0);
        settings.SetFullscreen(false);
        settings.SetResolution(1);
        Engine.Step();
        AssertApplied(Game.Mixer);
        Assert.True(settings.ApplyButton.interactable);
        // Apply saves the settings and disables its button again. After Launch the same values
        // must be in force and shown in the menu's controls.
        settings.ApplySetting();
        Engine.Step();
        Assert.False(settings.ApplyButton.interactable);

        Launch();
        AssertApplied(Game.Mixer);
        settings = Game.Find<MainMenuScript>("MainMenuCanvas").SettingsMenu.GetComponent<SettingsMenu>();
        Assert.Equal(-20, settings.MasterVolumeUI.value);
        Assert.Equal("1600 x 900", settings.resolutionDropdown.captionText.text);
    }

    /// <summary>
    /// Shared by both launches of the settings test. The three mixer parameters are compared as one
    /// tuple, so a failure reports all three together.
    /// </summary>
    static void AssertApplied(AudioMixer mixer)
    {
        mixer.GetFloat("MasterVolume", out float master);
        mixer.GetFloat("VFXVolume", out float vfx);
        mixer.GetFloat("BGMVolume", out float bgm);
        Assert.Equal((-20f, -5f, -7f), (master, vfx, bgm));
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.False(Screen.fullScreen);
        Assert.Equal(1600, Screen.currentResolution.width);
    }

    [Fact]
    public void Chosen_loadout_is_shown_saved_on_quit_and_restored_at_the_next_start()
    {
        // The starting save holds primary 1, so selecting 2 is a real change that only a save on
        // exit can carry into the next launch.
        Assert.Contains("\"weaponA\":1", File.ReadAllText(Path.Combine(Saves, "Stats.dat")));
        Menu.InventoryButton();
        Engine.Step();
        InventoryMenu inventory = Game.Find<InventoryMenu>("InventoryMenu");
        // Primary index 2 and secondary index 0 are Sniper and Pistol. Both the name text and the
        // icon sprite must update.
        inventory.selectPrimary(2);
        inventory.selectSecondary(0);
        Engine.Step();
        Assert.Equal(("Sniper", "SniperIcon"), (inventory.PrimaryWeaponName.text, inventory.PrimaryWeaponImage.sprite.name));
        Assert.Equal(("Pistol", "PistolIcon"), (inventory.SecondaryWeaponName.text, inventory.SecondaryWeaponImage.sprite.name));

        Menu.ExitButton();
        Launch();
        Assert.Equal("Sniper", Inventory.Instance.WeaponsSet[0].name);
        Assert.Equal("Pistol", Inventory.Instance.WeaponsSet[1].name);
    }

    [Fact]
    public void Inventory_panels_and_lists_open_one_at_a_time_and_one_button_stays_disabled()
    {
        Menu.InventoryButton();
        Engine.Step();
        InventoryMenu inventory = Game.Find<InventoryMenu>("InventoryMenu");
        // Every weapon panel and every primary type list starts hidden.
        Assert.DoesNotContain(inventory.WeaponPanel.Concat(inventory.PWeaponsListByType), p => p.activeSelf);
        // SelectWeapon opens one panel and closes the other. Selecting the open panel again closes
        // it, leaving both false.
        inventory.SelectWeapon(0);
        inventory.SelectWeapon(1);
        Assert.Equal(new[] { false, true }, inventory.WeaponPanel.Select(p => p.activeSelf));
        inventory.SelectWeapon(1);
        Assert.Equal(new[] { false, false }, inventory.WeaponPanel.Select(p => p.activeSelf));
        // Type lists follow the same rule of one open at a time.
        inventory.SelectPrimaryTypeOfWeapon(0);
        inventory.SelectPrimaryTypeOfWeapon(1);
        Assert.Equal(new[] { false, true }, inventory.PWeaponsListByType.Select(p => p.activeSelf));
        inventory.SelectSecondaryTypeOfWeapon(0);
        Assert.True(inventory.SWeaponsListByType[0].activeSelf);

        // The first child of each type list is the button under test.
        GameObject rifle = inventory.PWeaponsListByType[0].transform.GetChild(0).gameObject;
        GameObject sniper = inventory.PWeaponsListByType[1].transform.GetChild(0).gameObject;
        // Disabler turns off the button passed and turns the previous one back on. So the rifle is
        // re-enabled when the sniper is passed, and passing the sniper twice leaves it disabled.
        inventory.Disabler(rifle);
        inventory.Disabler(sniper);
        inventory.Disabler(sniper);
        Assert.True(rifle.GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.False(sniper.GetComponent<UnityEngine.UI.Button>().interactable);
    }

    [Fact]
    public void Menu_soldier_walks_to_the_farther_point_then_back()
    {
        // The highest z seen over the first 150 frames must fall between 4.2 and 5. After 150 more
        // frames the soldier must be at least 3 units back from that point.
        Transform soldier = GameObject.Find("MenuSoldier").transform;
        float farthest = 0;
        for (int frame = 0; frame < 150; frame++)
        {
            Engine.Step();
            farthest = Mathf.Max(farthest, soldier.position.z);
        }
        Engine.Step(150);
        Assert.InRange(farthest, 4.2f, 5f);
        Assert.True(soldier.position.z < farthest - 3);
    }

    [Fact]
    public void Save_files_live_under_the_save_folder_and_failures_are_logged_as_false_and_empty()
    {
        // Relative names resolve under Saves, and a write followed by a read returns the same
        // text.
        Assert.True(FileManager.WriteToFile("a.dat", "hello"));
        Assert.Equal("hello", File.ReadAllText(Path.Combine(Saves, "a.dat")));
        Assert.True(FileManager.LoadFromFile("a.dat", out string read));
        Assert.Equal("hello", read);

        // Writing into a missing folder and reading a missing file both return false. The failed
        // read yields an empty string, and each failure writes its own log message.
        Assert.False(FileManager.WriteToFile(Path.Combine("missing", "a.dat"), "x"));
        Assert.False(FileManager.LoadFromFile("none.dat", out string none));
        Assert.Equal("", none);
        Assert.Contains("Failed to write to", Log.ToString());
        Assert.Contains("Failed to read from", Log.ToString());
    }
}
