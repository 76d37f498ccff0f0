/*
 * Pick removes the whole picked-up object from the scene.
 */
using UnityEngine;

public class PickableObject : MonoBehaviour
{
    public void Pick()
    {
        Destroy(gameObject);
    }
}
