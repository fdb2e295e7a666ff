/*
 * Reloads the active scene by build index, as a single-mode load, whenever the assigned event
 * controller raises its replay event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelReplayController : MonoBehaviour
{
    [SerializeField]
    private EventController eventController;

    void Start()
    {
        eventController.ReplayLevelEvent += onReplayLevel;
    }

    void onReplayLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex, LoadSceneMode.Single);
    }
}
