/*
 * Loads levels by index and, on each non-home scene load, wires that scene's object tagged
 * "Controller": the time limit goes to its level timer, the save controller goes to its save hook,
 * and its return-to-home event comes back here to load the home scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour
{
    [SerializeField]
    private SaveDataController saveDataController;
    [SerializeField]
    private List<string> sceneNames;
    [SerializeField]
    private List<string> sceneTitles;
    [SerializeField]
    private float timeLimit;
    [SerializeField]
    private string homeSceneName;

    public List<string> SceneNames { get => sceneNames; }
    public List<string> SceneTitles { get => sceneTitles; }

    /// <summary>
    /// levelId is a zero-based index into sceneNames, and a value outside the list throws.
    /// </summary>
    public void LoadLevel(int levelId)
    {
        SceneManager.LoadScene(sceneNames[levelId]);
    }

    void Start()
    {
        SceneManager.sceneLoaded += onSceneLoaded;
    }

    private void Awake()
    {
        // Keeping the parent alive keeps this component, and its sceneLoaded handler, across
        // loads.
        DontDestroyOnLoad(transform.parent);
    }

    private void onSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name != homeSceneName)
        {
            GameObject controller = GameObject.FindGameObjectsWithTag("Controller")[0];
            controller.GetComponentInChildren<LevelTimerBehavior>().Init(timeLimit);
            controller.GetComponentInChildren<SaveDataHook>().Init(saveDataController);
            controller.GetComponent<EventController>().ReturnToHomeEvent += onReturnToHome;
        }
    }

    private void onReturnToHome()
    {
        SceneManager.LoadScene(homeSceneName);
    }
}
