/*
 * Every frame, shows the saved high score from the start menu's save data, read as cents.
 */
using UnityEngine;

public class HighScoreUI : MonoBehaviour
{
    [SerializeField]
    private MoneyTextUI moneyText;

    private void Update()
    {
        moneyText.Money = new Money(StartMenuController.Instance.GetComponentInChildren<SaveDataFields>().HighScore);
    }
}
