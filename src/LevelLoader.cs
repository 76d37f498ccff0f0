/*
 * Loads scenes asynchronously behind a loading screen that survives scene changes. LoadLevel
 * starts a coroutine that begins the load, shows the screen and updates the slider and percent
 * text each frame. A second coroutine polls the operation and sets levelLoaded when it finishes,
 * and Update hides the screen once that flag is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelLoader : MonoBehaviour
{
    public static LevelLoader instance { get { return _instance; } }

    public GameObject loadingScreen;
    public Slider loadingBar;
    public Text progressText;

    private static LevelLoader _instance;
    private bool levelLoaded;

    // Start is called before the first frame update
    private void Start()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
        }
        DontDestroyOnLoad(this.gameObject);
        loadingScreen.SetActive(false);
    }

    // Update is called once per frame
    private void Update()
    {
        if (levelLoaded)
        {
            loadingScreen.SetActive(false);
        }
    }

    public void LoadLevel(string levelName)
    {
        StartCoroutine(LoadAsynchronously(levelName));
    }

    private IEnumerator LoadAsynchronously(string levelName)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(levelName);

        // The flag is reset before the poll coroutine starts, so Update does not hide the screen
        // that is about to be shown.
        levelLoaded = false;

        loadingScreen.SetActive(true);
        StartCoroutine(isLoaded(operation));

        while (!operation.isDone)
        {
            // Unity reports load progress only up to 0.9 before it activates the scene, so
            // dividing by 0.9 maps the range to 0..1. For example, 0.45 becomes 0.5 and the text
            // shows 50%.
            float progress = Mathf.Clamp01(operation.progress / .9f);
            // The text shows whole percents.
            progressText.text = Mathf.RoundToInt(progress * 100).ToString() + "%";

            loadingBar.value = progress;
            yield return null;

        }
    }


    //verifie si la nouvelle scene a finie de charger
    private IEnumerator isLoaded(AsyncOperation operation)
    {
        while (levelLoaded == false)
        {
            levelLoaded = operation.isDone;
            
            yield return null;
        }

    }
}
