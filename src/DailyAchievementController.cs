/*
 * The menu's daily achievements popup. Init (after the menu's first completed transition) draws
 * or keeps the day's three achievements through DailyAchievementManager and opens the popup on
 * the first menu visit of the day; ShowDailyAchievement (the HOME "Achievement" button) opens it
 * at any time. The popup is the scene's DailyAchievementView, opened and closed through the
 * UIController on "DailyAchievementUIController" (entry "DailyAchievement"). Its button claims
 * the 50 JS Gold bonus once all three are done and the day's bonus is unclaimed; otherwise it
 * closes the popup. Without the view in the scene the draw, the flags and the claim still run.
 */
using Achievement.DailyAchievements;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyAchievementController : MonoBehaviour
{
    private const string PopupName = "DailyAchievement";

    private static DailyAchievementController instance;

    private DailyAchievementView view;
    private UIController uiController;
    private UIAudio uiAudio;

    /// <summary>
    /// The controller of the current scene: the one the scene holds, or a new one.
    /// </summary>
    public static DailyAchievementController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<DailyAchievementController>();
            }
            if (instance == null)
            {
                instance = new GameObject("DailyAchievementController").AddComponent<DailyAchievementController>();
            }
            return instance;
        }
    }

    private DailyAchievementManager Manager
    {
        get { return DailyAchievementManager.Instance; }
    }

    /// <summary>
    /// Draws the day's three (or keeps them) and opens the popup on the day's first call.
    /// </summary>
    public void Init()
    {
        if (!Manager.InitDailyAchievement())
        {
            Debug.Log("DailyAchievementController : no daily achievement list");
            return;
        }

        Manager.GetDailyAchievement();

        if (Manager.CheckIsFirstTimeOfTheDay())
        {
            ShowDailyAchievement();
            Manager.SetCheckedToday();
        }
    }

    public void ShowDailyAchievement()
    {
        FindView();
        Refresh();

        if (uiAudio != null)
        {
            uiAudio.OnMessageBoxSpawn();
        }
        if (uiController != null)
        {
            uiController.ActivateUI(true, PopupName);
        }
    }

    /// <summary>
    /// True when all three of the day are done and the day's bonus is not yet claimed.
    /// </summary>
    private bool CanClaimReward()
    {
        if (Manager.CheckIsClaimReward())
        {
            return false;
        }

        foreach (KeyValuePair<string, string> entry in Manager.GetDailyAchievement())
        {
            DailyAchievement achievement = Manager.GetAchievementData(entry.Key);
            if (achievement == null || !Manager.CheckIsDailyCompleted(entry.Value, achievement.count))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The popup's button: claims the bonus when it can, otherwise closes the popup.
    /// </summary>
    private void OnClickButton()
    {
        if (uiAudio != null)
        {
            uiAudio.OnButtonClicked();
        }

        if (CanClaimReward())
        {
            Manager.ClaimRewards();
            Refresh();
        }
        else if (uiController != null)
        {
            uiController.ActivateUI(false, PopupName);
        }
    }

    private void FindView()
    {
        if (view != null)
        {
            return;
        }

        view = FindObjectOfType<DailyAchievementView>();
        if (view == null)
        {
            return;
        }

        if (view.UiController != null)
        {
            uiController = view.UiController.GetComponent<UIController>();
        }
        if (view.UiAudio != null)
        {
            uiAudio = view.UiAudio.GetComponent<UIAudio>();
        }

        Button button = Get<Button>(view.DailyAchievementButton);
        if (button != null)
        {
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(OnClickButton);
        }
    }

    /// <summary>
    /// Fills the three rows and the button label from the day's list.
    /// </summary>
    private void Refresh()
    {
        if (view == null)
        {
            return;
        }

        GameObject[][] rows =
        {
            new[] { view.DailyOneName, view.DailyOneDescription, view.DailyOneCoinAmount, view.DailyOneCompleted },
            new[] { view.DailyTwoName, view.DailyTwoDescription, view.DailyTwoCoinAmount, view.DailyTwoCompleted },
            new[] { view.DailyThreeName, view.DailyThreeDescription, view.DailyThreeCoinAmount, view.DailyThreeCompleted }
        };

        int row = 0;
        foreach (KeyValuePair<string, string> entry in Manager.GetDailyAchievement())
        {
            DailyAchievement achievement = Manager.GetAchievementData(entry.Key);
            if (row >= rows.Length || achievement == null)
            {
                continue;
            }

            SetText(rows[row][0], achievement.name);
            SetText(rows[row][1], achievement.description + " (" + entry.Value + "/" + achievement.count + ")");
            SetText(rows[row][2], achievement.reward);
            if (rows[row][3] != null)
            {
                rows[row][3].SetActive(Manager.CheckIsDailyCompleted(entry.Value, achievement.count));
            }
            row++;
        }

        SetText(view.DailyAchievementDescriptionText, "Complete all 3 achievements within a day to get 50 JS Gold.");
        SetText(view.DailyAchievementButtonText, CanClaimReward() ? "CLAIM" : "OK");
    }

    private static T Get<T>(GameObject _object) where T : Component
    {
        return _object != null ? _object.GetComponent<T>() : null;
    }

    private static void SetText(GameObject _object, string _text)
    {
        Text text = Get<Text>(_object);
        if (text != null)
        {
            text.text = _text;
        }
    }
}
