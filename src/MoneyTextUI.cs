/*
 * Wraps a Text component. Setting Money immediately rewrites the text as prefix, formatted amount
 * and suffix.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyTextUI : MonoBehaviour
{
    [SerializeField]
    private string textPrefix = "";
    [SerializeField]
    private string textSuffix = "";

    private Money money;
    public Money Money { 
        get {
            return money; 
        } 
        set {
            money = value;
            // The text is refreshed only here, so a changed prefix or suffix appears only after
            // Money is assigned again.
            GetComponent<Text>().text = moneyText(); 
        } 
    }

    /// <summary>
    /// Cents are padded to two digits, so 3 dollars 5 cents reads "$3.05"; -150 cents reads "-$1.50".
    /// </summary>
    public static string MoneyText(Money money)
    {
        // The sign comes from the total and the digits from absolute values, because a negative
        // total makes both dollars and cents negative.
        string moneyString = (money.TotalCents() < 0 ? "-$" : "$") + Mathf.Abs(money.dollars) + ".";
        if (Mathf.Abs(money.cents) < 10)
            moneyString += "0";
        return moneyString + Mathf.Abs(money.cents);
    }

    private string moneyText()
    {
        return textPrefix + MoneyText(money) + textSuffix;
    }
}
