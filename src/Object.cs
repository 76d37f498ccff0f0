/*
 * Damages any Status it collides with by ten times its rigidbody mass, so a mass of 2 deals 20;
 * without a Rigidbody the component removes itself.
 */
using UnityEngine;

public class Object : MonoBehaviour
{
    Rigidbody rb;
    private void Start()
    {
        if (GetComponent<Rigidbody>())
        {
            rb = GetComponent<Rigidbody>();
        }
        else
        {
            Destroy(this);
        }
    }
    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.GetComponent<Status>())
        {
            col.gameObject.GetComponent<Status>().Takedamages(rb.mass*10);
        }
    }
}
