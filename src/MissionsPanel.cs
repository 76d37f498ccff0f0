/*
 * Each call toggles the description screen at the given index and leaves the other screens as they
 * are.
 */
using UnityEngine;

public class MissionsPanel : MonoBehaviour
{
    public GameObject[] descScreens;

    public void loadDescription(int index)
    {
        descScreens[index].SetActive(!descScreens[index].activeInHierarchy);

    }
}
