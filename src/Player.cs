/*
 * Each frame, while any object tagged MenuUI exists, disables every other MonoBehaviour on this
 * object, and enables them all again when none does.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public Behaviour[] behavioursToDisable;

    // Start is called before the first frame update
    void Start()
    {
        // The list is collected once in Start, so components added later are not toggled.
        behavioursToDisable = gameObject.GetComponents<MonoBehaviour>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameObject.FindGameObjectWithTag("MenuUI"))
            DisableBehaviours();
        else
            EnableBehaviours();
    }

    private void DisableBehaviours()
    {
        for (int i = 0; i < behavioursToDisable.Length; i++)
        {
            // Skipping itself keeps this Update running, so the behaviours can be enabled again.
            if (behavioursToDisable[i] != this)
            {
                behavioursToDisable[i].enabled = false;
            }
        }
    }

    private void EnableBehaviours()
    {
        for (int i = 0; i < behavioursToDisable.Length; i++)
        {
            if (behavioursToDisable[i] != this)
            {
                behavioursToDisable[i].enabled = true;
            }
        }
    }
}
