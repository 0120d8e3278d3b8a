/*
 * Drives the locker room hub. Start wires up the panels, loads the character data and, depending
 * on the count SceneManager reports for LockerRoom, opens customization directly, plays the intro
 * cinematic or walks the camera in. After that, button handlers start coroutines that fade, move
 * lockerCam along PathManager paths, open or close props and hand over to the customization, shop,
 * stat and training managers. currentScene records which area is showing and decides what the back
 * button does, and leaving customization depends on the character name not being empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
/* Description: Locker Room Manager, it will be responsible for all other script and manager in Locker Room
 * including UI, preview model, etc. Actually all stuff starting from this file
 */
public class LockerRoomManager : MonoBehaviour {

    public GameObject lockerCam;
    public GameObject fadeCam;
    public GameObject uiCam;
    /// <summary>
    /// Static, yet reassigned in every Init; SetupCam moves lockerCam back to this main view pose.
    /// </summary>
    private static Vector3 defaultCamPos;
    private static Vector3 defaultCamRotation;
    private PathManager pathManagerScript;
    private PropsManager propsManagerScript;
    private Fading fadingScript;
    /// <summary>
    /// Area code: 0 until first set, 1 main locker view, 2 customization, 3 shop, 4 overall stat, 5
    /// training. ReturnToMain branches on it, and OnBackButtonClick uses 1 to choose exiting over
    /// returning.
    /// </summary>
    private int currentScene;

    public GameObject cinematic;
    public LockerRoomCinematicManager lockerRoomCinematicManager;
    /// <summary>
    /// True only while the intro cinematic plays; Update lets a left click skip it, and FinishScene
    /// clears it.
    /// </summary>
    private bool isRunningCinematic = false;

    /// <summary>
    /// Delay, set to 0.4 seconds in Init, before each area transition coroutine starts moving the
    /// camera.
    /// </summary>
    private float waitTime;

    private LockerRoomView lockerRoomView;
    private UIController uiController;
    private TrainingManager trainingManager;
    private GameShopManager gameShopManager;
    private OverallStatManager overallStatManager;

	public UIAudio uiAudio;

    // ==========================
    // CUSTOMIZATION RELATED
    // ==========================

    private CustomizationCharacter customizationManager;
    public CharacterData characterData;

    /// <summary>
    /// Where the character model stands while customizing; both the animated and the direct
    /// customization entry use it.
    /// </summary>
    private Vector3 customizationPos = new Vector3(2.478f,-0.006f,2.028f);
    private Vector3 customizationRotation =new Vector3(0f,304.1792f,0f);
    private GameObject characterModel;
	public Animator anim;
	/// <summary>
	/// Time.time after which TriggerIdlePose may fire again; it starts at 0, so the first call
	/// fires at once.
	/// </summary>
	private float nextActionTime = 0.0f;
	private float triggerPeriod = 0.0f;

    // ==========================
    // TRAINING RELATED
    // ==========================

    private Vector3 trainingPos = new Vector3(2.03f, 0.04f, -2.751f);
    private Vector3 trainingRotation = new Vector3(0, 348.0287f, 0);
    private GameObject racquet;

    // ===========================
    // GAMEPLAY RELATED
    // ===========================
    private Vector3 gameShopPos = new Vector3(-1.62f, -0.01f, -0.5f);
    private Vector3 gameShopRotation = new Vector3(0f, 108.5633f, 0f);

    // ==========================
    // INTERACTION RELATED
    // ==========================
    private readonly Vector3 customizationCamPos = new Vector3(0.4973994f,1.787106f,2.816527f);
    /// <summary>
    /// Together with the position above, this is the camera pose DirectEnterCustomization snaps to
    /// instead of playing the Entering_Customization path.
    /// </summary>
    private readonly Vector3 customizationCamRotation = new Vector3(16.48719f,88.53764f,1.246537e-05f);


	void Awake ()
    {
    }

    void Start()
    {
        Init();
        LoadData();
        // A count of 1 opens customization directly with the OK button, 2 plays the cinematic, and
        // any other value walks the camera in through EnteringRoom.
        switch (SceneManager.instance.GetSceneCount("LockerRoom"))
        {
            case 1:
                DirectToCustomization();
                break;
            case 2:
                FirstLoad();
                break;
            default:
                SecondLoad();
                break;
        }
        uiAudio.OnCorridor();
    }

    void Update()
    {
        if (isRunningCinematic)
        {
            // A left click during the cinematic ends it the same way as the cinematic's own finish
            // event.
            if(Input.GetMouseButtonDown(0))
            {
                FinishScene();
            }
        }
    }

    /// <summary>
    /// Finds the Animator under Character_Player; TriggerIdlePose needs anim set, either here or in
    /// the inspector.
    /// </summary>
    public void LoadCharacterAnimator()
    {
        anim = GameObject.Find("Character_Player").GetComponentInChildren<Animator>();
    }
    public void TriggerIdlePose()
    {
        // Fires the pose trigger at most once per random 5 to 10 second window; for example, at
        // Time.time 12 with a period of 7.3, the next pose can fire after 19.3.
        if (Time.time > nextActionTime)
        {
            triggerPeriod = UnityEngine.Random.Range(5f, 10f);
            nextActionTime = Time.time + triggerPeriod;
            anim.SetTrigger("triggerPose");
        }
    }
    // ==========================================================
    // INITIALIZATION
    // ==========================================================

    void Init()
    {
        // All lookups are by object name, so each named object must exist when Start runs, or
        // calling GetComponent on the null result throws.
        uiController = GameObject.Find("UIController").GetComponent<UIController>();
        lockerRoomView = GetComponent<LockerRoomView>();
        customizationManager = GameObject.Find("Customization_Panel").GetComponent<CustomizationCharacter>();
        trainingManager = GameObject.Find("Training_Panel").GetComponent<TrainingManager>();
        gameShopManager = GameObject.Find("GameShop_Panel").GetComponent<GameShopManager>();
        overallStatManager = GameObject.Find("OverallStat_Panel").GetComponent<OverallStatManager>();
        fadingScript = fadeCam.GetComponent<Fading>();
        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
        waitTime = 0.4f;

        pathManagerScript = PathManager.instance;
        propsManagerScript = PropsManager.instance;

        defaultCamPos = new Vector3(-2.117321f, 2.132584f, 4.026587f);
        defaultCamRotation = new Vector3(15.61877f, 145.2706f, -4.432542e-07f);

        // Needs lockerRoomCinematicManager assigned in the inspector, since the subscription
        // dereferences it.
        SetupDelegate();

        characterModel = GameObject.Find("Character_Player");

        // The OK button is hidden by default; only DirectToCustomization shows it.
        lockerRoomView.title_OK_btn.gameObject.SetActive(false);
        lockerRoomView.title_OK_btn_txt.gameObject.SetActive(false);
    }

    void LoadData()
    {
        characterData = DataManager.Instance.GetThisCharacterData();
    }

    void FirstLoad()
    {
        // The locker and UI cameras stay off during the cinematic until SkipScene turns them back
        // on.
        isRunningCinematic = true;
        StartCoroutine(fadingScript.FadeOutEffect());
        cinematic.SetActive(true);
        DisplayCam(false);
    }

    void SecondLoad()
    {
        cinematic.SetActive(false);
        DisplayCam(true);
        StartCoroutine(fadingScript.FadeOutEffect());
        StartCoroutine("EnteringRoom");
    }

    void DirectToCustomization()
    {
        cinematic.SetActive(false);
        DisplayCam(true);
        StartCoroutine(fadingScript.FadeOutEffect());
        StartCoroutine("DirectEnterCustomization");
        // Shows the OK button and hides the back button, so this first customization is left
        // through OnOKButtonClick.
        lockerRoomView.title_OK_btn.gameObject.SetActive(true);
        lockerRoomView.title_OK_btn_txt.gameObject.SetActive(true);

        lockerRoomView.title_back_btn.gameObject.SetActive(false);
        lockerRoomView.title_back_btn_txt.gameObject.SetActive(false);
    }

    void SetupCam()
    {
        lockerCam.transform.position = defaultCamPos;
        lockerCam.transform.eulerAngles = defaultCamRotation;
        // Marks the main locker view, which makes the next back click exit the locker.
        currentScene = 1;
    }

    // ==========================================================
    // SETUP
    // ==========================================================
    void SetupDelegate()
    {
        // Both the cinematic's finish event and a click in Update end up in FinishScene.
        lockerRoomCinematicManager.OnSceneFinishedLoading += this.FinishScene;
    }

    void DisplayCam(bool value)
    {
        lockerCam.SetActive(value);
        uiCam.SetActive(value);
    }

    // ==========================================================
    // LOCKER ROOM CINEMATIC
    // ==========================================================

    void FinishScene()
    {
        // Cleared first, so further clicks in Update do not start SkipScene again.
        isRunningCinematic = false;
        StartCoroutine("SkipScene");
        uiAudio.OnCameraPan();
    }

    IEnumerator SkipScene()
    {
		// Fades in for 0.5 seconds to hide the switch from the cinematic to the locker camera. The
		// camera and props are reset behind the fade, then it fades out and shows the header and
		// main panel after another 0.5 seconds.
		StartCoroutine(fadingScript.FadeInEffect());
        yield return new WaitForSeconds(0.5f);
        DisplayCam(true);
        SetupCam();
        propsManagerScript.CloseRoomCurtain();
        propsManagerScript.CloseLockerDoor();
        cinematic.SetActive(false);
        StartCoroutine(fadingScript.FadeOutEffect());
        yield return new WaitForSeconds(0.5f);
        lockerRoomView.ShowHeader(true);
        lockerRoomView.ShowMainPanel(true);
    }

    // ==========================================================
    // COROUTINE
    // ==========================================================

    IEnumerator FadeAndSetup()
    {
		StartCoroutine(fadingScript.FadeInEffect());
        yield return new WaitForSeconds(0.5f);
        SetupCam();
        StartCoroutine(fadingScript.FadeOutEffect());
        yield return new WaitForSeconds(0.5f);
    }
    /// <summary>
    /// Opens the locker door, waits 1 second, then starts the 1.5 second Entering_Room_New path on
    /// PathManager so it runs on its own. After 2 seconds the door and curtain close, and
    /// FadeAndSetup snaps the camera to the default pose under a fade before the main panel
    /// appears.
    /// </summary>
    IEnumerator EnteringRoom()
    {
        propsManagerScript.OpenLockerDoor();
        yield return new WaitForSeconds(1f);
        pathManagerScript.StartCoroutine("Entering_Room_New", lockerCam);
        yield return new WaitForSeconds(2f);
        propsManagerScript.CloseLockerDoor();
        propsManagerScript.CloseRoomCurtain();
        yield return StartCoroutine("FadeAndSetup");
        lockerRoomView.ShowHeader(true);
        lockerRoomView.ShowMainPanel(true);

    }

    IEnumerator EnteringCustomization()
    {
        // After waitTime, the 1 second camera path and the 1 second wait line up, so the curtain
        // opens as the camera arrives.
        yield return new WaitForSeconds(waitTime);

        lockerRoomView.title_Scene_txt.text = "CustoMe™";

        pathManagerScript.StartCoroutine("Entering_Customization", lockerCam);
        yield return new WaitForSeconds(1f);
        propsManagerScript.OpenRoomCurtain();


        currentScene = 2;

        characterModel.SetActive(true);
        lockerRoomView.ShowHeader(true);
        
        uiController.ActivateUI(true, new string[] { "Customization" });

        // ActivateCustomization runs when the UI transition completes and then unsubscribes
        // itself, so each entry activates customization once.
        uiController.AddOnCompleteTransition(ActivateCustomization);

        characterModel.transform.position = customizationPos;
        characterModel.transform.eulerAngles = customizationRotation;


        // The Animator lookup and the tip box wait one more second after the character is placed.
        yield return new WaitForSeconds(1f);
        LoadCharacterAnimator();
        TipBoxManager.Instance.ShowTipBox(SceneState.CUSTOME);

    }

    /// <summary>
    /// Reaches the same end state as EnteringCustomization, but with no initial delay and no camera
    /// path: the camera is placed at customizationCamPos directly, and characterModel is not
    /// activated here.
    /// </summary>
    IEnumerator DirectEnterCustomization()
    {
        lockerRoomView.title_Scene_txt.text = "CustoMe™";

        lockerCam.transform.position = customizationCamPos;
        lockerCam.transform.eulerAngles = customizationCamRotation;
        propsManagerScript.OpenRoomCurtain();

        currentScene = 2;

        lockerRoomView.ShowHeader(true);

        uiController.ActivateUI(true, new string[] { "Customization" });

        uiController.AddOnCompleteTransition(ActivateCustomization);

        characterModel.transform.position = customizationPos;
        characterModel.transform.eulerAngles = customizationRotation;

        yield return new WaitForSeconds(1f);
        LoadCharacterAnimator();
		TipBoxManager.Instance.ShowTipBox(SceneState.CUSTOME);
    }

    // Runs once, when the customization panel has come in.
    void ActivateCustomization()
    {
        // Unsubscribing first keeps later transitions from activating customization again.
        uiController.OnCompleteTransition -= ActivateCustomization;
        customizationManager.ActivateCustomization(lockerCam);
    }

    IEnumerator EnterTournament()
    {
        lockerRoomView.HideAllUI();
        // Waits 0.5 seconds after hiding the UI before loading the tournament scene.
        yield return new WaitForSeconds(0.5f);
        SceneManager.GetInstance().LoadLevel((int)Scene.TOURNAMENT, false);
    }

    IEnumerator EnteringShop()
    {
        yield return new WaitForSeconds(waitTime);
        lockerRoomView.title_Scene_txt.text = "JS SHOP";

        pathManagerScript.StartCoroutine("Entering_Shop", lockerCam);
        yield return new WaitForSeconds(1f);


        // Set only after the 1 second camera move, so until then currentScene still holds the
        // previous area.
        currentScene = 3;

        characterModel.SetActive(true);
        characterModel.transform.position = gameShopPos;
        characterModel.transform.eulerAngles = gameShopRotation;
        lockerRoomView.ShowHeader(true);
        gameShopManager.EnterGameShop();
		TipBoxManager.Instance.ShowTipBox(SceneState.JSSHOP);
    }

    IEnumerator EnteringAchievement()
    {
        yield return new WaitForSeconds(waitTime);

        lockerRoomView.title_Scene_txt.text = "OVERALL STAT";

        pathManagerScript.StartCoroutine("Entering_Achievement", lockerCam);
        yield return new WaitForSeconds(1f);

        currentScene = 4;

        overallStatManager.EnterOverallStat();
    }


    IEnumerator EnteringTraining()
    {
        yield return new WaitForSeconds(waitTime);

        lockerRoomView.title_Scene_txt.text = "TRAINING";

        pathManagerScript.StartCoroutine("Entering_Training", lockerCam);
        yield return new WaitForSeconds(1f);

        currentScene = 5;

        characterModel.SetActive(true);
        characterModel.transform.position = trainingPos;
        characterModel.transform.eulerAngles = trainingRotation;

        // The racquet renderer is hidden while training; case 5 of ReturnToMain shows it again.
        ShowRacquet(false);
        trainingManager.EnterTrainingMode();
		TipBoxManager.Instance.ShowTipBox(SceneState.TRAINING);
    }

    IEnumerator ReturnToMain()
    {
        yield return new WaitForSeconds(waitTime);

        // Each case undoes its area's entry and plays the matching return path.
        switch (currentScene)
        {
            case 2:
                // With an empty name the camera stays in customization, and the check after the
                // wait also keeps the main panel hidden.
                if(!customizationManager.CheckNameIsEmpty())
                {            
                    propsManagerScript.CloseRoomCurtain();
                    uiController.ActivateUI(false, new string[] { "Customization" });

                    // For player to show the saved character
                    customizationManager.DeactivateCustomization();

                    // ZoomOut is started without waiting on it, so its 2 second wait does not hold
                    // up this return.
                    StartCoroutine("ZoomOut");
                    pathManagerScript.StartCoroutine("Returning_From_Customization", lockerCam);
                    lockerRoomView.title_Scene_txt.text = "LOCKER ROOM";
                }
                break;

            case 3:
                gameShopManager.ExitGameShop();
                characterModel.SetActive(false);

                pathManagerScript.StartCoroutine("Returning_From_Shop", lockerCam);
                lockerRoomView.title_Scene_txt.text = "LOCKER ROOM";
                break;

            case 4:
                pathManagerScript.StartCoroutine("Returning_From_Achievement", lockerCam);
                lockerRoomView.title_Scene_txt.text = "LOCKER ROOM";
                break;

            case 5:
                ShowRacquet(true);
                characterModel.SetActive(false);
                pathManagerScript.StartCoroutine("Returning_From_Training", lockerCam);
                lockerRoomView.title_Scene_txt.text = "LOCKER ROOM";
                break;

            // Reached for any other currentScene, such as 0 before SetupCam or an entry coroutine
            // has set it; only a log is written, and the check below can still switch to the main
            // view.
            default:
                Debug.Log("Error in current scene");
                break;
        }
        yield return new WaitForSeconds(1f);

        // This name check applies whichever area was left, not only customization, and gates the
        // reset to the main view.
        if(!customizationManager.CheckNameIsEmpty())
        {
            currentScene = 1;
            lockerRoomView.ShowHeader(true);
            lockerRoomView.ShowMainPanel(true);
        }
    }

    IEnumerator ExitLocker()
    {
        yield return new WaitForSeconds(waitTime);
        
        propsManagerScript.OpenLockerDoor();

        // Training mode is exited on every exit, whichever area was visited.
        trainingManager.ExitTrainingMode();
        pathManagerScript.StartCoroutine("Exiting_LockerRoom", lockerCam);
        yield return new WaitForSeconds(0.5f);
        // The fade starts 0.5 seconds into the 2 second exit path, and the menu loads 1 second
        // later, before the path has finished.
        StartCoroutine(fadingScript.FadeInEffect());
        yield return new WaitForSeconds(1f);
        SceneManager.GetInstance().BackToMenu();
    }

    IEnumerator ZoomOut()
    {
        // Dispatches LeanTween event id 4 to any listeners registered for it; the coroutine does
        // nothing else.
        LeanTween.dispatchEvent(4);
        yield return new WaitForSeconds(2f);
    }
    // ==========================================================
    // UTILITY
    // ==========================================================
    void ShowRacquet(bool _value)
    {
        // Looked up by name on every call; only the renderer is toggled, and the object itself
        // stays active.
        racquet = GameObject.Find("Racquet_Player");
        racquet.renderer.enabled = _value;
    }


    // ==========================================================
    // INTERACTION
    // ==========================================================

    public void OnBackButtonClick(int _button)
    {
        // Clicks during a view transition are ignored, with no sound and no UI change.
        if(lockerRoomView.CheckIsTransiting())
        {
            Debug.Log("Transiting");
            return;
        }
        // Button codes are 1 customization, 2 overall stat, 3 training, 4 shop and 5 back. Back
        // returns to main from an area, or leaves the locker from the main view. Other codes start
        // nothing but still play the click sound.
        switch(_button)
        {
            case 1:
                StartCoroutine("EnteringCustomization");
                break;

            case 2:
                StartCoroutine("EnteringAchievement");
                break;

            case 3:
                StartCoroutine("EnteringTraining");
                break;

            case 4:
                StartCoroutine("EnteringShop");
                break;

            case 5:
                if (currentScene != 1)
                {
                    StartCoroutine("ReturnToMain");
                }
                else
                {
                    StartCoroutine("ExitLocker");
                }
                break;
            default:
                break;
        }

        uiAudio.OnButtonClicked();

        // The UI is hidden only when the name is set, whichever button was pressed, so with an
        // empty name the customization panel stays usable.
        if (!customizationManager.CheckNameIsEmpty())
        {
            lockerRoomView.HideAllUI();
        }
    }

    public void OnOKButtonClick()
    {
        // Without a name the OK button does nothing; otherwise a confirm box asks before entering
        // the tournament.
        if(!customizationManager.CheckNameIsEmpty())
        {
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.CONFIRM, "Save changes and proceed to Tournament?", "Yes", "No", delegate{OnYesButtonClick_OK();}, delegate{OnNoButtonClick_OK();}, true);
        }
    }

    void OnYesButtonClick_OK()
    {
        AlertMessageController.Instance.DestroyMessageBox(true);
        // Customization is deactivated before the tournament coroutine hides the UI and loads the
        // scene.
        customizationManager.DeactivateCustomization();
        StartCoroutine("EnterTournament");
    }

    void OnNoButtonClick_OK()
    {
        AlertMessageController.Instance.DestroyMessageBox(true);
    }
}
