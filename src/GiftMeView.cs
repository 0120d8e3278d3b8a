/*
 * Holds the gift-me screen's UI objects, found by name in the scene and exposed through read-only
 * properties. Init looks up each reference only while it is null, then sets the starting
 * visibility: the entry panels and buttons on, and both prompts and the item panel off. The fields
 * are static, so every GiftMeView instance, including the static Instance, shares the same
 * references.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftMeView : MonoBehaviour
{
	public static readonly GiftMeView Instance = new GiftMeView();

	/// <summary>
	/// Unity's overloaded null check treats destroyed objects as null, so after the scene reloads
	/// Init looks these objects up again.
	/// </summary>
	private static GameObject giftMeMainUi;
	private static GameObject textCodeUi;
	private static GameObject qrCodeUi;
	private static GameObject textCodePromptUi;
	private static GameObject qrCodePromptUi;
    private static GameObject redeemItemUi;
	private static GameObject textCodeButton;
	private static GameObject qrCodeButton;
	private static GameObject textCodePromptTextField;
	private static GameObject textCodePromptInput;
    private static GameObject redeemItemContent;
	private static GameObject itemText;
	private static GameObject itemObject;
    private static GameObject titleBanner;
	private static GameObject titleBannerTxtBack;
	private static GameObject titleBannerBtnBack;
	private static GameObject titleBannerTxtTitle;

	public GameObject GiftMeMainUi { get { return giftMeMainUi; } }
    public GameObject TextCodeUi { get { return textCodeUi; } }
    public GameObject QRCodeUi { get { return qrCodeUi; } }
    public GameObject TextCodePromptUi { get { return textCodePromptUi; } }
	public GameObject QRCodePromptUi { get { return qrCodePromptUi; } }
	public GameObject RedeemItemUi { get { return redeemItemUi; } }
	public GameObject TextCodeButton { get { return textCodeButton; } }
    public GameObject QRCodeButton { get { return qrCodeButton; } }
	public GameObject ItemText { get { return itemText; } }
	public GameObject ItemObject { get { return itemObject; } }
	public GameObject RedeemItemContent { get { return redeemItemContent; } }
	public GameObject TextCodePromptTextField {get { return textCodePromptTextField; } }
	public GameObject TextCodePromptInput {get { return textCodePromptInput; } }
    public GameObject TitleBanner { get { return titleBanner; } }
    public GameObject TitleBannerTxtTitle { get { return titleBannerTxtTitle; } }
    public GameObject TitleBannerBtnBack { get { return titleBannerBtnBack; } }
	public GameObject TitleBannerTxtBack { get { return titleBannerTxtBack; } }

	public void Init()
	{
		Debug.Log("Init GiftMeView");	

        // GameObject.Find returns only active objects, so these lookups rely on Init running
        // before the panels are hidden, as the calls at the end of this method do.
        if(giftMeMainUi == null)
		{
			giftMeMainUi = GameObject.Find("GiftMeMainUi");
		}
		if(textCodeUi == null)
		{
			textCodeUi = GameObject.Find("TextCodeUi");
		}
		if(qrCodeUi == null)
		{
			qrCodeUi = GameObject.Find("QRCodeUi");
		}
		if(textCodePromptUi == null)
		{
			textCodePromptUi = GameObject.Find("TextCodePromptUi");
		}
		if(qrCodePromptUi == null)
		{
			qrCodePromptUi = GameObject.Find("QRCodePromptUi");
		}
        if(redeemItemUi == null)
        {
            redeemItemUi = GameObject.Find("RedeemItemUi");
        }
        if(textCodeButton == null)
        {
            textCodeButton = GameObject.Find("TextCodeButton");
        }
        if(qrCodeButton == null)
        {
            qrCodeButton = GameObject.Find("QRCodeButton");
        }
        if(textCodePromptTextField == null)
        {
            textCodePromptTextField = GameObject.Find("TextCodePromptTextField");
        }
		if(textCodePromptInput == null)
		{
			textCodePromptInput = GameObject.Find("TextCodePromptInput");
		}
		if(redeemItemContent == null)
		{
			redeemItemContent = GameObject.Find("RedeemItemContent");
		}
		if(itemText == null)
		{
			itemText = GameObject.Find("ItemText");
		}
		if(itemObject == null)
		{
			itemObject = GameObject.Find("ItemObject");
		}
		if(titleBanner == null)
		{
			titleBanner = GameObject.Find("TitleBanner");
		}
		if(titleBannerTxtTitle == null)
		{
			titleBannerTxtTitle = GameObject.Find("TitleBannerTxtTitle");
			// The localized title is set only when the object is first found, not on later Init
			// calls.
			titleBannerTxtTitle.GetComponent<Text>().text = LanguageManager.Instance.GetText("gift_me");
		}
        if(titleBannerTxtBack == null)
		{
            titleBannerTxtBack = GameObject.Find("TitleBannerTxtBack");
		}
        if(titleBannerBtnBack == null)
		{
            titleBannerBtnBack = GameObject.Find("TitleBannerBtnBack");
		}
		
		// Visibility is reset on every Init call, even when all references were already cached.
		textCodeUi.SetActive(true);
		qrCodeUi.SetActive(true);
		textCodeButton.SetActive(true);
		qrCodeButton.SetActive(true);
		textCodePromptUi.SetActive(false);
		qrCodePromptUi.SetActive(false);
		redeemItemUi.SetActive(false);
    }

	public void Clear()
	{
	}
}
