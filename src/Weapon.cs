using UnityEngine;

public class Weapon : MonoBehaviour
{
    public string weaponName;

    [Range(1, 150)] public float lowDamage;

    [Range(1, 150)] public float criticalDamage;

    ///Dommage aléatoire entre ces deux valeur a chaque tir
    public float damage;

    ///range de l'arme valeur en metre
    [Range(50, 1500)] public float range;

    [Range(0, 2)] public int fireRate;

    ///espacement du tir, un tir peux toucher des ennmy proches de la direction genarale
    [Range(0, 3)] public float recoil;

    ///0 - Pistolet, 1- SMG, 2- AR, 3- ShotGun , 4 - Fusil a lunette
    [Tooltip("0-pistol; 1-SMG; 2-AR; 3-ShotGun; 4-Sniper rifle")]
    [Range(0, 4)] public int munitionsType;


    [Range(10, 500)] public int defaultMagazine;

    public int currentMagazine;

    ///point de sortie du rayon
    public Transform canon;

    public AudioSource canonSound;

    public AudioClip gunShotSound;

    ///object de la scene qui vas etre ramasser
    public GameObject PickableModel;

    public ParticleSystem muzzleFlash;

    public bool canFire;

    ///icon qui vas etre affiche a l'inventaire
    public Sprite icon;

    public bool hasAHardScope;

    ///valeur de zoom quand le joueur vise speciale fusil bolt
    [Range(0, 60)] public float scopeView;

    public RuntimeAnimatorController PlayerAnimator;

    public RuntimeAnimatorController EnemyAnimator;

    private void Awake()
    {
        // Renames the object to weaponName, which the inventory menu later shows as the weapon's
        // name.
        gameObject.name = weaponName;
    }

    // Start is called before the first frame update
    private void Start()
    {
        // Fills the magazine from defaultMagazine in Start, so a value set in the inspector for
        // currentMagazine is overwritten.
        currentMagazine = defaultMagazine;
    }

    // Update is called once per frame
    private void Update()
    {
        // Rolled again every frame, so a shot fired in this frame gets a value between lowDamage
        // and criticalDamage; with low 20 and critical 40 it is somewhere in 20–40.
        damage = Random.Range(lowDamage, criticalDamage);
        canFire = currentMagazine > 0;

        // Clamps a negative count back to zero, so calling shoot on an empty magazine never leaves
        // a debt that a later reload would have to pay off.
        if (currentMagazine <= 0) currentMagazine = 0;
    }

    ///method pour recharger l'arme
    public void reload(int _mun)
    {
        // Adds to the current count with no cap, so a reload can push the magazine past
        // defaultMagazine.
        currentMagazine += _mun;
    }

    public void shoot()
    {
        currentMagazine -= 1;
        canonSound.PlayOneShot(gunShotSound);
    }

    public void RayShot()
    {
    }

    ///method pour dropper l'arme
    public void Dropweapon()
    {
        // Spawns the pickable model where the weapon was, then adds an impulse forward and upward
        // only if it has a Rigidbody, and removes this weapon.
        GameObject spawn = Instantiate(PickableModel, transform.position, Quaternion.identity);
        if (spawn.GetComponent<Rigidbody>())
            spawn.GetComponent<Rigidbody>().AddForce(transform.forward * 2f + transform.up * 2f, ForceMode.Impulse);
        Destroy(gameObject);
    }
}
