/*
 * Checks the player in a loaded stage through simulated input: walking, sprinting, jumping,
 * ladders, looking and aiming, firing, reloading, the HUD, healing, grenades, death, regeneration
 * and pickups. Game.Press gives input for one frame and Hold keeps a value in place. Engine.Step
 * then advances frames, and the test reads component state or looks up scene objects. Tests that
 * shoot at an enemy take Wave[0]. The expected numbers depend on the stage layout and on the
 * weapon and health values the stage starts with.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PlayerTests : GameTest
{
    /// <summary>
    /// The neck carries the look pitch. Pitch turns the y of its forward vector into degrees with
    /// asin, so a neck tilted 10 degrees up reads 10.
    /// </summary>
    static Transform Neck => Player.transform.Find("Neck");
    static float Pitch => (float)(System.Math.Asin(Neck.forward.y) * 180 / System.Math.PI);

    [Fact]
    public void Player_walks_sprints_forward_and_jumps_when_grounded()
    {
        LoadStage(false);
        // Holding forward for ten frames covers 0.5 to 0.6. Holding sprint as well roughly doubles
        // that, to 1.1 to 1.2.
        Hold("Movement", new Vector2(0, 1));
        Assert.InRange(Moved(10), 0.5f, 0.6f);
        Hold("Sprint", true);
        Assert.InRange(Moved(10), 1.1f, 1.2f);
        Hold("Movement", Vector2.zero);
        Engine.Step();

        // A jump must rise more than 0.5 within ten frames, and after 60 more frames the player is
        // back at height 0, to two decimals.
        Game.Press("Jump");
        Assert.True(Moved(10, 1) > 0.5f);
        Engine.Step(60);
        Assert.Equal(0, Player.transform.position.y, 2);
    }

    [Fact]
    public void Sprint_needs_forward_input_and_no_fire_and_the_dead_do_not_move()
    {
        LoadStage(false);
        // With sprint held, sideways input still moves at walking pace, 0.6 in ten frames. Forward
        // input with automatic fire held is also limited to that pace.
        Hold("Sprint", true);
        Hold("Movement", new Vector2(1, 0));
        Engine.Step();
        Assert.Equal(0.6f, Moved(10, 0), 2);
        Hold("Movement", new Vector2(0, 1));
        Hold("FireAuto", true);
        Engine.Step();
        Assert.Equal(0.6f, Moved(10), 2);

        // 100 damage from full health kills the player, and after that input no longer moves them.
        Health.Takedamages(100);
        Engine.Step();
        Assert.Equal(0, Moved(10));
    }

    [Fact]
    public void Ladder_turns_forward_input_into_climbing_until_the_player_leaves_it()
    {
        LoadStage(false);
        // Placing the player at x = -8 puts them on the ladder, where forward input climbs more
        // than 0.8 in twenty frames. Moving back to the origin clears onLadder on the next frame.
        Player.GetComponent<Rigidbody>().position = new Vector3(-8, 0, 0);
        Hold("Movement", new Vector2(0, 1));
        Assert.True(Moved(20, 1) > 0.8f);
        Assert.True(Player.GetComponent<PlayerMovement>().onLadder);
        Player.GetComponent<Rigidbody>().position = Vector3.zero;
        Engine.Step();
        Assert.False(Player.GetComponent<PlayerMovement>().onLadder);
    }

    [Fact]
    public void Look_turns_the_body_by_yaw_and_the_neck_by_pitch_within_the_limit_slower_when_aiming()
    {
        LoadStage(false);
        // Rotation (30, 10) turns the body 30 degrees of yaw and the neck 10 degrees of pitch. A
        // further 100 upward stops at the 45 limit.
        Game.Press("Rotation", new Vector2(30, 10));
        Engine.Step();
        Assert.Equal(30, Player.transform.rotation.eulerAngles.y, 1);
        Assert.Equal(10, Pitch, 1);
        Game.Press("Rotation", new Vector2(0, 100));
        Engine.Step();
        Assert.Equal(45, Pitch, 1);

        // While aiming, look input is halved: (10, -60) takes yaw from 30 to 35 and pitch from 45
        // to 15.
        Hold("Aim", true);
        Engine.Step(2);
        Game.Press("Rotation", new Vector2(10, -60));
        Engine.Step();
        Assert.Equal(35, Player.transform.rotation.eulerAngles.y, 1);
        Assert.Equal(15, Pitch, 1);

        // Each frame's look turns the view once, whether frames are shorter or longer than the
        // physics step.
        Hold("Rotation", new Vector2(2, 0));
        // Aim is still held, so each frame adds half of 2. Eight short frames take yaw from 35 to
        // 43, and two long frames then add 2 more, reaching 45.
        Engine.Step(8, 0.01f);
        Hold("Rotation", Vector2.zero);
        Engine.Step();
        Assert.Equal(43, Player.transform.rotation.eulerAngles.y, 1);
        Hold("Rotation", new Vector2(2, 0));
        Engine.Step(2, 0.06f);
        Hold("Rotation", Vector2.zero);
        Engine.Step();
        Assert.Equal(45, Player.transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void Aim_point_sits_on_an_aimed_layer_else_ten_thousand_units_ahead()
    {
        LoadStage();
        // Looking at the enemy's upper body puts the aim point within 0.6 of it. Setting the aimed
        // layer mask to the pickable layer alone makes the ray ignore the enemy, so the point
        // falls back to 10000 units from the neck.
        Transform aim = Player.transform.Find("AimPoint");
        GameObject enemy = Wave[0];
        Game.LookAt(enemy.transform.position + Vector3.up);
        Assert.True((aim.position - enemy.transform.position - Vector3.up).magnitude < 0.6f);

        aim.GetComponent<AimPoint>().aimedObject = 1 << Game.PickableLayer;
        Engine.Step();
        Assert.Equal(10000, (aim.position - Neck.position).magnitude, 0);
    }

    [Fact]
    public void Automatic_fire_spends_the_magazine_damages_the_enemy_hit_and_kicks_the_view()
    {
        LoadStage();
        EnemyStatus enemy = Wave[0].GetComponent<EnemyStatus>();
        // Six frames of automatic fire leave 28 of the 30 rounds, hurt the enemy without killing
        // it, and raise the view's pitch.
        Game.LookAt(enemy.transform.position + Vector3.up);
        float pitch = Pitch;
        Hold("FireAuto", true);
        Engine.Step(6);
        Hold("FireAuto", false);
        Engine.Step();
        Assert.Equal(28, Shoot.Magazine);
        Assert.InRange(enemy.health, 1, 80);
        Assert.True(Pitch > pitch);
    }

    [Fact]
    public void Single_shot_fires_once_a_press_and_a_shot_enemy_goes_to_check_where_it_came_from()
    {
        LoadStage();
        // SwitchWeapon makes the pistol current. Every enemy's sight range is set to zero, so the
        // target can react only to being hit.
        Game.Press("SwitchWeapon");
        Engine.Step(2);
        Assert.Equal("Pistol", Shoot.weaponName);
        EnemyAI enemy = Wave[0].GetComponent<EnemyAI>();
        foreach (GameObject soldier in Wave)
        {
            soldier.GetComponent<EnemyAI>().sightRange = 0;
        }
        Game.LookAt(enemy.transform.position + Vector3.up);
        // Holding Fire for fifteen frames fires once, from 12 rounds to 11. The hit enemy clears
        // oldPositionVerified and stores the player's position at the moment of the shot, (0, 0,
        // -1).
        enemy.oldPositionVerified = true;
        Player.GetComponent<Rigidbody>().position = new Vector3(0, 0, -1);
        Hold("Fire", true);
        Engine.Step(15);
        Assert.Equal(11, Shoot.Magazine);
        Assert.False(enemy.oldPositionVerified);
        Assert.Equal(new Vector3(0, 0, -1), enemy.playerOldPosition);
    }

    [Fact]
    public void Reload_fills_from_a_full_reserve_takes_what_is_left_of_a_short_one_and_waits_on_an_empty_one()
    {
        LoadStage(false);
        // From 10 rounds with a full reserve, reload fills the rifle to 30 and leaves 100 of the
        // 120 in Munitions[2]. With only 5 in reserve it adds all five, giving 15 and 0. With an
        // empty reserve the magazine stays at 10.
        Weapon rifle = Weapons.currentWeapon;
        rifle.currentMagazine = 10;
        Game.Press("Reload");
        Engine.Step();
        Assert.Equal((30, 100), (rifle.currentMagazine, Shoot.Munitions[2]));

        rifle.currentMagazine = 10;
        Shoot.Munitions[2] = 5;
        Shoot.reload();
        Assert.Equal((15, 0), (rifle.currentMagazine, Shoot.Munitions[2]));

        rifle.currentMagazine = 10;
        Game.Press("Reload");
        Engine.Step();
        Assert.Equal(10, rifle.currentMagazine);
    }

    [Fact]
    public void Aiming_narrows_both_cameras_and_hides_the_crosshair_and_a_shot_pushes_a_rigidbody()
    {
        LoadStage(false);
        // Aiming sets every camera under the neck to a 40 degree field of view and removes the
        // crosshair. Releasing aim restores 60 and shows the crosshair again.
        Hold("Aim", true);
        Engine.Step(2);
        Assert.All(Neck.GetComponentsInChildren<Camera>(), c => Assert.Equal(40, c.fieldOfView));
        Assert.Null(GameObject.Find("crossHair"));
        Hold("Aim", false);
        Engine.Step();
        Assert.All(Neck.GetComponentsInChildren<Camera>(), c => Assert.Equal(60, c.fieldOfView));
        Assert.NotNull(GameObject.Find("crossHair"));

        // One automatic shot at the crate must push it so that its x + z grows.
        Transform crate = GameObject.Find("Crate").transform;
        Vector3 before = crate.position;
        Game.LookAt(before);
        Game.Press("FireAuto");
        Engine.Step();
        Assert.True(crate.position.x + crate.position.z > before.x + before.z);
    }

    [Fact]
    public void Hud_shows_magazine_reserve_weapon_health_and_the_pick_up_prompt()
    {
        LoadStage(false);
        // After 50 damage the health bar shows half. Looking at the item at (-2, 0.2, -3) shows
        // the pick prompt, which ends right after "Pick ". The rifle's scope overlay stays off.
        Health.Takedamages(50);
        Game.LookAt(new Vector3(-2, 0.2f, -3));
        Engine.Step();
        PlayerUI ui = Player.GetComponent<PlayerUI>();
        Assert.Equal(("30", "120", "Rifle", "RifleIcon"), (ui.Magazine.text, ui.Ammos.text, ui.weaponName.text, ui.weaponIcon.sprite.name));
        Assert.Equal(0.5f, ui.health.fillAmount);
        Assert.True(ui.interactionText.gameObject.activeSelf);
        Assert.Equal("Press Action Button to Pick ", ui.interactionText.text);
        Assert.False(ui.scopeUI.enabled);
    }

    [Fact]
    public void Healing_item_restores_health_and_a_grenade_is_thrown_explodes_and_is_removed()
    {
        LoadStage(false);
        // The regeneration delay is raised to 20 so that only the item heals: 50 + 25 = 75,
        // leaving one item and one icon. The grenade thrown two units ahead explodes within 200
        // frames, is removed, and costs the player 60 health, leaving 15.
        Health.timeForRegen = 20;
        Health.Takedamages(50);
        Game.Press("Healing");
        Engine.Step();
        Assert.Equal((75f, 1), (Health.health, Shoot.healingItems));
        Assert.Single(Shoot.healingIcons, i => i.activeSelf);

        Game.LookAt(Player.transform.position + Player.transform.forward * 2);
        Game.Press("GrenadeLaunch");
        Engine.Step();
        Assert.Equal(1, Shoot.grenades);
        Assert.Single(Shoot.grenadeIcons, i => i.activeSelf);
        Assert.NotNull(GameObject.Find("Grenade(Clone)"));
        Engine.Step(200);
        Assert.Null(GameObject.Find("Grenade(Clone)"));
        Assert.Equal(15f, Health.health);
    }

    [Fact]
    public void Nothing_is_used_with_no_healing_item_or_grenade_left()
    {
        LoadStage(false);
        // With both counts at zero, neither press does anything: health stays at 50, no grenade
        // appears and every icon is hidden.
        Health.Takedamages(50);
        Shoot.healingItems = 0;
        Shoot.grenades = 0;
        Game.Press("Healing");
        Game.Press("GrenadeLaunch");
        Engine.Step(60);
        Assert.Equal(50f, Health.health);
        Assert.Null(GameObject.Find("Grenade(Clone)"));
        Assert.DoesNotContain(Shoot.healingIcons.Concat(Shoot.grenadeIcons), i => i.activeSelf);
    }

    [Fact]
    public void Death_stops_the_player_shows_the_death_screen_and_selects_its_first_button()
    {
        LoadStage(false);
        // 150 damage stops health at 0, sets isDead, replaces the HUD with the death screen and
        // selects RetryButton.
        Health.Takedamages(150);
        Engine.Step(2);
        Assert.Equal((0f, true), (Health.health, Health.isDead));
        Assert.NotNull(GameObject.Find("DeathScreen"));
        Assert.Null(GameObject.Find("HUD"));
        Assert.Equal("RetryButton", EventSystem.current.currentSelectedGameObject.name);

        // While dead, movement and fire input are ignored, and 300 more frames do not clear
        // isDead.
        Hold("Movement", new Vector2(0, 1));
        Hold("FireAuto", true);
        Assert.Equal(0, Moved(20));
        Assert.Equal(30, Weapons.currentWeapon.currentMagazine);
        Engine.Step(300);
        Assert.True(Health.isDead);
    }

    [Fact]
    public void Health_comes_back_after_the_regeneration_delay()
    {
        LoadStage(false);
        // After 40 damage, health holds at 60 for 90 frames. It is between 70 and 80 after 40 more
        // frames, and reaches the cap of 100 within 100 frames after that.
        Health.Takedamages(40);
        Engine.Step(90);
        Assert.Equal(60f, Health.health);
        Engine.Step(40);
        Assert.InRange(Health.health, 70, 80);
        Engine.Step(100);
        Assert.Equal(100f, Health.health);
    }

    [Fact]
    public void Stage_starts_with_the_loadout_switches_weapons_and_picking_one_drops_the_current()
    {
        LoadStage(false);
        // The stage starts with rifle current and pistol next, and SwitchWeapon swaps them.
        Assert.Equal(("Rifle", "Pistol"), (Weapons.currentWeapon.weaponName, Weapons.nextWeapon.weaponName));
        Game.Press("SwitchWeapon");
        Engine.Step();
        Assert.Equal(("Pistol", "Rifle"), (Weapons.currentWeapon.weaponName, Weapons.nextWeapon.weaponName));

        // Picking the sniper replaces the current weapon, the pistol, which is dropped as a
        // PistolPickup, while the sniper pickup is removed.
        Game.LookAt(new Vector3(0, 0.25f, -3));
        Assert.Equal("Press Action Button to Pick Sniper", Player.GetComponent<PlayerUI>().interactionText.text);
        Game.Press("Interact");
        Engine.Step();
        Assert.Equal(("Sniper", "Rifle"), (Weapons.currentWeapon.weaponName, Weapons.nextWeapon.weaponName));
        Assert.NotNull(GameObject.Find("PistolPickup(Clone)"));
        Assert.Null(GameObject.Find("SniperPickup(Clone)"));

        // Aiming with the sniper shows the scope overlay and disables the weapon camera, and a
        // Weapon is still found under WeaponSpawner.
        Hold("Aim", true);
        Engine.Step(2);
        Assert.True(Player.GetComponent<PlayerUI>().scopeUI.enabled);
        Assert.False(Player.GetComponent<PlayerUI>().weaponCam.enabled);
        Assert.NotNull(GameObject.Find("WeaponSpawner").GetComponentInChildren<Weapon>());
    }

    [Fact]
    public void Picking_fills_an_empty_slot_adds_items_below_their_maximum_and_needs_something_in_view()
    {
        LoadStage(false);
        // With the second slot empty, the sniper becomes current and the rifle moves into the next
        // slot; nothing is dropped.
        Weapons.nextWeapon = null;
        Game.LookAt(new Vector3(0, 0.25f, -3));
        Game.Press("Interact");
        Engine.Step();
        Assert.Equal(("Sniper", "Rifle"), (Weapons.currentWeapon.weaponName, Weapons.nextWeapon.weaponName));

        // Two pickups in one frame: healing items go from 0 to 1 and grenades to 2, and the
        // grenade item object is removed.
        Shoot.healingItems = 0;
        Game.LookAt(new Vector3(-2, 0.2f, -3));
        Game.Press("Interact");
        Game.LookAt(new Vector3(2, 0.2f, -3));
        Game.Press("Interact");
        Engine.Step();
        Assert.Equal((1, 2), (Shoot.healingItems, Shoot.grenades));
        Assert.Null(GameObject.Find("GrenadeItem(Clone)"));

        // Looking 60 degrees up leaves nothing in view, so the prompt hides and Interact changes
        // nothing.
        Game.Press("Rotation", new Vector2(0, 60));
        Engine.Step();
        Assert.False(Player.GetComponent<PlayerUI>().interactionText.gameObject.activeSelf);
        Game.Press("Interact");
        Engine.Step();
        Assert.Equal(("Sniper", 1), (Weapons.currentWeapon.weaponName, Shoot.healingItems));
    }
}
