/*
 * Base for the saved settings classes. JsonUtility writes their public fields, and loading
 * overwrites the fields of an existing object, so any field missing from the JSON keeps its
 * current value.
 */
using UnityEngine;

public class SaveData
{
    public string ToJson()
    {
        return JsonUtility.ToJson(this);
    }

    public void LoadFromJson(string a_json)
    {
        JsonUtility.FromJsonOverwrite(a_json, this);
    }
}

public class optionSaveData : SaveData
{
    public float masterVolume;
    public float vfxVolume;
    public float bgmVolume;
    public bool isFullscreen;
    public int resolutionWidth;
    public int resolutionHeight;

    public int graphicQuality;
}

public class inventorySaveData : SaveData
{
    public int weaponA;
    public int weaponB;
}
