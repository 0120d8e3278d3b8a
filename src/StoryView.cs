/*
 * Holds the story screen's UI. It finds its texts, button and avatar image by object name on Awake
 * and starts the looping story music on Start. It hands dialog to TyperAnimationManager to be
 * typed out or shown at once. Null names or dialog are logged and ignored. When typing completes,
 * it shows the continue prompt and sets its own isTypeFinish flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryView : MonoBehaviour 
{
	/*gameObject declaration*/
	public Text characterName;
	public Text dialogText;
	public Text continueTxt;
	public Image buttonImage;
	public Button screenButton;
	public Image characterImg;

	private CharacterData characterData;

	public bool isTypeFinish;
	public string characterImgPath = "Assets/Assets/Ui/Story/";

	public float startDelay = 1f;
	public float endDelay = 1f;
	float typeDelay = 0.02f;


	// Use this for initialization
	void Awake () 
	{
		continueTxt = GameObject.Find("ContinueTxt").GetComponent<Text>();
		characterName = GameObject.Find("CharacterNameTxt").GetComponent<Text>();
		dialogText = GameObject.Find("DialogTxt").GetComponent<Text>();
		buttonImage = GameObject.Find("Button").GetComponent<Image>();
		// The same "Button" object supplies both the Image and the clickable Button component.
		screenButton = GameObject.Find("Button").GetComponent<Button>();
		characterImg = GameObject.Find("CharacterImg").GetComponent<Image>();
	}

	void Start()
	{
		PlayStoryModeMusic();
	}

	public void SetContinueTextActive(bool _Active = false)
	{
		if(continueTxt.gameObject != null)
		{
			continueTxt.gameObject.SetActive(_Active);
		}
	}

	public void InitCharacterName(string _name)
	{
		if(_name == null)
		{
			Debug.Log("Name Not Found");
			return;
		}

		characterName.text = _name;
	}

	public void InitDialog(string _dialog)
	{
		if(_dialog == null)
		{
			Debug.Log("Dialog Not Found");
			return;
		}

		TyperAnimationManager.Instance.EnableTyping(dialogText, _dialog, OnTypeFinish);
	}

	public void SkipDialog(string _dialog)
	{
		if(_dialog == null)
		{
			Debug.Log("Dialog Not Found");
			return;
		}

		// No completion callback is passed, so a skip never runs OnTypeFinish; the caller shows
		// the continue prompt itself.
		TyperAnimationManager.Instance.SkipTyping(dialogText, _dialog, null);
	}

	public void OnTypeFinish()
	{
		SetContinueTextActive(true);
		// This flag belongs to the view; StoryManager reads the typer's isTypeFinish instead.
		isTypeFinish = true;
	}

	public void InitCharacterAvatar(Sprite _sprite)
	{
		// A Sprite tests false when it is null or destroyed. SetNativeSize resizes the Image to
		// the sprite's pixel size.
		if(_sprite)
		{
			characterImg.sprite = _sprite;
			characterImg.SetNativeSize();
		}
		else
		{
			Debug.Log("Sprite Not Found");
		}
	}

	private void PlayStoryModeMusic()
	{
		// Looping is turned on before playback starts, so the track repeats from its first play.
		AudioManager.GetInstance().SetLoop(true, ChannelType.BACKGROUND);
		AudioManager.GetInstance().PlayAudio(ChannelType.BACKGROUND, "StoryBgm");
	}
}
