/*
 * Mirrors the player's state into the HUD every frame. Start looks up the Text and Image elements
 * by scene name. Update copies magazine, reserve, weapon name and icon from PlayerShoot, fills the
 * health bar from Status, and shows the pick prompt when PlayerWeapon raises displayPickSentence.
 * For a hard-scope weapon, aiming shows the scope overlay and turns the weapon camera off.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerUI : MonoBehaviour
{
    public Text Magazine;
    public Text Ammos;
    public Text weaponName;
    public Text interactionText;
    public Image weaponIcon;
    public Image scopeUI;
    public Image health;
    public PlayerShoot shootScript;
    Status status;

    public bool displayPickSentence = false;
    public Camera weaponCam;
    // Start is called before the first frame update
    void Start()
    {
        Magazine = GameObject.Find("MagazineUI").GetComponent<Text>();
        Ammos = GameObject.Find("AmmoUI").GetComponent<Text>();
        weaponName = GameObject.Find("WeaponNameUI").GetComponent<Text>();
        interactionText = GameObject.Find("InteractionUI").GetComponent<Text>();
        weaponIcon = GameObject.Find("WeaponIconUI").GetComponent<Image>();
        scopeUI = GameObject.Find("ScopeUI").GetComponent<Image>();
        health = GameObject.Find("HealthUI").GetComponent<Image>();
        shootScript = GetComponent<PlayerShoot>();
        status = GetComponent<Status>();
        scopeUI.enabled = false;

    }

    // Update is called once per frame
    void Update()
    {
        Magazine.text = shootScript.Magazine.ToString();
        Ammos.text = shootScript.Ammo.ToString();
        weaponName.text = shootScript.weaponName;
        weaponIcon.sprite = shootScript.currentWeaponIcon;
        // Gives health as a 0 to 1 fraction, so 45 of 150 fills 0.3 of the bar.
        health.fillAmount = (status.health * 100 / status.maxHealth)/100;
        //interaction display
        interactionText.gameObject.SetActive(displayPickSentence);
        if (shootScript.hasAHardScope)
        {
            scopeUI.enabled = (shootScript.isAiming);
            weaponCam.enabled = !(shootScript.isAiming);
        }
        else
        {
            scopeUI.enabled = false;
            weaponCam.enabled = true;
        }
    }

    /// <summary>
    /// Only sets the text; visibility follows displayPickSentence in Update.
    /// </summary>
    public void displayInteraction(string text)
    {
        interactionText.text = text;
    }
}
