/*
 * Reads the stored total, 0 when none is stored, and writes back the sum; a deduction adds the
 * negated amount.
 */
using UnityEngine;

// The player's currency, kept in PlayerPrefs.
public static class PlayerData
{
    const string CurrencyKey = "Currency";

    public static int GetCurrency() => PlayerPrefs.GetInt(CurrencyKey);
    public static void AddCurrency(int amount) => PlayerPrefs.SetInt(CurrencyKey, GetCurrency() + amount);
    public static void DeductCurrency(int amount) => AddCurrency(-amount);
}
