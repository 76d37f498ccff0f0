/*
 * Opens the gate animation while an Enemy-tagged collider stays in this trigger and closes it when
 * one leaves, pushing the flag to the Animator each frame.
 */
using UnityEngine;

public class SpawnTrigger : MonoBehaviour
{
    public Animator gateAnim;
    public bool isGateOpen;
    private void Update()
    { 
        gateAnim.SetBool("isOpen", isGateOpen);
    }
    private void OnTriggerStay(Collider col)
    {
        if(col.tag == "Enemy")
        {
            isGateOpen = true;
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.tag == "Enemy")
        {
            isGateOpen = false;
        }
    }

}
