/*
 * Sets the player's onLadder flag, which PlayerMovement reads, while a Player-tagged collider
 * stays in this trigger, and clears it on exit.
 */
using UnityEngine;

public class Ladders : MonoBehaviour
{
    private void OnTriggerStay(Collider col)
    {
        if(col.tag == "Player")
        {
            col.GetComponent<PlayerMovement>().onLadder = true;
        }

    }
    private void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player")
        {
            col.GetComponent<PlayerMovement>().onLadder = false;
        }
    }
}
