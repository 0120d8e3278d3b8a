/*
 * The tournament scene's screens, beside TournamentModel and TournamentManager. On Start it raises
 * OnInitialize, then OnShowDate with the calendar and day texts, then OnCheckTournament. The
 * buttons of the scene call OnButtonClick with their TournamentButton code, passed on as
 * OnButtonPressed while the buttons are enabled. EventShow fills the three event buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class TournamentView : MonoBehaviour {

	public Action OnInitialize;
	public Action<int> OnButtonPressed;
	public Action<Text, Text, Text, Text, Text> OnShowDate;
	public Action OnCheckTournament;

	public Text title;
	public Text date;
	public Text firstDayTxt;
	public Text secondDayTxt;
	public Text thirdDayTxt;
	public Text fourthDayTxt;
	public Text noticeTxt;

	public GameObject firstDayTrophy;
	public GameObject secondDayTrophy;
	public GameObject thirdDayTrophy;
	public GameObject fourthDayTrophy;
	public GameObject firstDaySelect;
	public GameObject secondDaySelect;
	public GameObject thirdDaySelect;
	public GameObject fourthDaySelect;

	public TournamentEventButton[] eventInfo = new TournamentEventButton[3];
	public GameObject[] highlightedBar = new GameObject[3];
	public GameObject[] blocker = new GameObject[3];
	public GameObject worldCupComplete;
	public GameObject mainBlocker;
	public GameObject notice;

	public Button nextBtn;
	public GameObject nextText;
	public Button backBtn;

	public GameObject imgAvatar;
	public GameObject playerInfo;
	public GameObject opponentInfo;
	public GameObject stadiumInfo;

	public Text competitorTitle;
	public GameObject competitorList;
	public GameObject competitorPanelPrefab;

	public GameObject rankingList;
	public GameObject rankingListPrefab;

	private bool isButtonEnabled = true;

	void Start () {
		OnInitialize();
		OnShowDate(date, firstDayTxt, secondDayTxt, thirdDayTxt, fourthDayTxt);
		OnCheckTournament();
	}

	public void OnButtonClick(int _button) {
		if (isButtonEnabled) {
			OnButtonPressed(_button);
		}
	}

	public void EventShow(List<TournamentEventInfo> _infos) {
		for (int i = 0; i < eventInfo.Length; i++) {
			eventInfo[i].SetInfo(_infos[i]);
		}
	}

	public void DisableButton() {
		SetButtonEnabled(false);
	}

	public void EnableButton() {
		SetButtonEnabled(true);
	}

	private void SetButtonEnabled(bool _enabled) {
		isButtonEnabled = _enabled;
		nextBtn.interactable = _enabled;
		backBtn.interactable = _enabled;
	}
}
