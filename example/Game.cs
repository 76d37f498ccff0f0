/*
 * Builds, in code, all the game's assets and its two scenes, then lets a caller act as the player.
 * Start resets the engine, sets the save path, runs BuildAssets and registers MainMenu and Stage1
 * as scene builders before loading MainMenu, so the static prefab fields are filled before any
 * scene reads them. Prefabs are children of one inactive root kept across loads, so they sit
 * outside the active hierarchy and GameObject.Find never returns them. The builders wire fields
 * directly, using the reflective Set extension for non-public ones, and Press and LookAt feed
 * actions through the input system a frame at a time.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: the game's assets and its two scenes, MainMenu and Stage1, built in code as
/// their files would hold them, and the player's hands on the devices.
/// </summary>
public static class Game
{
    /// <summary>
    /// Used both as object layers and as bit positions in masks: EnemyLayer 8 becomes 1 &lt;&lt; 8
    /// = 256 in Soldier, and PickableLayer 9 becomes 512 for the player's pick mask.
    /// </summary>
    public const int PlayerLayer = 7, EnemyLayer = 8, PickableLayer = 9;
    /// <summary>
    /// The same two speeds are given to PlayerRotation in BuildPlayer; LookAt divides a wanted turn
    /// by whichever matches the aiming state, so 30 degrees while aiming is sent as 30 / 0.5 = 60.
    /// </summary>
    const float LookSpeed = 1f, ScopeSpeed = 0.5f;

    // Prefabs live under an inactive root that is kept across loads, as assets would be.
    static Transform prefabs;
    /// <summary>
    /// Filled only by BuildAssets; Weapons must exist before Soldier runs, since armed soldiers
    /// clone weapons[0].
    /// </summary>
    public static WeaponsDataBase Weapons;
    public static GameObject Enemy, ArmedEnemy, Grenade, HealingItem, GrenadeItem, Intel, TaskLine;
    public static ParticleSystem Impact;
    public static AudioMixer Mixer;

    /// <summary>
    /// Launches the game as a player would: a clean engine, the save folder, then MainMenu.
    /// </summary>
    public static void Start(string saveFolder)
    {
        // Order matters here: the save path and the assets must be in place before LoadScene,
        // because the MainMenu builder reads Weapons and Mixer.
        Engine.Reset();
        Application.persistentDataPath = saveFolder;
        BuildAssets();
        SceneManager.Register("MainMenu", MainMenu);
        SceneManager.Register("Stage1", Stage1);
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// GameObject.Find skips inactive objects and gives null when nothing matches, so this throws a
    /// NullReferenceException for a closed panel or a missing name.
    /// </summary>
    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Looked up by tag on every access, so it follows the player of the current Stage1 and gives
    /// null in MainMenu, where nothing carries the Player tag.
    /// </summary>
    public static GameObject Player => GameObject.FindGameObjectWithTag("Player");

    // Presses a button (or moves a stick) for one frame, then lets it go.
    public static void Press(string action, object value = null)
    {
        // A null value stands for a button press and is sent as true; the release sends
        // Vector2.zero after a stick value and false otherwise, so the action is held for exactly
        // one Engine.Step.
        InputSystem.Perform(action, value ?? true);
        Engine.Step();
        InputSystem.Perform(action, value is Vector2 ? Vector2.zero : false);
    }

    // Turns the player's view onto a point, as a mouse would: yaw on the body, pitch on the neck.
    public static void LookAt(Vector3 target)
    {
        // Both headings come from Atan2(x, z), so 0 degrees faces +z and 90 faces +x; yaw is the
        // target's heading minus the body's, pitch the target's elevation seen from the neck minus
        // the neck's current elevation.
        Transform neck = Player.transform.Find("Neck");
        Vector3 way = target - neck.position;
        float yaw = Angle(Math.Atan2(way.x, way.z)) - Angle(Math.Atan2(Player.transform.forward.x, Player.transform.forward.z));
        float pitch = Angle(Math.Atan2(way.y, Math.Sqrt(way.x * way.x + way.z * way.z))) - Angle(Math.Asin(neck.forward.y));
        // Wraps yaw into -180 to 180 so the shorter turn is taken: a raw 350 gives (350 + 540) %
        // 360 - 180 = -10. Both headings lie within ±180, so yaw + 540 stays positive and the
        // remainder never goes negative.
        yaw = (yaw + 540) % 360 - 180;
        // Aiming uses the slower scope speed, so the same angle needs twice the input: 20 degrees
        // is sent as 40.
        float speed = Player.GetComponent<PlayerShoot>().isAiming ? ScopeSpeed : LookSpeed;
        Press("Rotation", new Vector2(yaw / speed, pitch / speed));
        // One more frame runs after Press's release frame before the caller continues.
        Engine.Step();
    }

    /// <summary>
    /// Radians to degrees: Math.PI / 2 gives 90.
    /// </summary>
    static float Angle(double radians) => (float)(radians * 180 / Math.PI);

    // Sets a field as the inspector would, private ones included.
    public static T Set<T>(this T target, string field, object value)
    {
        // Walks from the runtime type up through each base type, since DeclaredOnly limits
        // GetField to fields declared on that exact type; a private field of a base class is found
        // at the level that declares it, and a name declared again in a subclass resolves to the
        // most derived one.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null)
            {
                f.SetValue(target, value);
                // Returns the target so calls chain, as in Soldier's ai.Set(...).Set(...).
                return target;
            }
        }
        // A field absent from the whole type chain throws rather than being ignored; a value of
        // the wrong type makes SetValue throw an ArgumentException instead.
        throw new MissingFieldException(target.GetType().Name, field);
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", int layer = 0)
    {
        GameObject go = new GameObject(name) { tag = tag, layer = layer };
        // Parents without keeping the world position, so x, y and z are local to the parent; with
        // a null parent they are world coordinates.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Each widget gets its own child object named after it, which is how Program and the scripts
    /// later reach it by name.
    /// </summary>
    static T Widget<T>(string name, Transform parent) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    /// <summary>
    /// Always a cube of the given edge; Floor, Ladder and Gate overwrite size afterwards for other
    /// shapes.
    /// </summary>
    static BoxCollider Box(GameObject go, float size, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = Vector3.one * size;
        box.isTrigger = trigger;
        return box;
    }

    static GameObject Pickable(string name, string tag = "Untagged")
    {
        // Pickables go on PickableLayer so the player's pickableWeapon mask, 1 << 9, covers them;
        // the 0.4 cube is their collider.
        GameObject go = Obj(name, prefabs, tag: tag, layer: PickableLayer);
        Box(go, 0.4f);
        go.AddComponent<PickableObject>();
        return go;
    }

    /// <summary>
    /// One animator state per tuple, added in the order given: the parameter that names it, its
    /// length in seconds and its event names.
    /// </summary>
    static RuntimeAnimatorController Controller(params (string parameter, float length, string[] events)[] states)
    {
        RuntimeAnimatorController controller = new RuntimeAnimatorController();
        foreach (var s in states)
        {
            controller.AddState(s.parameter, s.length, s.events);
        }
        return controller;
    }

    static void BuildAssets()
    {
        // The root is made inactive before anything is added under it, so every prefab below stays
        // outside the active hierarchy; DontDestroyOnLoad then keeps it across scene loads.
        GameObject root = Obj("Prefabs");
        root.SetActive(false);
        Object.DontDestroyOnLoad(root);
        prefabs = root.transform;
        Mixer = new AudioMixer();
        Impact = Obj("Impact", prefabs).AddComponent<ParticleSystem>();
        Impact.duration = 0.5f;
        // Order is relied on: Soldier and BuildPlayer equip weapons[0], the Pistol, and Stage1
        // places the pickup of weapons[2], the Sniper. Arguments run fireRate, munitionsType,
        // magazine, low and critical damage, fire animation length and hard scope, so the Rifle
        // has fire rate 2, type 2, 30 rounds, 20/40 damage and a 0.1 s fire state.
        Weapons = new WeaponsDataBase
        {
            weapons = new[]
            {
                Weapon("Pistol", 0, 0, 12, 2, 5, 0.25f, false),
                Weapon("Rifle", 2, 2, 30, 20, 40, 0.1f, false),
                Weapon("Sniper", 0, 4, 5, 90, 120, 1f, true)
            }
        };

        // These come after Weapons because the armed soldier clones weapons[0].
        Enemy = Soldier("Enemy", false);
        ArmedEnemy = Soldier("ArmedEnemy", true);
        HealingItem = Pickable("HealingItem", "healingItem");
        GrenadeItem = Pickable("GrenadeItem", "GrenadeItem");
        Intel = Pickable("Intel");

        // Program's Hud reads this layout: child 0 of child 0, the Check under Box, as the tick,
        // and the child named Description as the task text.
        TaskLine = Obj("Task", prefabs);
        Obj("Check", Obj("Box", TaskLine.transform).transform);
        Widget<Text>("Description", TaskLine.transform);

        Grenade = Obj("Grenade", prefabs);
        Grenade grenade = Grenade.AddComponent<Grenade>();
        grenade.timeToExplode = 3;
        Rigidbody body = Grenade.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        Grenade.AddComponent<SphereCollider>().radius = 0.1f;
        grenade.visual = Obj("Visual", Grenade.transform);
        grenade.explosionPack = Obj("ExplosionPack", Grenade.transform);
        // The explosion pack, holding the Explosion with damage 60 and radius 4 and the Fire
        // particles, is built inactive under the grenade.
        grenade.explosionPack.SetActive(false);
        Explosion explosion = grenade.explosionPack.AddComponent<Explosion>();
        explosion.damage = 60;
        explosion.radius = 4;
        grenade.particles = new[] { Widget<ParticleSystem>("Fire", grenade.explosionPack.transform) };
    }

    /// <summary>
    /// Builds one weapon prefab plus its pickup; each refers to the other through PickableModel and
    /// weaponModel, and both carry the same weapon name.
    /// </summary>
    static GameObject Weapon(string name, int fireRate, int munitionsType, int magazine, float lowDamage, float criticalDamage, float fireLength, bool hardScope)
    {
        GameObject go = Obj(name, prefabs);
        Weapon weapon = go.AddComponent<Weapon>();
        weapon.weaponName = name;
        weapon.fireRate = fireRate;
        weapon.munitionsType = munitionsType;
        weapon.defaultMagazine = magazine;
        weapon.lowDamage = lowDamage;
        weapon.criticalDamage = criticalDamage;
        weapon.range = 50;
        weapon.recoil = 0.2f;
        weapon.hasAHardScope = hardScope;
        weapon.scopeView = hardScope ? 10 : 40;
        weapon.icon = new Sprite { name = name + "Icon" };
        weapon.canon = Obj("Canon", go.transform, z: 0.5f).transform;
        weapon.muzzleFlash = Widget<ParticleSystem>("MuzzleFlash", weapon.canon);
        weapon.canonSound = go.AddComponent<AudioSource>();
        weapon.gunShotSound = new AudioClip();
        // The player's controller has one state per action; launchGrenade carries two events,
        // SpawnGrenade then ThrowGrenade, and the fire state lasts the weapon's own fireLength.
        weapon.PlayerAnimator = Controller(("fire", fireLength, new[] { "shoot" }), ("reload", 1f, new[] { "reload" }),
            ("aim", 0.2f, new[] { "Aiming" }), ("healing", 1f, new[] { "HealthSelf" }),
            ("launchGrenade", 1f, new[] { "SpawnGrenade", "ThrowGrenade" }));
        // Enemies get only fire and reload, each with a fixed length.
        weapon.EnemyAnimator = Controller(("fire", 1f, new[] { "shoot" }), ("reload", 2f, new[] { "reload" }));

        // The pickup is tagged PickableWeapon, put on PickableLayer and given a non-kinematic
        // Rigidbody, unlike the soldiers' kinematic ones.
        GameObject pickable = Obj(name + "Pickup", prefabs, tag: "PickableWeapon", layer: PickableLayer);
        Box(pickable, 0.5f);
        PickableWeapon pick = pickable.AddComponent<PickableWeapon>();
        pick.weaponModel = go;
        pick.weaponName = name;
        pickable.AddComponent<Rigidbody>();
        weapon.PickableModel = pickable;
        return go;
    }

    static GameObject Soldier(string name, bool armed)
    {
        // Soldiers are tagged Enemy, which Program's fight loop searches for, and sit on
        // EnemyLayer.
        GameObject go = Obj(name, prefabs, tag: "Enemy", layer: EnemyLayer);
        go.AddComponent<NavMeshAgent>().speed = 3;
        go.AddComponent<EnemyStatus>();
        EnemyAI ai = go.AddComponent<EnemyAI>();
        EnemyShoot shoot = go.AddComponent<EnemyShoot>();
        // healthBar goes through Set, so it may be a non-public field.
        go.AddComponent<EnemyUI>().Set("healthBar", Widget<Image>("HealthBar", go.transform));
        shoot.anim = go.AddComponent<Animator>();
        go.AddComponent<Rigidbody>().isKinematic = true;
        CapsuleCollider body = go.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0, 1, 0);
        body.radius = 0.4f;
        Transform neck = Obj("Neck", go.transform, y: 1.5f).transform;
        // The weapon holder is a child of the neck, so it follows the neck's rotation.
        shoot.weaponHolder = Obj("WeaponHolder", neck, 0.2f, -0.1f, 0.2f).transform;
        shoot.Set("propsImpact", Impact);
        // Eyes and head share a height of 1.7 above the soldier's origin, the neck 1.5; the masks
        // work out to whatIsPlayer 1 << 7 = 128 and whoAreAllies 1 << 8 = 256.
        ai.Set("Eyes", Obj("Eyes", go.transform, y: 1.7f).transform).Set("head", Obj("Head", go.transform, y: 1.7f).transform).Set("neck", neck)
            .Set("whatIsPlayer", (LayerMask)(1 << PlayerLayer)).Set("whoAreAllies", (LayerMask)(1 << EnemyLayer));
        ai.cryRange = 10;
        ai.walkPointRange = 5;
        ai.sightRange = 70;
        if (armed)
        {
            // The Pistol clone is parented to the holder, still under the inactive prefab root.
            Object.Instantiate(Weapons.weapons[0], shoot.weaponHolder);
        }
        return go;
    }

    static void MainMenu()
    {
        Obj("EventSystem").AddComponent<EventSystem>();
        // LevelLoader and its loading screen, bar and text live in MainMenu; Program's Load polls
        // them through LevelLoader.instance.
        LevelLoader loader = Obj("LevelLoader").AddComponent<LevelLoader>();
        loader.loadingScreen = Obj("LoadingScreen", loader.transform);
        loader.loadingBar = Widget<Slider>("LoadingBar", loader.loadingScreen.transform);
        loader.progressText = Widget<Text>("ProgressText", loader.loadingScreen.transform);

        Inventory inventory = Obj("Inventory").AddComponent<Inventory>();
        inventory.weapons = Weapons;
        // Index 1, the Rifle, is the starting primary weapon.
        inventory.primWeap = 1;

        GameObject canvas = Obj("MainMenuCanvas", tag: "MenuUI");
        MainMenuScript menu = canvas.AddComponent<MainMenuScript>();
        menu.MissionMenu = Obj("MissionMenu", canvas.transform);
        GameObject description = Obj("Stage1Description", menu.MissionMenu.transform);
        description.SetActive(false);
        // The one description is index 0, which Program opens with loadDescription(0); it starts
        // inactive.
        menu.MissionMenu.AddComponent<MissionsPanel>().descScreens = new[] { description };

        menu.SettingsMenu = Obj("SettingsMenu", canvas.transform);
        SettingsMenu settings = menu.SettingsMenu.AddComponent<SettingsMenu>();
        Transform panel = menu.SettingsMenu.transform;
        settings.audioMixer = Mixer;
        settings.resolutionDropdown = Widget<Dropdown>("Resolution", panel);
        settings.resolutionDropdown.captionText = Widget<Text>("ResolutionLabel", panel);
        settings.ApplyButton = Widget<Button>("Apply", panel);
        settings.MasterVolumeUI = Widget<Slider>("MasterVolume", panel);
        settings.VFXVolumeUI = Widget<Slider>("VFXVolume", panel);
        settings.BGMVolumeUI = Widget<Slider>("BGMVolume", panel);
        settings.isFullscreenUI = Widget<Toggle>("Fullscreen", panel);
        settings.graphicsUI = Widget<Dropdown>("Quality", panel);
        // Quality names in order Low, Medium, High, so graphicQuality 2 below names High.
        settings.graphicsUI.options.AddRange(new[] { "Low", "Medium", "High" });
        settings.resolutionWidth = 1920;
        settings.resolutionHeight = 1080;
        settings.isFullscreen = true;
        settings.graphicQuality = 2;

        menu.InventoryMenu = Obj("InventoryMenu", canvas.transform);
        InventoryMenu inventoryMenu = menu.InventoryMenu.AddComponent<InventoryMenu>();
        panel = menu.InventoryMenu.transform;
        GameObject primary = Obj("PrimaryPanel", panel), secondary = Obj("SecondaryPanel", panel);
        // Index order carries meaning for Program's calls: WeaponPanel 0 is primary and 1
        // secondary, PWeaponsListByType 0 rifles and 1 snipers, SWeaponsListByType 0 pistols.
        inventoryMenu.WeaponPanel = new[] { primary, secondary };
        inventoryMenu.PWeaponsListByType = new[] { Obj("Rifles", primary.transform), Obj("Snipers", primary.transform) };
        inventoryMenu.SWeaponsListByType = new[] { Obj("Pistols", secondary.transform) };
        Widget<Button>("RifleButton", inventoryMenu.PWeaponsListByType[0].transform);
        Widget<Button>("SniperButton", inventoryMenu.PWeaponsListByType[1].transform);
        Widget<Button>("PistolButton", inventoryMenu.SWeaponsListByType[0].transform);
        inventoryMenu.PrimaryWeaponImage = Widget<Image>("PrimaryWeaponImage", panel);
        inventoryMenu.SecondaryWeaponImage = Widget<Image>("SecondaryWeaponImage", panel);
        inventoryMenu.PrimaryWeaponName = Widget<Text>("PrimaryWeaponName", panel);
        inventoryMenu.SecondaryWeaponName = Widget<Text>("SecondaryWeaponName", panel);

        MenuSoldier soldier = Obj("MenuSoldier").AddComponent<MenuSoldier>();
        soldier.gameObject.AddComponent<NavMeshAgent>().speed = 2;
        // Two waypoints on the z axis, 5 ahead of and 3 behind the origin, for an agent at speed
        // 2.
        soldier.pointNorth = Obj("North", z: 5).transform;
        soldier.pointSouth = Obj("South", z: -3).transform;
        Obj("CursorManager").AddComponent<CursorManagement>();
    }

    static void Stage1()
    {
        // A unit cube resized to 300 x 1 x 300 and centred half a unit down, so its top face is at
        // y = 0; it stays on layer 0, the only layer in the player's GroundLayers mask.
        Box(Obj("Floor", y: -0.5f), 1).size = new Vector3(300, 1, 300);
        Obj("EventSystem").AddComponent<EventSystem>();

        Transform hud = Obj("HUD").transform;
        foreach (string text in new[] { "MagazineUI", "AmmoUI", "WeaponNameUI", "InteractionUI" })
        {
            Widget<Text>(text, hud);
        }
        foreach (string image in new[] { "WeaponIconUI", "ScopeUI", "HealthUI" })
        {
            Widget<Image>(image, hud);
        }
        Obj("crossHair", hud);
        // Two healing and two grenade icons, matching maxHealingItems and maxGrenades of 2 in
        // BuildPlayer; they carry tags rather than distinct names.
        for (int i = 0; i < 2; i++)
        {
            Obj("HealingIcon", hud, tag: "healthItemsIcon");
            Obj("GrenadeIcon", hud, tag: "grenadeIcon");
        }
        Obj("TasksList", hud, tag: "TaskList");

        GameObject pauseMenu = Obj("PauseMenu", tag: "MenuUI");
        GameObject deathScreen = Obj("DeathScreen", tag: "MenuUI");
        foreach (string button in new[] { "ResumeButton", "MainMenuButton", "RestartButton" })
        {
            Widget<Button>(button, pauseMenu.transform);
        }
        Widget<Button>("RetryButton", deathScreen.transform);
        // Both menus are hidden only after their buttons exist, so Find cannot reach them until
        // they are shown.
        pauseMenu.SetActive(false);
        deathScreen.SetActive(false);
        GameObject manager = Obj("GameManager");
        manager.AddComponent<MenuInput>();
        // PauseScript and TestManager share the same pause menu and HUD objects on one
        // GameManager.
        PauseScript pause = manager.AddComponent<PauseScript>();
        pause.PauseUI = pauseMenu;
        pause.HUD = hud.gameObject;
        TestManager deaths = manager.AddComponent<TestManager>();
        deaths.Menu = pauseMenu;
        deaths.HUD = hud.gameObject;
        deaths.deadScreen = deathScreen;
        GameObject input = Obj("GameplayInput");
        input.AddComponent<PlayerInput>();
        input.AddComponent<GameplayInput>();

        BuildPlayer();

        StageMissionsManager missions = Obj("Missions").AddComponent<StageMissionsManager>();
        missions.taskUI = TaskLine;
        WaveEliminationMission wave = Widget<WaveEliminationMission>("WaveElimination", missions.transform);
        wave.EnemyModel = Enemy;
        // The wave spawns 30 units ahead along z, inside the 60-unit radius Program's fight loop
        // aims within.
        wave.spawnPoint = Obj("WaveSpawn", z: 30).transform;
        wave.targetsNumber = 3;
        wave.spawnAreaSize = 8;
        wave.weapons = Weapons;
        ItemCollectMission collect = Widget<ItemCollectMission>("ItemCollect", missions.transform);
        collect.description = "Collect the intel";
        collect.CollectableModel = new[] { Intel };
        // Two intel spawn points on either side of x = 0, 2.5 ahead and 0.2 above the floor.
        collect.spawns = new[] { Obj("IntelSpawn", x: 1.5f, y: 0.2f, z: 2.5f).transform, Obj("IntelSpawn", x: -1.5f, y: 0.2f, z: 2.5f).transform };

        // Sniper pickup at z = -3, between a healing item at x = -2 and a grenade item at x = 2.
        Object.Instantiate(Weapons.weapons[2].GetComponent<Weapon>().PickableModel, new Vector3(0, 0.25f, -3), Quaternion.identity);
        Object.Instantiate(HealingItem, new Vector3(-2, 0.2f, -3), Quaternion.identity);
        Object.Instantiate(GrenadeItem, new Vector3(2, 0.2f, -3), Quaternion.identity);
        Obj("WeaponSpawner", x: 8, y: 1).AddComponent<weaponSpawner>().Set("weaponsDB", Weapons);
        GameObject ladder = Obj("Ladder", x: -8, y: 2.5f);
        // A trigger 5 tall centred at y = 2.5, so it spans from the floor up to y = 5.
        Box(ladder, 1, true).size = new Vector3(1, 5, 1);
        ladder.AddComponent<Ladders>();

        // The armed spawner and its 40 x 4 x 30 gate trigger sit at 150, 150, about 212 units from
        // the origin and so outside Program's 60-unit search.
        EnemySpawner spawner = Obj("EnemySpawner", x: 150, z: 150).AddComponent<EnemySpawner>();
        spawner.EnemyModel = ArmedEnemy;
        spawner.spawnPoint = spawner.transform;
        spawner.minNumber = 5;
        spawner.maxNumber = 6;
        GameObject gate = Obj("Gate", x: 150, y: 1, z: 150);
        Box(gate, 1, true).size = new Vector3(40, 4, 30);
        // The gate's controller has a single isOpen state with no events, and SpawnTrigger gets
        // that same Animator.
        gate.AddComponent<Animator>().runtimeAnimatorController = Controller(("isOpen", 1f, new string[0]));
        gate.AddComponent<SpawnTrigger>().gateAnim = gate.GetComponent<Animator>();

        // Starts 3 above the floor with mass 2; Program throws the grenade at it and prints how
        // far it moved.
        GameObject crate = Obj("Crate", x: 5, y: 3, z: 5);
        Box(crate, 0.5f);
        crate.AddComponent<Rigidbody>().mass = 2;
        crate.AddComponent<Object>();
        GameObject ray = Obj("TestRay", y: 1, z: -1);
        // Turned 180 degrees about y, so its forward is -z.
        ray.transform.rotation = Quaternion.Euler(0, 180, 0);
        ray.AddComponent<Test>();
    }

    static void BuildPlayer()
    {
        // Tagged Player for Game.Player and put on PlayerLayer 7, which the aim mask leaves out.
        GameObject player = Obj("Player", tag: "Player", layer: PlayerLayer);
        player.AddComponent<Rigidbody>().mass = 70;
        CapsuleCollider body = player.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0, 1, 0);
        body.radius = 0.4f;
        player.AddComponent<Animator>();
        player.AddComponent<PlayerInput>();
        player.AddComponent<PlayerInputs>();
        PlayerStatus status = player.AddComponent<PlayerStatus>();
        status.regenerationRate = 25;
        status.timeForRegen = 3;
        // GroundLayers mask 1 is layer 0 only, the Floor's layer.
        player.AddComponent<PlayerMovement>().Set("GroundLayers", (LayerMask)1).Set("thrusterForce", 350f);

        // Cameras, holder and hand all hang off the neck at 1.6, the point LookAt measures pitch
        // from.
        Transform neck = Obj("Neck", player.transform, y: 1.6f).transform;
        Camera cam = Widget<Camera>("MainCamera", neck), weaponCam = Widget<Camera>("WeaponCamera", neck);
        Transform holder = Obj("WeaponHolder", neck, 0.2f, -0.2f, 0.3f).transform;
        // The player starts with a Pistol clone in the holder.
        Object.Instantiate(Weapons.weapons[0], holder);
        Transform hand = Obj("Hand", neck, 0.3f, -0.3f, 0.5f).transform;
        // aimedObject is ~(1 << 7), every layer except PlayerLayer, so the player's own capsule is
        // left out.
        Widget<AimPoint>("AimPoint", player.transform).Set("cam", cam).aimedObject = ~(1 << PlayerLayer);
        player.AddComponent<PlayerRotation>().Set("Neck", neck).Set("lookSpeed", LookSpeed).Set("scopeSpeed", ScopeSpeed);

        PlayerShoot shoot = player.AddComponent<PlayerShoot>();
        // Holder, the hand, is a separate transform from weaponHolder; both sit under the neck.
        shoot.Set("cam", cam).Set("weaponCam", weaponCam).Set("weaponHolder", holder).Set("Holder", hand).Set("propsImpact", Impact);
        shoot.grenadeModel = Grenade;
        shoot.throwForce = 8;
        shoot.maxHealingItems = 2;
        shoot.maxGrenades = 2;
        shoot.MaxMunitions = new[] { 36, 90, 120, 24, 15 };
        player.AddComponent<PlayerUI>().weaponCam = weaponCam;
        PlayerWeapon weapons = player.AddComponent<PlayerWeapon>();
        weapons.cam = cam;
        weapons.weaponHolder = holder;
        weapons.pickDistance = 4;
        // Pick mask 1 << 9 = 512, the layer every Pickable and weapon pickup is on.
        weapons.Set("pickableWeapon", (LayerMask)(1 << PickableLayer));
        player.AddComponent<Player>();
    }
}
