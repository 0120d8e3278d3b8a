/*
 * Fills the locker room's overall stat screen. EnterOverallStat shows the panel, selects the first
 * tab, writes player, tournament and multiplayer figures through LockerRoomView and animates the
 * character's three stat meters. Awake finds the view and manager on LockerRoomController and
 * hides the four trophy objects, which CheckForTrophy reveals for each tournament type with at
 * least one win. Tabs share state through currentSelectedTab: LoadTab clears the old tab before
 * recording the new one, and OnTabClick ignores repeats and clicks during transitions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OverallStatManager : MonoBehaviour {
    
    private LockerRoomView lockerRoomView;
    private LockerRoomManager lockerRoomManager;

    /// <summary>
    /// 0 until the first LoadTab; after that 1 player stat, 2 tournament, 3 multiplayer.
    /// </summary>
    private int currentSelectedTab;

    private GameObject trophy_OpenCup;
    private GameObject trophy_GrandPrix;
    private GameObject trophy_MasterSeries;
    private GameObject trophy_WorldCup;

    private readonly Color32 colorSelected = new Color32(0, 204, 255, 255);
    private readonly Color32 colorWhite = new Color32(255, 255, 255, 255);


    void Awake () {
	
        Init();
    }
    void Start () {
	
	}
    void Update () {
	
	}

    void Init()
    {
        lockerRoomView = GameObject.Find("LockerRoomController").GetComponent<LockerRoomView>();
        lockerRoomManager = GameObject.Find("LockerRoomController").GetComponent<LockerRoomManager>();

        // Each trophy object must exist by name, or SetActive on the null result throws.
        trophy_WorldCup = GameObject.Find("JS15_trophy_1");
        trophy_MasterSeries = GameObject.Find("JS15_trophy_2");
        trophy_GrandPrix = GameObject.Find("JS15_trophy_3");
        trophy_OpenCup = GameObject.Find("JS15_trophy_4");

        trophy_OpenCup.SetActive(false);
        trophy_GrandPrix.SetActive(false);
        trophy_MasterSeries.SetActive(false);
        trophy_WorldCup.SetActive(false);
    }

    IEnumerator LoadCharacterStat()
    {

        // Meters and numbers are zeroed and any running meter change is stopped, so each entry
        // replays the fill from zero.
        lockerRoomView.a_offense_value_txt.text = "0";
        lockerRoomView.a_defense_value_txt.text = "0";
        lockerRoomView.a_accuracy_value_txt.text = "0";
        lockerRoomView.a_offense_stat_img.fillAmount = 0;
        lockerRoomView.a_defense_stat_img.fillAmount = 0;
        lockerRoomView.a_accuracy_stat_img.fillAmount = 0;
        MeterController.OnStopStatChange();

        yield return new WaitForSeconds(0.3f);
        // Each meter targets base plus affected value, so Offense 40 with AffectedOffense 5 fills
        // towards 45; the three meters run side by side.
        StartCoroutine(MeterController.StartStatChanges(lockerRoomView.a_offense_stat_img, lockerRoomView.a_offense_value_txt, lockerRoomManager.characterData.Offense + lockerRoomManager.characterData.AffectedOffense, 100, 100));
        StartCoroutine(MeterController.StartStatChanges(lockerRoomView.a_defense_stat_img, lockerRoomView.a_defense_value_txt, lockerRoomManager.characterData.Defense + lockerRoomManager.characterData.AffectedDefense, 100, 100));
        StartCoroutine(MeterController.StartStatChanges(lockerRoomView.a_accuracy_stat_img, lockerRoomView.a_accuracy_value_txt, lockerRoomManager.characterData.Accuracy + lockerRoomManager.characterData.AffectedAccuracy, 100, 100));
    }
    IEnumerator ChangeTabWordingColor(Animator anim)
    {
        // The 0.5 second delay matches the glow bar tween in LoadTab, so the tab's animator starts
        // once the bar arrives.
        yield return new WaitForSeconds(0.5f);
        anim.enabled = true;
    }

    void RemoveActiveTab()
    {
        // All three tab labels are reset to white with their animators off, whichever tab was
        // active.
        lockerRoomView.playerstat_txt.color = colorWhite;
        lockerRoomView.playerstat_anim.enabled = false;

        lockerRoomView.tournament_txt.color = colorWhite;
        lockerRoomView.tournament_anim.enabled = false;

        lockerRoomView.multiplayer_txt.color = colorWhite;
        lockerRoomView.multiplayer_anim.enabled = false;

        // Only the previously selected tab's content is hidden, which relies on LoadTab updating
        // currentSelectedTab after this call.
        switch (currentSelectedTab)
        {
            case 1:
                lockerRoomView.ShowOS_PlayerStat(false);
                break;
            case 2:
                lockerRoomView.ShowOS_Tournament(false);
                break;
            case 3:
                lockerRoomView.ShowOS_Multiplayer(false);
                break;
            default:
                break;
        }
    }

    void LoadData()
    {
        // Player Stat
        lockerRoomView.SetPlayerStatText(PlayerDataManager.Instance.gameplayData.totalPlayedTime,
                                            PlayerDataManager.Instance.gameplayData.SmashSpeed.ToString(),
                                            PlayerDataManager.Instance.gameplayData.SmashAttempt.ToString(),
                                            PlayerDataManager.Instance.gameplayData.NetShot.ToString(),
                                            PlayerDataManager.Instance.gameplayData.RallyCount.ToString());
        // Ranking
        string rankSuffix = GetPlacementString(TournamentDataManager.GetInstance().GetCurrentRank());

        // Tournament
        TournamentDataManager.GetInstance().LoadTournamentCount();
        // Each cell is a localized label, a line break and a count, for Open, Grand and Master in
        // that order; the last cell is the rank with its suffix, so rank 22 shows as 22nd.
        lockerRoomView.SetTournamentText(LanguageManager.Instance.GetText("Played") + "\n" + TournamentDataManager.GetInstance().GetTotalPlayOpen().ToString(),
                                            LanguageManager.Instance.GetText("Win") + "\n" + TournamentDataManager.GetInstance().GetTotalWinOpen().ToString(),
                                            LanguageManager.Instance.GetText("Lose") + "\n" + TournamentDataManager.GetInstance().GetTotalLoseOpen().ToString(),
                                            LanguageManager.Instance.GetText("Played") + "\n" + TournamentDataManager.GetInstance().GetTotalPlayGrand().ToString(),
                                            LanguageManager.Instance.GetText("Win") + "\n" + TournamentDataManager.GetInstance().GetTotalWinGrand().ToString(),
                                            LanguageManager.Instance.GetText("Lose") + "\n" + TournamentDataManager.GetInstance().GetTotalLoseGrand().ToString(),
                                            LanguageManager.Instance.GetText("Played") + "\n" + TournamentDataManager.GetInstance().GetTotalPlayMaster().ToString(),
                                            LanguageManager.Instance.GetText("Win") + "\n" + TournamentDataManager.GetInstance().GetTotalWinMaster().ToString(),
                                            LanguageManager.Instance.GetText("Lose") + "\n" + TournamentDataManager.GetInstance().GetTotalLoseMaster().ToString(),
                                            TournamentDataManager.GetInstance().GetCurrentRank().ToString() + rankSuffix);
        // Trophies are only switched on here and never off afterwards, so a trophy once shown
        // stays visible.
        CheckForTrophy();

        float winPercent = 0;
        // Guards the division when no games were played. For example, 3 wins of 8 games gives
        // 37.5, shown as 37.5%, and the float is not rounded before formatting.
        if (PlayerDataManager.Instance.gameplayData.totalGamePlayed > 0)
        {
            winPercent = ((float)PlayerDataManager.Instance.gameplayData.totalWin / (float)PlayerDataManager.Instance.gameplayData.totalGamePlayed) * 100;
        }
        else
        {
            winPercent = 0;
        }
        lockerRoomView.SetMultiplayerText(PlayerDataManager.Instance.gameplayData.totalGamePlayed.ToString(),
                                            PlayerDataManager.Instance.gameplayData.totalWin.ToString(),
                                            PlayerDataManager.Instance.gameplayData.totalLose.ToString(),
                                            winPercent.ToString() + "%",
                    PlayerDataManager.Instance.gameplayData.ranking.ToString());
    }

    void CheckForTrophy()
    {
        if (TournamentDataManager.GetInstance().GetTotalWinOpen() > 0)
        {
            trophy_OpenCup.SetActive(true);
        }
        if (TournamentDataManager.GetInstance().GetTotalWinGrand() > 0)
        {
            trophy_GrandPrix.SetActive(true);
        }
        if (TournamentDataManager.GetInstance().GetTotalWinMaster() > 0)
        {
            trophy_MasterSeries.SetActive(true);
        }
        if (TournamentDataManager.GetInstance().GetTotalWinWorldCup() > 0)
        {
            trophy_WorldCup.SetActive(true);
        }
    }

    public static string GetPlacementString(int _givenPlacement)
    {
        string placement_th = string.Empty;
        // Only 1 to 3, 21 to 23 and 31 to 33 get st, nd or rd; every other value, including 11 to
        // 13, 0 and anything above 33, gets th.
        switch (_givenPlacement)
        {

            case 1:
                placement_th = "st";
                break;
            case 2:
                placement_th = "nd";
                break;
            case 3:
                placement_th = "rd";
                break;
            case 21:
                placement_th = "st";
                break;
            case 22:
                placement_th = "nd";
                break;
            case 23:
                placement_th = "rd";
                break;
            case 31:
                placement_th = "st";
                break;
            case 32:
                placement_th = "nd";
                break;
            case 33:
                placement_th = "rd";
                break;
            default:
                placement_th = "th";
                break;
           
        }
        return placement_th;
    }
    
    void LoadTab(int type)
    {
        // Clears the old tab first, using currentSelectedTab before it is overwritten at the end.
        RemoveActiveTab();
        switch (type)
        {
            case 1:
                // The glow bar slides over 0.5 seconds to the x position of the chosen tab button.
                LeanTween.moveLocalX(lockerRoomView.os_glowBar, lockerRoomView.playerstat_btn.gameObject.transform.localPosition.x, 0.5f);
                lockerRoomView.ShowOS_PlayerStat(true);
                StartCoroutine("ChangeTabWordingColor", lockerRoomView.playerstat_anim);
                break;
            case 2:
                LeanTween.moveLocalX(lockerRoomView.os_glowBar, lockerRoomView.tournament_btn.gameObject.transform.localPosition.x, 0.5f);
                lockerRoomView.ShowOS_Tournament(true);
                StartCoroutine("ChangeTabWordingColor", lockerRoomView.tournament_anim);
                break;
            case 3:
                LeanTween.moveLocalX(lockerRoomView.os_glowBar, lockerRoomView.multiplayer_btn.gameObject.transform.localPosition.x, 0.5f);
                lockerRoomView.ShowOS_Multiplayer(true);
                StartCoroutine("ChangeTabWordingColor", lockerRoomView.multiplayer_anim);
                break;
            // Any other type leaves every tab cleared and nothing shown, yet it is still stored as
            // current.
            default:
                break;
        }
        currentSelectedTab = type;
    }

    public void OnTabClick(int type)
    {
        // Clicking the current tab again, or clicking during a transition, does nothing.
        if(type == currentSelectedTab || lockerRoomView.CheckIsTransiting())
        {
            return;
        }

        // Stops a pending animator enable from the previous tab so it does not fire after the
        // switch.
        StopCoroutine("ChangeTabWordingColor");
        LoadTab(type);
		lockerRoomManager.uiAudio.OnButtonClicked();
    }

    public void EnterOverallStat()
    {
        // Always opens on the player stat tab; since currentSelectedTab persists between visits,
        // RemoveActiveTab hides whatever tab was left open.
        lockerRoomView.ShowHeader(true);
        lockerRoomView.ShowOverallStat(true);
        lockerRoomView.SetOverallStatText();
        LoadTab(1);
        LoadData();
        // Started by name, so it runs on this component after LoadData has filled the text.
        StartCoroutine("LoadCharacterStat");
    }
}
