using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Start and Update do nothing yet.
/// </summary>
public class BombPlacement : Mission
{
    // Start is called before the first frame update
    void Start()
    {

        
    }

    // Update is called once per frame
    void Update()
    {

       
    }
}
