/*
 * Extends the physics explosion so that, after the base handling, each rigidbody it is given that
 * carries a Status loses the fixed damage amount.
 */
using UnityEngine;
using UnityStandardAssets.Effects;

public class Explosion : ExplosionPhysicsForce
{
    [Range(10, 120)] public float damage;

    public override void Damages(Rigidbody[] rigidbodies)
    {
        base.Damages(rigidbodies);
        for (int i = 0; i < rigidbodies.Length; i++)
        {
            if (rigidbodies[i].GetComponent<Status>())
            {
                rigidbodies[i].GetComponent<Status>().Takedamages(damage);
            }
        }
    }
}
