using UnityEngine;

/// <summary>
/// Player health with a delay timer after damage and single-use healing items.
/// </summary>
public class PlayerStatus : Status
{
    private PlayerInputs inputs;

    //player moods parameters
    [Range(10, 100)] public float regenerationRate = 1f;
    
    Animator anim;
    [Range(0.01f, 20f)]public float timeForRegen;
    public float timeForRegenDelta;
    void Awake()
    {
        // Set in Awake so health is full before other Start methods read it.
        health = maxHealth;
    }
    private void Start()
    {
        anim = GetComponent<Animator>();
        inputs = GetComponent<PlayerInputs>();
    }

    // Update is called once per frame
    void Update()
    {
        //setup animation for dead transition
        anim.SetBool("isDead", isDead);
        UpdateMethode();
    }

    public override void UpdateMethode()
    {
        base.UpdateMethode();
        // The timer is floored at 0 and counts down at 1.5 times real time, so timeForRegen 3
        // lasts 2 seconds; once it has run out, a living player regenerates.
        if (timeForRegenDelta <= 0)
        {
            timeForRegenDelta = 0;
            if (!isDead)
            {
                Regeneration();
            }
        }
        // Caps health that HealthSelf and Regeneration can push past maxHealth.
        if (health >= maxHealth)
        {
            health = maxHealth;
        }

        if (timeForRegenDelta > 0)
        {
            timeForRegenDelta -= Time.deltaTime * 1.5f;
        }
    }

    public void HealthSelf()
    {
        health = health + regenerationRate;
        // The item count is decreased here, so callers must not also decrease it.
        GetComponent<PlayerShoot>().healingItems--;
    }

    public override void Takedamages(float damage)
    {
        base.Takedamages(damage);
        // Each hit restarts the regeneration delay.
        timeForRegenDelta = timeForRegen;
    }
    private void Regeneration()
    {
        health = health + Time.deltaTime * regenerationRate;
    }
}
