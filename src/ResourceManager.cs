/*
 * Keeps the SC balance only in SaveData, reading it on each query and writing the new total on
 * every add or deduction, after which OnSCAmountChanged listeners are notified.
 */
using System;

public class ResourceManager : SingletonBehaviour<ResourceManager>
{
    public static Action OnSCAmountChanged;

    public static int CurrentSCAmount
    {
        get
        {
            return SaveData.GetSCAmount();
        }
    }

    public static bool HasEnoughSC(int price)
    {
        return SaveData.GetSCAmount() >= price;
    }

    public static void AddSC(int amount)
    {
        int total = SaveData.GetSCAmount() + amount;

        SaveData.SaveSCAmount(total);

        if (OnSCAmountChanged != null)
        {
            OnSCAmountChanged.Invoke();
        }
    }

    public static void DeductSC(int amount)
    {
        // The balance is not checked here; HasEnoughSC is the separate test for whether a price
        // can be paid.
        int total = SaveData.GetSCAmount() - amount;

        SaveData.SaveSCAmount(total);

        if (OnSCAmountChanged != null)
        {
            OnSCAmountChanged.Invoke();
        }
    }
}
