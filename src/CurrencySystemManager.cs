/*
 * The player's balances as the screens change them: coins and gold go through PlayerDataManager,
 * so its caps, change events and saving apply.
 */
using UnityEngine;

public class CurrencySystemManager : MonoBehaviour
{
    public void AddJSCoin(int _amount, bool _showBanner)
    {
        PlayerDataManager.Instance.JSCoin += _amount;
    }

    public void AddJSGold(int _amount, bool _showBanner)
    {
        PlayerDataManager.Instance.JSGold += _amount;
    }
}
