/*
 * Builds and runs the post-match result screen. Awake decides win or loss from the game mode and
 * spawns the player (and, in doubles, an AI co-player) in the stadium with the result animator. It
 * then starts two coroutines: one loops audience sound, and the other lifts a black fade after one
 * second, then fills the reward panel through CheckGameMode and ActivateRewardPanel. The reward
 * button's per-mode listeners count the shown rewards down to zero and credit them on a win. They
 * may chain through tournament unlock panels before hiding the top banner and loading the next
 * scene once its transition completes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ResultManager : MonoBehaviour {

	private StadiumDataController stadiumData;
	private ResourceLoader assetLoader = new ResourceLoader ();
	
	private Animator animator;
	private Animator animator2;
	private RuntimeAnimatorController resultAnimator;
	private UIController uiController;
	private UIAudio uiAudio;
	private AudienceController audienceController;

	/// <summary>
	/// Set once in Awake before the characters are built; the audio coroutines, reward setup and
	/// currency credit all read it instead of recomputing it.
	/// </summary>
	private bool isWin;

	private CharacterData unlockedChar;
	private GameMode tempGameMode;
	private GameType tempGameType;

	private GameObject tempCharacterGO;
	public GameObject stadium;
	private GameObject tempStadiumGO;
	private GameObject stadiumGO;

	public GameObject player1;
	private GameObject player1GO;
	public GameObject player2;
	private GameObject player2GO;

	public GameObject[] trophy = new GameObject[4];
	private GameObject tempTrophyObject;
	private GameObject trophyObject;

	private string handPath;

	public Text titleTxt;
	private string winTitle = "YOU WON!\nCongratulations!";
	private string loseTitle = "YOU LOST!\nTry again next time.";

	public Text earnedReward;
	/// <summary>
	/// Filled by CheckGameMode; DeactivateRewardPanelCallback tweens the shown amounts from these
	/// values down to zero and credits them on a win.
	/// </summary>
	private int rewardCoin;
	private int rewardGold;
	public Text coinText;
	public Text goldText;
	public GameObject jsPoint;

	public Image rewardChar;
	public Text rewardCharTxt;
	public Image rewardDoubleChar;
	public Text rewardDoubleCharTxt;
	
	public Button rewardBtn;
	public Text rewardBtnTxt;

	public CanvasGroup blackOutPlane;

	/// <summary>
	/// Order matters: isWin feeds both coroutines, and InitCharacter must assign animator and
	/// animator2 before AfterInitialize runs CheckGameMode one second later.
	/// </summary>
	void Awake () {
		uiAudio = GameObject.Find ("UIAudio").GetComponent <UIAudio>();
		audienceController = GameObject.Find ("AudienceController").GetComponent <AudienceController>();
		uiController = GameObject.Find ("UIController").GetComponent<UIController> ();
		resultAnimator = Resources.Load("Animator/Characters/ResultAnimator") as RuntimeAnimatorController;
		// Bone path prefix inside the character rig; racquet lookups and the trophy's hand bone
		// are found by appending arm bones to it.
		handPath = "skeleton_G/root/back1/back2/back3/back4/back5/back6/";
		isWin = CheckIsWin(DataManager.Instance.GetCurrentGameMode());
		InitCharacter();
		InitStadium();

		StartCoroutine("AfterInitialize");
		StartCoroutine("PlayAudienceAudio", isWin);
	}

	/// <summary>
	/// Loads the stadium record for DataManager.StadiumID, swaps in its lightmap and the character
	/// light probes, and places an instance under the stadium anchor with the anchor's world pose.
	/// </summary>
	private void InitStadium() {
		stadiumData = new StadiumDataController();
		stadiumData.LoadStadiumData(DataManager.Instance.StadiumID);
		tempStadiumGO = assetLoader.LoadStadium(stadiumData.StadiumFileName);
		LightmapSettings.lightmaps = assetLoader.LoadLightmap(stadiumData.LightMapName, 1);
		LightmapSettings.lightProbes = assetLoader.LoadLightProbes("probes_character");
		stadiumGO = Instantiate(tempStadiumGO) as GameObject;
		stadiumGO.transform.SetParent(stadium.transform);
		stadiumGO.transform.position = stadium.transform.position;
		stadiumGO.transform.rotation = stadium.transform.rotation;
	}
	
	/// <summary>
	/// Exhibition uses the AI avatar named by the player's character file; tournament, LAN and
	/// online pick a body prefab by BodySize 1, 2 or 3.
	/// </summary>
	private void InitCharacter() {
		switch(DataManager.Instance.GetCurrentGameMode()) {
			case GameMode.EXHIBITION:
				tempCharacterGO = assetLoader.LoadAIAvatar(DataManager.Instance.GetCharacterData(PlayerType.PLAYER).FileName);
				break;
			case GameMode.TOURNAMENT:
			case GameMode.LAN:
			case GameMode.ONLINE:
				switch(DataManager.Instance.GetThisCharacterData().BodySize) {
					case 1:
						tempCharacterGO = assetLoader.LoadCharacterAvatar("Player_Slim");   
						break;
					case 2:
						tempCharacterGO = assetLoader.LoadCharacterAvatar("Player_Medium");   
						break;
					case 3:
						tempCharacterGO = assetLoader.LoadCharacterAvatar("Player_Large");
						break;
				}
				break;
		}
		
		// Customization is applied only for tournament (the player's own profile) and for LAN or
		// online (the profile of the side joined as); exhibition avatars keep their prefab look.
		player1GO = Instantiate(tempCharacterGO) as GameObject;
		// load data from profile bit
		if (player1GO.GetComponent<CustomizationLoad>()) {
			switch (DataManager.Instance.GetCurrentGameMode ()) {
				case GameMode.TOURNAMENT :
				player1GO.GetComponent<CustomizationLoad>().LoadCharacter(DataManager.Instance.GetThisCharacterData());
				break;
				case GameMode.LAN :
				case GameMode.ONLINE:
				player1GO.GetComponent<CustomizationLoad>().LoadCharacter(DataManager.Instance.GetCharacterData(DataManager.Instance.JoinAsType));
				break;
			}
		}
		// change player position & rotation
		player1GO.transform.SetParent(player1.transform);
		player1GO.transform.position = player1.transform.position;
		player1GO.transform.rotation = player1.transform.rotation;
		// Each racquet is hidden only when present, since an avatar may carry only some of them,
		// so the result poses show empty hands.
		if(player1GO.transform.FindChild(handPath+"R_arm1/R_arm2/R_arm3/R_arm4/Racquet_Player"))
			player1GO.transform.FindChild(handPath+"R_arm1/R_arm2/R_arm3/R_arm4/Racquet_Player").gameObject.SetActive(false);
		//Hide Default Racquet
		if(player1GO.transform.FindChild(handPath+"R_arm1/R_arm2/R_arm3/R_arm4/Racquet"))
			player1GO.transform.FindChild(handPath+"R_arm1/R_arm2/R_arm3/R_arm4/Racquet").gameObject.SetActive(false);
		// hide AI Racquet
		if(player1GO.transform.FindChild(handPath+"R_arm1/R_arm2/R_arm3/R_arm4/Racquet_AI"))
			player1GO.transform.FindChild(handPath+"R_arm1/R_arm2/R_arm3/R_arm4/Racquet_AI").gameObject.SetActive(false);
		// change animation to result animation controller
		animator = player1GO.GetComponent<Animator>();
		// With this controller in place, the "ID" integer set in CheckGameMode selects the result
		// pose.
		animator.runtimeAnimatorController = resultAnimator;
		// check is double for co-player AI
		if (DataManager.Instance.GetCurrentGameType () == GameType.DOUBLE) {
			// In doubles the co-player is always an AI avatar with no CustomizationLoad, and it
			// gets the same result controller.
			tempCharacterGO = assetLoader.LoadAIAvatar(DataManager.Instance.GetCharacterData(PlayerType.COPLAYER).FileName);
			player2GO = Instantiate(tempCharacterGO) as GameObject;
			// put Player 2 to position place
			player2GO.transform.SetParent(player2.transform);
			player2GO.transform.position = player2.transform.position;
			player2GO.transform.rotation = player2.transform.rotation;
			//Hide Default Racquet
			if(player2GO.transform.FindChild(handPath+"R_arm1/R_arm2/R_arm3/R_arm4/Racquet"))
				player2GO.transform.FindChild(handPath+"R_arm1/R_arm2/R_arm3/R_arm4/Racquet").gameObject.SetActive(false);
			// hide AI Racquet
			if(player2GO.transform.FindChild(handPath+"R_arm1/R_arm2/R_arm3/R_arm4/Racquet_AI"))
				player2GO.transform.FindChild(handPath+"R_arm1/R_arm2/R_arm3/R_arm4/Racquet_AI").gameObject.SetActive(false);
			animator2 = player2GO.GetComponent<Animator>();
			animator2.runtimeAnimatorController = resultAnimator;
		}
	}

	/// <summary>
	/// Called only for a tournament win. The event type picks both the trophy prefab and the trophy
	/// anchor that gives its starting pose: Open uses anchor 0, Grand_Prix 1, Master_Series 2 and
	/// World_Cup 3.
	/// </summary>
	private void InitTrophy() {
		int pos = 0;
		if (TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType() == TournamentType.Open) {
			tempTrophyObject = Resources.Load("Prefabs/Trophies/JS15_trophy_4", typeof(GameObject)) as GameObject;
			pos = 0;
		} else if (TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType() == TournamentType.Grand_Prix) {
			tempTrophyObject = Resources.Load("Prefabs/Trophies/JS15_trophy_3", typeof(GameObject)) as GameObject;
			pos = 1;
		} else if (TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType() == TournamentType.Master_Series) {
			tempTrophyObject = Resources.Load("Prefabs/Trophies/JS15_trophy_2", typeof(GameObject)) as GameObject;
			pos = 2;
		} else if (TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType() == TournamentType.World_Cup) {
			tempTrophyObject = Resources.Load("Prefabs/Trophies/JS15_trophy_1", typeof(GameObject)) as GameObject;
			pos = 3;
		}
		trophyObject = Instantiate(tempTrophyObject) as GameObject;
		trophyObject.transform.position = trophy[pos].transform.position;
		trophyObject.transform.rotation = trophy[pos].transform.rotation;
		// Parented after its pose is set, so it keeps that world pose and then follows the left
		// hand bone through the animation.
		trophyObject.transform.SetParent(player1GO.transform.FindChild(handPath + "L_arm1/L_arm2/L_arm3/L_arm4"));
		trophyObject.GetComponent<MeshRenderer>().castShadows = false;
		trophyObject.GetComponent<MeshRenderer>().receiveShadows = false;
		trophyObject.GetComponent<MeshRenderer>().useLightProbes = true;
	}

	/// <summary>
	/// On a win the loop never ends: it plays on ENVIRONMENT_1 first, then alternates with
	/// ENVIRONMENT_2 every 5 seconds so claps can overlap, and it stops only with this object. On a
	/// loss it plays one shout after 1 second.
	/// </summary>
	private IEnumerator PlayAudienceAudio(bool _isWin) {
		bool tempControl = false;
		if(_isWin) {
			PlayWinAudio(tempControl);
			tempControl = !tempControl;
			while (true) {
				yield return new WaitForSeconds(5f);
				PlayWinAudio(tempControl);
				tempControl = !tempControl;
			}
		}

		yield return new WaitForSeconds(1f);
		PlayLoseAudio();
	}

	/// <summary>
	/// Fades out all three environment channels used here over one second; called just before each
	/// scene load.
	/// </summary>
	private void StopAudio() {
		AudioManager.GetInstance().FadeOut(1.0f, ChannelType.ENVIRONMENT_1);
		AudioManager.GetInstance().FadeOut(1.0f, ChannelType.ENVIRONMENT_2);
		AudioManager.GetInstance().FadeOut(1.0f, ChannelType.ENVIRONMENT_BG);
	}

	private void PlayWinAudio(bool _control) {
		if(_control) {
			AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_2, new string[] {"Audience_Plastic_Clapping_Stick_1"});
		} else {
			AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_1, new string[] {"Audience_Plastic_Clapping_Stick_1"});
		}
	}

	/// <summary>
	/// Random.Range with ints excludes its upper bound, giving 1 to 9: the four even values play
	/// Lose_1 and the five odd values play Lose_2.
	/// </summary>
	private void PlayLoseAudio() {
		int audioTemp = Random.Range(1, 10);
		if(audioTemp % 2 == 0) {
			AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_1, new string[] {"Audience_Shout_Lose_1"});
		} else {
			AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_1, new string[] {"Audience_Shout_Lose_2"});
		}
	}

	// after all ready
	private IEnumerator AfterInitialize() {
		// After one second the black plane fades from alpha 1 to 0 over 0.2 seconds, and the top
		// banner appears when the fade completes. The reward panel is set up at once, without
		// waiting for the fade.
		yield return new WaitForSeconds(1f);
		// drop black out layer
		LeanTween.value(this.gameObject, BlackOutAlpha, 1.0f, 0.0f, 0.2f).setOnComplete(BlackOutAlphaCallback);
		// starting delay
		StartingDelay();
		// On a win, a second clapping sound plays on ENVIRONMENT_BG every 13 seconds until this
		// object is destroyed.
		if (isWin) {
			while (true) {
				yield return new WaitForSeconds(13f);
				AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_BG, new string[] {"Audience_Plastic_Clapping_Stick_2"});
			}
		}
	}

	private void BlackOutAlphaCallback() {
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(true, 0.0f);
	}

	/// <summary>
	/// CheckGameMode must run first: it stores tempGameMode and tempGameType, which
	/// ActivateRewardPanel writes back after resetting the game data.
	/// </summary>
	private void StartingDelay() {
		CheckGameMode(DataManager.Instance.GetCurrentGameMode(), DataManager.Instance.GetCurrentGameType(), isWin);
		ActivateRewardPanel();
	}

	/// <summary>
	/// Exhibition counts as a win when WinnerType is PLAYER; tournament asks TournamentDataManager;
	/// LAN and online win when the joined side is the winner. Any other mode returns false.
	/// </summary>
	private bool CheckIsWin(GameMode _mode) {
		//check is winner or loser
		Debug.Log (_mode);
		bool isIt = false;
		switch (_mode) { 
		case GameMode.EXHIBITION:
			if (DataManager.Instance.WinnerType == PlayerType.PLAYER){
				isIt = true;
			} else{
				isIt = false;
			}
			break;
		case GameMode.TOURNAMENT:
			if (TournamentDataManager.GetInstance ().GetIsWin ()){
				isIt = true;
			} else {
				isIt = false;
			}
			break;
		case GameMode.LAN:
		case GameMode.ONLINE:
			if (DataManager.Instance.JoinAsType == DataManager.Instance.WinnerType){
				isIt = true;
			} else{
				isIt = false;
			}
			break;
		}
		return isIt;
	}

	/// <summary>
	/// Sets the title, rewards, jsPoint visibility, the reward button's listener chain and each
	/// character's pose ID with its position offset. The button always plays the click sound first,
	/// and a loss gives white title text and zero rewards.
	/// </summary>
	private void CheckGameMode(GameMode _mode, GameType _type, bool _isWin) {
		int animationTemp = 0;
		rewardBtn.onClick.AddListener (uiAudio.OnButtonClicked);
		switch (_mode) {
		case GameMode.EXHIBITION:
			rewardBtn.onClick.AddListener (()=>{DeactivateRewardPanel (ExhibitionDeactivate);});
			// save data
			tempGameMode = _mode;
			tempGameType = _type;
			// player state
			if(_isWin) {
				titleTxt.text = winTitle;
				// Exhibition reward depends only on match length: 11 points gives 1000 coin and 21
				// gives 2000. Any other score leaves the earlier value, which is zero by default.
				if(DataManager.Instance.GetGameData().WinningScore == 11) {
					rewardCoin = 1000;
					rewardGold = 0;
				} else if(DataManager.Instance.GetGameData().WinningScore == 21) {
					rewardCoin = 2000;
					rewardGold = 0;
				}
				jsPoint.SetActive(false);
				// A singles win picks pose 3 to 6 and offsets player 1. A doubles win picks 3 or 4
				// for player 1 with no offset, then 1 or 2 for player 2 with an offset.
				if(_type == GameType.SINGLE) {
					animationTemp = GetRandomValue(3, 6);
					ChangePosition(player1, animationTemp);
				} else {
					animationTemp = GetRandomValue(3, 4);
				}
				animator.SetInteger("ID", animationTemp);
				if(_type == GameType.DOUBLE) {
					animationTemp = GetRandomValue(1, 2);
					ChangePosition(player2, animationTemp);
					animator2.SetInteger("ID", animationTemp);
				}
			} else {
				titleTxt.text = loseTitle;
				titleTxt.color = Color.white;
				rewardCoin = 0;
				rewardGold = 0;
				jsPoint.SetActive(false);
				animationTemp = 11;
				if(_type == GameType.SINGLE) {
					ChangePosition(player1, animationTemp);
				}
				animator.SetInteger("ID", animationTemp);
				if(_type == GameType.DOUBLE) {
					animationTemp = 12;
					ChangePosition(player2, animationTemp);
					animator2.SetInteger("ID", animationTemp);
				}
			}
			break;
		case GameMode.TOURNAMENT:
			// save data
			tempGameMode = _mode;
			tempGameType = _type;
			// player state
			if(_isWin) {
				titleTxt.text = winTitle;
				rewardCoin = TournamentDataManager.GetInstance().GetRewardCoin();
				rewardGold = TournamentDataManager.GetInstance().GetRewardGold();
				jsPoint.SetActive(true);
				// When the win unlocks a character, the button leads through the unlock panels
				// before leaving; otherwise it goes straight to TournamentDeactivate.
				if (TournamentDataManager.GetInstance().GetIsUnlocking()) {
					rewardBtn.onClick.AddListener (()=>{DeactivateRewardPanel (TournamentUnlockCallback);});
				} else {
					rewardBtn.onClick.AddListener (()=>{DeactivateRewardPanel (TournamentDeactivate);});
				}
				// Tournament wins use poses 21 or 22 and losses use 11 or 12; both shift player 1
				// after the branch.
				animationTemp = GetRandomValue(21, 22);
				InitTrophy();
			} else {
				titleTxt.text = loseTitle;
				titleTxt.color = Color.white;
				rewardCoin = 0;
				rewardGold = 0;
				jsPoint.SetActive(false);
				rewardBtn.onClick.AddListener (()=>{DeactivateRewardPanel (TournamentDeactivate);});
				animationTemp = GetRandomValue(11, 12);
			}
			ChangePosition(player1, animationTemp);
			animator.SetInteger("ID", animationTemp);
			break;
		case GameMode.LAN:
		case GameMode.ONLINE:
			// LAN and online call DeactivateRewardPanelCallback directly; DeactivateRewardPanel
			// only forwards to it, so both routes behave the same.
			rewardBtn.onClick.AddListener (()=>{DeactivateRewardPanelCallback (MultiplayerDeactivate);});
			// save data
			tempGameMode = _mode;
			tempGameType = _type;
			// player state
			if(_isWin) {
				titleTxt.text = winTitle;
				rewardCoin = 0;
				rewardGold = 0;
				jsPoint.SetActive(false);
				animationTemp = GetRandomValue(3, 6);
			} else {
				titleTxt.text = loseTitle;
				titleTxt.color = Color.white;
				rewardCoin = 0;
				rewardGold = 0;
				jsPoint.SetActive(false);
				animationTemp = GetRandomValue(11, 12);
			}
			ChangePosition(player1, animationTemp);
			animator.SetInteger("ID", animationTemp);
			break;
		}
		// Shows the starting amounts, which the tween in DeactivateRewardPanelCallback later
		// counts down.
		coinText.text = "+ " + (rewardCoin).ToString();
		goldText.text = "+ " + (rewardGold).ToString();
	}

	/// <summary>
	/// Restores the mode and type captured in CheckGameMode after ResetGameData, so the next menu
	/// keeps the last choice.
	/// </summary>
	private void ActivateRewardPanel() {
		// save data
		DataManager.Instance.ResetGameData();
		DataManager.Instance.OnSaveSelectedGameMode(tempGameMode);
		DataManager.Instance.OnSaveSelectedGameType(tempGameType);
		uiController.ActivateUI(true, "RewardPanelIn");
	}

	private void DeactivateRewardPanel(System.Action _callback) {
		DeactivateRewardPanelCallback(_callback);
	}

	/// <summary>
	/// Removing listeners first stops a second click from starting another tween or crediting
	/// twice. The counters tween from (coin, gold) to zero in 0.3 seconds, then _callback runs. On
	/// a win in any mode, the currency is added and the tournament reward flag is set and saved.
	/// </summary>
	private void DeactivateRewardPanelCallback(System.Action _callback) {
		rewardBtn.onClick.RemoveAllListeners();
		LeanTween.value(this.gameObject, CurrencyAnimation, new Vector3(rewardCoin, rewardGold), Vector3.zero, 0.3f).setOnComplete(_callback);
		if(isWin) {
			// save coin
			CurrencySystemController.Instance.CurrencySystemManager().AddJSCoin(rewardCoin, true);
			CurrencySystemController.Instance.CurrencySystemManager().AddJSGold(rewardGold, true);
			// save Tournament data
			TournamentDataManager.GetInstance().SetIsGetReward(true);
			TournamentDataManager.GetInstance().SaveTournamentData();
		}
	}

	/// <summary>
	/// Moves the anchor, and the parented character moves with it. Offsets are in world space and
	/// added to the current position; for example, pose 2 adds 0.78 to x. Pose 1 and unlisted IDs
	/// leave the anchor in place.
	/// </summary>
	private void ChangePosition(GameObject _char, int _animation) {
		switch (_animation) {
		case 1:
			break;
		case 2:
			_char.transform.position = new Vector3(_char.transform.position.x + 0.78f, _char.transform.position.y, _char.transform.position.z);
			break;
		case 3:
			_char.transform.position = new Vector3(_char.transform.position.x, _char.transform.position.y, _char.transform.position.z + 0.41f);
			break;
		case 4:
			_char.transform.position = new Vector3(_char.transform.position.x, _char.transform.position.y, _char.transform.position.z + 0.17f);
			break;
		case 5:
			_char.transform.position = new Vector3(_char.transform.position.x + 0.1f, _char.transform.position.y, _char.transform.position.z + 0.1f);
			break;
		case 6:
			_char.transform.position = new Vector3(_char.transform.position.x, _char.transform.position.y, _char.transform.position.z + 0.2f);
			break;
		case 11 :
			_char.transform.position = new Vector3(_char.transform.position.x - 0.1f, _char.transform.position.y,_char.transform.position.z + 0.5f);
			break;
		case 12:
			_char.transform.position = new Vector3(_char.transform.position.x + 1f, _char.transform.position.y,_char.transform.position.z - 0.3f);
			break;
		case 21 :
			_char.transform.position = new Vector3(_char.transform.position.x + 0.35f, _char.transform.position.y,_char.transform.position.z);
			break;
		case 22:
			_char.transform.position = new Vector3(_char.transform.position.x + 0.2f, _char.transform.position.y,_char.transform.position.z + 0.1f);
			break;
		}
	}

	// proceed to the next route ->

	private void ExhibitionDeactivate() {
		// Hides the top banner and waits for its transition to complete before changing scene.
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0.0f);
		CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction += ExhibitionChangeSceneCallback;

	}

	private void ExhibitionChangeSceneCallback() {
		// Unsubscribing first makes the scene change run only once even if the transition event
		// fires again.
		CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction -= ExhibitionChangeSceneCallback;
		StopAudio();
		SceneManager.GetInstance().LoadLevel((int)Scene.SINGLEPLAYER);
	}

	private void MultiplayerDeactivate() {
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0.0f);
		CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction += MultiplayerChangeSceneCallback;
	}

	private void MultiplayerChangeSceneCallback() {
		CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction -= MultiplayerChangeSceneCallback;
		StopAudio();
		// load menu scene
		SceneManager.GetInstance().LoadLevel((int)Scene.MULTIPLAYER);
	}

	// tournament special

	private void TournamentUnlockCallback() {
		// Hides the reward panel and shows the unlock panel once that transition completes. The
		// button is rewired: if both characters of the unlocked character's country are now
		// unlocked, it leads to the double unlock panel; otherwise it leads to
		// TournamentDeactivate.
		unlockedChar = DataManager.Instance.GetCharacterDataById(TournamentDataManager.GetInstance().GetUnlockedCharacter());
		uiController.ActivateUI(false, "RewardPanelOut");
		rewardBtn.onClick.RemoveAllListeners();
		rewardBtn.onClick.AddListener (uiAudio.OnButtonClicked);
		// save char unlocked
		PlayerDataManager.Instance.AddUnlockedCharacterData(unlockedChar.ID);
		Debug.Log("=================================");
		Debug.Log(unlockedChar.FullName);
		Debug.Log(DataManager.Instance.CheckIfBothCharacterUnlocked(unlockedChar.Country));
		Debug.Log("=================================");
		if(DataManager.Instance.CheckIfBothCharacterUnlocked(unlockedChar.Country))
			rewardBtn.onClick.AddListener (TournamentActivateUnlockedDoublePanel);
		else
		rewardBtn.onClick.AddListener (TournamentDeactivate);
		// Clearing before adding leaves TournamentActivateUnlockedPanel as the only completion
		// callback; each panel method clears it again after use.
		uiController.ClearOnCompleteTrasition ();
		uiController.AddOnCompleteTransition (TournamentActivateUnlockedPanel);
	}

	private void TournamentActivateUnlockedPanel() {
		earnedReward.text = "Exhibition unlock";
		rewardChar.sprite = unlockedChar.rewardSprite;
		rewardCharTxt.text = unlockedChar.FullName;
		uiController.ActivateUI (true, "UnlockPanel");
		uiController.ClearOnCompleteTrasition ();
	}

	private void TournamentActivateUnlockedDoublePanel() {
		rewardBtn.onClick.RemoveAllListeners();
		rewardBtn.onClick.AddListener (uiAudio.OnButtonClicked);
		rewardBtn.onClick.AddListener (TournamentDeactivate);
		uiController.ActivateUI (false, "UnlockPanel");
		uiController.ClearOnCompleteTrasition ();
		// The double panel is filled and shown only after the unlock panel's hide transition
		// completes.
		uiController.AddOnCompleteTransition (TournamentUnlockDoubleCallback);
	}

	private void TournamentUnlockDoubleCallback() {
		rewardDoubleChar.sprite = unlockedChar.rewardDoubleSprite;
		rewardDoubleCharTxt.text = (unlockedChar.Country).ToString ();
		uiController.ActivateUI (true, "UnlockDoublePanel");
		uiController.ClearOnCompleteTrasition ();
	}

	private void TournamentDeactivate() {
		uiAudio.OnButtonClicked();
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0.0f);
		CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction += TournamentChangeSceneCallback;
	}

	/// <summary>
	/// When GetIsUnlocking is true, the story state is set from GetIsWin and the story scene loads;
	/// otherwise the tournament scene loads. Audio always fades out before loading.
	/// </summary>
	private void TournamentChangeSceneCallback() {
		CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction -= TournamentChangeSceneCallback;
		if (TournamentDataManager.GetInstance().GetIsUnlocking()) {
			// load story read scene for win/lose scene
			if (TournamentDataManager.GetInstance().GetIsWin()) {
				TournamentDataManager.GetInstance().SetStoryState(StoryState.LOSE);
				StopAudio();
				SceneManager.GetInstance().LoadLevel((int)Scene.STORY);
			} else {
				TournamentDataManager.GetInstance().SetStoryState(StoryState.WIN);
				StopAudio();
				SceneManager.GetInstance().LoadLevel((int)Scene.STORY);
			}
		} else {
			// load tournament control scene
			StopAudio();
			SceneManager.GetInstance().LoadLevel((int)Scene.TOURNAMENT);
		}
	}

	// delegate

	private void BlackOutAlpha(float _alpha) {
		blackOutPlane.alpha = _alpha;
	}

	/// <summary>
	/// Receives the tweened (coin, gold) vector; casting to int truncates each step to a whole
	/// number.
	/// </summary>
	private void CurrencyAnimation(Vector3 _value) {
		coinText.text = "+ " + ((int)_value.x).ToString();
		goldText.text = "+ " + ((int)_value.y).ToString();
	}

	// another utilities

	private int GetRandomValue(int _min, int _max) {
		// Maps a random value into _min to _max inclusive. For _min 3 and _max 6: tempMax is 4,
		// Random.Range(4, 15) returns 4 to 14, modulo 4 gives 0 to 3, and adding 3 gives 3 to 6.
		int ret = 0;
		int tempMax = (_max - _min + 1);
		// set random parameter
		ret = Random.Range(tempMax, tempMax * 4 - 1);
		// randoming to 0 - (tempMax - 1)
		ret %= tempMax;
		// set to _min
		ret += _min;
		return ret;
	}

}
