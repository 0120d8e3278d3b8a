/*
 * Runs the in-game store popups for buying gold and energy and for unlocking the full game. It
 * connects UI prefabs, the IAPManager store calls and the currency and player data singletons. To
 * open a popup, it loads a prefab from Resources, instantiates it and pops it in through a
 * UIController. The gold popup first fetches the product list and builds its canvas only inside
 * that fetch's callback. Store requests go through IAPManager and come back into this class
 * through callbacks, and the flags canvasIsActive, isPurchasingFullGame, isAccessingGoldPurchase
 * and isEnteringLockerRoom carry state from each request to its callback. Results appear as
 * message boxes, and completed purchases are reported as Flurry analytics events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
/// <summary>
/// Singleton MonoBehaviour, created on demand by the Instance getter rather than placed in a scene.
/// </summary>
public class InAppPurchaseManager : MonoBehaviour
{

    private static InAppPurchaseManager instance;
    /// <summary>
    /// The first access with no cached instance builds a new GameObject, adds this component and
    /// caches it. Awake on the new component runs during AddComponent, so the UIAudio object must
    /// already exist by then.
    /// </summary>
    public static InAppPurchaseManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject container = new GameObject("~InAppPurchaseManager");
                container.AddComponent<InAppPurchaseManager>();
                instance = container.GetComponent<InAppPurchaseManager>();
            }
            return instance;
        }
        private set
        {

        }

    }

    private UIAudio uiAudio;
    private GameObject IAPcanvasEnergy;
    private GameObject IAPcanvasGold;
    /// <summary>
    /// Static, so the open canvas and the controller below are shared by every instance of this
    /// component.
    /// </summary>
    private static GameObject tempIAPCanvas;
    private static UIController uiController;
    private TempUISystem tempUI;
    private System.Action completeTransitionAction;
    /// <summary>
    /// Product list returned by the most recent store request. The gold popup reads its prices and
    /// descriptions from it, so the list must be filled before InitGoldCanvasContent runs.
    /// </summary>
    private List<IAPProduct> tempIAPProductList;
    /// <summary>
    /// Blocks a second popup while one is open. It is set on open and cleared when the canvas is
    /// destroyed, when there is no connection, or when the product request fails.
    /// </summary>
    private bool canvasIsActive;

    //for box gold
    private Text gold_title_txt;
    private Text gold_subtext_txt;
    private Text gold_amount_1_txt;
    private Text gold_amount_2_txt;
    private Text gold_amount_3_txt;
    private Text price_cost_for_gold_1_txt;
    private Text price_cost_for_gold_2_txt;
    private Text price_cost_for_gold_3_txt;
    private Button gold_1_btn;
    private Button gold_2_btn;
    private Button gold_3_btn;
    private Button gold_done_btn;

    //for box energy
    private Text energy_title_txt;
    private Text energy_subtext_txt;
    private Button energy_1_btn;
    private Button energy_2_btn;
    private Button energy_3_btn;
    private Button energy_done_btn;

    //cost
    private int goldCost;
    private int energy;

    //subscribe
    public Action OnPurchaseFullGameCompleted;
    public Action OnPurchaseFullGameFailure;

    /// <summary>
    /// True while the full-game flow runs. It keeps the requesting box open across request and
    /// purchase, skips the extra progress box, and sends failures to OnPurchaseFullGameFailure.
    /// </summary>
    private bool isPurchasingFullGame;
    /// <summary>
    /// Set when a full-game purchase succeeds. It is consumed when the player dismisses the success
    /// box, which fires OnPurchaseFullGameCompleted.
    /// </summary>
    private bool isEnteringLockerRoom;
    /// <summary>
    /// Tells RequestProductComplete to build the gold popup once the products arrive.
    /// </summary>
    private bool isAccessingGoldPurchase;

    private void Awake()
    {
        // GameObject.Find returns null when no object named UIAudio exists, and the GetComponent
        // call then throws.
        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
    }

    public void InitIAPCanvas_Energy()
    {
        // While any popup is up, further open requests are ignored.
        if (canvasIsActive == true)
            return;

        canvasIsActive = true;

        // The energy popup needs no store data, so it is built straight away.
        IAPcanvasEnergy = Resources.Load("Prefabs/InAppPurchase/IAPCanvas_Energy") as GameObject;
        InitCanvas(IAPcanvasEnergy);

        //content
        InitEnergyCanvasContent();
    }

    public void InitIAPCanvas_Gold()
    {
        if (canvasIsActive == true)
            return;

        canvasIsActive = true;

        IAPcanvasGold = Resources.Load("Prefabs/InAppPurchase/IAPCanvas_Gold") as GameObject;

        // A gold product request is made only when the device is online. The canvas itself is
        // built later, in RequestProductComplete, because isAccessingGoldPurchase is set.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            //call product
            isAccessingGoldPurchase = true;
            RequestProductList(IAPType.Gold);
            Debug.Log("Internet connection detected");
        }
        else
        {
          
            // Offline, it shows a dismissable notice and resets canvasIsActive below so the player
            // can try again.
            AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG, LanguageManager.Instance.GetText("no_internet_description"), LanguageManager.Instance.GetText("ok"), string.Empty, delegate()
            {
                AlertMessageController.Instance.DestroyMessageBox(true);
            }, null);
            AlertMessageController.Instance.ModifyMessageBox(true, false, false);
            Debug.Log("No connection detected");
            canvasIsActive = false;
        }
    }

    /// <summary>
    /// The prefab must be instantiated here before the content builders run, because they look up
    /// its children by scene path.
    /// </summary>
    private void InitCanvas(GameObject _prefab)
    {
        uiAudio.OnMessageBoxSpawn();
        tempIAPCanvas = Instantiate(_prefab);
        tempIAPCanvas.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("UICamera").camera;
        ActivateTransition(tempIAPCanvas.GetComponentInChildren<UISystem>());
    }

    private void InitEnergyCanvasContent()
    {
        // These lookups use absolute hierarchy paths, so the names must match the prefab. A
        // missing object makes GetComponent throw.
        energy_title_txt = GameObject.Find("IAPBox_Energy/IAPBackground/Title_Txt").GetComponent<Text> ();
        energy_subtext_txt = GameObject.Find("IAPBox_Energy/IAPBackground/SubText_Txt").GetComponent<Text>();

        energy_1_btn = GameObject.Find("IAPBox_Energy/IAPBackground/Item_Btn_1").GetComponent<Button>();
        energy_2_btn = GameObject.Find("IAPBox_Energy/IAPBackground/Item_Btn_2").GetComponent<Button>();
        energy_3_btn = GameObject.Find("IAPBox_Energy/IAPBackground/Item_Btn_3").GetComponent<Button>();
        energy_done_btn = GameObject.Find("IAPBox_Energy/IAPBackground/Done_Button").GetComponent<Button>();

        // Tier numbers 1 to 3 index the cost table in OnPurchaseEnergyButtonClick.
        energy_1_btn.onClick.AddListener(() => OnPurchaseEnergyButtonClick(1));
        energy_2_btn.onClick.AddListener(() => OnPurchaseEnergyButtonClick(2));
        energy_3_btn.onClick.AddListener(() => OnPurchaseEnergyButtonClick(3));

        energy_done_btn.onClick.AddListener(() => OnDoneButtonClick());

        energy_title_txt.text = LanguageManager.Instance.GetText("condition_title_description");
        energy_subtext_txt.text = LanguageManager.Instance.GetText("buy_condition_description");
    }

    /// <summary>
    /// Called from RequestProductComplete, once tempIAPProductList holds the store products.
    /// </summary>
    private void InvokeInitGoldCanvas()
    {
        InitCanvas(IAPcanvasGold);

        //content
        InitGoldCanvasContent();
    }
    private void InitGoldCanvasContent()
    {
        gold_title_txt = GameObject.Find("IAPBox_Gold/IAPBackground/Title_Txt").GetComponent<Text>();
        gold_subtext_txt = GameObject.Find("IAPBox_Gold/IAPBackground/SubText_Txt").GetComponent<Text>();
        gold_amount_1_txt = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_1/Amount_Txt").GetComponent<Text>();
        gold_amount_2_txt = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_2/Amount_Txt").GetComponent<Text>();
        gold_amount_3_txt = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_3/Amount_Txt").GetComponent<Text>();
        price_cost_for_gold_1_txt = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_1/Cost_Txt").GetComponent<Text>();
        price_cost_for_gold_2_txt = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_2/Cost_Txt").GetComponent<Text>();
        price_cost_for_gold_3_txt = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_3/Cost_Txt").GetComponent<Text>();

        // Store ids 2, 3 and 4 feed buttons 1, 2 and 3, the same ids OnPurchaseGoldButtonClick
        // passes to Purchase. If an id is absent from the list, GetProductById returns null and
        // the text assignments below throw.
        var productBronze = GetProductById(IAPManager.Instance.GetProductIdentifierById(2));
        var productSilver = GetProductById(IAPManager.Instance.GetProductIdentifierById(3));
        var productGold = GetProductById(IAPManager.Instance.GetProductIdentifierById(4));

        gold_amount_1_txt.text = productBronze.description;
        gold_amount_2_txt.text = productSilver.description;
        gold_amount_3_txt.text = productGold.description;
        price_cost_for_gold_1_txt.text = productBronze.price;
        price_cost_for_gold_2_txt.text = productSilver.price;
        price_cost_for_gold_3_txt.text = productGold.price;

        gold_1_btn = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_1").GetComponent<Button>();
        gold_2_btn = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_2").GetComponent<Button>();
        gold_3_btn = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_3").GetComponent<Button>();
        gold_done_btn = GameObject.Find("IAPBox_Gold/IAPBackground/Done_Button").GetComponent<Button>();

        gold_1_btn.onClick.AddListener(() => OnPurchaseGoldButtonClick(1));
        gold_2_btn.onClick.AddListener(() => OnPurchaseGoldButtonClick(2));
        gold_3_btn.onClick.AddListener(() => OnPurchaseGoldButtonClick(3));

        gold_done_btn.onClick.AddListener(() => OnDoneButtonClick());

        gold_title_txt.text = LanguageManager.Instance.GetText("gold_title_description");
        gold_subtext_txt.text = LanguageManager.Instance.GetText("buy_jsgold_description");
    }
    /// <summary>
    /// Linear scan of the fetched list. The continue does not end the loop, so with duplicate ids
    /// the last match is returned; with no match the result is null.
    /// </summary>
    private IAPProduct GetProductById(string _id)
    {
        IAPProduct productTemp = null;
        for (int i = 0; i < tempIAPProductList.Count; i++)
        {
            if (tempIAPProductList[i].productID == _id)
            {
                productTemp = tempIAPProductList[i];
                continue;
            }
        }
        return productTemp;
    }

    /// <summary>
    /// Registers the popup under the name IAPBox with a centered pop transition at speed 8, then
    /// activates it. DestroyBox deactivates it by the same name.
    /// </summary>
    private void ActivateTransition(UISystem _uiSystem)
    {
        uiController = GameObject.Find("IAP_UIController").GetComponent<UIController>();
        tempUI = new TempUISystem("IAPBox", _uiSystem, TransitionType.POP, LeanTweenType.easeOutQuad);
        tempUI.SetPop(PopDirection.CENTER);
        tempUI.SetSpeed(8);
        uiController.AddUISystem(tempUI);
        uiController.ActivateUI(true, "IAPBox");
    }

    /// <summary>
    /// Runs from the OK button of the success alert. It acts only after a full-game purchase has
    /// set isEnteringLockerRoom; it then fires the completion event and clears both full-game
    /// flags.
    /// </summary>
    private void ScheduleToEnterLockerRoom()
    {
        if (isEnteringLockerRoom == true)
        {
            if (OnPurchaseFullGameCompleted != null)
                OnPurchaseFullGameCompleted();

            isEnteringLockerRoom = false;
            isPurchasingFullGame = false;
        }
    }

    /// <summary>
    /// DestroyIAPCanvas is subscribed to the controller's transition end by DestroyBox, so the
    /// canvas is removed once the close transition completes.
    /// </summary>
    private void DestroyIAPCanvas()
    {
        if (tempIAPCanvas.activeSelf == true)
        {
            canvasIsActive = false;
            Destroy(tempIAPCanvas);
        }
    }

    /// <summary>
    /// Starts the close transition first; the canvas is destroyed afterwards through
    /// OnCompleteTransition.
    /// </summary>
    protected void DestroyBox()
    {
        uiController.ActivateUI(false, "IAPBox");
        uiController.OnCompleteTransition += DestroyIAPCanvas;
    }

    /// <summary>
    /// A dialog with no button labels, shown while the store works. PurchaseSuccessful,
    /// PurchaseFailed and PurchaseOwned each close it.
    /// </summary>
    protected void ShowPurchasingProgress()
    {
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG, LanguageManager.Instance.GetText("purchase_processing_description"), string.Empty, string.Empty, AlertMessageController.Instance.DestroyMessageBox, null);
    }

    /// <summary>
    /// Called by name through Invoke, 0.3 seconds after PurchaseSuccessful. It skips the close call
    /// during a full-game purchase, then shows an alert whose OK button closes it and runs
    /// ScheduleToEnterLockerRoom.
    /// </summary>
    protected void OnPurchasingSuccessfulDialogueBox()
    {
        if(isPurchasingFullGame == false)
            AlertMessageController.Instance.DestroyMessageBox(true);
        
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, LanguageManager.Instance.GetText("purchase_successful_description"), LanguageManager.Instance.GetText("ok"), string.Empty, delegate()
        {
            AlertMessageController.Instance.DestroyMessageBox(true);
            ScheduleToEnterLockerRoom();
        }, null);
    }

    /// <summary>
    /// Like the success and owned boxes, this one is reached only through an Invoke string in its
    /// callback. Renaming the method means changing that string too.
    /// </summary>
    protected void OnPurchasingFailureDialogueBox()
    {
        AlertMessageController.Instance.DestroyMessageBox(true);

        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, LanguageManager.Instance.GetText("purchase_failure_description"), LanguageManager.Instance.GetText("ok"), string.Empty, delegate()
        {
            AlertMessageController.Instance.DestroyMessageBox(true);
        }, null);
    }

    protected void OnPurchasingOwnedDialogueBox()
    {
        AlertMessageController.Instance.DestroyMessageBox(true);

        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, LanguageManager.Instance.GetText("purchase_owned_description"), LanguageManager.Instance.GetText("ok"), string.Empty, delegate()
        {
            AlertMessageController.Instance.DestroyMessageBox(true);
        }, null);
    }

    /// <summary>
    /// Shows a requesting box, then asks IAPManager for every product type. The answer comes back
    /// through RequestProductComplete or RequestProductFailed.
    /// </summary>
    public void RequestProductList()
    {
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG, LanguageManager.Instance.GetText("requesting_description"), string.Empty, string.Empty, AlertMessageController.Instance.DestroyMessageBox, null);
        IAPManager.Instance.GetIAPProductList(IAPType.All, RequestProductComplete, RequestProductFailed);
    }

    public void RequestProductList(IAPType _type)
    {
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG, LanguageManager.Instance.GetText("requesting_description"), string.Empty, string.Empty, AlertMessageController.Instance.DestroyMessageBox, null);
        IAPManager.Instance.GetIAPProductList(_type, RequestProductComplete, RequestProductFailed);
    }

    /// <summary>
    /// Shared callback for gold and full-game requests, which the flags tell apart.
    /// isAccessingGoldPurchase builds the gold popup; isPurchasingFullGame moves on to buying
    /// product 1. During the full-game flow the requesting box stays open so the purchase step can
    /// reuse it.
    /// </summary>
    public void RequestProductComplete(List<IAPProduct> _productList)
    {
        foreach (var product in _productList)
            Debug.Log("Requested Product : " + product.productID);

        if(isPurchasingFullGame == false)
            AlertMessageController.Instance.DestroyMessageBox(true);

        tempIAPProductList = _productList;

        if (isAccessingGoldPurchase)
        {
            InvokeInitGoldCanvas();
            isAccessingGoldPurchase = false;
        }

        // When FullGameUnlock is already true, no purchase is made, isPurchasingFullGame stays
        // set, and neither full-game event fires.
        if (!PlayerDataManager.Instance.FullGameUnlock && isPurchasingFullGame == true)
            Purchase(1);

    }
         
    /// <summary>
    /// Closes the requesting box, reports failure to the full-game listener if that flow is
    /// running, and clears canvasIsActive so a popup can be opened again.
    /// </summary>
    void RequestProductFailed(string _error)
    {
        AlertMessageController.Instance.DestroyMessageBox(true);
        Debug.Log("Request Product Failed : " + _error);

        if (isPurchasingFullGame)
        {
            if (OnPurchaseFullGameFailure != null)
                OnPurchaseFullGameFailure();

            isPurchasingFullGame = false;
        }
        if (canvasIsActive == true)
        {
            canvasIsActive = false;
        }

       
    }

    /// <summary>
    /// Ids here are IAPManager ids: 1 is the full game and 2 to 4 are gold. In the full-game flow
    /// the requesting box already covers the wait, so no progress box is added.
    /// </summary>
    public void Purchase(int _id)
    {
        Debug.Log("Purchasing Item");
        if(isPurchasingFullGame == false)
            ShowPurchasingProgress();

     IAPManager.Instance.PurchaseProduct(_id, PurchaseSuccessful, PurchaseFailed, PurchaseOwned);
    }



    /// <summary>
    /// Closes the progress box, schedules the success alert for 0.3 seconds later, then grants the
    /// item according to the type of its ProductDetail. The alert is delayed, so
    /// isEnteringLockerRoom is set before the player can press OK.
    /// </summary>
    void PurchaseSuccessful(IAPProduct _product)
    {
        AlertMessageController.Instance.DestroyMessageBox(true);
        Debug.Log("Purchase Successful : " + _product.productID);

        Debug.Log(_product.productID);
        
        Invoke("OnPurchasingSuccessfulDialogueBox", 0.3f);

        ProductDetail productDetail = IAPManager.Instance.GetIAPProductDetail(_product.productID);

        // Matches on the enum name as a string, so any type other than FullGame or Gold grants
        // nothing and logs nothing.
        switch(productDetail.Type.ToString())
        {
            case "FullGame":
                PlayerDataManager.Instance.FullGameUnlock = true;
                isEnteringLockerRoom = true;
                LogBuyFullGameEvent();
                break;
            case "Gold":
                CurrencySystemController.Instance.CurrencySystemManager().AddJSGold(productDetail.Value, true);
                // The detail Id is parsed as an integer and reduced by one: Id "2" gives 1, which
                // LogBuyJSGoldEvent logs under its first case. A non-numeric Id makes int.Parse
                // throw.
                LogBuyJSGoldEvent(int.Parse(productDetail.Id) - 1);
                break;
        }
    

    }

    /// <summary>
    /// The failure alert is delayed 0.3 seconds, matching the success path, while the full-game
    /// listener is told at once.
    /// </summary>
    void PurchaseFailed(string _error)
    {
        AlertMessageController.Instance.DestroyMessageBox(true);
        Debug.Log("Purchase Failed : " + _error);

        if (isPurchasingFullGame)
        {
            if (OnPurchaseFullGameFailure != null)
                OnPurchaseFullGameFailure();

            isPurchasingFullGame = false;
        }

        Invoke("OnPurchasingFailureDialogueBox", 0.3f);
    }

    /// <summary>
    /// An already-owned product counts as a failure for the full-game listener but gets its own
    /// alert.
    /// </summary>
    void PurchaseOwned(string _error)
    {
        AlertMessageController.Instance.DestroyMessageBox(true);
        Debug.Log("Purchase Owned : " + _error);

        if (isPurchasingFullGame)
        {
            if (OnPurchaseFullGameFailure != null)
                OnPurchaseFullGameFailure();

            isPurchasingFullGame = false;
        }

        Invoke("OnPurchasingOwnedDialogueBox", 0.3f);
    }

    /// <summary>
    /// Entry point of the full-game flow. Both branches start coroutines by name, and each waits
    /// 0.3 seconds before acting.
    /// </summary>
    public void OnUnlockFullGame()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Debug.Log("Unlocking");
            StartCoroutine("PurchaseFullGame");
        }
        else
        {
            StartCoroutine("NoInternetAccess");
 
        }
    }

    /// <summary>
    /// Unlike the gold path, this offline path fires OnPurchaseFullGameFailure right after showing
    /// the notice, not when the notice is dismissed.
    /// </summary>
    IEnumerator NoInternetAccess()
    {
        yield return new WaitForSeconds(0.3f);
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG, LanguageManager.Instance.GetText("no_internet_description"), LanguageManager.Instance.GetText("ok"), string.Empty, delegate()
           {
               AlertMessageController.Instance.DestroyMessageBox(true);
           }, null);
        AlertMessageController.Instance.ModifyMessageBox(true, false, false);
        Debug.Log("No connection detected");


        if (OnPurchaseFullGameFailure != null)
            OnPurchaseFullGameFailure();
    }

    /// <summary>
    /// isPurchasingFullGame is set before the request so that RequestProductComplete calls
    /// Purchase(1) when the products arrive.
    /// </summary>
    IEnumerator PurchaseFullGame()
    {
        yield return new WaitForSeconds(0.3f);
        isPurchasingFullGame = true;
        RequestProductList(IAPType.FullGame);
        Debug.Log("Requesting");
    }

    /// <summary>
    /// Tier table: tier 1 costs 10 gold for 5 energy, tier 2 costs 20 for 10, and tier 3 costs 30
    /// for 25. Any other value sets both to zero.
    /// </summary>
    public void OnPurchaseEnergyButtonClick(int type)
    {
        switch (type)
        {
            case 1:
                
                goldCost = 10;
                energy = 5;
                break;
            case 2:
                goldCost = 20;
                energy = 10;

                break;
            case 3:
                goldCost = 30;   
                energy = 25;

                break;

            default:
                goldCost = 0;
                energy = 0;
                Debug.Log("error in purchasing energy");
                break;
        }

        // The energy cap is 60 before the full game is unlocked and 100 after. At or above the cap
        // the purchase is refused; for example, 60 energy on a locked game shows the full notice.
        int maxCondition = 0;
        if (!PlayerDataManager.Instance.FullGameUnlock)
        {
            maxCondition = 60;
           
        }
        else
        {
            maxCondition = 100;
        }

        if (CurrencySystemController.Instance.CurrencySystemManager().GetCurrentEnergy() >= maxCondition)
        {
            AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, LanguageManager.Instance.GetText("energy_full_description"), LanguageManager.Instance.GetText("ok"), string.Empty, delegate()
            {
                AlertMessageController.Instance.DestroyMessageBox(true);
            }, null);
        }
        else
        {
            // The confirm text places energy and goldCost between three localized parts; tier 2
            // gives part 1, then 10, then part 2, then 20, then part 3.
            AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.CONFIRM, (LanguageManager.Instance.GetText("energy_purchase_confirmation_part_1_description") + energy + LanguageManager.Instance.GetText("energy_purchase_confirmation_part_2_description") + goldCost + LanguageManager.Instance.GetText("energy_purchase_confirmation_part_3_description")), LanguageManager.Instance.GetText("yes"), LanguageManager.Instance.GetText("no"), delegate()
            {
                OnPurchaseEnergyYesButtonClick();
            }, delegate()
            {
                AlertMessageController.Instance.DestroyMessageBox(true);
            }, true);
        }
    }

    /// <summary>
    /// Gold is removed first. If RemoveJSGold returns false, no energy is added and no event is
    /// logged. It uses goldCost and energy as the last tier click left them.
    /// </summary>
    public void OnPurchaseEnergyYesButtonClick()
    {
        AlertMessageController.Instance.DestroyMessageBox(true);
		
		if (!CurrencySystemController.Instance.CurrencySystemManager().RemoveJSGold(goldCost, string.Empty, false, true))
          return;

        CurrencySystemController.Instance.CurrencySystemManager().AddEnergy(energy);
        LogBuyConditionEvent();
        Debug.Log(energy);
    }
    /// <summary>
    /// Maps buttons 1 to 3 onto store ids 2 to 4, the same ids whose descriptions and prices fill
    /// the gold popup.
    /// </summary>
    public void OnPurchaseGoldButtonClick(int type)
    {
        switch (type)
        {
            case 1:
                Purchase(2);
                break;
            case 2:
                Purchase(3);

                break;
            case 3:
                Purchase(4);
                break;
            default:
                Debug.Log("error on purchasing gold");
                break;
        }
    }

    /// <summary>
    /// Closing plays the click sound and starts the close transition; the canvas is destroyed only
    /// after that transition ends.
    /// </summary>
    public void OnDoneButtonClick()
    {
        uiAudio.OnButtonClicked();
        DestroyBox();
    }

	#region FlurryEvents
    /// <summary>
    /// Logs one InAppPurchase event, passing the enum value itself, whereas the other two loggers
    /// pass its string name.
    /// </summary>
    public void LogBuyFullGameEvent()
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("Full Game", "Bought");
        FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.InAppPurchase, dictionary, false);
    }

    /// <summary>
    /// Takes the ProductDetail Id minus one from PurchaseSuccessful. Only 1, 2 and 3 log an event;
    /// any other value logs nothing.
    /// </summary>
    public void LogBuyJSGoldEvent(int _type)
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        //check gold last purchase 
        switch (_type)
        {
            case 1:
                dictionary.Add("JS Gold", "1500");
                FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.InAppPurchase.ToString(), dictionary, false);
                break;
            case 2:
                dictionary.Add("JS Gold", "2000");
                FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.InAppPurchase.ToString(), dictionary, false);
                break;
            case 3:
                dictionary.Add("JS Gold", "4500");
                FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.InAppPurchase.ToString(), dictionary, false);
                break;

        }
    }
    /// <summary>
    /// Reads the energy field from the last tier click. 5, 10 and 25 are the only amounts in the
    /// tier table; any other value just writes an error to the console.
    /// </summary>
    public void LogBuyConditionEvent()
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        if (energy == 5)
        {
            dictionary.Add("Condition", "5 Condition");
            FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.Purchase.ToString(), dictionary, false);
        }
        else if (energy == 10)
        {
            dictionary.Add("Condition", "10 Condition");
            FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.Purchase.ToString(), dictionary, false);
        }
        else if (energy == 25)
        {
            dictionary.Add("Condition", "25 Condition");
            FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.Purchase.ToString(), dictionary, false);
        }
        else
        {
            Debug.Log("Error Condition Bought");
        }
    }

    #endregion
}
