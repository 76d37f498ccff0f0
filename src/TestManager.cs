/*
 * Shows the death screen while the Player-tagged object's PlayerStatus reports death. It hides the
 * HUD and menu at the same time and selects the death screen's first child in the EventSystem, so
 * navigation starts there.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TestManager : MonoBehaviour
{
    public PlayerStatus Player;
    public bool isPlayerDead;
    
    public GameObject Menu;
    public GameObject HUD;
    public GameObject deadScreen;
    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStatus>();
    }

    // Update is called once per frame
    void Update()
    {
        isPlayerDead = Player.isDead;
        deadScreen.SetActive(isPlayerDead);
        if (isPlayerDead)
        {
            
            HUD.SetActive(!isPlayerDead);
            Menu.SetActive(!isPlayerDead);
            EventSystem.current.SetSelectedGameObject(deadScreen.transform.GetChild(0).gameObject);
        }
    }
}
