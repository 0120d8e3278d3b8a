/*
 * Drives the multiplayer waiting-room screen. Awake caches the scene's UIController and UIAudio,
 * then Init looks up each avatar, stat bar, stat value text, ready marker and banner label by
 * hierarchy path and hides the avatars, waiting text and ready markers. Start plays the entry
 * transition through UIController; when it completes, the registered callback is cleared and
 * OnCompleteTransition is raised to the owner. Stat and score calls send PLAYER and COPLAYER to
 * the left panel and PLAYER2, AI and COAI to the right. Avatar, ready-marker and wipe calls
 * recognize only PLAYER and PLAYER2.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MultiplayerWaitingView : MonoBehaviour {

	/// <summary>
	/// Raised from TransitionComplete once UIController reports that the transition started by
	/// ActiveViewUI has finished; it may be left null.
	/// </summary>
	public Action OnCompleteTransition;

	public Button backButton;
	public Button nextButton;

	/// <summary>
	/// These labels are not set in the inspector but looked up under TitleBanner in Init, so Init
	/// must run before any method that touches them.
	/// </summary>
	private Text txtNext;
	private Text txtBack;
	private Text txtWaiting;

	//stadium selection button
	public Button stadiumBackButton;
	public Button stadiumNextButton;

	//player wait and matchup controller
	public Text waitingRoomTitle;
	/// <summary>
	/// Public, but Init overwrites it with the object found at SelectCharacter1/Image, so any
	/// inspector assignment is replaced; p2Image and both ImageObj fields work the same way.
	/// </summary>
	public Image p1Image;
	public Text p1Status;
	public Text p1Name;
	public Text p1WinLose;
	public Image p2Image;
	public Text p2Status;
	public Text p2Name;
	public Text p2WinLose;
	public Text matchType;
	public Text score;

	public Text stadiumCountry;
	public Text stadiumName;
	public Image stadiumSprite;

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

	//ready tap
	private GameObject p1Ready;
	private GameObject p2Ready;

	private UIController uiController;
	private UIAudio uiAudio;

	public GameObject p1ImageObj;
	public GameObject p2ImageObj;
	//----------------------------------------

	void Awake() {
		// GameObject.Find returns only active objects, so objects named UIController and UIAudio
		// must exist and be active when this Awake runs, or GetComponent is called on null.
		uiController = GameObject.Find("UIController").GetComponent<UIController>();
		uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
		// Init runs in Awake rather than Start, so every cached reference exists before Start
		// begins the transition and before other scripts' Start methods call into this view.
		Init();
	}

	// Use this for initialization
	void Start () {
		ActiveViewUI(true);
	}

	public void Init() {
		// Each panel is located by its path under the scene root; because Find skips inactive
		// objects, both SelectCharacter panels and their StatBox children must be active at this
		// point.
		p1ImageObj = GameObject.Find("SelectCharacter1");
		p1Image = GameObject.Find("SelectCharacter1/Image").GetComponent<Image>();

		p1Offense = GameObject.Find("SelectCharacter1/StatBox/ImgOffense").GetComponent<UnityEngine.UI.Image>();
		p1Defense = GameObject.Find("SelectCharacter1/StatBox/ImgDefense").GetComponent<UnityEngine.UI.Image>();
		p1Accuracy = GameObject.Find("SelectCharacter1/StatBox/ImgAccuracy").GetComponent<UnityEngine.UI.Image>();
		txtP1OffenseValue = GameObject.Find("SelectCharacter1/StatBox/TxtOffenseValue").GetComponent<Text>();
		txtP1DefenseValue = GameObject.Find("SelectCharacter1/StatBox/TxtDefenseValue").GetComponent<Text>();
		txtP1AccuracyValue = GameObject.Find("SelectCharacter1/StatBox/TxtAccuracyValue").GetComponent<Text>();


		p2ImageObj = GameObject.Find("SelectCharacter2");
		p2Image = GameObject.Find("SelectCharacter2/Image").GetComponent<Image>();

		p2Offense = GameObject.Find("SelectCharacter2/StatBox/ImgOffense").GetComponent<UnityEngine.UI.Image>();
		p2Defense = GameObject.Find("SelectCharacter2/StatBox/ImgDefense").GetComponent<UnityEngine.UI.Image>();
		p2Accuracy = GameObject.Find("SelectCharacter2/StatBox/ImgAccuracy").GetComponent<UnityEngine.UI.Image>();
		txtP2OffenseValue = GameObject.Find("SelectCharacter2/StatBox/TxtOffenseValue").GetComponent<Text>();
		txtP2DefenseValue = GameObject.Find("SelectCharacter2/StatBox/TxtDefenseValue").GetComponent<Text>();
		txtP2AccuracyValue = GameObject.Find("SelectCharacter2/StatBox/TxtAccuracyValue").GetComponent<Text>();

		txtNext = GameObject.Find("TitleBanner/TxtNext").GetComponent<Text>();
		txtBack = GameObject.Find("TitleBanner/TxtBack").GetComponent<Text>();
		txtWaiting = GameObject.Find("TitleBanner/TxtWaiting").GetComponent<Text>();

		// The room starts empty. Avatars appear only through UpdateAvatarImage and ready markers
		// only through ActiveReadyTap.
		ActiveWaitingText(false);
		p1Image.gameObject.SetActive(false);
		p2Image.gameObject.SetActive(false);
		p1Ready = GameObject.Find("SelectCharacter1/ImgTap");
		p2Ready = GameObject.Find("SelectCharacter2/ImgTap");
		p1Ready.SetActive(false);
		p2Ready.SetActive(false);
	}

	// Update is called once per frame
	void Update() {}

	public void ActiveViewUI(bool _active) {
		// The same Title group is toggled in both directions, and SelectionIn or SelectionOut is
		// chosen by _active, so one method handles both entry and exit.
		uiAudio.OnUITransition();
		uiController.ActivateUI(_active, "Title");
		if (_active) {
			uiController.ActivateUI(true, "SelectionIn");
		} else {
			uiController.ActivateUI(false, "SelectionOut");
		}
		// TransitionComplete clears its registration when it runs, so each ActiveViewUI call has
		// to register it again.
		uiController.AddOnCompleteTransition(TransitionComplete);
	}

	public void TransitionComplete() {
		// The clear runs before the owner's callback. Anything that callback registers with
		// uiController for a follow-up transition is therefore left in place.
		uiController.ClearOnCompleteTrasition();
		if (OnCompleteTransition != null) {
			OnCompleteTransition();
		}
	}

	public void ActiveStadiumButton(bool _active) {
		stadiumBackButton.gameObject.SetActive(_active);
		stadiumNextButton.gameObject.SetActive(_active);
	}

	/// <summary>
	/// The Next button and its banner label are toggled together so the label never shows without
	/// the button.
	/// </summary>
	public void ActiveNextButton(bool _active) {
		nextButton.gameObject.SetActive(_active);
		txtNext.gameObject.SetActive(_active);
	}

	//control player ready tap
	public void ActiveReadyTap(PlayerType _p, bool _active) {
		// Unlike UpdateStatBar, this accepts only PLAYER and PLAYER2; COPLAYER, AI and COAI leave
		// both markers unchanged.
		if (_p == PlayerType.PLAYER) {
			p1Ready.SetActive(_active);
		} else if (_p == PlayerType.PLAYER2) {
			p2Ready.SetActive(_active);
		}
	}

	//control player waiting text
	public void ActiveWaitingText(bool _active) {
		txtWaiting.gameObject.SetActive(_active);
	}

	//update player character stat value
	public void UpdateStatBar(PlayerType _p, int _type, int _value) {
		// _type selects the bar: 1 offense, 2 defense, 3 accuracy. Each call starts another
		// MeterController coroutine with 0, _value, 0 and 100; for example, (AI, 2, 75) animates
		// the right-hand defense bar and its text toward 75.
		switch(_p) {
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:
			if (_type == 1) {
				StartCoroutine(MeterController.StartStatChangesFrom(p1Offense, txtP1OffenseValue, 0, _value, 0, 100));
			} else if (_type == 2) {
				StartCoroutine(MeterController.StartStatChangesFrom(p1Defense, txtP1DefenseValue, 0, _value, 0, 100));
			} else if (_type == 3) {
				StartCoroutine(MeterController.StartStatChangesFrom(p1Accuracy, txtP1AccuracyValue, 0, _value, 0, 100));
			} else {
				Debug.Log("MultiplayerWaitingView : Please enter appropriate stat type (1 = Offense 2 = Defense 3 = accuracy) ...");
			}
			break;
		case PlayerType.PLAYER2:
		case PlayerType.AI:
		case PlayerType.COAI:
			if (_type == 1) {
				StartCoroutine(MeterController.StartStatChangesFrom(p2Offense, txtP2OffenseValue, 0, _value, 0, 100));
			} else if (_type == 2) {
				StartCoroutine(MeterController.StartStatChangesFrom(p2Defense, txtP2DefenseValue, 0, _value, 0, 100));
			} else if (_type == 3) {
				StartCoroutine(MeterController.StartStatChangesFrom(p2Accuracy, txtP2AccuracyValue, 0, _value, 0, 100));
			} else {
				Debug.Log("MultiplayerWaitingView : Please enter appropriate stat type (1 = Offense 2 = Defense 3 = accuracy) ...");
			}
			break;
		default:
			Debug.Log("MultiplayerWaitingView : Please enter appropriate player type (Player 1 or Player 2) ...");
			break;
		}
	}

	//update player score value
	public void UpdateScore(PlayerType _type, CharacterData _data) {
		switch(_type) {
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:
			// The {0:0} format prints each count with no decimals, so 12 wins and 3 losses give "W
			// 12 / L 3".
			p1WinLose.text = string.Format("W {0:0} / L {1:0}", _data.multiplayerWin, _data.multiplayerLose);
			break;
		case PlayerType.PLAYER2:
		case PlayerType.AI:
		case PlayerType.COAI:
			p2WinLose.text = string.Format("W {0:0} / L {1:0}", _data.multiplayerWin, _data.multiplayerLose);
			break;
		default:
			Debug.Log("MultiplayerWaitingView : Please enter appropriate player type (Player 1 or Player 2) ...");
			break;
		}
	}

	//initialize player waiting data
	public void WipePlayerData(PlayerType _p) {
		// Name, record and avatar are reset only for PLAYER and PLAYER2. The three UpdateStatBar
		// calls below run for any type, so WipePlayerData(AI) leaves the right-hand texts alone
		// but animates its bars to 0.
		if (_p == PlayerType.PLAYER) {
			p1Name.text = "Default";
			p1WinLose.text = "W 0 L 0";
			p1Image.gameObject.SetActive(false);
		} else if (_p == PlayerType.PLAYER2) {
			p2Name.text = "Default";
			p2WinLose.text = "W 0 L 0";
			p2Image.gameObject.SetActive(false);
		}
		UpdateStatBar(_p, 1, 0);
		UpdateStatBar(_p, 2, 0);
		UpdateStatBar(_p, 3, 0);
	}

	/// <summary>
	/// With no argument the Next label reads "Start".
	/// </summary>
	public void SetButtonStart(string _text = "Start") {
		txtNext.text = _text;
	}

	public void UpdateAvatarImage(PlayerType _p, Sprite _s) {

		// The avatar object is activated before the sprite is set, undoing the hide done in Init
		// or WipePlayerData; other player types are ignored.
		if (_p == PlayerType.PLAYER) {
			p1Image.gameObject.SetActive(true);
			p1Image.sprite = _s;
		} 
		else if (_p == PlayerType.PLAYER2) {
			p2Image.gameObject.SetActive(true);
			p2Image.sprite = _s;
		}
	}
}
