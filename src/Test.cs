using UnityEngine;

public class Test : MonoBehaviour
{
    private Color RayColor;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        RaycastHit hit;
        // Casts 50 units forward each frame and logs what it hits.
        if (Physics.Raycast(transform.position, transform.forward, out hit,50))
        {
            Debug.Log(hit.transform.name + "a été");
            RayColor = Color.red;
        }
        else
        {
            RayColor = Color.blue;
        }

        // The ray stays drawn for one second, red on a hit and blue otherwise.
        Debug.DrawRay(transform.position, transform.forward * 50, RayColor,1);

    }
}
