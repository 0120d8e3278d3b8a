/*
 * The locker room's view, on "LockerRoomController" with LockerRoomManager: the title bar (scene
 * title, OK and back buttons), the main panel of stations, and the overall stat panel with its
 * three tabs. The title bar ("Header"), the main panel ("MainPanel"), the overall stat panel
 * ("OverallStat") and the training panel ("Training") slide through the scene's UIController; the
 * tab pages are shown and hidden at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockerRoomView : MonoBehaviour
{
    [Header("Title")]
    public Button title_OK_btn;
    public Button title_back_btn;
    public Text title_OK_btn_txt;
    public Text title_back_btn_txt;
    public Text title_Scene_txt;

    [Header("Overall Stat")]
    public Text a_offense_value_txt;
    public Text a_defense_value_txt;
    public Text a_accuracy_value_txt;
    public Image a_offense_stat_img;
    public Image a_defense_stat_img;
    public Image a_accuracy_stat_img;

    public Text playerstat_txt;
    public Text tournament_txt;
    public Text multiplayer_txt;
    public Animator playerstat_anim;
    public Animator tournament_anim;
    public Animator multiplayer_anim;
    public Button playerstat_btn;
    public Button tournament_btn;
    public Button multiplayer_btn;
    public GameObject os_glowBar;

    public GameObject os_playerStat;
    public GameObject os_tournament;
    public GameObject os_multiplayer;

    // Play time, best smash speed, smash attempts, net shots, best rally
    public Text[] a_playerStat_txt;
    // Played, win and lose of the Open, the Grand Prix and the Master Series, then the rank
    public Text[] a_tournament_txt;
    // Played, win, lose, win percentage, ranking
    public Text[] a_multiplayer_txt;

    private UIController uiController;

    void Awake()
    {
        uiController = GameObject.Find("UIController").GetComponent<UIController>();
    }

    public void ShowHeader(bool _show)
    {
        uiController.ActivateUI(_show, "Header");
    }

    public void ShowMainPanel(bool _show)
    {
        uiController.ActivateUI(_show, "MainPanel");
    }

    public void ShowOverallStat(bool _show)
    {
        uiController.ActivateUI(_show, "OverallStat");
    }

    public void HideAllUI()
    {
        uiController.ActivateUI(false, "Header", "MainPanel", "OverallStat", "Training");
    }

    public bool CheckIsTransiting()
    {
        return uiController.CheckTotalTweening() > 0;
    }

    public void ShowOS_PlayerStat(bool _show)
    {
        os_playerStat.SetActive(_show);
    }

    public void ShowOS_Tournament(bool _show)
    {
        os_tournament.SetActive(_show);
    }

    public void ShowOS_Multiplayer(bool _show)
    {
        os_multiplayer.SetActive(_show);
    }

    public void SetOverallStatText()
    {
        playerstat_txt.text = LanguageManager.Instance.GetText("player_stat");
        tournament_txt.text = LanguageManager.Instance.GetText("tournament");
        multiplayer_txt.text = LanguageManager.Instance.GetText("multiplayer");
    }

    public void SetPlayerStatText(params string[] _texts)
    {
        SetTexts(a_playerStat_txt, _texts);
    }

    public void SetTournamentText(params string[] _texts)
    {
        SetTexts(a_tournament_txt, _texts);
    }

    public void SetMultiplayerText(params string[] _texts)
    {
        SetTexts(a_multiplayer_txt, _texts);
    }

    void SetTexts(Text[] _fields, string[] _texts)
    {
        for (int i = 0; i < _fields.Length; i++)
        {
            _fields[i].text = _texts[i];
        }
    }
}
