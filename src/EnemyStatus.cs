/*
 * Extends Status so that a hit also sends EnemyAI to investigate a given position by marking it
 * unverified.
 */
using UnityEngine;

public class EnemyStatus : Status
{
    private EnemyAI Ai;
    void Awake()
    {
        Ai = GetComponent<EnemyAI>();
    }

    public void Takedamages(float damage, Vector3 bulletoldPlace)
    {
        base.Takedamages(damage);
        Ai.playerOldPosition = bulletoldPlace;
        Ai.oldPositionVerified = false;
    }
}
