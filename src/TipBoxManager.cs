/*
 * Decides when help boxes appear and builds them. ShowTipBox asks CheckData whether a menu's flag
 * in TipBoxData is still 0. If it is, GenerateTips builds that menu's header and message, the flag
 * is set to 1 and PlayerDataManager is asked to save, so each menu's box appears once. RandomTip
 * ignores the flags and picks one of 19 fixed lines. Both paths end in InstantiateTipBox. It loads
 * the TipBox prefab, fills the header and content texts found by name, and opens the box through
 * the TipBoxUIController.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipBoxManager : MonoBehaviour 
{
	/// <summary>
	/// A single shared instance, created by the static constructor the first time the type is used.
	/// </summary>
	public static readonly TipBoxManager Instance;

	static TipBoxManager()
	{
		Instance = new TipBoxManager();
	}

	/// <summary>
	/// Returns true only when the scene's flag is exactly 0; any other value, including a negative
	/// one, means the box was already shown. For example, HOMEMENU with HomeMenu equal to 1 returns
	/// false. A scene missing from the switch leaves isShow false, so it never gets a box.
	/// </summary>
	private bool CheckData(SceneState _scene)
	{
		bool isShow = false;

		switch (_scene)
		{
		case SceneState.HOMEMENU:
			if(TipBoxData.Instance.HomeMenu == 0)
			{
				isShow = true;
			}
			else
			{
				isShow = false;
			}
			break;
		case SceneState.PLAYMENU:		
			if(TipBoxData.Instance.PlayMenu == 0)
			{
				isShow = true;
			}
			else
			{
				isShow = false;
			}
			break;
		case SceneState.SETTING:
			if(TipBoxData.Instance.Setting == 0)
			{
				isShow = true;
			}
			else
			{
				isShow = false;
			}
			break;
		case SceneState.CURRENCYSHOP:
			if(TipBoxData.Instance.CurrencyShop == 0)
			{
				isShow = true;
			}
			else
			{
				isShow = false;
			}
			break;
		case SceneState.EXHIBITIONSINGLE:
			if(TipBoxData.Instance.ExhibitionSingle == 0)
			{
				isShow = true;
			}
			else
			{
				isShow = false;
			}
			break;
		case SceneState.EXHIBITIONDOUBLE:
			if(TipBoxData.Instance.ExhibitionDouble == 0)
			{
				isShow = true;
			}
			else
			{
				isShow = false;
			}
			break;
		case SceneState.SELECTTOURNAMENT:
			if(TipBoxData.Instance.SelectTournament == 0)
			{
				isShow = true;
			}
			else
			{
				isShow = false;
			}
			break;
		case SceneState.TOURNAMENTCOMPETITORS:
			if(TipBoxData.Instance.TournamentCompetitors == 0)
			{
				isShow = true;
			}
			else
			{
				isShow = false;
			}
			break;
		case SceneState.MULTIPLAYERLOCAL:
			if(TipBoxData.Instance.MultiplayerLocal == 0)
			{
				isShow = true;
			}
			else
			{
				isShow = false;
			}
			break;
		case SceneState.MULTIPLAYERONLINE:
			if(TipBoxData.Instance.MultiplayerOnline == 0)
			{
				isShow = true;
			}
			else
			{
				isShow = false;
			}
			break;
		case SceneState.CUSTOME:
			if(TipBoxData.Instance.CustoMe == 0)
			{
				isShow = true;
			}
			else
			{
				isShow = false;
			}
			break;
		case SceneState.TRAINING:
			if(TipBoxData.Instance.Training == 0)
			{
				isShow = true;
			}
			else
			{
				isShow = false;
			}
			break;
		case SceneState.OVERALLSTAT:
			if(TipBoxData.Instance.OverallStat == 0)
			{
				isShow = true;
			}
			else
			{
				isShow = false;
			}
			break;
		case SceneState.JSSHOP:
			if(TipBoxData.Instance.JSShop == 0)
			{
				isShow = true;
			}
			else
			{
				isShow = false;
			}
			break;
		}

		return isShow;
	}

	//Display Single Tips
	public void RandomTip()
	{
		string header = string.Empty;
		string message = string.Empty;

		int max = 19;

		// With int arguments Random.Range excludes the upper bound, so Range(1, 20) returns 1 to
		// 19, one value per case below. Raising max without adding cases would leave message empty
		// for the new values.
		int index = Random.Range(1, max + 1);

		header = "TIP OF THE DAY";

		switch (index)
		{
		case 1:
			message = "Swipe with 2 fingers to trigger supershot.";
			break;
		case 2:
			message = "Swipe down immediately when the game goes slow motion and looks blurry.";
			break;
		case 3:
			message = "Remember to purchase Energy Drink to maintain your stamina.";
			break;
		case 4:
			message = "Purchasing Supershot Pack allows you to trigger Supershot at will.";
			break;
		case 5:
			message = "Each game will cost you Condition, so plan ahead before you used up all the Condition.";
			break;
		case 6:
			message = "You can only change the scoring system in Exhibition and Multiplayer mode.";
			break;
		case 7:
			message = "You can only use customized character in Tournament and Multiplayer mode.";
			break;
		case 8:
			message = "You can only use fictional character in Exhibition mode.";
			break;
		case 9:
			message = "You need to unlock characters of the same country to enable them in Doubles Match.";
			break;
		case 10:
			message = "Relax, it’s just a game.";
			break;
		case 11:
			message = "Complete all 3 achievements within a day to get JS Gold.";
			break;
		case 12:
			message = "Achievement list is different each day.";
			break;
		case 13:
			message = "Swipe down long to smash.";
			break;
		case 14:
			message = "Swipe down short to perform drop shot.";
			break;
		case 15:
			message = "Swipe up long to perform clear shot.";
			break;
		case 16:
			message = "Swipe up short to perform net shot.";
			break;
		case 17:
			message = "When the shuttlecock is too low to perform smash, the character will just do a drive shot.";
			break;
		case 18:
			message = "You can tap on the floor to move around the court.";
			break;
		case 19:
			message = "Tap to move function can be turn off or on from the Setting.";
			break;
		}

		// A new box is created on every call; nothing records that a random tip was shown.
		InstantiateTipBox(header, message);
	}

	public void ShowTipBox(SceneState _scene)
	{
		// The early return means the tip is not built, the flag is not changed and nothing is
		// saved.
		if(!CheckData(_scene))
		{
			return;
		}

		// The box is built before the flag is set and saved. If building throws, the flag stays 0
		// and the box is offered again next time.
		GenerateTips(_scene);

		// This switch sets the flag that CheckData tested. A scene added to only one of the two
		// switches would either show its box every time or never show it.
		switch (_scene)
		{
		case SceneState.HOMEMENU:
			TipBoxData.Instance.HomeMenu = 1;
			break;
		case SceneState.PLAYMENU:
			TipBoxData.Instance.PlayMenu = 1;
			break;
		case SceneState.SETTING:
			TipBoxData.Instance.Setting = 1;
			break;
		case SceneState.CURRENCYSHOP:
			TipBoxData.Instance.CurrencyShop = 1;
			break;
		case SceneState.EXHIBITIONSINGLE:
			TipBoxData.Instance.ExhibitionSingle = 1;
			break;
		case SceneState.EXHIBITIONDOUBLE:
			TipBoxData.Instance.ExhibitionDouble = 1;
			break;
		case SceneState.SELECTTOURNAMENT:
			TipBoxData.Instance.SelectTournament = 1;
			break;
		case SceneState.TOURNAMENTCOMPETITORS:
			TipBoxData.Instance.TournamentCompetitors = 1;
			break;
		case SceneState.MULTIPLAYERLOCAL:
			TipBoxData.Instance.MultiplayerLocal = 1;
			break;
		case SceneState.MULTIPLAYERONLINE:
			TipBoxData.Instance.MultiplayerOnline = 1;
			break;
		case SceneState.CUSTOME:
			TipBoxData.Instance.CustoMe = 1;
			break;
		case SceneState.TRAINING:
			TipBoxData.Instance.Training = 1;
			break;
		case SceneState.OVERALLSTAT:
			TipBoxData.Instance.OverallStat = 1;
			break;
		case SceneState.JSSHOP:
			TipBoxData.Instance.JSShop = 1;
			break;
		}

		// Saving happens only when a box was actually shown.
		PlayerDataManager.Instance.SaveTipData();
	}

	private void GenerateRandomTips(int _value)
	{
	}

	/// <summary>
	/// Scenes missing from the switch never reach here, because CheckData returns false for them.
	/// Unmatched values would still open a box with empty texts.
	/// </summary>
	private void GenerateTips(SceneState _scene)
	{
		string message = string.Empty;
		string header = string.Empty;

		switch (_scene)
		{
		case SceneState.HOMEMENU:
			header = "WELCOME";
			message = "Welcome to SelnoRa JumpSmash 15! To enjoy the main features of this game, please go to Play Menu by pressing Play button. You are playing as a Freemium user, upgrade to Premium user to enjoy more features.";
			break;
		case SceneState.PLAYMENU:
			header = "PLAY MENU";
			message = "Exhibition Mode lets you play Singles or Doubles match. You can also challenge your friends in Multiplayer Mode. The Tournament Mode allows you to unlock characters. The Locker Room provides a place to buy items, upgrade and customize your own character.";
			break;
		case SceneState.SETTING:
			// The header also stays empty, so the Setting box opens with no text but is still
			// marked as shown.
			message = string.Empty;
			break;
		case SceneState.CURRENCYSHOP:
			header = "ENERGY SHOP";
			message = "Purchase Energy Drink to maintain your stamina. To use Energy Drink, tap on the Energy Drink icon anytime during in-game. Purchase Supershot Pack to trigger Supershot at will. To use Supershot, swipe with 2 fingers.";
			break;
		case SceneState.EXHIBITIONSINGLE:
			header = "EXHIBITION";
			message = "There are characters that needed to be unlocked by playing Tournament Mode. There are also exclusive characters from SelnoRa that can only be unlocked by direct purchase.";
			break;
		case SceneState.EXHIBITIONDOUBLE:
			header = "EXHIBITION";
			message = "Teams are grouped by countries. Unlock characters of the same country to enable them for selection. Play Tournament Mode to unlock characters.";
			break;
		case SceneState.SELECTTOURNAMENT:
			header = "TOURNAMENT";
			message = "A trophy in the calendar indicates the availability of World Cup. World Cup can only be played once per day and you’ll have to wait for the next available World Cup. You can play Open Cup, Grand Prix and Master Series for as long as Condition and/or JS Coin is sufficient.";
			break;
		case SceneState.TOURNAMENTCOMPETITORS:
			header = "TOURNAMENT";
			message = "This page is only for you to know who are the remaining competitors in this tournament.";
			break;
		case SceneState.MULTIPLAYERLOCAL:
			header = "MULTIPLAYER";
			message = "To join a game, tap on available game and press Join Game button. Only the host will get to choose match type and stadium.";
			break;
		case SceneState.MULTIPLAYERONLINE:
			header = "MULTIPLAYER";
			message = "Please choose the server of your region to ensure smoother connection. To join a game, tap on available game and press Join Game button.";
			break;
		case SceneState.CUSTOME:
			header = "CustoMe™";
			message = "You can customize your character here. Customization made here will have no affect on your stats.";
			break;
		case SceneState.TRAINING:
			header = "TRAINING";
			message = "Upgraded stats are permanent. Upgrading offense will increase the duration of smash opportunity. Upgrading defense will help you defend better when opponent smash. Accuracy will decrease chances of shuttlecock dropping outside the line.";
			break;
		case SceneState.OVERALLSTAT:
			header = "OVERALL STATS";
			message = "You can observe different statistic here including match statistic, tournament ranking and multiplayer ranking.";
			break;
		case SceneState.JSSHOP:
			header = "JS SHOP";
			message = "Purchase and/or equip shirt, shoes, pants or racket here. Each item will affect your’s stat.";
			break;
		}

		InstantiateTipBox(header, message);
	}

	private void InstantiateTipBox(string _tipHeader, string _tipMessage)
	{
		// Resources.Load takes a path relative to a Resources folder, without a file extension.
		string tipBox = "Prefabs/Tip/TipBox";
		Object prefab = Resources.Load(tipBox, typeof(GameObject));

		// Without the prefab there is no box to open; the caller's flag and save still go ahead.
		if(prefab == null)
		{
			Debug.Log("TipBoxManager : no prefab " + tipBox + " for \"" + _tipHeader + "\"");
			return;
		}

		GameObject tipBoxObject = (GameObject) Instantiate(prefab);

		if(tipBoxObject != null)
		{
			// The rename drops the "(Clone)" suffix that Instantiate adds, so TipBoxController's
			// Find("TipBox") and the "TipBox" key passed to ActivateUI match this object.
			tipBoxObject.name = "TipBox";

			// GameObject.Find searches the whole scene by name and returns only active objects.
			// These texts and the controller are expected to come from the box just created.
			GameObject tipBoxMessage = GameObject.Find("TipContentText");
			GameObject tipBoxHeader = GameObject.Find("TipHeaderText");
			UIController tipBoxController = GameObject.Find("TipBoxUIController").GetComponent<UIController>();

			tipBoxMessage.GetComponent<Text>().text = _tipMessage;
			tipBoxHeader.GetComponent<Text>().text = _tipHeader;

			// Opens the box with its transition; TipBoxController later closes it with
			// ActivateUI(false, "TipBox").
			tipBoxController.ActivateUI(true, "TipBox");
		}
	}
}
