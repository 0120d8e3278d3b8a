/*
 * Runs the tournament menu screen. Awake finds the scene objects and subscribes to the view's
 * events. The view then calls Initialize to load saved tournament data, ShowDate to fill a
 * four-day calendar and CheckTournament to choose between the SELECT and START panels. Navigation
 * goes through ButtonPressed, which sets tournamentState, disables the buttons and starts a UI
 * transition. The transition's completion callback re-enables the buttons and rebinds next/back
 * through MainBtnState. Confirming an event charges J$ and saves the new run; the shop step then
 * spends energy, stores match settings in DataManager and loads the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class TournamentModel : MonoBehaviour {

	public PlayerAvatarController playerAvatarController;

	public Action<List<TournamentEventInfo>> OnEventShow;
	/// <summary>
	/// Day chosen on the calendar. It starts as DateTime.MinValue, so the first OnDaySelected call
	/// never takes its early return.
	/// </summary>
	private DateTime 	selectedDate;
	/// <summary>
	/// Event row picked at the confirmation step, null when nothing is chosen;
	/// TournamentStateToStart reads it when it starts a new run.
	/// </summary>
	private TournamentEventButton selectedEvent;

	private TournamentManager 	tournamentManager;
	private TournamentView		tournamentView;
	private UIController		uiController;
	private JSShopManager		jsShopManager;
	private TournamentTopLogo	tournamentTopLogo;

	public DateTime lastLoginDate;
	/// <summary>
	/// The four calendar days from tournamentManager.GetWeeklyDate, with index 0 as today. ShowDate
	/// fills it, and it must run before any day or start handler indexes this list.
	/// </summary>
	List<DateTime> currentWeeklyDate;
	/// <summary>
	/// Current panel. ButtonPressed and CheckTournamentPlaying set it, and MainBtnState rebinds the
	/// next/back buttons from it.
	/// </summary>
	TournamentState tournamentState;
	
	List<TournamentEventInfo> tournamentEventInfos;

	private TournamentEventButton currentPlayingTournament;
	private TournamentEventInfo currentPlayingEventInfo;
	
	private UIAudio uiAudio;
	
	/// <summary>
	/// Each GameObject.Find target must exist in the scene: Find returns null and the chained
	/// GetComponent then throws NullReferenceException. Listeners are attached last, after every
	/// reference they use is set.
	/// </summary>
	private void Awake () {
		PlayerDataManager.Instance.IsDefaultPlayerData = false;
		
		playerAvatarController = GameObject.Find ("PlayerAvatar").GetComponent<PlayerAvatarController> ();

		tournamentManager = GetComponent<TournamentManager> ();
		tournamentView = GetComponent<TournamentView> ();

		uiController = GameObject.Find ("UIController").GetComponent<UIController> ();

		uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();

		CurrencySystemController.Instance.CurrencySystemManager();
		jsShopManager = GameObject.Find("JSShopManager").GetComponent<JSShopManager>();
		tournamentTopLogo = GameObject.Find("TournamentTopLogo").GetComponent<TournamentTopLogo>();

		DataManager.Instance.LoadCharacterData ();

		AddEventListener ();
	}

	private void DebugTest() {
		if (TournamentDataManager.GetInstance ().GetTotalWin() < 6) {
			TournamentDataManager.GetInstance ().SetTotalWin(5);
		}
	}

	/// <summary>
	/// Links the view's events to this model and this model's OnEventShow to the view, so the view
	/// drives the rest of the flow.
	/// </summary>
	void AddEventListener () {
		tournamentView.OnInitialize 	+= Initialize;
		tournamentView.OnButtonPressed	+= ButtonPressed;
		OnEventShow						+= tournamentView.EventShow;
		tournamentView.OnShowDate		+= ShowDate;
		tournamentView.OnCheckTournament+= CheckTournament;
	}

	/// <summary>
	/// The avatar image stays hidden until OnCaptureComplete delivers a sprite to the two-argument
	/// SetPlayerAvatarScrrenshot. Saved tournament data is loaded before MatchEnd and the ranking
	/// list, so both see the stored state.
	/// </summary>
	void Initialize () {
		tournamentView.imgAvatar.SetActive(false);
		playerAvatarController.CreatePlayerAvatar (true);
		playerAvatarController.OnCaptureComplete += SetPlayerAvatarScrrenshot;

		TournamentDataManager.GetInstance().LoadTournamentData();
		TournamentDataManager.GetInstance().LoadTournamentCount();
		TournamentDataManager.GetInstance ().LoadWorldCupFinished ();
		TournamentDataManager.GetInstance ().LoadEventInfo ();

		tournamentManager.MatchEnd();
		GetRankingList();
		PlayMusicPlayer();
	}

	/// <summary>
	/// Picks SELECT or START from saved progress, then switches panels one frame later in
	/// ShowTournamentState. MainBtnState binds the buttons here for the state chosen now.
	/// </summary>
	private void CheckTournament () {
		CheckTournamentPlaying();

		StartCoroutine("ShowTournamentState");

		MainBtnState();
	}

	/// <summary>
	/// Only updates DataManager flags. On first load, or when returning from a game, it marks the
	/// application loaded, clears the joined-game flag and marks the menu scene.
	/// </summary>
	private void PlayMusicPlayer() {
		if(!DataManager.Instance.IsApplicationLoaded || DataManager.Instance.IsJoinedGame) {
			if(!DataManager.Instance.IsApplicationLoaded) {
				DataManager.Instance.IsApplicationLoaded = true;
			}
			if(DataManager.Instance.IsJoinedGame) {
				DataManager.Instance.IsJoinedGame = false;
			}
			if(!DataManager.Instance.IsMenuScene) {
				DataManager.Instance.IsMenuScene = true;
			}
		}
	}

	/// <summary>
	/// Fills the view's ranking container from the prefab, then passes the same container to the
	/// manager.
	/// </summary>
	private void GetRankingList() {
		tournamentManager.ShowRankingList(tournamentView.rankingList, tournamentView.rankingListPrefab);
		tournamentManager.SetRankingList(tournamentView.rankingList);
	}

	/// <summary>
	/// When a run is in progress but its stored date is not today, the run is ended. An alert
	/// shows, the buttons stay disabled until its OK callback runs, and the reset progress is
	/// saved. Dates are compared as dd/MM/yyyy strings, so the time of day is ignored.
	/// </summary>
	private void CheckDate () {
		if(DateTimeController.GetCurrentTime().Date.ToString("dd/MM/yyyy") != TournamentDataManager.GetInstance().GetCurrentDate().Date.ToString("dd/MM/yyyy")
		   && TournamentDataManager.GetInstance().GetIsPlaying()) {
			AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, "Tournament had finished!!", "Ok", string.Empty, new Action(CheckDateButtonCallback), null, true);	
			tournamentView.DisableButton ();
			TournamentDataManager.GetInstance().ResetProgress();
			TournamentDataManager.GetInstance().SaveTournamentData();
		}		
	}

	void CheckDateButtonCallback() {
		AlertMessageController.Instance.DestroyMessageBox (true);
		tournamentView.EnableButton ();
	}
	
	/// <summary>
	/// Selects the first day before writing the labels, which also loads that day's events. Column
	/// 0 is always labelled Today; the others show the weekday, the day number and the suffix from
	/// GetPlacementString. All four trophies are hidden, then each is shown where GetGotWorldCup is
	/// true for its index.
	/// </summary>
	private void ShowDate(Text _date, Text _date1, Text _date2, Text _date3, Text _date4) {
		currentWeeklyDate = tournamentManager.GetWeeklyDate();
		
		OnDaySelected((int)TournamentButton.FIRST_DAY);
		
		_date.text 	= "Calendar\n"+currentWeeklyDate[0].ToString("dd/MM/yy");
		_date1.text = currentWeeklyDate[0].ToString("ddd") + "\nToday";
		_date2.text = currentWeeklyDate[1].ToString("ddd") + "\n"+currentWeeklyDate[1].Day+OverallStatManager.GetPlacementString(currentWeeklyDate[1].Day);
		_date3.text = currentWeeklyDate[2].ToString("ddd") + "\n"+currentWeeklyDate[2].Day+OverallStatManager.GetPlacementString(currentWeeklyDate[2].Day);
		_date4.text = currentWeeklyDate[3].ToString("ddd") + "\n"+currentWeeklyDate[3].Day+OverallStatManager.GetPlacementString(currentWeeklyDate[3].Day);
		
		tournamentView.firstDayTrophy.SetActive(false);
		tournamentView.secondDayTrophy.SetActive(false);
		tournamentView.thirdDayTrophy.SetActive(false);
		tournamentView.fourthDayTrophy.SetActive(false);
		
		if(tournamentManager.GetGotWorldCup(0)) {
			tournamentView.firstDayTrophy.SetActive(true);
		}
		if(tournamentManager.GetGotWorldCup(1)) {
			tournamentView.secondDayTrophy.SetActive(true);
		}
		if(tournamentManager.GetGotWorldCup(2)) {
			tournamentView.thirdDayTrophy.SetActive(true);
		}
		if(tournamentManager.GetGotWorldCup(3)) {
			tournamentView.fourthDayTrophy.SetActive(true);
		}
	}

	/// <summary>
	/// Waits one frame, then opens the panel for tournamentState. In START, ChangeTopLogo is
	/// subscribed to the banner's completeTransitionAction and unsubscribes itself, so it runs once
	/// per subscription.
	/// </summary>
	IEnumerator ShowTournamentState () {
		yield return null;
		switch (tournamentState) {
			case TournamentState.SELECT:
				ButtonPressed((int)(TournamentButton.TO_SELECT));
				CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(true, 0);
			break;
			case TournamentState.START:
				tournamentManager.ResetStatInfo (tournamentView.playerInfo, tournamentView.opponentInfo);
				tournamentManager.DisplayStatInfo(tournamentView.playerInfo, tournamentView.opponentInfo);
				ButtonPressed((int)(TournamentButton.TO_START));

				tournamentManager.ShowCompetitorList(tournamentView.competitorTitle, tournamentView.competitorList, tournamentView.competitorPanelPrefab);
				SetPlayerAvatarScrrenshot();
				CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(true, 0);
				CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction += ChangeTopLogo;
			break;
		}
	}


	private void ChangeTopLogo() {
		playerAvatarController.GetCapturedSprite(tournamentView.imgAvatar.transform.parent.gameObject, 100f);
		CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction -= ChangeTopLogo;
		tournamentTopLogo.ActivateTournamentTopLogo(TournamentDataManager.GetInstance().GetCountry());
	}

	/// <summary>
	/// Each navigation case disables the view's buttons, sets tournamentState and starts a
	/// transition. The matching callback re-enables the buttons and calls MainBtnState once the
	/// transition completes. Day and event cases leave tournamentState unchanged.
	/// </summary>
	void ButtonPressed(int _button) {
		switch ((TournamentButton) _button) {
			case TournamentButton.TO_SELECT:
				tournamentView.DisableButton();
				tournamentState = TournamentState.SELECT;
				uiAudio.OnUITransition();
				TournamentStateToSelect();
			break;
			case TournamentButton.TO_START:
				tournamentView.DisableButton();
				tournamentState = TournamentState.START;
				TournamentStateToStart();
			break;
			case TournamentButton.TO_SHOW_COMPETITOR:
				tournamentView.DisableButton();
				tournamentState = TournamentState.COMPETITOR;
				uiController.ActivateUI(false, new string[] {"Tournament Info"});
				uiAudio.OnUITransition();
				TournamentStateToCompetitor();
			break;
			case TournamentButton.TO_JS_SHOP:
				tournamentView.DisableButton();
				tournamentState = TournamentState.JSSHOP;
				uiController.ActivateUI(false, new string[] {"Tournament Info"});
				uiAudio.OnUITransition();
				TournamentStateToShop();
			break;
			case TournamentButton.TO_RANKING:
				tournamentView.DisableButton();
				tournamentState = TournamentState.RANKING;
				uiController.ActivateUI(false, new string[] {"Tournament List"});
				uiAudio.OnUITransition();
				TournamentStateToRanking();
			break;
			
			case TournamentButton.FIRST_DAY:
			case TournamentButton.SECOND_DAY:
			case TournamentButton.THIRD_DAY:
			case TournamentButton.FORTH_DAY:
				OnDaySelected(_button);
			break;
			
			case TournamentButton.FIRST_EVENT:
			case TournamentButton.SECOND_EVENT:
			case TournamentButton.THIRD_EVENT:
				OnEventSelected(_button);
			break;
		}
	}

	/// <summary>
	/// ClearOnCompleteTrasition runs before AddOnCompleteTransition, here and in the other panel
	/// switches, so only this panel's callback fires when the transition ends.
	/// </summary>
	void TournamentStateToSelect (float _delay = 0) {
		uiController.ClearOnCompleteTrasition();
		uiController.ActivateUI (true, _delay, new string[] { "Tournament List" } );
		uiAudio.OnUITransition();
		uiController.AddOnCompleteTransition (TournamentStateToSelectCallback);
	}

	void TournamentStateToSelectCallback () {
		TipBoxManager.Instance.ShowTipBox (SceneState.SELECTTOURNAMENT);
		MainBtnState ();
		uiController.ClearOnCompleteTrasition();
		tournamentView.EnableButton();
	}

	/// <summary>
	/// When no run is saved, this starts one. It needs selectedEvent to be set, which
	/// OnEventSelected does, and it records today (currentWeeklyDate[0]) with the event's places
	/// and info. When a run is already in progress, only the panel is shown.
	/// </summary>
	void TournamentStateToStart (float _delay = 0) {
		tournamentManager.ResetStatInfo (tournamentView.playerInfo, tournamentView.opponentInfo);
		if(!TournamentDataManager.GetInstance().GetIsPlaying()) {
			currentPlayingTournament = selectedEvent;
			TournamentDataManager.GetInstance().SetProgress(true, currentWeeklyDate[0], selectedEvent.GetInfo().GetCurrentPlaces(), selectedEvent.GetInfo());
			
			tournamentManager.SetFullOpponentList();
			tournamentManager.ShowCompetitorList(tournamentView.competitorTitle, tournamentView.competitorList, tournamentView.competitorPanelPrefab);
			tournamentTopLogo.ActivateTournamentTopLogo(TournamentDataManager.GetInstance().GetCountry());
			SetPlayerAvatarScrrenshot();
		}

		uiController.ClearOnCompleteTrasition();
		uiController.ActivateUI (true, _delay, new string[] { "Tournament Info" });
		uiAudio.OnUITransition();
		uiController.AddOnCompleteTransition (TournamentStateToStartCallback);
	}

	/// <summary>
	/// Unsubscribes only itself instead of clearing all callbacks. If no avatar sprite has arrived
	/// yet, a capture is requested again.
	/// </summary>
	void TournamentStateToStartCallback () {
		tournamentView.EnableButton();
		uiController.OnCompleteTransition -= TournamentStateToStartCallback;
		if (tournamentView.imgAvatar.GetComponent<Image>().sprite == null) {
			playerAvatarController.GetCapturedSprite(tournamentView.imgAvatar.transform.parent.gameObject, 100f);
		}
		tournamentManager.DisplayStatInfo(tournamentView.playerInfo, tournamentView.opponentInfo);
		MainBtnState ();
	}

	void TournamentStateToCompetitor () {
		uiController.ClearOnCompleteTrasition();
		uiController.ActivateUI (true, new string[] { "Tournament Competitor" });
		uiAudio.OnUITransition();
		uiController.AddOnCompleteTransition (TournamentStateToCompetitorCallback);
	}

	void TournamentStateToCompetitorCallback () {
		TipBoxManager.Instance.ShowTipBox (SceneState.TOURNAMENTCOMPETITORS);
		MainBtnState ();
		uiController.ClearOnCompleteTrasition();
		tournamentView.EnableButton();
	}

	void TournamentStateToShop () {
		uiController.ClearOnCompleteTrasition();
		jsShopManager.ActivateJSPlusPanel();
		uiController.AddOnCompleteTransition (TournamentStateToShopCallback);
	}

	void TournamentStateToShopCallback () {
		MainBtnState();
		uiController.ClearOnCompleteTrasition();
		tournamentView.EnableButton();
	}

	void TournamentStateToRanking () {
		uiController.ClearOnCompleteTrasition();
		uiController.ActivateUI (true, new string[] { "Ranking" });
		uiAudio.OnUITransition();
		uiController.AddOnCompleteTransition (TournamentStateToRankingCallback);
	}

	void TournamentStateToRankingCallback () {
		MainBtnState ();
		uiController.ClearOnCompleteTrasition();
		tournamentView.EnableButton();
	}

	/// <summary>
	/// A saved run forces START and reloads its opponent lists. Otherwise the event selection is
	/// cleared and the events are blocked unless selectedDate has today's day of the month. Only
	/// Day is compared, so month and year are not checked.
	/// </summary>
	void CheckTournamentPlaying() {
		if(TournamentDataManager.GetInstance().GetIsPlaying()) {
			tournamentState = TournamentState.START;

			TournamentDataManager.GetInstance().LoadFullList();
			TournamentDataManager.GetInstance().LoadCurrentList();
		} else {
			tournamentState = TournamentState.SELECT;
			if(selectedDate.Day != DateTimeController.GetCurrentTime().Day) {
				ResetEventInfo(true);
				ActivateEventInfo(false);
				tournamentView.noticeTxt.text = "Available on "+selectedDate.Date.ToString("dd/MM/yyyy");
			} else {
				ResetEventInfo(true);
				ActivateEventInfo(true);
			}
		}
	}

	/// <summary>
	/// Each case calls RemoveAllListeners before AddListener, so repeated calls never stack
	/// handlers. The next button takes SELECT to ranking, START to the shop and the shop to the
	/// match; COMPETITOR and RANKING hide it. In START the title joins the country and event type
	/// names with underscores turned to spaces, so World_Cup shows as World Cup.
	/// </summary>
	void MainBtnState() {
		switch (tournamentState) {
			case TournamentState.SELECT:
				tournamentView.title.text = "SELECT TOURNAMENT";

				tournamentView.nextBtn.onClick.RemoveAllListeners();
				tournamentView.nextText.SetActive(true);
				tournamentView.nextText.GetComponent<Text>().text = "Ranking";
				tournamentView.nextBtn.gameObject.SetActive(true);
				tournamentView.nextBtn.onClick.AddListener(NextBtnStateSelecting);

				tournamentView.backBtn.onClick.RemoveAllListeners();
				tournamentView.backBtn.onClick.AddListener(BackBtnStateSelecting);
			break;

			case TournamentState.START:
				tournamentView.title.text = TournamentDataManager.GetInstance().GetCurrentEventInfo().GetCountry().ToString().Replace("_"," ")+" "+TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType().ToString().Replace("_"," ");

				tournamentView.nextText.SetActive(true);
				tournamentView.nextText.GetComponent<Text>().text = "OK";
				tournamentView.nextBtn.gameObject.SetActive(true);
				tournamentView.nextBtn.onClick.RemoveAllListeners();
				tournamentView.nextBtn.onClick.AddListener(NextBtnStateStarting);

				tournamentView.backBtn.onClick.RemoveAllListeners();
				tournamentView.backBtn.onClick.AddListener(BackBtnStateStarting);
			break;

			case TournamentState.COMPETITOR:
				tournamentView.title.text = "TOURNAMENT COMPETITOR";

				tournamentView.nextBtn.onClick.RemoveAllListeners();
				tournamentView.nextText.SetActive(false);
				tournamentView.nextBtn.gameObject.SetActive(false);

				tournamentView.backBtn.onClick.RemoveAllListeners();
				tournamentView.backBtn.onClick.AddListener(BackBtnStateCompetitor);
			break;

			case TournamentState.JSSHOP:
				tournamentView.title.text = "JS SHOP";

				tournamentView.nextText.SetActive(true);
				tournamentView.nextText.GetComponent<Text>().text = "Start";
				tournamentView.nextBtn.gameObject.SetActive(true);
				tournamentView.nextBtn.onClick.RemoveAllListeners();
				tournamentView.nextBtn.onClick.AddListener(NextBtnStateShop);

				tournamentView.backBtn.onClick.RemoveAllListeners();
				tournamentView.backBtn.onClick.AddListener(BackBtnStateShop);
			break;

			case TournamentState.RANKING:
				tournamentView.title.text = "TOURNAMENT RANKING";

				tournamentView.nextBtn.onClick.RemoveAllListeners();
				tournamentView.nextText.SetActive(false);
				tournamentView.nextBtn.gameObject.SetActive(false);

				tournamentView.backBtn.onClick.RemoveAllListeners();
				tournamentView.backBtn.onClick.AddListener(BackBtnStateRanking);
			break;
		}
	}

	void NextBtnStateSelecting () {
		ButtonPressed((int)TournamentButton.TO_RANKING);
	}

	/// <summary>
	/// Leaves the scene. The list panel and top banner close first, and BackToMenuCallback runs
	/// once that transition completes.
	/// </summary>
	void BackBtnStateSelecting () {
		uiAudio.OnButtonClicked();
		uiController.ActivateUI(false, new string[] {"Tournament List"});
		uiAudio.OnUITransition();
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0);
		uiController.ClearOnCompleteTrasition();
		uiController.AddOnCompleteTransition(BackToMenuCallback);
	}

	void NextBtnStateStarting () {
		ButtonPressed((int)TournamentButton.TO_JS_SHOP);
	}
	
	void BackBtnStateStarting () {
		uiAudio.OnButtonClicked();
		uiController.ActivateUI(false, new string[] {"Tournament Info"});
		uiAudio.OnUITransition();
		tournamentTopLogo.DeactivateTournamentTopLogo();
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0);
		uiController.ClearOnCompleteTrasition();
		uiController.AddOnCompleteTransition(BackToMenuCallback);
	}

	/// <summary>
	/// Loads character selection directly, without the energy charge or the settings written in
	/// NextBtnStateShop.
	/// </summary>
	void StartTournament () {
		SceneManager.GetInstance().LoadLevel ((int)Scene.SELECTCHARACTER, true);
	}

	/// <summary>
	/// TO_START runs first; with a run in progress it only reopens the info panel, and then the
	/// competitor panel is closed.
	/// </summary>
	void BackBtnStateCompetitor () {
		ButtonPressed((int)TournamentButton.TO_START);
		uiController.ActivateUI(false, new string[] {"Tournament Competitor"});
		uiAudio.OnUITransition();
	}
	
	/// <summary>
	/// Proceeds only when MinusEnergy succeeds with the tournament's energy cost. SelectedCharacter
	/// is a struct, so both fields are set before it is passed on: the opponent is the AI with the
	/// current challenger's id. The scene loads in NextBtnStateShopCallback after the banner
	/// transition.
	/// </summary>
	void NextBtnStateShop () {
		if(CurrencySystemController.Instance.CurrencySystemManager().MinusEnergy(TournamentDataManager.GetInstance().GetEnergyUsed())) {
			SelectedCharacter selectedCharacter;
			
			selectedCharacter.playerType = PlayerType.AI;
			selectedCharacter.id = TournamentDataManager.GetInstance().GetCurrentChallenger();
			
			DataManager.Instance.OnSaveSelectedGameMode(GameMode.TOURNAMENT);
			DataManager.Instance.OnSaveSelectedWinningScore(TournamentDataManager.GetInstance().GetWinningScore());
			DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
			DataManager.Instance.StadiumID = DataManager.Instance.GetStadiumbyCountry(TournamentDataManager.GetInstance().GetCountry()).StadiumID;
			DataManager.Instance.OnSaveSelectedCharacter(selectedCharacter);
			
			jsShopManager.DeactivateJSPlusPanel();
			
			tournamentTopLogo.DeactivateTournamentTopLogo();
			CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0f);
			CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction += NextBtnStateShopCallback;
		}
	}

	/// <summary>
	/// Unsubscribes itself so it runs once. It goes to the story scene in PREMATCH state when an
	/// unlock is pending and CheckIsShowDown is true, and to character selection otherwise.
	/// </summary>
	void NextBtnStateShopCallback () {
		CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction -= NextBtnStateShopCallback;
		tournamentTopLogo.DeactivateTournamentTopLogo();
		if(TournamentDataManager.GetInstance().GetIsUnlocking() && TournamentDataManager.GetInstance().CheckIsShowDown()) {
			TournamentDataManager.GetInstance().SetStoryState(StoryState.PREMATCH);
			SceneManager.GetInstance().LoadLevel_Fast((int)Scene.STORY, true);
		} else {
			SceneManager.GetInstance().LoadLevel((int)Scene.SELECTCHARACTER, true);
		}
	}
	
	/// <summary>
	/// Returns to START, which only reopens the info panel while a run is saved, and closes the
	/// shop panel.
	/// </summary>
	void BackBtnStateShop () {
		uiAudio.OnButtonClicked();
		ButtonPressed((int)TournamentButton.TO_START);
		jsShopManager.DeactivateJSPlusPanel();
	}

	/// <summary>
	/// Going back from ranking reopens the selection list, then closes the ranking panel.
	/// </summary>
	void BackBtnStateRanking () {
		uiAudio.OnButtonClicked();
		ButtonPressed((int)TournamentButton.TO_SELECT);
		uiController.ActivateUI(false, new string[] {"Ranking"});
		uiAudio.OnUITransition();
	}

	/// <summary>
	/// Clears the stored transition callbacks after BackToMenu so none of them remains.
	/// </summary>
	void BackToMenuCallback () {
		tournamentTopLogo.DeactivateTournamentTopLogo();
		SceneManager.GetInstance().BackToMenu();
		uiController.ClearOnCompleteTrasition();
	}
	
	/// <summary>
	/// The offset of _selected from FIRST_DAY indexes currentWeeklyDate, so FIRST_DAY reads index
	/// 0. The calendar label updates even when the same day is chosen again; only a new day reloads
	/// the list.
	/// </summary>
	void OnDaySelected(int _selected) {
		tournamentView.date.text = "Calendar\n"+currentWeeklyDate[_selected-(int)TournamentButton.FIRST_DAY].ToString("dd/MM/yy");
		if (currentWeeklyDate[_selected-(int)TournamentButton.FIRST_DAY] == selectedDate) return;
		selectedDate = currentWeeklyDate[_selected-(int)TournamentButton.FIRST_DAY];

		// CheckTournamentPlaying runs after selectedDate changes, so the blocker and notice
		// reflect the new day.
		ResetAllDayButtons();
		CheckTournamentPlaying();
		switch ((TournamentButton) _selected) {
			case TournamentButton.FIRST_DAY:
				tournamentEventInfos = tournamentManager.GetCurrentTournamentList(0);
				OnEventShow.Invoke(tournamentEventInfos);
				tournamentView.firstDaySelect.SetActive(true);
			break;

			case TournamentButton.SECOND_DAY:
				tournamentEventInfos = tournamentManager.GetCurrentTournamentList(1);
				OnEventShow.Invoke(tournamentEventInfos);
				tournamentView.secondDaySelect.SetActive(true);
			break;

			case TournamentButton.THIRD_DAY:
				tournamentEventInfos = tournamentManager.GetCurrentTournamentList(2);
				OnEventShow.Invoke(tournamentEventInfos);
				tournamentView.thirdDaySelect.SetActive(true);
			break;

			case TournamentButton.FORTH_DAY:
				tournamentEventInfos = tournamentManager.GetCurrentTournamentList(3);
				OnEventShow.Invoke(tournamentEventInfos);
				tournamentView.fourthDaySelect.SetActive(true);
			break;
		}

		// World-cup completion is checked only for today. When it is finished, the third event
		// slot is blocked through blocker[2] and the completion mark is shown.
		if(selectedDate.Date.ToString("dd/MM/yyyy") == DateTimeController.GetCurrentTime().ToString("dd/MM/yyyy")) {
			if(TournamentDataManager.GetInstance().CheckWorldCupFinished(selectedDate.Date.ToString("dd/MM/yyyy"))) {
				tournamentView.worldCupComplete.SetActive(true);
				tournamentView.blocker[2].SetActive(true);
			} else {
				tournamentView.worldCupComplete.SetActive(false);
				tournamentView.blocker[2].SetActive(false);
			}
		} else {
			tournamentView.worldCupComplete.SetActive(false);
			tournamentView.blocker[2].SetActive(false);
		}
	}

	void ResetAllDayButtons() {
		tournamentView.firstDaySelect.SetActive(false);
		tournamentView.secondDaySelect.SetActive(false);
		tournamentView.thirdDaySelect.SetActive(false);
		tournamentView.fourthDaySelect.SetActive(false);
	}
	
	/// <summary>
	/// Events can be picked only when no run is in progress and the chosen day has today's day of
	/// the month. The confirmation answers go to TournamentSelected or TournamentDeselected, and
	/// the buttons stay disabled until one of them runs.
	/// </summary>
	void OnEventSelected(int _selected) {
		if (!TournamentDataManager.GetInstance().GetIsPlaying()) {
			ResetEventInfo(true);
			if(selectedDate.Day == DateTimeController.GetCurrentTime().Day) {
				switch ((TournamentButton) _selected) {
					case TournamentButton.FIRST_EVENT:
						selectedEvent = tournamentView.eventInfo[0];
						tournamentView.highlightedBar[0].SetActive(true);
					break;
						
					case TournamentButton.SECOND_EVENT:
						selectedEvent = tournamentView.eventInfo[1];
						tournamentView.highlightedBar[1].SetActive(true);
					break;
						
					case TournamentButton.THIRD_EVENT:
						selectedEvent = tournamentView.eventInfo[2];
						tournamentView.highlightedBar[2].SetActive(true);
					break;
				}
				AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.CONFIRM,
				                                                      "This tournament will cost J$"+selectedEvent.GetInfo().GetCost()+".\nAre you sure you want to participate?",
				                                                      "Yes", "No", TournamentSelected, TournamentDeselected, true);
				tournamentView.DisableButton();
			}
		}
	}

	/// <summary>
	/// The result of RemoveJSCoin decides which handler the currency dialog's button calls:
	/// TournamentSelectedCallback on success, TournamentDeselected otherwise. Each handler is
	/// removed before being added, so repeated confirms register it only once.
	/// </summary>
	public void TournamentSelected() {
		if(selectedEvent != null) {
			if(CurrencySystemController.Instance.CurrencySystemManager().RemoveJSCoin(selectedEvent.GetInfo().GetCost(), "Good Luck!", true, true))
			{
				CurrencySystemController.Instance.CurrencySystemManager().BtnAction -= TournamentSelectedCallback;
				CurrencySystemController.Instance.CurrencySystemManager().BtnAction += TournamentSelectedCallback;
			} else {
				CurrencySystemController.Instance.CurrencySystemManager().BtnAction -= TournamentDeselected;
				CurrencySystemController.Instance.CurrencySystemManager().BtnAction += TournamentDeselected;
			}
		}
	}

	/// <summary>
	/// TO_START runs first because it calls SetProgress. The saves that follow then persist the new
	/// run, and LogEvent reads the event info it stored.
	/// </summary>
	public void TournamentSelectedCallback() {
		ButtonPressed((int)TournamentButton.TO_START);
		uiController.ActivateUI(false, new string[] {"Tournament List"});
		uiAudio.OnUITransition();
		TournamentDataManager.GetInstance().SaveTournamentData();
		TournamentDataManager.GetInstance().SaveTournamentCount();
		TournamentDataManager.GetInstance().SaveEventInfo();
		TournamentDataManager.GetInstance().SaveFullList();
		TournamentDataManager.GetInstance().SaveCurrentList();
		tournamentView.EnableButton();
		CurrencySystemController.Instance.CurrencySystemManager().ClearBtnAction();

		LogEvent();
	}
	
	/// <summary>
	/// Closes the dialog, drops the currency button handler and the highlighted event, and
	/// re-enables the buttons.
	/// </summary>
	public void TournamentDeselected() {
		AlertMessageController.Instance.DestroyMessageBox(true);
		CurrencySystemController.Instance.CurrencySystemManager().ClearBtnAction();
		ResetEventInfo(true);
		tournamentView.EnableButton();
	}
	
	/// <summary>
	/// Passing false shows the main blocker and the notice; passing true hides them.
	/// </summary>
	void ActivateEventInfo(bool _activate) {
		tournamentView.mainBlocker.SetActive(!_activate);
		tournamentView.notice.SetActive(!_activate);
	}
	
	/// <summary>
	/// Passing true clears the selection; passing false reselects the row whose index is the saved
	/// event's id. Either way all three highlight bars are turned off.
	/// </summary>
	void ResetEventInfo(bool _isAll) {
		if (_isAll) {
			selectedEvent = null;
		} else {
			selectedEvent = tournamentView.eventInfo[TournamentDataManager.GetInstance().GetCurrentEventInfo().GetId()];
		}
		tournamentView.highlightedBar[0].SetActive(false);
		tournamentView.highlightedBar[1].SetActive(false);
		tournamentView.highlightedBar[2].SetActive(false);
	}

	/// <summary>
	/// Fills the competitor and match info without an avatar sprite.
	/// </summary>
	void SetPlayerAvatarScrrenshot() {
		tournamentManager.SetCompetitorList(tournamentView.competitorList, null);
		tournamentManager.DisplayMatchInfo(tournamentView.playerInfo, tournamentView.opponentInfo, tournamentView.stadiumInfo, null);
	}

	/// <summary>
	/// Handler for OnCaptureComplete: it shows the avatar image and refills both panels with the
	/// captured sprite.
	/// </summary>
	void SetPlayerAvatarScrrenshot(PlayerType _type, Sprite _sprite) {
		tournamentView.imgAvatar.SetActive(true);
		tournamentManager.SetCompetitorList(tournamentView.competitorList, _sprite);
		tournamentManager.DisplayMatchInfo(tournamentView.playerInfo, tournamentView.opponentInfo, tournamentView.stadiumInfo, _sprite);
	}
	
	/// <summary>
	/// Sends one GameSession event keyed Tournament with the readable event type. Types other than
	/// the four checked here log nothing.
	/// </summary>
	public void LogEvent()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		if (TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType() == TournamentType.Grand_Prix)
		{
			parameters.Add("Tournament", "Grand Prix");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.GameSession.ToString(), parameters, false);
			
		}
		else if (TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType() == TournamentType.Master_Series)
		{
			parameters.Add("Tournament", "Master Series");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.GameSession.ToString(), parameters, false);
		}
		else if (TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType() == TournamentType.Open)
		{
			parameters.Add("Tournament", "Open");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.GameSession.ToString(), parameters, false);
		}
		else if (TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType() == TournamentType.World_Cup)
		{
			parameters.Add("Tournament", "World Cup");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.GameSession.ToString(), parameters, false);
		}
	}
}
