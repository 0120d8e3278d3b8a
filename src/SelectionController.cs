/*
 * Drives SelectionView on the character and stadium selection scenes, beside it on the same
 * object. In an exhibition the players (one character, or a country's pair in doubles), the
 * stadium and the winning score (11 or 21) are swiped or stepped through; tapping a player or the
 * stadium opens its big box. In a tournament the player, the challenger, the stadium and the
 * score were set by the tournament and stay as they are. Start saves the choice and loads the
 * match once every pick is unlocked; Back leaves for the menu or the tournament.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SelectionController : MonoBehaviour, ISelection {

	/// <summary>
	/// Fetched in Awake from the same GameObject; Start and every handler use it, so a
	/// SelectionView must sit beside this component.
	/// </summary>
	private SelectionView selectionView;

	/// <summary>
	/// In doubles this holds only one character per country, so the indexes below step through
	/// countries rather than characters.
	/// </summary>
	private List<CharacterData> characterList;
	private List<StadiumData> stadiumList;
	private int player1Index;
	private int player2Index;
	private int stadiumIndex;
	/// <summary>
	/// Only ever 11 or 21: SetDataReference turns any other saved value into 11, and ChangeScore
	/// flips between the two.
	/// </summary>
	private int winningScore;

	private bool isTournament;
	private bool isDouble;
	/// <summary>
	/// 0 means no big box is open; 1 is player 1's, 2 is player 2's and 3 is the stadium's,
	/// matching the numbers passed to OpenBigBox.
	/// </summary>
	private int bigBox;

	void Awake () {
		selectionView = GetComponent<SelectionView>();
	}

	/// <summary>
	/// SetDataReference has to run before the Show calls, which index into the lists and read the
	/// mode flags it sets.
	/// </summary>
	void Start () {
		SetDataReference();
		AddEventListener();

		ShowCharacter(PlayerType.PLAYER);
		ShowCharacter(PlayerType.AI);
		ShowStadium();
		ShowScore();
		selectionView.ActiveSelection(true);
	}

	void AddEventListener () {
		// Input is switched back on only here, when the view's transition completes; every handler
		// that turns OnEnableInput off depends on this event to allow the next action.
		selectionView.OnTransitionComplete += () => selectionView.OnEnableInput = true;

		// Dragging left steps forward (+1) and dragging right steps back (-1); releasing the
		// pointer on the area opens that area's big box.
		selectionView.player1SlideArea.OnDragtoLeft += () => ChangeCharacter(PlayerType.PLAYER, 1);
		selectionView.player1SlideArea.OnDragtoRight += () => ChangeCharacter(PlayerType.PLAYER, -1);
		selectionView.player1SlideArea.OnPointerUpCallback += () => OpenBigBox(1);
		selectionView.player2SlideArea.OnDragtoLeft += () => ChangeCharacter(PlayerType.AI, 1);
		selectionView.player2SlideArea.OnDragtoRight += () => ChangeCharacter(PlayerType.AI, -1);
		selectionView.player2SlideArea.OnPointerUpCallback += () => OpenBigBox(2);
		selectionView.stadiumSlideArea.OnDragtoLeft += () => ChangeStadium(1);
		selectionView.stadiumSlideArea.OnDragtoRight += () => ChangeStadium(-1);
		selectionView.stadiumSlideArea.OnPointerUpCallback += () => OpenBigBox(3);
		// The score has only two values, so both drag directions and both buttons just toggle it.
		selectionView.scoreSlideArea.OnDragtoLeft += ChangeScore;
		selectionView.scoreSlideArea.OnDragtoRight += ChangeScore;
		selectionView.pointsPrevious.onClick.AddListener(ChangeScore);
		selectionView.pointsNext.onClick.AddListener(ChangeScore);

		selectionView.nextButton.onClick.AddListener(OnNextButton);
		selectionView.backButton.onClick.AddListener(OnBackButton);
	}

	/// <summary>
	/// The unlocked characters and stadiums first, and the picks the game data holds: the
	/// tournament's match, or the last exhibition choice.
	/// </summary>
	public void SetDataReference () {
		isTournament = DataManager.Instance.GetCurrentGameMode() == GameMode.TOURNAMENT;
		isDouble = DataManager.Instance.GetCurrentGameType() == GameType.DOUBLE;

		List<CharacterData> characters = DataManager.Instance.GetIDUnlockedSortedCharacterDataList();
		// A character is kept only when it is the first of its country in the sorted list; for
		// example, [A(JP), B(JP), C(KR)] becomes [A, C] in doubles.
		characterList = characters.FindAll(x => !isDouble || characters.Find(y => y.Country == x.Country) == x);
		stadiumList = DataManager.Instance.GetIDUnlockedSortedStadiumDataList();

		// IndexOf returns -1 when the saved character is not in the list (locked, or the second of
		// its country in doubles), and Max turns that into the first entry.
		player1Index = Mathf.Max(0, characterList.IndexOf(DataManager.Instance.GetCharacterData(PlayerType.PLAYER)));
		player2Index = Mathf.Max(0, characterList.IndexOf(DataManager.Instance.GetCharacterData(PlayerType.AI)));
		stadiumIndex = Mathf.Max(0, stadiumList.IndexOf(DataManager.Instance.GetCurrentSelectedStadium()));
		winningScore = DataManager.Instance.GetCurrentWinningScore() == 21 ? 21 : 11;
	}

	/// <summary>
	/// Both players (both characters of each country in doubles) and the stadium are unlocked.
	/// </summary>
	public bool OnCheckDataAvailability () {
		// The tournament has already fixed the picks, so there is nothing to check.
		if (isTournament) {
			return true;
		}
		CharacterData player1 = characterList[player1Index];
		CharacterData player2 = characterList[player2Index];

		if (isDouble) {
			// In doubles each country's partner is saved too, so both characters of each country
			// must be unlocked.
			return DataManager.Instance.CheckIfBothCharacterUnlocked(player1.Country) && DataManager.Instance.CheckIfBothCharacterUnlocked(player2.Country)
				&& stadiumList[stadiumIndex].IsUnlocked;
		}
		return player1.IsUnlocked && player2.IsUnlocked && stadiumList[stadiumIndex].IsUnlocked;
	}

	public void OnSubmitSelection () {
		// In a tournament nothing is saved; DataManager already holds the tournament's match.
		if (!isTournament) {
			SaveCharacter(PlayerType.PLAYER, characterList[player1Index]);
			SaveCharacter(PlayerType.AI, characterList[player2Index]);
			if (isDouble) {
				// The partner comes from the full character list, because characterList keeps only
				// one character per country.
				SaveCharacter(PlayerType.COPLAYER, GetPartner(characterList[player1Index]));
				SaveCharacter(PlayerType.COAI, GetPartner(characterList[player2Index]));
			}
			DataManager.Instance.StadiumID = stadiumList[stadiumIndex].StadiumID;
			DataManager.Instance.OnSaveSelectedWinningScore(winningScore);
		}
		SceneManager.GetInstance().LoadLevel(isDouble ? "InGameDoubleScene" : "InGameScene");
	}

	private void OnNextButton () {
		if (!selectionView.OnEnableInput) {
			return;
		}
		// With a big box open, Next closes it instead of starting the match.
		if (bigBox != 0) {
			selectionView.OnEnableInput = false;
			selectionView.OnActiveBigBox(false, bigBox);
			bigBox = 0;
		} else if (OnCheckDataAvailability()) {
			// Input stays off from here, so further taps on Next return early while the level
			// loads.
			selectionView.OnEnableInput = false;
			OnSubmitSelection();
		} else {
			// Locked picks only raise an alert; input stays on and the picks stay as they are.
			AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, LanguageManager.Instance.GetText("selection_locked_description"),
			                                                      LanguageManager.Instance.GetText("ok"), string.Empty, () => AlertMessageController.Instance.DestroyMessageBox(true), null, true);
		}
	}

	private void OnBackButton () {
		if (!selectionView.OnEnableInput) {
			return;
		}
		// Unlike Next, Back turns input off before choosing what to do.
		selectionView.OnEnableInput = false;
		if (bigBox != 0) {
			selectionView.OnActiveBigBox(false, bigBox);
			bigBox = 0;
		} else if (isTournament) {
			SceneManager.GetInstance().LoadLevel((int)Scene.TOURNAMENT);
		} else {
			SceneManager.GetInstance().BackToMenu();
		}
	}

	private void OpenBigBox (int _box) {
		// Only one big box can be open at a time, and taps are ignored while input is off.
		if (selectionView.OnEnableInput && bigBox == 0) {
			selectionView.OnEnableInput = false;
			bigBox = _box;
			selectionView.OnActiveBigBox(true, _box);
		}
	}

	private void ChangeCharacter (PlayerType _type, int _step) {
		if (isTournament || !selectionView.OnEnableInput) {
			return;
		}
		if (_type == PlayerType.PLAYER) {
			// Adding Count before the modulo keeps the index non-negative: with 5 entries, index 0
			// and step -1 gives (0 - 1 + 5) % 5 = 4, and index 4 with step +1 gives 0.
			player1Index = (player1Index + _step + characterList.Count) % characterList.Count;
		} else {
			player2Index = (player2Index + _step + characterList.Count) % characterList.Count;
		}
		ShowCharacter(_type);
	}

	private void ChangeStadium (int _step) {
		if (isTournament || !selectionView.OnEnableInput) {
			return;
		}
		stadiumIndex = (stadiumIndex + _step + stadiumList.Count) % stadiumList.Count;
		ShowStadium();
	}

	private void ChangeScore () {
		if (isTournament || !selectionView.OnEnableInput) {
			return;
		}
		winningScore = winningScore == 11 ? 21 : 11;
		ShowScore();
	}

	private void ShowCharacter (PlayerType _type) {
		// In a tournament the shown characters come from DataManager, not from the lists; the
		// indexes only matter in an exhibition.
		CharacterData character = _type == PlayerType.PLAYER
			? (isTournament ? DataManager.Instance.GetThisCharacterData() : characterList[player1Index])
			: (isTournament ? DataManager.Instance.GetCharacterData(PlayerType.AI) : characterList[player2Index]);
		bool isPlayer1 = _type == PlayerType.PLAYER;

		(isPlayer1 ? selectionView.player1Name : selectionView.player2Name).text = isDouble ? character.Country.ToString() : character.FullName;
		(isPlayer1 ? selectionView.player1Country : selectionView.player2Country).text = character.Country.ToString();
		(isPlayer1 ? selectionView.player1Avatar : selectionView.player2Avatar).GetComponent<Image>().sprite = isDouble ? character.doubleAvatar : character.avatar;
		(isPlayer1 ? selectionView.player1BigAvatar : selectionView.player2BigAvatar).GetComponent<Image>().sprite = isDouble ? character.doubleSquareAvatar : character.squareAvatar;

		// Bars 1 to 3 show offense, defense and accuracy, each the base stat plus its Affected
		// bonus.
		selectionView.UpdateStatBar(_type, 1, character.Offense + character.AffectedOffense);
		selectionView.UpdateStatBar(_type, 2, character.Defense + character.AffectedDefense);
		selectionView.UpdateStatBar(_type, 3, character.Accuracy + character.AffectedAccuracy);
		selectionView.ActiveCharacterTextFade(_type);
	}

	private void ShowStadium () {
		StadiumData stadium = isTournament ? DataManager.Instance.GetCurrentSelectedStadium() : stadiumList[stadiumIndex];

		selectionView.stadiumCountry.text = stadium.StadiumCountry.ToString();
		selectionView.stadiumName.text = stadium.StadiumName;
		selectionView.stadiumPicture.GetComponent<Image>().sprite = stadium.StadiumPicture;
		selectionView.stadiumBigPicture.GetComponent<Image>().sprite = stadium.StadiumPicture;
		selectionView.ActiveStadiumTextFade();
	}

	private void ShowScore () {
		// For example, the label reads "21 Points".
		selectionView.points.text = winningScore + " Points";
		selectionView.ActiveScoreTextFade();
	}

	private void SaveCharacter (PlayerType _type, CharacterData _character) {
		SelectedCharacter selected;
		selected.playerType = _type;
		selected.id = _character.ID;
		DataManager.Instance.OnSaveSelectedCharacter(selected);
	}

	private CharacterData GetPartner (CharacterData _character) {
		// The other character with the same country, taken as the first match in the full list.
		return DataManager.Instance.GetCharacterDataList().Find(x => x.Country == _character.Country && x != _character);
	}
}
