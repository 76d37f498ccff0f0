/*
 * Runs one scripted playthrough and prints each result as a line starting with "# ". It seeds the
 * random generator, starts the game in the save folder, then drives the main menu's missions,
 * inventory and settings panels by calling their handlers directly, loads Stage1, fights the wave,
 * collects the intel, heals, throws a grenade at the crate, pauses, returns to the menu and quits.
 * Engine.Step advances frames between actions, Load waits out the loading screen, and Panels and
 * Hud turn what is on screen into text.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: launches the game and plays one scripted session through the scripts' own handlers
/// and inputs, printing what the screens show. The first argument is the save folder.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // The first argument, or "saves", is made absolute, so the printed path and the files read
        // below refer to the same place whatever the working directory.
        string saveFolder = Path.GetFullPath(args.Length > 0 ? args[0] : "saves");
        // A fixed seed of 7 keeps runs repeatable.
        UnityEngine.Random.InitState(7);
        Game.Start(saveFolder);
        Engine.Step();
        Say($"Main menu, saves in {saveFolder}: {Panels()}");

        MainMenuScript menu = Game.Find<MainMenuScript>("MainMenuCanvas");
        // Handlers are called directly, as the menu's buttons would call them.
        menu.PlayButton();
        Game.Find<MissionsPanel>("MissionMenu").loadDescription(0);
        Say($"Play: {Panels()}, Stage1 description shown: {GameObject.Find("Stage1Description") != null}");

        menu.InventoryButton();
        Engine.Step();
        InventoryMenu inventory = Game.Find<InventoryMenu>("InventoryMenu");
        inventory.SelectWeapon(0);
        inventory.SelectPrimaryTypeOfWeapon(1);
        inventory.selectPrimary(2);
        inventory.Disabler(GameObject.Find("SniperButton"));
        inventory.SelectPrimaryTypeOfWeapon(0);
        inventory.selectPrimary(1);
        inventory.Disabler(GameObject.Find("RifleButton"));
        inventory.SelectWeapon(1);
        inventory.SelectSecondaryTypeOfWeapon(0);
        inventory.selectSecondary(0);
        Engine.Step();
        Say($"Inventory: {Panels()}; primary {inventory.PrimaryWeaponName.text} ({inventory.PrimaryWeaponImage.sprite.name}), secondary {inventory.SecondaryWeaponName.text} ({inventory.SecondaryWeaponImage.sprite.name})");

        menu.SettingsButton();
        Engine.Step();
        SettingsMenu settings = Game.Find<SettingsMenu>("SettingsMenu");
        Say($"Settings: {Panels()}; resolutions {string.Join(", ", settings.resolutionDropdown.options)}, shown {settings.resolutionDropdown.captionText.text}");
        settings.SetMasterVolume(-12);
        settings.SetQuality(1);
        settings.SetResolution(0);
        Engine.Step();
        Game.Mixer.GetFloat("MasterVolume", out float volume);
        Say($"Changed: master volume {volume} dB, quality {QualitySettings.GetQualityLevel()}, screen {Screen.currentResolution.width} x {Screen.currentResolution.height}, Apply enabled: {settings.ApplyButton.interactable}");
        settings.ApplySetting();
        Engine.Step();
        Say($"Applied: Apply enabled: {settings.ApplyButton.interactable}, SettingsData.dat {File.ReadAllText(Path.Combine(saveFolder, "SettingsData.dat"))}");

        menu.loadMission("Stage1");
        Load();
        Engine.Step();
        Hud();

        StageMissionsManager missions = Game.Find<StageMissionsManager>("Missions");
        // Ends when the first task is done or after 200 rounds, whichever comes first.
        for (int round = 0; round < 200 && !missions.TasksDone[0]; round++)
        {
            // Nearest Enemy-tagged object within 60 of the origin, which leaves out the spawner's
            // soldiers at 150, 150.
            GameObject target = GameObject.FindGameObjectsWithTag("Enemy").Where(e => e.transform.position.magnitude < 60)
                .OrderBy(e => e.transform.position.magnitude).FirstOrDefault();
            if (target != null)
            {
                // Aims one unit above the enemy's origin.
                Game.LookAt(target.transform.position + Vector3.up);
                // Fire is held for five frames, then released.
                InputSystem.Perform("FireAuto", true);
                Engine.Step(5);
                InputSystem.Perform("FireAuto", false);
            }
            Engine.Step();
            // The HUD is printed only on rounds with no enemy in reach.
            if (target == null)
            {
                Hud();
            }
        }
        Game.Press("Reload");
        Engine.Step();
        Say("Reloaded");
        Hud();

        // Searches again after each pickup until no active intel clone is left.
        for (GameObject intel = GameObject.Find("Intel(Clone)"); intel != null; intel = GameObject.Find("Intel(Clone)"))
        {
            Game.LookAt(intel.transform.position);
            Engine.Step();
            Say($"Looking at {intel.name}: prompt shown {Game.Player.GetComponent<PlayerUI>().interactionText.gameObject.activeSelf}");
            Hud();
            Game.Press("Interact");
            Engine.Step(2);
        }
        Engine.Step(2);
        Hud();
        Say($"Stage clear: {missions.missionClear}");

        PlayerShoot shoot = Game.Player.GetComponent<PlayerShoot>();
        Game.Press("Healing");
        Engine.Step();
        Say($"Healing item used: {shoot.healingItems} left, icons shown {shoot.healingIcons.Count(i => i.activeSelf)}");
        Hud();

        GameObject crate = GameObject.Find("Crate");
        Vector3 crateAt = crate.transform.position;
        Game.LookAt(crateAt + Vector3.up * 2);
        Game.Press("GrenadeLaunch");
        Engine.Step();
        Say($"Grenade thrown: {shoot.grenades} left, icons shown {shoot.grenadeIcons.Count(i => i.activeSelf)}");
        // At most 300 frames are spent waiting for the grenade to go.
        for (int frame = 0; frame < 300 && GameObject.Find("Grenade(Clone)") != null; frame++)
        {
            Engine.Step();
        }
        Say($"Grenade exploded and is gone: {GameObject.Find("Grenade(Clone)") == null}; crate pushed from {crateAt} to {crate.transform.position}");

        Game.Press("Pause");
        Engine.Step();
        Say($"Paused: pause menu shown {GameObject.Find("PauseMenu") != null}, HUD shown {GameObject.Find("HUD") != null}, time scale {Time.timeScale}, cursor {Cursor.lockState} visible {Cursor.visible}");
        Game.Find<PauseScript>("GameManager").BackMainMenu();
        Load();
        Say($"Back in {SceneManager.GetActiveScene().name}: {Panels()}, time scale {Time.timeScale}");

        Game.Find<MainMenuScript>("MainMenuCanvas").ExitButton();
        Say($"Quit. Stats.dat {File.ReadAllText(Path.Combine(saveFolder, "Stats.dat"))}");
        return 0;
    }

    static void Say(string line) => Console.WriteLine("# " + line);

    static string Panels()
    {
        // A closed panel is inactive, so GameObject.Find gives null and it prints as closed.
        return string.Join(", ", new[] { "MissionMenu", "SettingsMenu", "InventoryMenu" }.Select(p => p + (GameObject.Find(p) != null ? " open" : " closed")));
    }

    static void Load()
    {
        GameObject screen = LevelLoader.instance.loadingScreen;
        // Prints the loader's text and bar every frame until the loading screen is hidden.
        while (screen.activeSelf)
        {
            Say($"Loading screen: {LevelLoader.instance.progressText.text}, bar {LevelLoader.instance.loadingBar.value}");
            Engine.Step();
        }
        Say($"Loaded {SceneManager.GetActiveScene().name}, loading screen hidden");
    }

    static void Hud()
    {
        PlayerUI ui = Game.Player.GetComponent<PlayerUI>();
        StageMissionsManager missions = Game.Find<StageMissionsManager>("Missions");
        // Each task line's tick is the first child of its first child; an active tick prints [x].
        string tasks = string.Join(" ", missions.TasksUI.Select(t => (t.transform.GetChild(0).GetChild(0).gameObject.activeSelf ? "[x] " : "[ ] ") + t.transform.Find("Description").GetComponent<UnityEngine.UI.Text>().text));
        Say($"HUD: magazine {ui.Magazine.text}, ammo {ui.Ammos.text}, weapon {ui.weaponName.text} ({ui.weaponIcon.sprite.name}), health {ui.health.fillAmount:P0}, prompt {(ui.interactionText.gameObject.activeSelf ? ui.interactionText.text : "-")}; tasks {tasks}");
    }
}
