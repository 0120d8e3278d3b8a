/*
 * Gives the currency manager of the current scene: the one the scene holds (its top banner), or
 * a new one when the scene has none.
 */
using UnityEngine;

public class CurrencySystemController
{
    private static CurrencySystemController instance;

    private CurrencySystemManager currencySystemManager;

    public static CurrencySystemController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CurrencySystemController();
            }
            return instance;
        }
    }

    public CurrencySystemManager CurrencySystemManager()
    {
        if (currencySystemManager == null)
        {
            currencySystemManager = Object.FindObjectOfType<CurrencySystemManager>();
        }

        if (currencySystemManager == null)
        {
            currencySystemManager = new GameObject("CurrencySystemManager").AddComponent<CurrencySystemManager>();
        }

        return currencySystemManager;
    }
}
