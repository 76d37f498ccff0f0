using UnityEngine;

/// <summary>
///  une Mission
/// </summary>
public class Mission : MonoBehaviour
{
    /// <summary>
    /// Stays true once set; nothing here clears it.
    /// </summary>
    public bool objectifClear;
    public string description;

    /// <summary>
    /// marque l'objectif comme accompli
    /// </summary>
    public virtual void ObjectAccomplish()
    {
        // The stage manager reads this flag to move on to the next task.
        objectifClear = true;
    }
}
