/// <summary>
/// What the settings menu writes to and reads from SettingsData.dat.
/// </summary>
public interface ISettingSave
{
    void PopulateSaveData(optionSaveData data);
    void LoadFromSaveData(optionSaveData data);
}
