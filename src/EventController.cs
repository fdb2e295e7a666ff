/*
 * Relays end-of-game actions as events. ReplayLevel, ReturnToHome and GameOver each raise their
 * event only when it has subscribers. The level timer's Finished event is turned into GameOver
 * with the score controller's current score.
 */
using UnityEngine;

public class EventController : MonoBehaviour
{
    // Events for cross-script reaction on the end game screen
    public delegate void ActionDel();
    public event ActionDel ReplayLevelEvent;
    public event ActionDel ReturnToHomeEvent;

    public delegate void GameOverDel(int score);
    public event GameOverDel GameOverEvent;

    [SerializeField]
    private LevelTimerBehavior levelTimer;

    [SerializeField]
    private ScoreController scoreController;

    public void ReplayLevel()
    {
        if(ReplayLevelEvent != null)
        {
            ReplayLevelEvent();
        }
    }

    public void ReturnToHome()
    {
        if (ReturnToHomeEvent != null)
        {
            ReturnToHomeEvent();
        }
    }

    public void GameOver(int score)
    {
        if (GameOverEvent != null)
        {
            GameOverEvent(score);
        }
    }

    public void ExitGame()
    {
        // Has no effect when running inside the editor.
        Application.Quit();
    }

    // Start is called before the first frame update
    void Start()
    {
        levelTimer.Finished += onLevelTimerFinished;
    }

    private void onLevelTimerFinished()
    {
        // The score is read at the moment the timer finishes.
        GameOver(scoreController.Score);
    }
}
