/*
 * A pickup that also carries a weapon name and the model to instantiate.
 */
using UnityEngine;

public class PickableWeapon : PickableObject
{
    public GameObject weaponModel;
    public string weaponName;
}
