/*
 * Drives the player's shooting, reloading, healing and grenades each frame: it copies the current
 * weapon's stats into public fields, turns inputs into isFiring, isReloading, isHealing and
 * isLaunchingGrenade, and feeds them to the Animator. The public methods shoot, reload,
 * SpawnGrenade, ThrowGrenade and Aiming do the raycast hit, ammo transfer, grenade release and
 * scope state when called from outside. PlayerWeapon sets the weapon through ChangeWeapon, while
 * PlayerUI and PlayerRotation read the public fields.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class PlayerShoot : MonoBehaviour
{
    //player
    private PlayerInputs inputs;
    /// <summary>
    /// Rotation script, not a rotation value; shoot passes it the weapon's recoil.
    /// </summary>
    private PlayerRotation rotation;
    private Animator anim;
    private bool isFiring = false;
    [SerializeField] private Camera cam;
    [SerializeField] private Camera weaponCam;
    private Status status;
    public GameObject grenadeModel;
    public bool isReloading = false;
    public bool isAiming = false;
    public bool isHealing = false;
    public bool isLaunchingGrenade = false;
    //WeaponTransform
    [SerializeField] private Transform weaponHolder;
    [SerializeField] private Transform Holder;
    [SerializeField] private Transform aimPoint;
    [SerializeField] private ParticleSystem propsImpact;

    private GameObject crossHair;
    public float throwForce;
    public int maxHealingItems;
    public int maxGrenades;

    public GameObject[] healingIcons;
    public GameObject[] grenadeIcons;
    //ammunition types
    [Tooltip("1-pistol; 2-SMG; 3-AR; 4-ShotGun; 5-Sniper rifle")] public int[] Munitions = new int[5];
    /// <summary>
    /// Start copies this into Munitions index by index, so it must be at least as long; the
    /// weapon's munitionsType selects the entry.
    /// </summary>
    public int[] MaxMunitions = new int[5];

    //currentWeapon
    [Header("currentWeapon")]
    [SerializeField] private Weapon currentWeapon;
    /// <summary>
    /// Magazine through currentWeaponIcon are copied from the current weapon every frame by
    /// CurrentWeaponCheck, so a direct write is overwritten on the next Update.
    /// </summary>
    public int Magazine = 0;
    public int Ammo = 0;
    public int fireRate;
    public bool hasAHardScope;
    [Range(10, 50)] public float scopeView;
    public Sprite currentWeaponIcon;
    public string weaponName;
    private Transform cannon;
    public int healingItems;
    public int grenades;

    private GameObject grenadeHanding;

    // Start is called before the first frame update
    void Start()
    {
        // Icons are collected by tag in the order the search returns them; Update indexes them up
        // to maxHealingItems and maxGrenades, so at least that many tagged icons must exist.
        healingIcons = GameObject.FindGameObjectsWithTag("healthItemsIcon");
        grenadeIcons = GameObject.FindGameObjectsWithTag("grenadeIcon");
        anim = GetComponent<Animator>();
        inputs = GetComponent<PlayerInputs>();
        rotation = GetComponent<PlayerRotation>();
        // The holder's first child is the starting weapon until PlayerWeapon calls ChangeWeapon.
        currentWeapon = weaponHolder.GetChild(0).GetComponent<Weapon>();
        aimPoint = transform.Find("AimPoint");
        crossHair = GameObject.Find("crossHair");
        status = GetComponent<Status>();

        for (int i = 0; i < Munitions.Length; i++)
        {
            Munitions[i] = MaxMunitions[i];
        }
        healingItems = maxHealingItems;
        grenades = maxGrenades;
    }

    // Update is called once per frame
    void Update()
    {
        CurrentWeaponCheck();
        //healing item and grenade check
        for (int i=0;i< maxHealingItems; i++)
        {
            // Icon i shows while i is below the count, so 2 items out of 3 show icons 0 and 1 and
            // hide icon 2.
            if (i < healingItems)
            {
                healingIcons[i].SetActive(true);
            }
            else
            {
                healingIcons[i].SetActive(false);
            }
        }
        for (int i = 0; i < maxGrenades; i++)
        {
            if (i < grenades)
            {
                grenadeIcons[i].SetActive(true);
            }
            else
            {
                grenadeIcons[i].SetActive(false);
            }
        }
        
        //loop to continue shot if player maintain the fire button
        if (!(status.isDead))
        {
            // fireRate comes from the weapon: 2 fires while fireAuto is held, 0 fires per press,
            // and 1 leaves isFiring unchanged.
            if (fireRate == 2)
            {
                //automatic rifle

                inputs.fire = false;
                // With fire cleared just above, only fireAuto and the weapon's canFire decide
                // automatic fire.
                isFiring = (inputs.fireAuto) && currentWeapon.canFire;
            }
            else if (fireRate == 1)
            {
                //pistol
            }
            else if (fireRate == 0)
            {
                //single shot

                isFiring = (inputs.fire && currentWeapon.canFire);
                // Each frame that fire is down schedules another stopFire 0.2 seconds out, so a
                // held press is cleared about 0.2 seconds after it began; once fire is false, the
                // pending calls are cancelled.
                Invoke(nameof(stopFire), 0.2f);
                if (!(inputs.fire))
                {
                    CancelInvoke(nameof(stopFire));
                }
            }
            //specials
            if (inputs.healing)
            {
                // Healing and grenade requests last one frame: the input flag is consumed here, so
                // the Animator sees true for a single Update.
                isHealing = true;
                inputs.healing = false;
            }
            else
            {
                isHealing = false;
            }
            if (inputs.launchGrenade)
            {
                isLaunchingGrenade = true;
                inputs.launchGrenade = false;
            }
            else
            {
                isLaunchingGrenade = false;
            }
        }

        //aiming animation
        if (!(inputs.aim))
        {
            // Aiming only sets isAiming true; releasing the aim input resets it here.
            isAiming = false;
        }
        // 60 is the unaimed field of view for both the main and weapon cameras; aiming swaps in
        // the weapon's scopeView.
        cam.fieldOfView = (isAiming) ? scopeView : 60;
        weaponCam.fieldOfView = (isAiming) ? scopeView : 60;
        //cycle crosshair
        crossHair.SetActive(!(isAiming));
        //can reload check
        bool _canReload = (currentWeapon.currentMagazine < currentWeapon.defaultMagazine && Munitions[currentWeapon.munitionsType] > 0);
        // Reload is allowed only when the magazine is below full and reserve ammo of that type
        // remains.
        isReloading = (inputs.reload && _canReload);
        AnimationCheck();
    }

    /// <summary>
    /// Clears the fire input; shoot calls it too, so each single shot needs a new press.
    /// </summary>
    void stopFire()
    {
        inputs.fire = false;
    }

    //current weapon characteristics check
    void CurrentWeaponCheck()
    {
        Magazine = currentWeapon.currentMagazine;
        Ammo = Munitions[currentWeapon.munitionsType];
        fireRate = currentWeapon.fireRate;
        cannon = currentWeapon.canon;
        weaponName = currentWeapon.weaponName;
        currentWeaponIcon = currentWeapon.icon;
        hasAHardScope = currentWeapon.hasAHardScope;
        scopeView = currentWeapon.scopeView;
        // Swapping the controller each frame lets each weapon bring its own player animations.
        anim.runtimeAnimatorController = currentWeapon.PlayerAnimator;
    }

    //animation check by bool method
    void AnimationCheck()
    {
        //fire
        anim.SetBool("fire", isFiring);
        //reload
        anim.SetBool("reload", isReloading);
        //aim
        anim.SetBool("aim", (inputs.aim && !(status.isDead)));
        //healing
        anim.SetBool("healing", (isHealing && !(status.isDead) && healingItems > 0));
        //launch grenade
        anim.SetBool("launchGrenade", (isLaunchingGrenade && !(status.isDead) && grenades>0));
    }

    //general weapon methods
    public void shoot()
    {
        // Clears fire before firing, so one press yields one shot.
        stopFire();
        currentWeapon.muzzleFlash.Emit(1);
        currentWeapon.shoot();
        rotation.ShootRecoil(currentWeapon.recoil);
        // The ray runs from the weapon's muzzle toward the AimPoint child, limited to the weapon's
        // range, on every layer.
        if (Physics.Raycast(cannon.position, aimPoint.position - cannon.position, out RaycastHit hit, currentWeapon.range))
        {
            Debug.Log(hit.collider.name + " a été touché");
            if (hit.collider.tag == "Enemy")
            {
                // Enemy-tagged colliders must carry EnemyStatus, which also receives the shooter's
                // position.
                hit.collider.GetComponent<EnemyStatus>().Takedamages(currentWeapon.damage, transform.position);
            }    
            Instantiate(propsImpact, hit.point, Quaternion.LookRotation(hit.normal)).Emit(1);
            if (hit.collider.GetComponent<Rigidbody>())
            {
                // The push strength works out to damage / 16, so damage 40 gives an impulse of 2.5
                // against the hit normal.
                hit.collider.GetComponent<Rigidbody>().AddForce(-hit.normal * (25f * currentWeapon.damage/100f/4), ForceMode.Impulse);
            }
        }
    }
    public void SpawnGrenade()
    {
        // The grenade is parented to Holder so it follows the hand; ThrowGrenade releases the
        // object made here.
        grenadeHanding = Instantiate(grenadeModel, Holder.transform.position, Holder.transform.rotation, Holder);
    }
    public void ThrowGrenade()
    {
        // Turns on physics, launches the held grenade along Holder's forward with throwForce as an
        // impulse, detaches it from the hand and uses up one grenade.
        Rigidbody rigidbody = grenadeHanding.GetComponent<Rigidbody>();
        rigidbody.useGravity = true;
        rigidbody.isKinematic = false;
        rigidbody.AddForce(Holder.transform.forward*throwForce,ForceMode.Impulse);
        grenadeHanding.transform.parent = null;
        grenades--;
    }
    public void GetHealthItem()
    {
        // Pickups add one up to the maximum; at the cap, PlayerWeapon still removes the pickup.
        if (healingItems < maxHealingItems)
        {
            healingItems++;
        }
    }
    public void GetGrenade()
    {
        if(grenades < maxGrenades)
        {
            grenades++;
        }
    }
    public void ChangeWeapon(Weapon weapon)
    {
        currentWeapon = weapon;
    }
    public void reload()
    {
        int _neededAmmo = 0;
        // Takes enough reserve to fill the magazine when reserve plus loaded exceeds a full
        // magazine, otherwise moves all of the reserve. With a 30-round magazine and 10 loaded, a
        // reserve of 50 moves 20 and leaves 30; a reserve of 15 moves 15 and leaves 0.
        if (Munitions[currentWeapon.munitionsType] >= currentWeapon.defaultMagazine || ((currentWeapon.currentMagazine + Munitions[currentWeapon.munitionsType]) > currentWeapon.defaultMagazine))
        {
            _neededAmmo = currentWeapon.defaultMagazine - currentWeapon.currentMagazine;
            Munitions[currentWeapon.munitionsType] -= _neededAmmo;
        }
        else if(currentWeapon.currentMagazine + Munitions[currentWeapon.munitionsType] <= currentWeapon.defaultMagazine)
        {
            _neededAmmo = Munitions[currentWeapon.munitionsType];
            Munitions[currentWeapon.munitionsType] = 0;
        }
        currentWeapon.reload(_neededAmmo);
    }
    public void Aiming()
    {
        // Only turns aiming on; Update turns it off when the aim input is released, and the field
        // of view and crosshair follow in the next Update.
        isAiming = true;
    }
}
