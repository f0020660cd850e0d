/*
 * Keeps the coin total in a Currency and mirrors it into a label. Setting BankCurrency or making a
 * deposit refreshes the text, and a deposit also saves the total through SaveLoad.
 */
using UnityEngine;
using UnityEngine.UI;

public class PiggyBank : MonoSingleton<PiggyBank>
{
    [SerializeField] private Text coinsText;

    private Currency bankCurrency;

    public Currency BankCurrency
    {
        get { return bankCurrency; }
        set
        {
            bankCurrency = value;
            UpdateCoinsText();
        }
    }

    /// <summary>
    /// Adds one coin, shows it and saves the new total.
    /// </summary>
    public void Deposit()
    {
        // A deposit made before BankCurrency is set first loads the saved coins, or the starting
        // amount when none are saved.
        if (bankCurrency == null)
        {
            SaveLoad.LoadCoins();
            bankCurrency = SaveLoad.currency;
        }
        bankCurrency.coins++;
        UpdateCoinsText();
        SaveLoad.SaveCoins(bankCurrency);
    }

    private void UpdateCoinsText()
    {
        if (coinsText != null && bankCurrency != null)
        {
            coinsText.text = bankCurrency.coins.ToString();
        }
    }
}
