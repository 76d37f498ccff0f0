/*
 * Runs a stage's missions in order, enabling one child Mission at a time, the one at index
 * listening. Each frame it copies that mission's objectifClear into TasksDone, moves to the next
 * mission once the current one is done, sets missionClear when every entry is done, and refreshes
 * one task UI row per mission.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageMissionsManager : MonoBehaviour
{
    public Mission[] missions;
    public bool[] TasksDone;

    public List<GameObject> TasksUI = new List<GameObject>();

    public int listening;
    public bool missionClear;
    public GameObject taskUI;
    public GameObject TasksList;

    private void Awake()
    {
        //les mission sont enfants de GameObject mission
        missions = transform.GetComponentsInChildren<Mission>();
        TasksDone = new bool[missions.Length];

        //UI
        TasksList = GameObject.FindGameObjectWithTag("TaskList");

        //attribuer au objectif UI
        for (int i = 0; i < missions.Length; i++)
        {
            // Rows are created in the same order as the missions, so index i of TasksUI, missions
            // and TasksDone all refer to the same task.
            TasksUI.Add(Instantiate(taskUI, TasksList.transform));
        }

        listening = 0;

        //desactive toute les mission
        for (int i = 0; i < missions.Length; i++)
        {
            missions[i].enabled = false;
        }
    }

    private void Update()
    {
        for (int i = 0; i < missions.Length; i++)
        {
            if (i != listening)
            {
                missions[i].enabled = false;
            }
            else
            {
                missions[i].enabled = true;
            }
        }

        //controle quand une tache est fini pour passer a la tache suivante
        int missionGet = 0;
        // The count is taken before this frame's TasksDone update, so missionClear trails the last
        // completion by one frame. With no missions, 0 equals 0 and the stage counts as clear at
        // once.
        for (int i = 0; i < TasksDone.Length; i++)
        {
            if (TasksDone[i])
            {
                missionGet += 1;
            }
        }

        if (listening < missions.Length && listening < TasksDone.Length)
            TasksDone[listening] = missions[listening].objectifClear;

        missionClear = missionGet == TasksDone.Length;

        // The listening + 1 bound keeps listening on the last mission; with 3 missions it moves 0,
        // 1, 2 and stays at 2.
        if (listening + 1 < TasksDone.Length && TasksDone[listening])
        {
            listening += 1;
        }

        UIUpdate();
    }

    /// <summary>
    /// mis a jour de l'UI
    /// </summary>
    private void UIUpdate()
    {
        for (int i = 0; i < TasksUI.Count; i++)
        {
            // Each row needs a Check object under its first child and a Description child with a
            // Text component; otherwise Find returns null and this line throws.
            var check = TasksUI[i].transform.GetChild(0).Find("Check").gameObject;
            TasksUI[i].transform.Find("Description").GetComponent<Text>().text = missions[i].description;
            check.SetActive(TasksDone[i]);
        }
    }
}
