/*
 * Each frame, places this object where the camera's forward ray first hits the aimed layers.
 */
using UnityEngine;

public class AimPoint : MonoBehaviour
{
    [SerializeField]
    Camera cam;

    [SerializeField]
    public LayerMask aimedObject;

    void Update()
    {
        if (Physics.Raycast(cam.transform.position, cam.transform.forward, out RaycastHit hit, 100000, aimedObject))
        {
            transform.position = hit.point;
        }
        else
        {
            // On a miss, put it 10000 units straight ahead.
            transform.position = cam.transform.position + cam.transform.forward * 10000;
        }
    }
}
