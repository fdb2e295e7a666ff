/*
 * When the level timer finishes, reveals the first child and shows the final score, read as cents.
 */
using UnityEngine;

public class LevelOverUI : MonoBehaviour
{
    [SerializeField]
    private MoneyTextUI scoreText;
    [SerializeField]
    private LevelTimerBehavior levelTimer;
    [SerializeField]
    private ScoreController scoreController;

    private void Start()
    {
        levelTimer.Finished += onFinished;    
    }

    private void onFinished()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        scoreText.Money = new Money(scoreController.Score);
    }
}
