/*
 * The currency top banner of a scene and the balances it shows. Coins, gold and energy change
 * through PlayerDataManager, so its caps, change events and saving apply. A removal that the
 * balance can't pay takes nothing and returns false; its message box's OK runs BtnAction.
 * Energy comes back by one point every five minutes of real time, counted from the saved energy
 * time and logout time, and only while PlayerDataManager.IsValidDateTime holds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class CurrencySystemManager : MonoBehaviour
{
    public Text jsCoinText;
    public Text jsGoldText;
    public Text energyText;

    public Action completeTransitionAction;
    public Action BtnAction;

    private readonly TimeSpan energyInterval = TimeSpan.FromMinutes(5);
    private readonly float transitionTime = 0.3f;
    private readonly float hiddenOffset = 200f;
    private Vector3 shownPosition;

    void Awake()
    {
        shownPosition = transform.localPosition;
    }

    void OnEnable()
    {
        PlayerDataManager.Instance.OnJSCoinValueChanged += UpdateJSCoinText;
        PlayerDataManager.Instance.OnJSGoldValueChanged += UpdateJSGoldText;
        PlayerDataManager.Instance.OnConditionValueChanged += UpdateEnergyText;
        UpdateJSCoinText(PlayerDataManager.Instance.JSCoin);
        UpdateJSGoldText(PlayerDataManager.Instance.JSGold);
        UpdateEnergyText(PlayerDataManager.Instance.Energy);
    }

    void OnDisable()
    {
        PlayerDataManager.Instance.OnJSCoinValueChanged -= UpdateJSCoinText;
        PlayerDataManager.Instance.OnJSGoldValueChanged -= UpdateJSGoldText;
        PlayerDataManager.Instance.OnConditionValueChanged -= UpdateEnergyText;
    }

    void Update()
    {
        RegenerateEnergy();
    }

    #region Banner

    /// <summary>
    /// Slides the banner in or out after the delay, then raises completeTransitionAction.
    /// </summary>
    public void ActivateTopBanner(bool _show, float _delay)
    {
        StartCoroutine(BannerTransition(_show, _delay));
    }

    IEnumerator BannerTransition(bool _show, float _delay)
    {
        yield return new WaitForSeconds(_delay);

        Vector3 from = transform.localPosition;
        Vector3 to = _show ? shownPosition : shownPosition + new Vector3(0f, hiddenOffset, 0f);

        for (float t = 0f; t < transitionTime; t += Time.deltaTime)
        {
            transform.localPosition = Vector3.Lerp(from, to, t / transitionTime);
            yield return null;
        }
        transform.localPosition = to;

        if (completeTransitionAction != null)
        {
            completeTransitionAction();
        }
    }

    private void UpdateJSCoinText(int _value)
    {
        if (jsCoinText != null)
        {
            jsCoinText.text = _value.ToString();
        }
    }

    private void UpdateJSGoldText(int _value)
    {
        if (jsGoldText != null)
        {
            jsGoldText.text = _value.ToString();
        }
    }

    private void UpdateEnergyText(int _value)
    {
        if (energyText != null)
        {
            energyText.text = _value + "/" + PlayerDataManager.Instance.MaxEnergy;
        }
    }

    #endregion

    #region Coin and gold

    /// <summary>
    /// Adds coins; with _showBanner the banner slides in to show the new balance.
    /// </summary>
    public void AddJSCoin(int _amount, bool _showBanner)
    {
        PlayerDataManager.Instance.JSCoin += _amount;

        if (_showBanner)
        {
            ActivateTopBanner(true, 0f);
        }
    }

    public void AddJSGold(int _amount, bool _showBanner)
    {
        PlayerDataManager.Instance.JSGold += _amount;

        if (_showBanner)
        {
            ActivateTopBanner(true, 0f);
        }
    }

    public bool RemoveJSCoin(int _amount, string _message, bool _showSuccessMessage, bool _showFailureMessage)
    {
        if (PlayerDataManager.Instance.JSCoin < _amount)
        {
            if (_showFailureMessage)
            {
                ShowMessage(LanguageManager.Instance.GetText("not_enough_jscoin_description"));
            }
            return false;
        }

        PlayerDataManager.Instance.JSCoin -= _amount;

        if (_showSuccessMessage)
        {
            ShowMessage(_message);
        }
        return true;
    }

    public bool RemoveJSGold(int _amount, string _message, bool _showSuccessMessage, bool _showFailureMessage)
    {
        if (PlayerDataManager.Instance.JSGold < _amount)
        {
            if (_showFailureMessage)
            {
                ShowMessage(LanguageManager.Instance.GetText("not_enough_jsgold_description"));
            }
            return false;
        }

        PlayerDataManager.Instance.JSGold -= _amount;

        if (_showSuccessMessage)
        {
            ShowMessage(_message);
        }
        return true;
    }

    private void ShowMessage(string _message)
    {
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, _message, LanguageManager.Instance.GetText("ok"), string.Empty, delegate()
        {
            AlertMessageController.Instance.DestroyMessageBox(true);

            if (BtnAction != null)
            {
                BtnAction();
            }
        }, null, true);
    }

    public void ClearBtnAction()
    {
        BtnAction = null;
    }

    #endregion

    #region Energy

    public int GetCurrentEnergy()
    {
        RegenerateEnergy();
        return PlayerDataManager.Instance.Energy;
    }

    public void AddEnergy(int _amount)
    {
        ChangeEnergy(_amount);
    }

    public bool MinusEnergy(int _amount)
    {
        if (GetCurrentEnergy() < _amount)
        {
            ShowMessage(LanguageManager.Instance.GetText("not_enough_energy_description"));
            return false;
        }

        ChangeEnergy(-_amount);
        return true;
    }

    /// <summary>
    /// Changes the energy, keeping the time already counted toward the next point.
    /// </summary>
    private void ChangeEnergy(int _amount)
    {
        PlayerDataManager player = PlayerDataManager.Instance;

        RegenerateEnergy();

        if (player.Energy >= player.MaxEnergy || player.RemainingEnergyTime <= TimeSpan.Zero)
        {
            player.accountData.lastEnergyTime = energyInterval;
        }
        else if (player.IsValidDateTime)
        {
            player.accountData.lastEnergyTime -= DateTimeController.GetCurrentTime() - player.accountData.lastLogoutTime;
        }

        player.Energy += _amount;
    }

    /// <summary>
    /// Adds the energy points earned since the last energy change (the logout time), one for
    /// every interval, the first after the remaining energy time.
    /// </summary>
    private void RegenerateEnergy()
    {
        PlayerDataManager player = PlayerDataManager.Instance;

        if (!player.IsValidDateTime || player.Energy >= player.MaxEnergy)
        {
            return;
        }

        TimeSpan remaining = player.RemainingEnergyTime > TimeSpan.Zero ? player.RemainingEnergyTime : energyInterval;
        TimeSpan elapsed = DateTimeController.GetCurrentTime() - player.accountData.lastLogoutTime;

        if (elapsed < remaining)
        {
            return;
        }

        elapsed -= remaining;
        int points = 1 + (int)(elapsed.Ticks / energyInterval.Ticks);

        player.accountData.lastEnergyTime = energyInterval - TimeSpan.FromTicks(elapsed.Ticks % energyInterval.Ticks);
        player.Energy += points;
    }

    #endregion
}
