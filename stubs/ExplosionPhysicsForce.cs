// Replacement for the Standard Assets' ExplosionPhysicsForce, written for this project from its use
// in Explosion: when it starts, it hands the rigidbodies within its radius to Damages, which pushes
// each of them away from the centre.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ExplosionPhysicsForce : MonoBehaviour
    {
        public float radius = 5f;
        public float force = 10f;

        void Start()
        {
            List<Rigidbody> rigidbodies = new List<Rigidbody>();
            foreach (Collider col in Physics.OverlapSphere(transform.position, radius))
            {
                Rigidbody body = col.attachedRigidbody;
                if (body != null && !rigidbodies.Contains(body))
                {
                    rigidbodies.Add(body);
                }
            }
            Damages(rigidbodies.ToArray());
        }

        public virtual void Damages(Rigidbody[] rigidbodies)
        {
            foreach (Rigidbody body in rigidbodies)
            {
                body.AddForce((body.position - transform.position).normalized * force, ForceMode.Impulse);
            }
        }
    }
}
