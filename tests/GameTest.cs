using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts hold static singletons: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test launches the game as the example does, on a clean engine with its own save folder; the
/// game's console output is kept in Log.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Saves = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    protected readonly StringWriter Log = new StringWriter();
    readonly TextWriter output = Console.Out, errors = Console.Error;

    protected GameTest()
    {
        Console.SetOut(Log);
        Console.SetError(Log);
        UnityEngine.Random.InitState(1);
        Launch();
    }

    public void Dispose()
    {
        Console.SetOut(output);
        Console.SetError(errors);
        Directory.Delete(Saves, true);
    }

    protected void Launch()
    {
        Game.Start(Saves);
        Engine.Step();
    }

    protected static MainMenuScript Menu => Game.Find<MainMenuScript>("MainMenuCanvas");
    protected static GameObject Player => Game.Player;
    protected static PlayerShoot Shoot => Player.GetComponent<PlayerShoot>();
    protected static PlayerStatus Health => Player.GetComponent<PlayerStatus>();
    protected static PlayerWeapon Weapons => Player.GetComponent<PlayerWeapon>();
    protected static GameObject[] Wave => GameObject.FindGameObjectsWithTag("Enemy").Where(e => e.transform.position.magnitude < 60).ToArray();

    protected static void LoadScene(string name, Action load)
    {
        load();
        for (int frame = 0; frame < 20 && (SceneManager.GetActiveScene().name != name || LevelLoader.instance.loadingScreen.activeSelf); frame++)
        {
            Engine.Step();
        }
        Engine.Step();
    }

    // Without the wave, its soldiers are gone before they act.
    protected static void LoadStage(bool withWave = true)
    {
        Menu.loadMission("Stage1");
        for (int frame = 0; frame < 20 && SceneManager.GetActiveScene().name != "Stage1"; frame++)
        {
            Engine.Step();
        }
        foreach (GameObject enemy in withWave ? new GameObject[0] : Wave)
        {
            enemy.SetActive(false);
            Object.Destroy(enemy);
        }
        LoadScene("Stage1", () => { });
    }

    protected static void Hold(string action, object value) => InputSystem.Perform(action, value);

    // How far the player moves along the axis in the given frames.
    protected static float Moved(int frames, int axis = 2)
    {
        float before = Player.transform.position[axis];
        Engine.Step(frames);
        return Player.transform.position[axis] - before;
    }
}
