/*
 * The training station. The player picks a stat to train (1 offense, 2 defense, 3 accuracy, as
 * PlayerDataManager.UpdatePlayerStat numbers them) for a fixed time. The training is kept in the
 * account (IsTraining, TrainingType, the remaining and total seconds, and the time the count last
 * started), so it runs on while the player is away; once its time is over the trained stat goes up
 * by one. The panel ("Training" in the scene's UIController) shows the time left and a bar.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TrainingManager : MonoBehaviour
{
    public Text trainingTimeTxt;
    public Image trainingBarImg;

    private readonly int trainingTime = 3600;
    private readonly int trainingValue = 1;

    private UIController uiController;
    private LockerRoomView lockerRoomView;

    void Awake()
    {
        uiController = GameObject.Find("UIController").GetComponent<UIController>();
        lockerRoomView = GameObject.Find("LockerRoomController").GetComponent<LockerRoomView>();
    }

    void Update()
    {
        int remaining = 0;

        if (PlayerDataManager.Instance.IsTraining)
        {
            remaining = GetRemainingTime();
            if (remaining <= 0)
            {
                remaining = 0;
                PlayerDataManager.Instance.IsTraining = false;
                PlayerDataManager.Instance.RemainingTrainingTime = 0;
                PlayerDataManager.Instance.UpdatePlayerStat(PlayerDataManager.Instance.TrainingType, trainingValue);
            }
        }

        trainingTimeTxt.text = TimeSpan.FromSeconds(remaining).ToString();
        trainingBarImg.fillAmount = remaining > 0 ? 1f - (float)remaining / PlayerDataManager.Instance.TotalTrainingTime : 0f;
    }

    int GetRemainingTime()
    {
        return PlayerDataManager.Instance.RemainingTrainingTime - (int)(DateTimeController.GetCurrentTime() - PlayerDataManager.Instance.TrainingLastStartedTime).TotalSeconds;
    }

    public void EnterTrainingMode()
    {
        lockerRoomView.ShowHeader(true);
        uiController.ActivateUI(true, "Training");
    }

    public void ExitTrainingMode()
    {
        if (PlayerDataManager.Instance.IsTraining)
        {
            PlayerDataManager.Instance.RemainingTrainingTime = Mathf.Max(GetRemainingTime(), 0);
            PlayerDataManager.Instance.TrainingLastStartedTime = DateTimeController.GetCurrentTime();
        }
    }

    public void OnTrainingClick(int _type)
    {
        if (PlayerDataManager.Instance.IsTraining)
        {
            return;
        }

        PlayerDataManager.Instance.TrainingType = _type;
        PlayerDataManager.Instance.TotalTrainingTime = trainingTime;
        PlayerDataManager.Instance.RemainingTrainingTime = trainingTime;
        PlayerDataManager.Instance.TrainingLastStartedTime = DateTimeController.GetCurrentTime();
        PlayerDataManager.Instance.IsTraining = true;
    }
}
