/*
 * Runs the character-and-stadium selection screen by playing named tween groups on UIController
 * and counting their completions. Each method that starts tweens stores CheckTotalTweening in
 * maxTransitionCount and subscribes a handler to uiController.OnCompleteTransition. That handler
 * counts completions, returns early until the count is reached, then resets both counters and sets
 * the event to null. Opening or closing a big box takes two phases: OnActiveBigBox plays the out
 * tweens, and OnBigBoxComplete plays the matching in tweens and title fade, then chains to
 * OnSelectionComplete, which raises OnTransitionComplete. Stat bars animate through
 * MeterController and the currency banner through CurrencySystemController.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SelectionView : MonoBehaviour {

	public Text titleText;
	public Text player1Name;
	public Text player1Country;
	public Text player2Name;
	public Text player2Country;
	public Text points;
	public Text stadiumCountry;
	public Text stadiumName;
	
	public ScrollRectHandler player1SlideArea;
	public ScrollRectHandler player2SlideArea;
	public ScrollRectHandler stadiumSlideArea;
	public Button pointsPrevious;
	public Button pointsNext;
	public ScrollRectHandler scoreSlideArea;
	
	public Button backButton;
	public Button nextButton;

	public Text txtBack;
	public Text txtNext;

	public GameObject player1Avatar;
	public GameObject player2Avatar;
	public GameObject player1BigAvatar;
	public GameObject player2BigAvatar;
	public GameObject stadiumPicture;
	public GameObject stadiumBigPicture;

	public GameObject p1Tap;
	public GameObject p2Tap;
	public GameObject stadiumTap;
	
	private UIController uiController;
	
	/// <summary>
	/// Shared by the three completion handlers, so only one counted sequence can run at a time;
	/// each handler zeroes both counters when it finishes.
	/// </summary>
	private int maxTransitionCount;
	private int transitionCount;
	/// <summary>
	/// Holds the last direction requested by ActiveSelection or ActiveJSShopPanel.
	/// </summary>
	private bool onEnable;
	/// <summary>
	/// Stored and returned only through OnEnableInput.
	/// </summary>
	private bool onEnableInput;
	
	public Action OnTransitionComplete;
	public Action OnBigBoxTransitionComplete;
	
	/// <summary>
	/// Together with inputType, this is saved by OnActiveBigBox so that OnBigBoxComplete knows
	/// which in tweens to play in the second phase.
	/// </summary>
	private bool isCharacterSel;
	private int inputType;
	/// <summary>
	/// Labels chosen in the first phase are held here and applied only after the out tweens and
	/// title fade-out have finished.
	/// </summary>
	private string titleString;
	private string nextButtonString;

	//player stats status 
	private Text txtP1Offense;
	private Text txtP1Defense;
	private Text txtP1Accuracy;

	private Text txtP1OffenseValue;
	private Text txtP1DefenseValue;
	private Text txtP1AccuracyValue;

	private UnityEngine.UI.Image p1Offense;
	private UnityEngine.UI.Image p1Defense;
	private UnityEngine.UI.Image p1Accuracy;

	private Text txtP2Offense;
	private Text txtP2Defense;
	private Text txtP2Accuracy;

	private Text txtP2OffenseValue;
	private Text txtP2DefenseValue;
	private Text txtP2AccuracyValue;

	private UnityEngine.UI.Image p2Offense;
	private UnityEngine.UI.Image p2Defense;
	private UnityEngine.UI.Image p2Accuracy;

	/// <summary>
	/// Raised from ActiveSelection after the tweens have started and been counted, but before the
	/// completion handler is subscribed.
	/// </summary>
	public Action OnActiveSelectionUI;

	//====================================================

	void Awake() {
		uiController = GameObject.Find("UIController").GetComponent<UIController>();
		// Init runs in Awake so the stat references exist before Start or any outside
		// UpdateStatBar call.
		Init();
	}

	// Use this for initialization
	void Start () {
		// Shows the currency top banner as soon as the screen starts, with no delay.
		ActiveTopBanner(true, 0F);
	}

	// Update is called once per frame
	void Update () {}

	public void Init(){

		p1Offense = GameObject.Find("SelectCharacter1/StatBox/ImgOffense").GetComponent<UnityEngine.UI.Image>();
		p1Defense = GameObject.Find("SelectCharacter1/StatBox/ImgDefense").GetComponent<UnityEngine.UI.Image>();
		p1Accuracy = GameObject.Find("SelectCharacter1/StatBox/ImgAccuracy").GetComponent<UnityEngine.UI.Image>();
		txtP1OffenseValue = GameObject.Find("SelectCharacter1/StatBox/TxtOffenseValue").GetComponent<Text>();
		txtP1DefenseValue = GameObject.Find("SelectCharacter1/StatBox/TxtDefenseValue").GetComponent<Text>();
		txtP1AccuracyValue = GameObject.Find("SelectCharacter1/StatBox/TxtAccuracyValue").GetComponent<Text>();

		p2Offense = GameObject.Find("SelectCharacter2/StatBox/ImgOffense").GetComponent<UnityEngine.UI.Image>();
		p2Defense = GameObject.Find("SelectCharacter2/StatBox/ImgDefense").GetComponent<UnityEngine.UI.Image>();
		p2Accuracy = GameObject.Find("SelectCharacter2/StatBox/ImgAccuracy").GetComponent<UnityEngine.UI.Image>();
		txtP2OffenseValue = GameObject.Find("SelectCharacter2/StatBox/TxtOffenseValue").GetComponent<Text>();
		txtP2DefenseValue = GameObject.Find("SelectCharacter2/StatBox/TxtDefenseValue").GetComponent<Text>();
		txtP2AccuracyValue = GameObject.Find("SelectCharacter2/StatBox/TxtAccuracyValue").GetComponent<Text>();
	}
	
	//--------------------------------------------------------
	
	//for takebox currency system
	public void ActiveTopBanner(bool _control, float _delay) {
		// Forwards both arguments unchanged to the singleton's currency manager.
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(_control, _delay);
	}
	
	public void ActiveSelection(bool _control) {
		
		onEnable = _control;
		
		if(onEnable) {
			uiController.ActivateUI(true, "SelectionIn", "Title");
		} else {
			uiController.ActivateUI(false, "SelectionOut", "Title");
		}

		ActiveTopBanner(onEnable, 0F);
		
		// Read after ActivateUI, so the tweens just started are counted in the completions
		// OnSelectionComplete waits for.
		maxTransitionCount = uiController.CheckTotalTweening();

		if (OnActiveSelectionUI != null) {
			OnActiveSelectionUI();
		}

		// Subscribed with +=, but the handler assigns null on completion, which removes every
		// subscriber, not only this one.
		uiController.OnCompleteTransition += OnSelectionComplete;
	}
	
	public void OnSelectionComplete() {
		
		// Example: if CheckTotalTweening returned 3, the first two completions return here and the
		// third runs the rest.
		transitionCount++;
		
		if(transitionCount < maxTransitionCount){
			return;
		}

		// A tip box is shown only when SceneManager's count for the current level name is at most
		// 1; single games get the EXHIBITIONSINGLE tip and double games the EXHIBITIONDOUBLE tip.
		if (SceneManager.GetInstance().GetSceneCount(Application.loadedLevelName) <= 1) {
			if (DataManager.Instance.GetCurrentGameType() == GameType.SINGLE) {
				TipBoxManager.Instance.ShowTipBox(SceneState.EXHIBITIONSINGLE);
			}
			if (DataManager.Instance.GetCurrentGameType() == GameType.DOUBLE) {
				TipBoxManager.Instance.ShowTipBox(SceneState.EXHIBITIONDOUBLE);
			}
		}

		maxTransitionCount 	= 0;
		transitionCount 		= 0;
		
		// Clearing the whole event lets the next counted sequence start with no leftover handlers.
		uiController.OnCompleteTransition			= null;
		// Passes the stadium texts' current positions to UIController as starting positions for
		// the two stadium fade groups that ActiveStadiumTextFade later plays.
		uiController.SetStartingPosition(stadiumCountry.gameObject.transform.position, "StadiumCountryFade");
		uiController.SetStartingPosition(stadiumName.gameObject.transform.position, "StadiumNameFade");
		
		if(OnTransitionComplete != null) {
			OnTransitionComplete();
		}
	}

	// for 1 or 2, control player choice --> character selection change in big box
	// for 3, control stadium choice --> big box no change & active all stadium
	public void OnActiveBigBox(bool _control, int _value){

		// These stay "DEFAULT" when _value is not 1, 2 or 3, and OnBigBoxComplete still writes
		// them to the title and Next label.
		string title 		= "DEFAULT";
		string nextButton 	= "DEFAULT";

		isCharacterSel 		= _control;
		inputType 			= _value;

		//for player selection
		if (inputType == 1){
			// Example: (true, 1) plays Character2Out, hides both tap markers and queues "SELECT
			// PLAYER" and "OK"; the second phase then plays Character1BigIn.
			if(isCharacterSel){
				//Change player 1 selection to big box from idle situation
				uiController.ActivateUI(false, "Character2Out");
				p1Tap.SetActive(false);
				p2Tap.SetActive(false);
				title 		= "SELECT PLAYER";
				nextButton 	= "OK";
			} else {
				//Change player1 selection to idle from big box
				uiController.ActivateUI(false, "Character1BigOut");
				p1Tap.SetActive(true);
				p2Tap.SetActive(true);
				title 		= "SELECT CHARACTER & STADIUM";
				nextButton 	= "Start";
			}
		} else if (inputType == 2) {
			if(isCharacterSel){
				//Change player 2 selection to big box from idle situation
				uiController.ActivateUI(false, "Character1Out");
				p1Tap.SetActive(false);
				p2Tap.SetActive(false);
				title = "SELECT PLAYER";
				nextButton = "OK";
			} else {
				//Change player 2 selection to idle from big box
				uiController.ActivateUI(false, "Character2BigOut");
				p1Tap.SetActive(true);
				p2Tap.SetActive(true);
				title = "SELECT CHARACTER & STADIUM";
				nextButton = "Start";
			}
		} else if (inputType == 3) {
			if(isCharacterSel){
				uiController.ActivateUI(false, "SelectionAllOut");
				stadiumTap.SetActive(false);
				title = "SELECT STADIUM";
				nextButton = "OK";
			} else {
				uiController.ActivateUI(false, "StadiumBigOut");
				stadiumTap.SetActive(true);
				title = "SELECT CHARACTER & STADIUM";
				nextButton = "Start";
			}
		} else {
			Debug.Log("Please enter appropriate input type !!!");
			Debug.Log("1 = player 1, 2 = player 2, 3 = stadium");
		}

		//character name animation
		uiController.ActivateUI(false, "TitleTextFade");

		// Labels are stored rather than written now, so the change happens while TitleTextFade has
		// the title faded out.
		titleString = title;
		nextButtonString = nextButton;

		// This count includes the TitleTextFade tween started just above.
		maxTransitionCount	= uiController.CheckTotalTweening();

		//call big box complete function
		uiController.OnCompleteTransition += OnBigBoxComplete;
	}
	
	//this function is different from selection complete because 
	//there is no processing inside of this function, just for covering other fading tweening
	public void OnBigBoxComplete() {
		// Counts completions the same way as OnSelectionComplete, against the count taken in
		// OnActiveBigBox.
		transitionCount++;
		
		if(transitionCount < maxTransitionCount){
			return;
		}
		
		maxTransitionCount 	= 0;
		transitionCount 		= 0;
		// Cleared before the in tweens start, so their completions go only to OnSelectionComplete,
		// subscribed below.
		uiController.OnCompleteTransition			= null;
		
		// Each branch plays the in group that matches the out group chosen for the same inputType
		// and isCharacterSel in OnActiveBigBox.
		if(inputType == 1){
			if(isCharacterSel){
				//change player1 character as big box
				uiController.ActivateUI(true, "Character1BigIn");
			} else {
				//change player2 character to idle state
				uiController.ActivateUI(true, "Character2In");
			}
		} else if (inputType == 2){
			if(isCharacterSel){
				//change player2 character to big box
				uiController.ActivateUI(true, "Character2BigIn");
			} else {
				//change player1 character to idle state
				uiController.ActivateUI(true, "Character1In");
			}
		} else if (inputType == 3) {
			if(isCharacterSel){
				//change stadium to big box
				uiController.ActivateUI(true, "StadiumBigIn");
			} else {
				//all box fade out to idle stage
				uiController.ActivateUI(true, "SelectionAllIn");
			}
		} else {
			Debug.Log("Please enter appropriate input type !!!");
			Debug.Log("1 = player 1, 2 = player 2, 3 = stadium");
		}
		
		// Written here, after the out tweens, so the new text appears as TitleTextFade plays in.
		titleText.text = titleString;
		txtNext.text = nextButtonString;
		
		//after change character image tween in, fade in player character name and country
		uiController.ActivateUI(true, "TitleTextFade");
		// One fewer completion is awaited than CheckTotalTweening reports; with 4 reported,
		// OnSelectionComplete proceeds on the third.
		maxTransitionCount = uiController.CheckTotalTweening() - 1;
		//call selection complete function
		uiController.OnCompleteTransition += OnSelectionComplete;
	}
	
	//control character words fading
	public void ActiveCharacterTextFade(PlayerType _value){
		// Only PLAYER and AI start a fade; PLAYER2, COPLAYER and COAI do nothing.
		if(_value == PlayerType.PLAYER){
			uiController.ActivateUI(true, "Player1TextFade");
		}else if(_value == PlayerType.AI){
			uiController.ActivateUI(true, "Player2TextFade");
		}
	}
	
	//change stadium name
	public void ActiveStadiumTextFade(){
		uiController.ActivateUI(true, "StadiumCountryFade");
		uiController.ActivateUI(true, "StadiumNameFade");
	}
	
	//change score
	public void ActiveScoreTextFade(){
		uiController.ActivateUI(true, "PointTextFade");
	}

	//update stat value
	public void UpdateStatBar(PlayerType _p, int _type, int _value) {
		// Same routing and stat-type numbering as in the waiting view, but it calls
		// MeterController.StartStatChanges with _value, 0 and 100 and no explicit starting value.
		switch (_p) {	
		//--player 1 stat update--
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:
			if (_type == 1) {
				StartCoroutine(MeterController.StartStatChanges(p1Offense, txtP1OffenseValue, _value, 0, 100));
			} else if (_type == 2) {
				StartCoroutine(MeterController.StartStatChanges(p1Defense, txtP1DefenseValue, _value, 0, 100));
			} else if (_type == 3) {
				StartCoroutine(MeterController.StartStatChanges(p1Accuracy, txtP1AccuracyValue, _value, 0, 100));
			} else {
				Debug.Log("SelectionView : Please enter appropriate stat type (1 = Offense 2 = Defense 3 = accuracy) ...");
			}
			break;
		//--player 2 stat update--
		case PlayerType.PLAYER2:
		case PlayerType.AI:
		case PlayerType.COAI:
			if (_type == 1) {
				StartCoroutine(MeterController.StartStatChanges(p2Offense, txtP2OffenseValue, _value, 0, 100));
			} else if (_type == 2) {
				StartCoroutine(MeterController.StartStatChanges(p2Defense, txtP2DefenseValue, _value, 0, 100));
			} else if (_type == 3) {
				StartCoroutine(MeterController.StartStatChanges(p2Accuracy, txtP2AccuracyValue, _value, 0, 100));
			} else {
				Debug.Log("SelectionView : Please enter appropriate stat type (1 = Offense 2 = Defense 3 = accuracy) ...");
			}
			break;
		default:
			Debug.Log("SelectionView : Please enter appropriate player type (Player 1 or Player 2) ...");
			break;

		}
	}
	//stop stat value coroutine
	public void OnStopStatChangesCoroutine() {
	}

	public bool OnEnableInput{
		get{
			return onEnableInput;
		} 
		set{
			this.onEnableInput = value;
		}
	}
	
	//move all selection ui and appear jsshop gui
	public void ActiveJSShopPanel(bool _control) {
		
		// Clears uiController's transition callbacks before counting the shop transition, so
		// handlers from an unfinished sequence do not also receive these completions.
		uiController.ClearOnCompleteTrasition();
		
		onEnable = _control;
		
		if(onEnable) {
			// The title changes at once; TitleTextFade below is then played as a fade-out in both
			// directions.
			titleText.text = "SELECT CHARACTER & STADIUM";
			uiController.ActivateUI(true, "SelectionIn");
		} else {
			titleText.text = "SUPERSHOT PACK & ENERGY DRINK";
			uiController.ActivateUI(false, "SelectionOut");
		}
		
		uiController.ActivateUI(false, "TitleTextFade");
		// Includes the title fade-out and the selection group just started.
		maxTransitionCount	= uiController.CheckTotalTweening();
		
		if(onEnable) {
			// Returning to selection waits for one completion fewer; 5 reported tweens means
			// proceeding on the fourth.
			maxTransitionCount -= 1;
		}
		
		uiController.OnCompleteTransition += OnJSShopPanelComplete;
	}
	
	public void ActiveTitlePanel(bool _control) {
		
		// Plays only the Title group, without counting completions or subscribing a handler.
		if(_control) {
			uiController.ActivateUI(true, "Title");   
		} else {
			uiController.ActivateUI(false, "Title");
		}
	}
	
	public void OnJSShopPanelComplete() {
		
		transitionCount++;
		
		if(transitionCount < maxTransitionCount){
			return;
		}
		
		// After the last counted completion, the title fades back in showing the text set in
		// ActiveJSShopPanel.
		uiController.ActivateUI(true, "TitleTextFade");
		maxTransitionCount = 0;
		transitionCount = 0;
		
		uiController.OnCompleteTransition = null;
		
		if(OnTransitionComplete != null) {
			OnTransitionComplete();
		}
	}
}
