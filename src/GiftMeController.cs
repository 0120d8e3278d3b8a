/*
 * Runs the gift-code redemption screen. ChangeView picks typed entry or QR scanning, SubmitCode
 * verifies the code through GiftMeManager and opens a message box, and the box's callback grants
 * the items and then shows them one at a time. The redeemType field, set in ChangeView, decides
 * where SubmitCode reads the code from and which panels the later steps restore. listOfItem is
 * filled in SubmitCode and used by SucessfullyRedeemCode and ShowItems, while nextItem and
 * buttonPressed form a handshake between ShowItems and NextItem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GiftMeController : MonoBehaviour
{
	private UIController uiController;
	private UIAudio uiAudio;

	/// <summary>
	/// Underlying values are None 0, Text 1 and QRCode 2, and ChangeView receives them as plain
	/// ints.
	/// </summary>
	public enum RedeemType { None , Text , QRCode }
	private RedeemType redeemType;

	private string code;
	private bool foundCode;
	private List<GiftMeItem> listOfItem;

	private bool nextItem;
	private bool buttonPressed;

	private VuforiaScanner vuforiaScanner;

	private void Awake()
	{
		Init();
	}

	private void Start()
	{
		ActiveBanner();
	}

	private void Init()
	{
		// The view must be initialised first because its lookups use GameObject.Find, which only
		// finds active objects, and its Init then hides the prompt and item panels.
		GiftMeView.Instance.Init();
		GiftMeManager.Instance.Init();

		uiController = GameObject.Find("UIController").GetComponent<UIController>();
		uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();

		vuforiaScanner = GameObject.Find("ARCamera").GetComponent<VuforiaScanner>();
		vuforiaScanner.Scanned += SubmitCode;
		// The camera starts disabled and is switched on only by OffUi when the QR view opens; a
		// scan raises Scanned, which is wired to SubmitCode just above.
		vuforiaScanner.vuforia.enabled = false;

		ClearData();
	}

	public void ActiveBanner()
	{
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(true, 0.1f);
		// Delays rise from 0.1 to 0.6 seconds, so the banner, both entry panels and the shadow
		// come in one after another.
		uiController.ActivateUI( true , 0.1f , "TitleBanner" );
		uiController.ActivateUI( true , 0.3f , "TextCodeUi" );
		uiController.ActivateUI( true , 0.5f , "QRCodeUi" );
		uiController.ActivateUI( true , 0.6f , "shadow" );
		uiAudio.OnUITransition();

		GiftMeView.Instance.TitleBannerBtnBack.GetComponent<Button>().onClick.AddListener(() =>
		{				
			// Back presses are ignored while any UI tween is still running, so an exit cannot
			// start mid-transition.
			if(uiController.CheckTotalTweening() > 0)
				return;

            CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner( false , 0.0f );
			uiController.ActivateUI( false , 0.3f , "TitleBanner" );
			uiController.ActivateUI( false , 0.2f , "TextCodeUi" );
			uiController.ActivateUI( false , 0.1f , "QRCodeUi" );
			uiController.ActivateUI( false , 0.1f , "shadow" );
			uiAudio.OnUITransition();
			// The scene change is queued until the closing transitions complete instead of cutting
			// them off.
			uiController.AddOnCompleteTransition(SceneManager.GetInstance().BackToMenu);
		});
	}

	public void ChangeView( int _redeemType )
	{
		if(uiController.CheckTotalTweening() > 0)
			return;

		// For example, ChangeView(2) matches (int)RedeemType.QRCode; values other than 1 and 2
		// fall through and change nothing.
		switch(_redeemType)
		{
			// Text Redeem Code
			case (int)RedeemType.Text : 
			{
				redeemType = RedeemType.Text;
                
				GiftMeView.Instance.TextCodePromptUi.SetActive(true);
				uiController.ActivateUI(true,"TextCodePrompt");
                GiftMeView.Instance.TextCodePromptTextField.GetComponent<InputField>().text = string.Empty;

				// Hiding the back button and blocking its parent's raycasts keeps the player from
				// leaving while the prompt is open; BackToGiftMeMenu and ShowItems turn it back
				// on.
				GiftMeView.Instance.TitleBannerBtnBack.transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = false;
				GiftMeView.Instance.TitleBannerBtnBack.SetActive(false);
				GiftMeView.Instance.TitleBannerTxtBack.SetActive(false);

				uiAudio.OnButtonClicked();
				uiAudio.OnMessageBoxSpawn();

			} break;
			// QR Code Redeem Code
			case (int)RedeemType.QRCode : 
			{
				redeemType = RedeemType.QRCode;

				GiftMeView.Instance.TitleBannerBtnBack.transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = false;
				// Raycasts are blocked at once, while the panel swap and camera start happen in
				// OffUi after a 0.3 second wait.
				StartCoroutine( OffUi( RedeemType.QRCode ) );
				uiAudio.OnButtonClicked();
				uiAudio.OnUITransition();
			} break;
		}
	}

    public void SubmitCode()
	{
		uiAudio.OnButtonClicked(); 
		switch(redeemType)
		{
			case RedeemType.Text : 
			{
				code = GiftMeView.Instance.TextCodePromptTextField.GetComponent<InputField>().text;
			} break;

			case RedeemType.QRCode :
			{
				code = vuforiaScanner.dataText;
			} break;
		}

		// VerifyCode also fills verifyCodeMessage, which both message boxes below display, so it
		// has to run before either box is created.
		foundCode = GiftMeManager.Instance.VerifyCode(code);
		if(foundCode)
		{
			// The Ok callback reads listOfItem, which is filled on the next line. SaveCode then
			// records the code as used, so a later VerifyCode rejects it.
			AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT , GiftMeManager.Instance.verifyCodeMessage , "Ok" , string.Empty ,SucessfullyRedeemCode , null , true );
			listOfItem = GiftMeManager.Instance.GetItems(code);
			GiftMeManager.Instance.SaveCode(code);

			switch(redeemType)
			{
				case RedeemType.Text : 
				{
					GiftMeView.Instance.TextCodePromptUi.SetActive(false);
				} break;

				case RedeemType.QRCode : 
				{
					// No view to control in this Redeem Type
				} break;
			}
		}
		else
		{
			AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT , GiftMeManager.Instance.verifyCodeMessage , "Ok" , string.Empty , FailedRedeemCode , null , true );
			switch(redeemType)
			{
				case RedeemType.Text : 
				{
					// On failure only the input part is hidden, and FailedRedeemCode shows it
					// again so the player can retry.
					GiftMeView.Instance.TextCodePromptInput.SetActive(false);
				} break;

				case RedeemType.QRCode : 
				{
					// No view to control in this Redeem Type
				} break;
			}
		}
	}

	public void SucessfullyRedeemCode()
	{
		AlertMessageController.Instance.DestroyMessageBox(true);
		GiftMeView.Instance.TitleBannerBtnBack.SetActive(true);
		GiftMeView.Instance.TitleBannerTxtBack.SetActive(true);
		// Items are granted and saved here, and ShowItems only displays them afterwards.
		GiftMeManager.Instance.SaveItems(listOfItem);

		switch(redeemType)
		{
			case RedeemType.Text : 
			{
				StartCoroutine(ShowItems());
			} break;

			case RedeemType.QRCode : 
			{
				// The QR path first leaves the scanner view and restores the main panels, then
				// shows the items over them.
				BackToGiftMeMenu();
				StartCoroutine(ShowItems());
			} break;			
		}
	}

	public void FailedRedeemCode()
	{
		AlertMessageController.Instance.DestroyMessageBox(true);
		switch(redeemType)
		{
			case RedeemType.Text : 
			{
				GiftMeView.Instance.TextCodePromptInput.SetActive(true);
			} break;

			case RedeemType.QRCode : 
			{
				// The scanner's foundCode flag is cleared after a rejected scan, and the camera
				// stays on, so the scan view remains open.
				vuforiaScanner.foundCode = false;
			} break;
		}
	}

	/// <summary>
	/// For each item, this spawns its prefab from Resources inside ItemObject, sets ItemText by
	/// type and logs an analytics event. It then polls every frame until NextItem sets
	/// buttonPressed, tweens the content out and moves on. After the last item it re-enables the
	/// back banner and both entry buttons and calls ClearData.
	/// </summary>
	IEnumerator ShowItems()
	{
		GiftMeView.Instance.QRCodeButton.GetComponent<Button>().interactable = false;
		GiftMeView.Instance.TextCodeButton.GetComponent<Button>().interactable = false;
		yield return StartCoroutine( CoroutineUtil.WaitForRealSeconds( 0.5f ));

		GiftMeView.Instance.RedeemItemUi.SetActive(true);
		for(int i = 0 ; i < listOfItem.Count ; i ++)
		{
			nextItem = true;
			buttonPressed = false;
			
			GameObject item = (GameObject)Instantiate( Resources.Load( listOfItem[i].Path , typeof( GameObject ) ));
				item.transform.SetParent( GiftMeView.Instance.ItemObject.transform );
				item.transform.position = GiftMeView.Instance.ItemObject.transform.position;
				item.transform.localScale = new Vector3( 1f , 1f , 1f );
			Vector2 tempSize = GiftMeView.Instance.ItemObject.GetComponent<RectTransform>().sizeDelta;
				item.GetComponent<RectTransform>().sizeDelta = tempSize;
				
			Dictionary<string , string> giftMeDict = new Dictionary<string, string>();
			switch(listOfItem[i].Type)
			{
				case "Equipment" :
				{
					GiftMeView.Instance.ItemText.GetComponent<Text>().text = listOfItem[i].Name;	
					//Flurry Event "Gift Me"
					giftMeDict.Add(listOfItem[i].Type, listOfItem[i].Name);
					FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.GiftMe, giftMeDict, false);
				} break;

				case "Coin" :
				{
					// Coin and Gold show the amount and then the name, so ItemValue "50" with Name
					// "JS Gold" gives "50 JS Gold"; Equipment shows only the name.
					GiftMeView.Instance.ItemText.GetComponent<Text>().text = listOfItem[i].ItemValue + " " + listOfItem[i].Name;
					//Flurry Event "Gift Me"
					giftMeDict.Add(listOfItem[i].Type, listOfItem[i].ItemValue + " " + listOfItem[i].Name);
					FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.GiftMe, giftMeDict, false);
				} break;

				case "Gold" : 
				{
					GiftMeView.Instance.ItemText.GetComponent<Text>().text = listOfItem[i].ItemValue + " " + listOfItem[i].Name;
					//Flurry Event "Gift Me"
					giftMeDict.Add(listOfItem[i].Type, listOfItem[i].ItemValue + " " + listOfItem[i].Name);
					FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.GiftMe, giftMeDict, false);
				} break;
			}

			uiController.ActivateUI( true , "RedeemItemContent" );
			while(nextItem)
			{
				if(buttonPressed)
				{
					DestroyImmediate(item);
					uiController.ActivateUI( false , "RedeemItemContent" );	
					while (uiController.CheckTotalTweening() > 0)
					{	
						yield return null;
					}
					// The inner loop exits only once the tween count is no longer above zero; at
					// zero the current item is done and the for loop moves to the next one.
					if(uiController.CheckTotalTweening() == 0)
					{
						nextItem = false;
					}
				}
				yield return null;
			}
		}
		GiftMeView.Instance.TitleBannerBtnBack.transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = true;
		GiftMeView.Instance.RedeemItemUi.SetActive(false);
		GiftMeView.Instance.QRCodeButton.GetComponent<Button>().interactable = true;
		GiftMeView.Instance.TextCodeButton.GetComponent<Button>().interactable = true;
		ClearData();
	}

	/// <summary>
	/// On the Text path this tweens the prompt out through OffUi and restores the back button. On
	/// the QR path it turns the camera off and swaps the scan panel back for the main panel and
	/// banners. Both paths end with redeemType set to None.
	/// </summary>
	public void BackToGiftMeMenu()
	{
		switch(redeemType)
		{
			case RedeemType.Text : 
			{
				StartCoroutine(OffUi(RedeemType.Text));
				GiftMeView.Instance.TitleBannerBtnBack.transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = true;
				GiftMeView.Instance.TitleBannerBtnBack.SetActive( true );
				GiftMeView.Instance.TitleBannerTxtBack.SetActive( true );
				uiAudio.OnButtonClicked();
			} break;

			case RedeemType.QRCode : 
			{
				vuforiaScanner.vuforia.enabled = false;

                
				GiftMeView.Instance.QRCodePromptUi.SetActive(false);
				GiftMeView.Instance.GiftMeMainUi.SetActive(true);
				GiftMeView.Instance.TitleBanner.SetActive(true);
				CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner( true , 0.0f );
				GiftMeView.Instance.TitleBannerBtnBack.transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = true;
				uiAudio.OnButtonClicked();
			} break;
		}

		redeemType = RedeemType.None;
	}

	/// <summary>
	/// The Text case waits for the prompt's closing tween before deactivating it. The QRCode case
	/// waits 0.3 seconds, swaps the main panels for the scan panel, hides the top banner and
	/// enables the camera last.
	/// </summary>
	IEnumerator OffUi(RedeemType _redeemType)
	{
		switch(_redeemType)
		{
			case RedeemType.Text : 
			{
				uiController.ActivateUI(false,"TextCodePrompt");
				while (uiController.CheckTotalTweening() > 0) 
				{	
					yield return null;
				}
				if(uiController.CheckTotalTweening() == 0)
				{
					GiftMeView.Instance.TextCodePromptUi.SetActive(false);
				}
			} break;

			case RedeemType.QRCode : 
			{
				yield return StartCoroutine( CoroutineUtil.WaitForRealSeconds( 0.3f ));
				GiftMeView.Instance.QRCodePromptUi.SetActive(true);
				GiftMeView.Instance.GiftMeMainUi.SetActive(false);
        		GiftMeView.Instance.TitleBanner.SetActive(false);
				CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner( false , 0.0f );
				vuforiaScanner.vuforia.enabled = true; 
			} break;
		}
	}

	public void NextItem()
	{
		// Releases the wait in ShowItems for the item currently shown.
		buttonPressed = true;
		uiAudio.OnButtonClicked();
	}

	private void ClearData()
	{
		listOfItem = new List<GiftMeItem>();
		listOfItem.Clear();
		redeemType = RedeemType.None;
		code = string.Empty;
		foundCode = false;
		nextItem = false;
		buttonPressed = false;
		vuforiaScanner.foundCode = false;
	}
}
