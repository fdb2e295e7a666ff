/*
 * Subscribes to the score controller in Start. A score change rewrites the total money text. A
 * score increase shows the fare and the tip on two lines, then plays the fade effect on that text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreUI : MonoBehaviour {
    [SerializeField]
    private ScoreController scoreController;
    [SerializeField]
    private MoneyTextUI scoreText;
    [SerializeField]
    private Text changeText;
    private float lastUpdatedTime;

    private void Start() {
        scoreController.ScoreChanged += onScoreChanged;
        scoreController.ScoreIncreased += onScoreIncreased;
    }

    private void Update() {
    }

    private void onScoreChanged(Money score) {
        scoreText.Money = score;
    }

    private void onScoreIncreased(Money fare, Money tip) {
        // The first line is the fare with a plus sign; the second is the tip followed by " tip".
        string text = "+" + MoneyTextUI.MoneyText(fare) + "\n";
        text += " +" + MoneyTextUI.MoneyText(tip) + " tip";

        changeText.text = text;
        changeText.GetComponent<FloatFadeUI>().Play();
    }
}
