/*
 * Checks stage-wide behaviour: enemy sight, chasing, firing, reloading and calling allies; mission
 * order; pause and scene buttons; the enemy spawner and gate; impact damage from props; a debug
 * ray log; and the gameplay input singleton. Tests reach objects by name or through Wave, and
 * advance the stage with Engine.Step. Movement is checked against a distance taken just before
 * stepping, so each check needs only that the enemy closed on its target, not an exact path.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

public class StageTests : GameTest
{
    [Fact]
    public void Enemies_armed_from_the_database_see_fire_at_and_damage_the_player_and_die()
    {
        // After 100 frames all three enemies have seen the player, each carries a Pistol, and the
        // player has lost health.
        LoadStage();
        Engine.Step(100);
        GameObject[] wave = Wave;
        Assert.Equal(3, wave.Length);
        Assert.All(wave, e => Assert.True(e.GetComponent<EnemyAI>().playerSeen));
        Assert.All(wave, e => Assert.Equal("Pistol", e.GetComponentInChildren<Weapon>().name));
        Assert.True(Health.health < 100);

        // 25 damage drops the enemy's bar to 0.75. 100 more kills it, and within two frames the
        // object is destroyed, which is why Unity's null comparison is used.
        wave[0].GetComponent<EnemyStatus>().Takedamages(25);
        Engine.Step();
        Assert.Equal(0.75f, wave[0].GetComponentInChildren<UnityEngine.UI.Image>().fillAmount);
        wave[0].GetComponent<EnemyStatus>().Takedamages(100);
        Engine.Step(2);
        Assert.True(wave[0] == null);
    }

    [Fact]
    public void Enemy_chases_out_of_attack_range_checks_the_last_known_place_when_sight_is_lost_then_patrols()
    {
        LoadStage();
        EnemyAI enemy = Wave[0].GetComponent<EnemyAI>();
        // Moving the player to z = -30 takes them out of attack range. The enemy keeps sight,
        // stops firing and gets more than 1 unit closer over 30 frames.
        Player.GetComponent<Rigidbody>().position = new Vector3(0, 0, -30);
        Engine.Step(2);
        float distance = (enemy.transform.position - Player.transform.position).magnitude;
        Engine.Step(30);
        Assert.True(enemy.playerSeen && !enemy.isFiring);
        Assert.True((enemy.transform.position - Player.transform.position).magnitude < distance - 1);

        // The wall blocks sight. A hit that carries a source point sends the enemy toward that
        // point, with playerSeen, isFiring and oldPositionVerified all false.
        GameObject wall = new GameObject("Wall");
        wall.transform.position = new Vector3(0, 1, -20);
        wall.AddComponent<BoxCollider>().size = new Vector3(100, 10, 1);
        Engine.Step();
        Vector3 shotFrom = new Vector3(20, 0, 10);
        enemy.GetComponent<EnemyStatus>().Takedamages(1, shotFrom);
        distance = (enemy.transform.position - shotFrom).magnitude;
        Engine.Step(10);
        Assert.False(enemy.playerSeen || enemy.isFiring || enemy.oldPositionVerified);
        Assert.True((enemy.transform.position - shotFrom).magnitude < distance - 0.5f);

        // Once the old position is marked verified, the enemy picks a walkPoint 2 to 7.1 units
        // away and keeps it while walking toward it.
        enemy.oldPositionVerified = true;
        Engine.Step();
        Vector3 walkPoint = enemy.walkPoint;
        distance = (walkPoint - enemy.transform.position).magnitude;
        Assert.InRange(distance, 2, 7.1f);
        Engine.Step(5);
        Assert.Equal(walkPoint, enemy.walkPoint);
        Assert.True((walkPoint - enemy.transform.position).magnitude < distance - 0.2f);
    }

    [Fact]
    public void Enemy_in_range_stops_to_fire_reloads_when_empty_and_calls_allies_within_range()
    {
        LoadStage();
        Engine.Step(2);
        EnemyAI enemy = Wave[0].GetComponent<EnemyAI>();
        Vector3 at = enemy.transform.position;
        Weapon pistol = enemy.GetComponentInChildren<Weapon>();
        // An empty pistol is refilled within three frames. After 100 more frames it holds 10 to 12
        // rounds, and the enemy is still firing without having moved.
        pistol.currentMagazine = 0;
        Engine.Step(3);
        Assert.True(pistol.currentMagazine > 0);
        Engine.Step(100);
        Assert.InRange(pistol.currentMagazine, 10, 12);
        Assert.True(enemy.isFiring);
        Assert.Equal(at, enemy.transform.position);

        EnemyAI near = Wave[1].GetComponent<EnemyAI>(), far = Wave[2].GetComponent<EnemyAI>();
        // One ally is moved far away and both are blinded so only CallOthers can reach them. The
        // near ally takes the caller's playerOldPosition and clears its verified flag; the far
        // ally is left as it was.
        far.transform.position = new Vector3(40, 0, 30);
        foreach (EnemyAI soldier in new[] { near, far })
        {
            soldier.sightRange = 0;
            soldier.oldPositionVerified = true;
        }
        Engine.Step();
        enemy.playerOldPosition = new Vector3(3, 0, 3);
        enemy.CallOthers();
        Assert.Equal((new Vector3(3, 0, 3), false), (near.playerOldPosition, near.oldPositionVerified));
        Assert.True(far.oldPositionVerified);
    }

    [Fact]
    public void Missions_run_in_order_with_a_checked_task_line_each_until_the_stage_is_clear()
    {
        // At first only mission 0 listens: the tasks are listed in order, mission 1 is disabled
        // and no intel exists. Killing the wave checks task 0, moves listening to 1 and spawns two
        // intel items, and picking both clears the stage and checks every task line.
        LoadStage();
        StageMissionsManager missions = Game.Find<StageMissionsManager>("Missions");
        Engine.Step(20);
        Assert.Equal(new[] { "Kill all enemies", "Collect the intel" }, missions.TasksUI.Select(t => t.transform.Find("Description").GetComponent<UnityEngine.UI.Text>().text));
        Assert.Equal((0, false), (missions.listening, missions.missions[1].enabled));
        Assert.Null(GameObject.Find("Intel(Clone)"));

        foreach (GameObject enemy in Wave)
        {
            enemy.GetComponent<EnemyStatus>().Takedamages(200);
        }
        Engine.Step(6);
        Assert.Equal((1, true), (missions.listening, missions.TasksUI[0].transform.GetChild(0).GetChild(0).gameObject.activeSelf));
        Assert.False(missions.missionClear);
        GameObject[] intel = GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name == "Intel(Clone)").ToArray();
        Assert.Equal(2, intel.Length);
        foreach (GameObject item in intel)
        {
            item.GetComponent<PickableObject>().Pick();
        }
        Engine.Step(5);
        Assert.True(missions.missionClear);
        Assert.All(missions.TasksUI, t => Assert.True(t.transform.GetChild(0).GetChild(0).gameObject.activeSelf));
    }

    [Fact]
    public void Pause_input_toggles_the_menu_stops_time_hides_the_hud_and_frees_the_cursor()
    {
        LoadStage(false);
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        // Pause works as a toggle. The first press shows the menu, hides the HUD, sets time scale
        // to 0, disables movement, and confines and shows the cursor; the second press undoes each
        // of these.
        Game.Press("Pause");
        Engine.Step();
        Assert.NotNull(GameObject.Find("PauseMenu"));
        Assert.Null(GameObject.Find("HUD"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Player.GetComponent<PlayerMovement>().enabled);
        Assert.Equal((CursorLockMode.Confined, true), (Cursor.lockState, Cursor.visible));

        Game.Press("Pause");
        Engine.Step();
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Player.GetComponent<PlayerMovement>().enabled);
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
    }

    [Fact]
    public void Resume_restart_and_back_to_main_menu_buttons()
    {
        LoadStage(false);
        PauseScript pause = Game.Find<PauseScript>("GameManager");
        // Resume called twice, even with the game not paused, leaves time scale at 1.
        pause.Resume();
        Engine.Step();
        pause.Resume();
        Engine.Step();
        Assert.Equal(1, Time.timeScale);
        GameObject player = Player;
        // restartLevel reloads the stage with a new player and three enemies. Going back to the
        // main menu while paused leaves time scale at 1.
        LoadScene("Stage1", pause.restartLevel);
        Assert.NotSame(player, Player);
        Assert.Equal(3, Wave.Length);

        Game.Press("Pause");
        LoadScene("MainMenu", Game.Find<PauseScript>("GameManager").BackMainMenu);
        Assert.NotNull(Menu);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Spawner_sends_a_new_wave_when_the_last_is_gone_and_the_gate_follows_enemies_inside()
    {
        LoadStage(false);
        EnemySpawner spawner = Game.Find<EnemySpawner>("EnemySpawner");
        Animator gate = GameObject.Find("Gate").GetComponent<Animator>();
        // The spawner tracks five enemies with the gate open at start. Moving the first enemy to
        // (150, 0, 100) closes the gate on the next frame.
        Assert.Equal(5, spawner.enemies.Count);
        Assert.True(gate.GetBool("isOpen"));
        spawner.enemies[0].transform.position = new Vector3(150, 0, 100);
        Engine.Step();
        Assert.False(gate.GetBool("isOpen"));

        // Destroying the whole wave makes the spawner send five new enemies within six frames,
        // none of them null or from the first wave.
        GameObject[] first = spawner.enemies.ToArray();
        foreach (GameObject enemy in first)
        {
            Object.Destroy(enemy);
        }
        Engine.Step(6);
        Assert.Equal(5, spawner.enemies.Count);
        Assert.DoesNotContain(spawner.enemies, e => e == null || first.Contains(e));
    }

    [Fact]
    public void A_prop_that_hits_something_with_health_deals_ten_times_its_mass()
    {
        LoadStage(false);
        // The crate dropped from 2.6 onto the player deals ten times its mass. That is 20 damage
        // here, leaving 80.
        GameObject.Find("Crate").transform.position = new Vector3(0, 2.6f, 0);
        Engine.Step(30);
        Assert.Equal(80f, Health.health);
    }

    [Fact]
    public void Ray_debug_logs_what_is_within_fifty_units_ahead()
    {
        LoadStage(false);
        Engine.Step();
        // Nothing is logged while the path ahead is clear. A kinematic crate placed 40 units ahead
        // is logged under its name.
        Assert.DoesNotContain("a été", Log.ToString());
        GameObject crate = GameObject.Find("Crate");
        crate.GetComponent<Rigidbody>().isKinematic = true;
        crate.transform.position = new Vector3(0, 1, -40);
        Engine.Step();
        Assert.Contains("Cratea été", Log.ToString());
    }

    [Fact]
    public void Gameplay_input_has_one_instance_reads_the_actions_and_keeps_pressed_states()
    {
        LoadStage(false);
        // Held actions are read back after one frame. OnJump is false on the next frame even
        // though Jump is still held.
        GameplayInput input = GameplayInput.instance;
        Hold("Movement", new Vector2(0, 1));
        Hold("Jump", true);
        Hold("Fire", true);
        Hold("Aim", true);
        Engine.Step();
        Assert.Equal(new Vector2(0, 1), input.OnMovement());
        Assert.True(input.OnJump() && input.OnFire() && input.aim);
        Engine.Step();
        Assert.False(input.OnJump());

        // A second GameplayInput is destroyed within a frame, and the first one stays the
        // instance.
        GameplayInput second = new GameObject("Second").AddComponent<GameplayInput>();
        Engine.Step();
        Assert.Same(input, GameplayInput.instance);
        Assert.True(second == null);
    }
}
