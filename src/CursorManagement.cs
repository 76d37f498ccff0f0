/*
 * Each frame sets the cursor mode from the scene: locked and hidden when no MenuUI-tagged object
 * exists, otherwise confined and visible. The object survives scene loads, so the check carries
 * into every scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CursorManagement : MonoBehaviour
{
    public bool confineCursor;

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // FindGameObjectWithTag returns null when no active object has the MenuUI tag, and the
        // negation turns that null into true.
        confineCursor = !GameObject.FindGameObjectWithTag("MenuUI");

        if (confineCursor)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else
        {
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;
        }
    }
}
