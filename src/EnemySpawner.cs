/*
 * Keeps a wave of enemies alive: Start spawns one batch, and Update drops destroyed entries from
 * the list and spawns a fresh batch once none are left.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public List<GameObject> enemies = new List<GameObject>();
    public GameObject EnemyModel;
    public Transform spawnPoint;
    [Range(5, 50)] public int minNumber;
    [Range(5, 50)] public int maxNumber;
    // Start is called before the first frame update
    void Start()
    {
        Spawn();
    }

    // Update is called once per frame
    void Update()
    {
        for (int i=0; i < enemies.Count; i++)
        {
            if(enemies[i] == null)
            {
                enemies.Remove(enemies[i]);
            }
        }
        if (enemies.Count == 0)
        {
            Spawn();
        }
    }
    void Spawn()
    {
        // Integer Random.Range excludes the upper bound, so minNumber 5 and maxNumber 10 give 5 to
        // 9 enemies.
        int random = Random.Range(minNumber, maxNumber);
        enemies.Clear();
        for(int i = 0; i < random; i++)
        {
            // Each clone lands up to 8 units to either side and 3 units in depth from the spawn
            // point, at its height and with its rotation.
            enemies.Add(Instantiate(EnemyModel, new Vector3(spawnPoint.position.x + Random.Range(-8f, 8f), spawnPoint.position.y, spawnPoint.position.z + Random.Range(-3f, 3f)), spawnPoint.rotation));
        }
    }
}
