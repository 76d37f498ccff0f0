/*
 * ScriptableObject asset holding weapon prefabs, which Inventory and the spawners index into.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WeaponsDataBase", menuName = "Frontline/WeaponsDataBase")]
public class WeaponsDataBase : ScriptableObject
{
    public GameObject[] weapons;
}
