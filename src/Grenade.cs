/*
 * Runs a grenade's fuse: a timer counts down from timeToExplode, then the explosion pack is
 * enabled, the visual hidden and the body frozen, and the object is destroyed once every listed
 * particle system has stopped.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
    public ParticleSystem[] particles;
    public GameObject explosionPack;
    public GameObject visual;
    public float timeToExplode;
    float timeToExplodeDelta;
    void Start()
    {
        timeToExplodeDelta = timeToExplode;
        explosionPack.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (timeToExplodeDelta <= 0)
        {
            explosionPack.SetActive(true);
        }
        if (explosionPack.activeInHierarchy)
        {
            int stoppedParticles = 0;
            visual.SetActive(false);
            GetComponent<Rigidbody>().isKinematic = true;
            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i].isStopped)
                {
                    stoppedParticles++;
                }
            }
            if(stoppedParticles >= particles.Length)
            {
                Destroy(gameObject);
            }
        }
        if(timeToExplodeDelta >= 0)
        {
            // The fuse runs 1.5 times faster than real time, so a timeToExplode of 3 goes off
            // after 2 seconds.
            timeToExplodeDelta -= Time.deltaTime*1.5f;
        }
    }
}
