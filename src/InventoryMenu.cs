/*
 * Drives the loadout screen. Start hides every weapon panel and per-type list, and the button
 * handlers open one panel or list while closing its siblings; the selection handlers pass an index
 * to Inventory.Instance. Update copies Inventory.Instance.WeaponsSet into the two icons and name
 * labels each frame, so the display follows inventory changes without an explicit refresh.
 * Disabler marks the last clicked button by making it non-interactable and re-enabling the
 * previous one.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryMenu : MonoBehaviour
{
    public GameObject[] WeaponPanel;

    public GameObject[] PWeaponsListByType;
    public GameObject[] SWeaponsListByType;
    public GameObject objectDisable;
    public Image PrimaryWeaponImage, SecondaryWeaponImage;
    public Text PrimaryWeaponName,SecondaryWeaponName;

    // Start is called before the first frame update
    private void Start()
    {
        for (int i = 0; i < SWeaponsListByType.Length; i++)
        {
            SWeaponsListByType[i].SetActive(false);
        }
        for (int i = 0; i < PWeaponsListByType.Length; i++)
        {
            PWeaponsListByType[i].SetActive(false);
        }
        for (int i = 0; i < WeaponPanel.Length; i++)
        {
            WeaponPanel[i].SetActive(false);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        PrimaryWeaponImage.sprite = Inventory.Instance.WeaponsSet[0] != null ? Inventory.Instance.WeaponsSet[0].GetComponent<Weapon>().icon : null;
        // An Image with no sprite draws a blank rectangle, so the image is disabled whenever its
        // slot has no icon.
        PrimaryWeaponImage.enabled = PrimaryWeaponImage.sprite != null;
        SecondaryWeaponImage.sprite = Inventory.Instance.WeaponsSet[1] != null ? Inventory.Instance.WeaponsSet[1].GetComponent<Weapon>().icon : null;
        SecondaryWeaponImage.enabled = SecondaryWeaponImage.sprite != null;

        // Component.name is the name of the GameObject that holds the Weapon.
        PrimaryWeaponName.text = Inventory.Instance.WeaponsSet[0] != null ? Inventory.Instance.WeaponsSet[0].GetComponent<Weapon>().name : null;
        SecondaryWeaponName.text = Inventory.Instance.WeaponsSet[1] != null ? Inventory.Instance.WeaponsSet[1].GetComponent<Weapon>().name : null;
    }

    public void selectPrimary(int i)
    {
        Inventory.Instance.SetPrimaryWeapon(i);
        
    }
    public void selectSecondary(int i)
    {
        Inventory.Instance.SetSecondaryWeapon(i);
    }

    public void SelectWeapon(int index)
    {
        // The chosen panel is toggled first and the others are then closed, so clicking an open
        // panel's button closes it, while clicking another button switches to that panel.
        WeaponPanel[index].SetActive(!WeaponPanel[index].activeInHierarchy);
        for (int i = 0; i < WeaponPanel.Length; i++)
        {
            if (WeaponPanel[i] != WeaponPanel[index])
            {
                WeaponPanel[i].SetActive(false);
            }
        }
    }
    public void SelectSecondaryTypeOfWeapon(int index)
    {
        SWeaponsListByType[index].SetActive(!SWeaponsListByType[index].activeInHierarchy);
        for (int i = 0; i < SWeaponsListByType.Length; i++)
        {
            if (SWeaponsListByType[i] != SWeaponsListByType[index])
            {
                SWeaponsListByType[i].SetActive(false);
            }
        }
    }
    public void SelectPrimaryTypeOfWeapon(int index)
    {
        PWeaponsListByType[index].SetActive(!PWeaponsListByType[index].activeInHierarchy);
        for (int i = 0; i < PWeaponsListByType.Length; i++)
        {
            if (PWeaponsListByType[i] != PWeaponsListByType[index])
            {
                PWeaponsListByType[i].SetActive(false);
            }
        }
    }

    public void Disabler(GameObject button)
    {
        // Re-enables the previously marked button unless it is the same one clicked again; on the
        // first call objectDisable is null and this step is skipped.
        if (button != objectDisable && objectDisable != null)
        {
            objectDisable.GetComponent<Button>().interactable = true;
        }
        button.GetComponent<Button>().interactable = false;
        objectDisable = button;
    }
}
