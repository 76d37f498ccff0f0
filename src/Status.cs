/*
 * Base health component: health starts at maxHealth, Takedamages subtracts from it, and
 * UpdateMethode floors health at zero and sets isDead at zero. Subclasses override UpdateMethode
 * and Takedamages.
 */
using UnityEngine;

public class Status : MonoBehaviour
{
    [Range(10, 200)] public float maxHealth = 100f;
    public float health;
    public bool isDead = false;

    private void Start()
    {
        health = maxHealth;
    }

    private void Update()
    {
        UpdateMethode();
    }
    public virtual void UpdateMethode()
    {
        // dead circumstance
        if (health <= 0)
        {
            health = 0;
        }

        isDead = health <= 0;
    }
    public virtual void Takedamages(float damage)
    {
        health -= damage;
    }
}
