/*
 * Shows the coin count, refreshing it on enable, on start and each time GameController raises a
 * currency update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class s_CoinButton : MonoBehaviour
{

    public Text coin_text;

    void OnEnable()
    {
        GameController.OnCurrencyUpdated += OnCurrencyUpdate;
        // Fills the text at once, so it does not wait for the next currency event.
        OnCurrencyUpdate(GameController.Coins);
    }

    void Start()
    {
        OnCurrencyUpdate(GameController.Coins);
    }
    void OnDisable()
    {
        GameController.OnCurrencyUpdated -= OnCurrencyUpdate;
    }

    void OnCurrencyUpdate(int value)
    {
        // The handler reads GameController.Coins rather than its argument. Zero gets its own
        // branch because the "##,#" format prints nothing for 0. Other values get thousands
        // separators, so 1234567 shows as "1,234,567".
        if (GameController.Coins == 0)
        {
            coin_text.text = "0";
        }
        else
        {
            coin_text.text = GameController.Coins.ToString("##,#", CultureInfo.InvariantCulture);
        }
    }
}
