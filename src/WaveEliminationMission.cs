/*
 * A mission that spawns targetsNumber enemies on Awake at random points in a square around
 * spawnPoint. Each enemy gets the first weapon in the database, and the mission completes once
 * every spawned enemy has been destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaveEliminationMission : Mission
{
    private readonly List<GameObject> targets = new List<GameObject>();

    public GameObject EnemyModel;
    public Transform spawnPoint;

    [SerializeField] public int targetsNumber;

    [Range(0f, 50000f)] public float spawnAreaSize;

    private bool waveClear;
    public WeaponsDataBase weapons;

    private void Awake()
    {
        description = "Kill all enemies";
        Spawn();
    }

    private void Update()
    {
        // Destroyed objects compare equal to null in Unity. When an entry is removed, the next one
        // shifts into slot i and is checked on a later frame.
        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i] == null) targets.Remove(targets[i]);
        }

        waveClear = targets.Count == 0;

        if (waveClear && !objectifClear) ObjectAccomplish();
    }

    private void Spawn()
    {
        for (int i = 0; i < targetsNumber; i++)
        {
            // Offsets span half the area on each side; for example, spawnAreaSize 10 gives x and z
            // in -5..5 around spawnPoint, which matches the gizmo cube.
            float x = Random.Range(-(spawnAreaSize / 2), spawnAreaSize / 2);
            float z = Random.Range(-(spawnAreaSize / 2), spawnAreaSize / 2);

            GameObject spawn = Instantiate(EnemyModel,
                new Vector3(spawnPoint.position.x + x, spawnPoint.position.y, spawnPoint.position.z + z),
                spawnPoint.rotation, spawnPoint);
            spawn.GetComponent<EnemyShoot>().GetWeapon(weapons.weapons[0]);
            targets.Add(spawn);
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(spawnPoint.position + Vector3.up, new Vector3(spawnAreaSize, 1, spawnAreaSize));
    }
}
