/*
 * Runs one story screen. On Awake it reads the tournament's story state and looks up the unlocked
 * character. It then shows that character's name and avatar and starts typing the localized
 * pre-match, win or lose line through StoryView. The first tap finishes the typing at once; the
 * next tap fades to black, and the fade's callback picks the next scene from storyState and stops
 * the background music. storyState and the typer's isTypeFinish flag are the state these taps
 * share.
 */
using UnityEngine;

public class StoryManager : MonoBehaviour
{
	private StoryView storyView;
	private ScreenFaderManager screenFader;
	private TyperAnimationManager typerManager;

	private Sprite characterAvatar;
	private string characterName = string.Empty;
	private string dialog = string.Empty;
	public StoryState storyState = StoryState.DEFAULT;
	private CharacterData characterData;
	// Use this for initialization
	void Awake() 
	{
		typerManager = TyperAnimationManager.Instance;
		storyView = GameObject.Find("StoryScript").GetComponent<StoryView>();
		screenFader = GameObject.Find("screenFader").GetComponent<ScreenFaderManager>(); 

		SetStory(TournamentDataManager.GetInstance().GetStoryState());
		// The flag is reset after SetStory has started the typing, so the first tap is handled as
		// a skip and not as a request to leave.
		typerManager.isTypeFinish = false;
		storyView.SetContinueTextActive(false);
	}

	public void SetStoryState(StoryState _storyState)
	{
		storyState = StoryState.PREMATCH;
		storyState = _storyState;
	}

	public StoryState GetStoryState()
	{
		return storyState;
	}

	public void SetCharacterName(string _characterName)
	{
		characterName = _characterName;
		Debug.Log(_characterName);
		storyView.InitCharacterName(characterName);
	}

	public void SetPrematchDialog(string _characterPrematchDialog)
	{
		dialog = LanguageManager.Instance.GetText(_characterPrematchDialog);

		if(!typerManager.isTypeFinish)
		{
			storyView.InitDialog(dialog);
		}
		else
		{
			storyView.InitDialog(dialog);
		}
	}

	public void SetWinDialog(string _characterWinDialog)
	{
		dialog = LanguageManager.Instance.GetText(_characterWinDialog);
		
		if(!typerManager.isTypeFinish)
		{
			storyView.InitDialog(dialog);
		}
		else
		{
			storyView.InitDialog(dialog);
		}
	}

	public void SetLoseDialog(string _characterLoseDialog)
	{
		dialog = LanguageManager.Instance.GetText(_characterLoseDialog);
		
		if(!typerManager.isTypeFinish)
		{
			storyView.InitDialog(dialog);
		}
		else
		{
			storyView.InitDialog(dialog);
		}
	}

	public void SetCharacterAvatar(Sprite _characterImg)
	{
		characterAvatar = _characterImg;
		storyView.InitCharacterAvatar(characterAvatar);
	}

	/// <summary>
	/// A DEFAULT or unknown state goes to the default branch. The name and avatar are still set,
	/// but no dialog is typed and dialog stays empty.
	/// </summary>
	public void SetStory(StoryState _storyState = StoryState.DEFAULT)
	{
		GetCharacter();

		SetCharacterName(characterData.FullName);
		SetCharacterAvatar(characterData.dialogSprite);

		switch (_storyState) 
		{
		case 	StoryState.PREMATCH:
			SetStoryState(StoryState.PREMATCH);
			SetPrematchDialog(characterData.dialogPreMatch);
			break;
		case StoryState.WIN:
			SetStoryState(StoryState.WIN);
			SetWinDialog(characterData.dialogWin);
			break;
		case StoryState.LOSE:
			SetStoryState(StoryState.LOSE);
			SetLoseDialog(characterData.dialogLose);
			break;
		default:
			storyState = StoryState.DEFAULT;
			Debug.Log("Error: WrongState!");
			break;
		}
	}

	public void GetCharacter()
	{
		characterData = DataManager.Instance.GetCharacterDataById(TournamentDataManager.GetInstance().GetUnlockedCharacter());
	}

	/// <summary>
	/// When the typer reports it has finished, the screen fades out and the button is disabled, so
	/// taps during the fade cannot start another fade. Otherwise the whole dialog is shown at once
	/// and marked finished, so the next tap leaves.
	/// </summary>
	public void OnScreenClick()
	{
		if(typerManager.isTypeFinish)
		{
			screenFader.FadeToBlack(OnFadeToBlackComplete);

			storyView.SetContinueTextActive(false);		
			storyView.screenButton.interactable = false;
		}
		else
		{
			storyView.SkipDialog(dialog);
			typerManager.isTypeFinish = true;
			storyView.SetContinueTextActive(true);
		}
	}

	/// <summary>
	/// Each branch resets the state to DEFAULT before loading, so the later checks cannot match as
	/// well. For example, WIN becomes DEFAULT, loads level 9, and the LOSE and WIN checks after it
	/// fail. If the state is already DEFAULT, no level loads, but the music still stops.
	/// </summary>
	public void OnFadeToBlackComplete()
	{
		if(storyState == StoryState.PREMATCH)
		{
			SetStoryState(StoryState.DEFAULT);
			SceneManager.GetInstance().LoadLevel((int)Scene.SELECTCHARACTER);
		}
		if(storyState == StoryState.LOSE)
		{
			SetStoryState(StoryState.DEFAULT);
			SceneManager.GetInstance().LoadLevel((int)Scene.TOURNAMENT);
		}
		if(storyState == StoryState.WIN)
		{
			SetStoryState(StoryState.DEFAULT);
			SceneManager.GetInstance().LoadLevel((int)Scene.TOURNAMENT);
		}

		StopStoryModeMusic();
	}

	private void StopStoryModeMusic()
	{
		AudioManager.GetInstance().StopAudio(ChannelType.BACKGROUND);
	}
}
