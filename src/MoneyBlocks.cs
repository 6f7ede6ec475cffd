/*
 * Keeps the player's block currency in PlayerPrefs, starting from 25 when nothing is saved, and
 * passes the new balance to OnChanged after each add or successful spend.
 */
using UnityEngine;
using System;

public class MoneyBlocks
{
    private const string MONEY_BLOCKS = "MONEY_BLOCKS";

    public static int Blocks
    {
        get { return PlayerPrefs.GetInt(MONEY_BLOCKS, 25); }
    }

    public static System.Action<int> OnChanged;

    /// <summary>
    /// Gives the player money.
    /// </summary>
    /// <param name="amount"></param>
    public static void AddBlocks(int amount)
    {
        int current = Blocks;
        PlayerPrefs.SetInt(MONEY_BLOCKS, current + amount);
        if (OnChanged != null)
            OnChanged(current + amount);
    }

    /// <summary>
    /// Spend player money.
    /// </summary>
    /// <param name="amount"></param>
    public static bool SpendBlocks(int amount)
    {
        int current = Blocks;
        // A spend larger than the balance changes nothing and raises no event; spending 10 from 25
        // stores 15 and reports 15.
        if (current >= amount)
        {
            PlayerPrefs.SetInt(MONEY_BLOCKS, current - amount);
            if (OnChanged != null)
                OnChanged(current - amount);
            return true;
        }
        else
            return false;
    }
}
