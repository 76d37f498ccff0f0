using System.Collections.Generic;
using UnityEngine;

public class ItemCollectMission : Mission
{
    public List<GameObject> collectables = new List<GameObject>();

    public GameObject[] CollectableModel;
    public Transform[] spawns;
    private bool allCollectableTaken;

    // Start is called before the first frame update
    private void Start()
    {
        //spawn un item au hasard sur chaque spawn
        for (int i = 0; i < spawns.Length; i++)
        {
            // Each collectable is parented to its spawn point, one random model per point.
            collectables.Add(Instantiate(CollectableModel[Random.Range(0, CollectableModel.Length)], spawns[i]));
        }
    }

    // Update is called once per frame
    private void Update()
    {
        //si il y a plus d'item a recolter alors l'objectif est accompli
        for (int i = 0; i < collectables.Count; i++)
        {
            if (collectables[i] == null)
            {
                // Removing inside a forward loop skips the element right after each removed one;
                // the rest are caught on later frames.
                collectables.Remove(collectables[i]);
            }
        }
        allCollectableTaken = collectables.Count == 0;

        // Checked against objectifClear so completion fires once.
        if (allCollectableTaken && !objectifClear)
        {
            //c'est gagne
            ObjectAccomplish();
        }
    }
}
