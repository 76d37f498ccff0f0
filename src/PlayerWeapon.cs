/*
 * Manages the player's two weapon slots and world pickups. Start replaces the holder's first child
 * with the two weapons from Inventory's WeaponsSet, making the first current and the second next.
 * Each Update casts a ray from the camera to find pickables, shows the prompt through PlayerUI,
 * and on interact adds a weapon, healing item or grenade before removing the pickup. It then shows
 * only the current weapon, hands it to PlayerShoot, swaps on the switch input, and keeps both slot
 * objects on the WeaponFX layer.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerShoot))]
public class PlayerWeapon : MonoBehaviour
{
    private PlayerInputs inputs;
    PlayerShoot shootScript;
    Status status;
    PlayerUI UI;

    //cam and weapon transform holder
    public Camera cam;
    public Transform weaponHolder;

    /// <summary>
    /// primaryWeapon and secondaryWeapon are the objects created in StartSet; currentWeapon and
    /// nextWeapon are the slots that ChangeWeapon swaps.
    /// </summary>
    public GameObject primaryWeapon;
    public GameObject secondaryWeapon;
    public Weapon currentWeapon;
    public Weapon nextWeapon;

    //weapon pick variables 
    [Range(1, 10)]public float pickDistance;
    /// <summary>
    /// Only colliders on these layers are considered by the pick ray.
    /// </summary>
    [SerializeField] LayerMask pickableWeapon;
    [SerializeField] LayerMask weaponLayer;
    // Start is called before the first frame update
    void Start()
    {
        inputs = GetComponent<PlayerInputs>();
        shootScript = GetComponent<PlayerShoot>();
        status = GetComponent<Status>();
        UI = GetComponent<PlayerUI>();
        StartSet();

        currentWeapon = primaryWeapon.GetComponent<Weapon>();
        if (secondaryWeapon != null)
        {
            nextWeapon = secondaryWeapon.GetComponent<Weapon>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        //pick Weapon
        if (Physics.Raycast(cam.transform.position, cam.transform.forward,out RaycastHit hit,pickDistance,pickableWeapon))
        {
            // pickable is read from any hit object; weapon is null unless it is a PickableWeapon,
            // which changes the prompt and what TakeupWeapon receives.
            PickableObject pickable = hit.collider.GetComponent<PickableObject>();
            PickableWeapon weapon = hit.collider.GetComponent<PickableWeapon>();
            if(weapon != null)
            {
                UI.displayInteraction("Press Action Button to Pick " + weapon.weaponName);
            }
            else
            {
                UI.displayInteraction("Press Action Button to Pick ");
            }
            UI.displayPickSentence = true;

            if (inputs.interact)
            {
                // The tag selects the reward; a hit collider carrying none of these tags is still
                // removed by Pick.
                if(hit.collider.tag == "PickableWeapon")
                {
                    TakeupWeapon(weapon);
                }
                if (hit.collider.tag == "healingItem")
                {
                    shootScript.GetHealthItem();
                }
                if (hit.collider.tag == "GrenadeItem")
                {
                    shootScript.GetGrenade();
                }
                pickable.Pick();
            }
        }
        else
        {
            UI.displayPickSentence = false;
        }
        // Interact is cleared by a near-immediate Invoke each frame, so a press is consumed rather
        // than acting every frame while held.
        Invoke(nameof(stopInteraction), 0.0001f);

        //enable the first weapon basic and disable the next one
        currentWeapon.gameObject.SetActive(true);
        // Current is forced visible and next hidden every frame, so a swap shows on the next
        // Update.
        if (nextWeapon != null)
        {
            nextWeapon.gameObject.SetActive(false);
        }
        //give information to the script of a current weapon
        shootScript.ChangeWeapon(currentWeapon);
        //switch weapon with next one
        if (inputs.switchWeapon&&(!(status.isDead)))
        {
            // Schedules the switch flag to be cleared, so one press is consumed shortly after the
            // swap.
            Invoke(nameof(stopSwitch), 0.001f);
            if (nextWeapon != null)
            {
                ChangeWeapon();
            }

        }
        //set the layer of weaponcam
        currentWeapon.gameObject.layer = LayerMask.NameToLayer("WeaponFX");
        if (secondaryWeapon != null)
        {
            secondaryWeapon.gameObject.layer = LayerMask.NameToLayer("WeaponFX");
        }
    }

    void stopInteraction()
    {
        inputs.interact = false;
    }

    //take the nenew weapon
    void TakeupWeapon(PickableWeapon newWeapon)
    {
        //take second place
        if (nextWeapon != null)
        {
            //change current weapon by pick new
            currentWeapon.Dropweapon();
            // With both slots filled, the current weapon is dropped and the pick takes its slot;
            // with next empty, the pick fills next and is then swapped in as current.
            currentWeapon = Instantiate(newWeapon.weaponModel, weaponHolder).GetComponent<Weapon>();
        }
        else
        {
            //storing the new weapon by default in first place
            nextWeapon = Instantiate(newWeapon.weaponModel, weaponHolder).GetComponent<Weapon>();       
            ChangeWeapon();
        }
    }

    //switch weapon methods
    void stopSwitch()
    {
        inputs.switchWeapon = false;
    }
    public void ChangeWeapon()
    {
        Weapon interim = currentWeapon;
        currentWeapon = nextWeapon;
        // Swaps only the two slot references; visibility follows in Update.
        nextWeapon = interim;
    }
    /// <summary>
    /// Reads the slots from the holder's first and second children when they exist.
    /// </summary>
    public void GetWeapons()
    {
        if(weaponHolder != null)
        {
            if (weaponHolder.childCount > 0)
            {
                primaryWeapon = weaponHolder.GetChild(0).gameObject;
            }
            if (weaponHolder.childCount > 1)
            {
                secondaryWeapon = weaponHolder.GetChild(1).gameObject;
            }
        }

    }
    public void StartSet()
    {
        // Destroy is deferred to the end of the frame, so the old first child still exists while
        // the two Inventory weapons are created.
        if (weaponHolder.GetChild(0) != null)
        {
            Destroy(weaponHolder.GetChild(0).gameObject);
        }
        // Inventory.Instance must hold at least two entries in WeaponsSet.
        primaryWeapon = Instantiate(Inventory.Instance.WeaponsSet[0], weaponHolder);
        secondaryWeapon = Instantiate(Inventory.Instance.WeaponsSet[1], weaponHolder);
    }
}
