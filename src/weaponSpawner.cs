/*
 * On start, instantiates one weapon prefab picked at random from the database as a child of this
 * object; the integer Random.Range excludes Length, so every index is valid.
 */
using UnityEngine;

public class weaponSpawner : MonoBehaviour 
{
        [SerializeField]
        WeaponsDataBase weaponsDB;
        // Use this for initialization
        void Start ()
        {
            Instantiate(weaponsDB.weapons[Random.Range(0, weaponsDB.weapons.Length)],transform);
        }
}
