/*
 * Keeps the chosen primary and secondary weapons as indices into a WeaponsDataBase, and their
 * prefabs in WeaponsSet. The indices are saved as JSON in Stats.dat. Awake writes that file if it
 * is missing, loads it, then turns the indices into prefabs, and quitting saves again. Each setter
 * updates the index and the prefab together, so the two stay in step.
 */
using System.IO;
using UnityEngine;

public class Inventory : MonoBehaviour,IinventSave
{
    public GameObject[] WeaponsSet = new GameObject[2];

    static Inventory _instance;
    public static Inventory Instance { get { return _instance; } }

    public int primWeap;
    public int secondWeap;

    public WeaponsDataBase weapons;

    private void Awake()
    {

        if (_instance != this && _instance != null)
        {
            Destroy(this);
        }
        else
        {
            _instance = this;
        }

        DontDestroyOnLoad(this.gameObject);
        // Writing the inspector's default indices first gives the load below a file to read on a
        // first run instead of a logged read error.
        if (!File.Exists(Path.Combine(Application.persistentDataPath, "Stats.dat"))) SaveJsonData(this);
        LoadJsonData(this);
        ApplyData();
    }

    public void SetPrimaryWeapon(int i)
    {
        WeaponsSet[0] = weapons.weapons[i];
        primWeap = i;
    }
    public void SetSecondaryWeapon(int i)
    {
        WeaponsSet[1] = weapons.weapons[i];
        secondWeap = i;
    }

    public static void SaveJsonData(Inventory inv)
    {
        inventorySaveData sd = new inventorySaveData();
        inv.PopulateSaveData(sd);

        if (FileManager.WriteToFile("Stats.dat", sd.ToJson()))
        {
            Debug.Log("Save successful");
        }
    }

    public void PopulateSaveData(inventorySaveData data)
    {
        data.weaponA = primWeap;
        data.weaponB = secondWeap;
    }

    private static void LoadJsonData(Inventory inv)
    {
        if (FileManager.LoadFromFile("Stats.dat", out var json))
        {
            inventorySaveData sd = new inventorySaveData();
            sd.LoadFromJson(json);
            inv.LoadFromSaveData(sd);

            Debug.Log("Load complete");
        }
    }

    public void LoadFromSaveData(inventorySaveData data)
    {
        primWeap = data.weaponA;
        secondWeap = data.weaponB;
    }

    public void ApplyData()
    {
        // The indices are used as they are, so a saved value outside the weapons array throws
        // IndexOutOfRangeException here.
        WeaponsSet[0] = weapons.weapons[primWeap];
        WeaponsSet[1] = weapons.weapons[secondWeap];
    }

    private void OnApplicationQuit()
    {
        SaveJsonData(this);
    }  
}
