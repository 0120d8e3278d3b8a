/*
 * Drives the tap-to-start screen. It stays hidden until InitStartPage shows it, looks up its child
 * objects and the scene's audio and flare objects, fills in localized texts and swaps the logo for
 * one edition. A tap hides the prompt and flare, then either loads the tutorial scene or hands
 * over to the main menu. DisplayStartPage animates the panel in or out through the UIController.
 * Only after that transition completes are the prompt, click area and flare shown again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class StartPageView : MonoBehaviour
{
	public UIController uiController;
	public MainMenuManager mainMenuManager;
	GameObject tapToStartText;
	GameObject clickCollider;
	GameObject flareGroup;
	GameObject flareCamera;
	Text txtVersionCode;
	Text txtCompanyName;
	Text txtTapToStart;
	UIAudio uiAudio;
	Image jumpSmashLogo;
	/// <summary>
	/// Read by DisplayStartPageCollider; it starts true so the first InitStartPage shows the
	/// prompt, flare and click area.
	/// </summary>
	bool isActive = true;
	void Start()
	{
		gameObject.SetActive(false);
	}
	public void InitStartPage()
	{
		gameObject.SetActive(true);
		tapToStartText = gameObject.transform.FindChild("TapToStart").gameObject;
		clickCollider = gameObject.transform.FindChild("ClickCollider").gameObject;
		uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();

		flareGroup = GameObject.Find("FlareGroup");
		flareCamera = GameObject.Find("FlareCamera");

		// Must come after the lookups above, since it calls SetActive on the flare group, prompt
		// and collider fields they assign.
		DisplayStartPageCollider();

		txtVersionCode = gameObject.transform.FindChild("VersionCode").gameObject.GetComponent<Text>();
		txtCompanyName = gameObject.transform.FindChild("CompanyName").gameObject.GetComponent<Text>();
		txtTapToStart = gameObject.transform.FindChild("TapToStart").gameObject.GetComponent<Text>();

		txtVersionCode.text = LanguageManager.Instance.GetText("version_code") + DataManager.Instance.GameVersion;
		txtCompanyName.text = LanguageManager.Instance.GetText("company_name");
		txtTapToStart.text = LanguageManager.Instance.GetText("tap_to_start");

		jumpSmashLogo = gameObject.transform.FindChild("Logo").gameObject.GetComponent<Image>();
		ChangeJumpSmashLogo();
	}
	public void OnStartClick()
	{
		uiAudio.OnButtonClicked();
		tapToStartText.SetActive(false);
		clickCollider.SetActive(false);
		flareGroup.SetActive(false);
		flareCamera.SetActive(false);
		DataManager.Instance.IsTapToStartPage = false;
		// Until the tutorial has been played (its start clears the flag), the tap starts it.
		if (PlayerDataManager.Instance.IsFirstTime)
		{
			DataManager.Instance.OnSaveSelectedGameType(GameType.TUTORIAL);
			SceneManager.GetInstance().LoadLevel("InGameScene", false);
			return;
		}
		mainMenuManager.UpdateMainUI(-1);
	}

	public void DisplayStartPage(bool _active)
	{
		isActive = _active;
		// Clearing first drops callbacks left by earlier callers. The two added here then run on
		// each completed counted tween, so the collider and flare follow isActive only once the
		// panel has finished moving.
		uiController.ClearOnCompleteTrasition();
		uiController.AddOnCompleteTransition(mainMenuManager.RePosUI);
		uiController.AddOnCompleteTransition(DisplayStartPageCollider);
		uiController.ActivateUI(_active, "StartPageIconOut");
	}

	void DisplayStartPageCollider()
	{
		flareGroup.SetActive(isActive);
		tapToStartText.SetActive(isActive);
		clickCollider.SetActive(isActive);
	}

	void ChangeJumpSmashLogo()
	{
		if(DataManager.Instance.JumpSmashVersion == JumpSmashVersion.TALVIRIO)
		{
			jumpSmashLogo.sprite = Resources.Load("ExtraPack/Talvirio/StartPage/logo", typeof(Sprite)) as Sprite;
			jumpSmashLogo.SetNativeSize();

			flareGroup.transform.localPosition = new Vector3(-231.084f,22.3f, 43.9f);

		}
		else{
			Debug.Log("Global Version");
		}
	}



}
