/// <summary>
/// What the inventory writes to and reads from Stats.dat.
/// </summary>
public interface IinventSave
{
    void PopulateSaveData(inventorySaveData data);
    void LoadFromSaveData(inventorySaveData data);
}
