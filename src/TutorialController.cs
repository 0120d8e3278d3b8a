/*
 * Runs the step-by-step tutorial. BeginTutorial picks the step's localized title and text and
 * starts typing it through TyperAnimationManager. For most steps it also pauses the game with
 * Time.timeScale = 0, blurs the camera and loops a guiding finger from a start point to a target.
 * When typing ends or a click skips it, StartTutorial opens input and raises OnStartTutorial. The
 * input code then asks OnCheckIfInputValid about each swipe; only the step's expected swipe is
 * accepted, which hides the box, removes the blur, stops the guide and, for some steps, resumes
 * time. GotoNextTutorial advances the step for the next BeginTutorial call.
 */
using UnityEngine;
using System;
using System.Collections;

using UnityEngine.UI;

public class TutorialController : MonoBehaviour {

    GameObject gameCamera = null;

    BlurEffect blurEffect = null;

    Text tutorialTitle = null;
    Text tutorialText = null;
    /// <summary>
    /// Full text of the current step, kept so a click can ask the typer to finish it at once.
    /// </summary>
    string typingText;

    GameObject tutorialBox = null;
    GameObject tutorialArrow = null;

    GameObject tutorialFinger1 = null;
    GameObject tutorialFinger2 = null;

    /// <summary>
    /// Finger that Guide moves; it is null for THANKYOU, which shows no guide.
    /// </summary>
    GameObject moveObj = null;

    /// <summary>
    /// World-space start and end of the finger's guide path, set by each BeginTutorial case and
    /// read by Guide on every repeat.
    /// </summary>
    Vector3 moveOrigin;

    Vector3 moveTarget;

    string introTitle;
    string introText;

    string serveTitle;
    string serveText;

    string directionTitle;
    string directionText;

    string smashTitle;
    string smashText;
    
    string supershotTitle;
    string supershotText;

    string finalSmashTitle;
    string finalSmashText;

    string thankyouTitle;
    string thankyouText;

    /// <summary>
    /// Raised by StartTutorial once the hint text is fully shown and swipes may be checked.
    /// OnBeginTutorial is raised by BeginTutorial with the step it has shown.
    /// </summary>
    public Action OnStartTutorial;
    public Action<int> OnBeginTutorial;

    /// <summary>
    /// Tutorial steps in play order. GotoNextTutorial relies on this order by incrementing the
    /// value, and BeginTutorial(int) casts the caller's int straight to it.
    /// </summary>
    public enum TutorialType
    {
        NONE = 0,
        SERVE,
        DIRECTION,
        SMASH,
        SUPERSHOT,
        WINSMASH,
        THANKYOU
    };

    /// <summary>
    /// Signature of the callback CustomInvokeRepeating calls; Guide is passed as one.
    /// </summary>
    public delegate void MyFunction();

    /// <summary>
    /// isTyping is true while hint text is being typed, and isBeginTutorial becomes true only when
    /// typing has finished; both gate OnCheckIfInputValid.
    /// </summary>
    bool isTyping;
    bool isBeginTutorial;

    /// <summary>
    /// BeginBlur replaces this with the Vignetting component found on GameCamera before using it.
    /// </summary>
    Vignetting vignetting = new Vignetting();

    /// <summary>
    /// Current step; it starts at SERVE, so the parameterless BeginTutorial begins there unless a
    /// caller passes another type.
    /// </summary>
    TutorialType tutorialType = TutorialType.SERVE;

    #region Init
    /// <summary>
    /// Init runs in Awake so UI references and texts are ready before any other script's Start can
    /// call BeginTutorial.
    /// </summary>
    void Awake()
    {
        Init();
    }

    void Start()
    {
        PlayerDataManager.Instance.IsFirstTime = false;
    }

    /// <summary>
    /// A click while text is still typing asks the typer to show the whole text at once, passing
    /// StartTutorial as the completion callback. It then clears the skip flag and isTyping so the
    /// next click is not treated as a skip.
    /// </summary>
    void LateUpdate()
    {
        if (Input.GetMouseButtonDown(0) )
        {
            if (isTyping)
            {
                TyperAnimationManager.Instance.SkipTyping(tutorialText, typingText, StartTutorial);
                TyperAnimationManager.Instance.isSkipped = false;
                isTyping = false;
            }
        }
    }

    /// <summary>
    /// Finds UI by object name and caches every localized title and description. The Tutorial box
    /// must still be active when it is looked up, because GameObject.Find skips inactive objects.
    /// Its fingers are then found through transform.Find, and only after that is the box hidden
    /// until a step begins.
    /// </summary>
    public void Init()
    {
        tutorialTitle = GameObject.Find("TxtTutorialTitle").GetComponent<Text>();
        tutorialText = GameObject.Find("TxtTutorial").GetComponent<Text>();

        // Translation
        introTitle = LanguageManager.Instance.GetText("tutorial");
        introText = LanguageManager.Instance.GetText("tutorial_description");

        serveTitle = LanguageManager.Instance.GetText("serve");
        serveText = LanguageManager.Instance.GetText("serve_description");

        directionTitle = LanguageManager.Instance.GetText("direction");
        directionText = LanguageManager.Instance.GetText("direction_description");

        smashTitle = LanguageManager.Instance.GetText("smash");
        smashText = LanguageManager.Instance.GetText("smash_description");

        supershotTitle = LanguageManager.Instance.GetText("supershot");
        supershotText = LanguageManager.Instance.GetText("supershot_description");

        finalSmashTitle = LanguageManager.Instance.GetText("final_smash");
        finalSmashText = LanguageManager.Instance.GetText("final_smash_description");

        thankyouTitle = LanguageManager.Instance.GetText("thank_you");
        thankyouText = LanguageManager.Instance.GetText("thank_you_description");

        tutorialBox = GameObject.Find("Tutorial");
        tutorialFinger1 = tutorialBox.transform.Find("Finger1").gameObject;
        tutorialFinger2 = tutorialBox.transform.Find("Finger2").gameObject;
        tutorialBox.SetActive(false);
    }
    #endregion
    /// <summary>
    /// Shows one step. Every case sets the title, stores typingText and starts typing with
    /// StartTutorial as callback; steps after SERVE also freeze the game (timeScale 0) and blur.
    /// The finger's local position is set first and its resulting world position becomes
    /// moveOrigin, while moveTarget is a literal used as a world position. Ending with isTyping
    /// true and isBeginTutorial false makes every swipe invalid until typing completes.
    /// </summary>
    public void BeginTutorial(int _type)
    {
        tutorialType = (TutorialType)_type;
        TyperAnimationManager.Instance.isSkipped = false;

        switch (tutorialType)
        {
            // Intro step: no finger, no pause and no blur.
            case TutorialType.NONE:
                Debug.Log("BeginTutorial : Tutorial type = NONE");
                tutorialBox.SetActive(true);
                tutorialFinger1.SetActive(false);
                tutorialFinger2.SetActive(false);
                tutorialTitle.text = introTitle;
                typingText = introText;
                TyperAnimationManager.Instance.EnableTyping(tutorialText, typingText, StartTutorial, 0f, 0.5f, 0.02f);
                break;
            case TutorialType.SERVE:
                Debug.Log("BeginTutorial : Tutorial type = SERVE");
                tutorialBox.SetActive(true);
                tutorialFinger1.SetActive(true);
                tutorialFinger2.SetActive(false);
                tutorialTitle.text = serveTitle;
                typingText = serveText;
                TyperAnimationManager.Instance.EnableTyping(tutorialText, typingText, StartTutorial, 0f, 0.5f, 0.02f);

                moveObj = tutorialFinger1;
                tutorialFinger1.transform.localPosition = new Vector3(82f,-15f, 0f);
                moveOrigin = tutorialFinger1.transform.position;
                moveTarget = new Vector3(-80f,212f,0f);
                BeginGuide();
                break;
            // DIRECTION and SMASH leave finger visibility as the previous step set it; after
            // SERVE, Finger1 is active and Finger2 hidden.
            case TutorialType.DIRECTION:
                Time.timeScale = 0f;
                BeginBlur(true);
                Debug.Log("BeginTutorial : Tutorial type = " + tutorialType);
                tutorialBox.SetActive(true);
                tutorialTitle.text = directionTitle;
                typingText = directionText;
                TyperAnimationManager.Instance.EnableTyping(tutorialText, typingText, StartTutorial, 0f, 0.5f, 0.02f);

                moveObj = tutorialFinger1;
                tutorialFinger1.transform.localPosition = new Vector3(-83f, -13f, 0f);
                moveOrigin = tutorialFinger1.transform.position;
                moveTarget = new Vector3(81f, 210f, 0f);
                BeginGuide();
                break;
            case TutorialType.SMASH:
                Time.timeScale = 0f;
                BeginBlur(true);
                Debug.Log("BeginTutorial : Tutorial type = " + tutorialType);
                tutorialBox.SetActive(true);
                tutorialTitle.text = smashTitle;
                typingText = smashText;
                TyperAnimationManager.Instance.EnableTyping(tutorialText, typingText, StartTutorial, 0f, 0.5f, 0.02f);

                moveObj = tutorialFinger1;
                tutorialFinger1.transform.localPosition = new Vector3(80f, 220f, 0f);
                moveOrigin = tutorialFinger1.transform.position;
                moveTarget = new Vector3(-69f, -8f, 0f);
                BeginGuide();
                break;
            // Only step that uses Finger2, matching the two-finger swipe OnCheckIfInputValid
            // expects for it.
            case TutorialType.SUPERSHOT:
                Time.timeScale = 0f;
                BeginBlur(true);
                Debug.Log("BeginTutorial : Tutorial type = " + tutorialType);
                tutorialBox.SetActive(true);
                tutorialTitle.text = supershotTitle;
                tutorialFinger1.SetActive(false);
                tutorialFinger2.SetActive(true);
                typingText = supershotText;
                TyperAnimationManager.Instance.EnableTyping(tutorialText, typingText, StartTutorial, 0f, 0.5f, 0.02f);

                moveObj = tutorialFinger2;
                tutorialFinger2.transform.localPosition = new Vector3(80f, 220f, 0f);
                moveOrigin = tutorialFinger2.transform.position;
                moveTarget = new Vector3(-69f, -8f, 0f);
                BeginGuide();

                break;
            case TutorialType.WINSMASH:
                Time.timeScale = 0f;
                BeginBlur(true);
                Debug.Log("BeginTutorial : Tutorial type = " + tutorialType);
                tutorialBox.SetActive(true);
                tutorialTitle.text = finalSmashTitle;
                typingText = finalSmashText;
                tutorialFinger1.SetActive(true);
                tutorialFinger2.SetActive(false);
                TyperAnimationManager.Instance.EnableTyping(tutorialText, typingText, StartTutorial, 0f, 0.5f, 0.02f);

                moveObj = tutorialFinger1;
                tutorialFinger1.transform.localPosition = new Vector3(80f,220f, 0f);
                moveOrigin = tutorialFinger1.transform.position;
                moveTarget = new Vector3(-69f, -8f, 0f);
                BeginGuide();
                break;
            // Last step: text only, and no guide is started, so moveObj is cleared.
            case TutorialType.THANKYOU:
                Time.timeScale = 0f;
                BeginBlur(true);
                Debug.Log("BeginTutorial : Tutorial type = " + tutorialType);
                tutorialBox.SetActive(true);
                tutorialFinger1.SetActive(false);
                tutorialFinger2.SetActive(false);
                moveObj = null;
                tutorialTitle.text = thankyouTitle;
                typingText = thankyouText;
                TyperAnimationManager.Instance.EnableTyping(tutorialText, typingText, StartTutorial, 0f, 0.5f, 0.02f);
                break;
            // Reached when an int outside the enum's values is passed, such as 7 after
            // GotoNextTutorial from THANKYOU; the flags below are still set.
            default:
                Debug.Log("TutorialController : Please enter valid tutorial type");
                break;
        }
        isTyping = true;
        isBeginTutorial = false;

        if (OnBeginTutorial != null)
        {
            OnBeginTutorial(_type);
        }
    }

    /// <summary>
    /// Replays the current step, for example after GotoNextTutorial.
    /// </summary>
    public void BeginTutorial()
    {
        BeginTutorial((int)tutorialType);
    }

    /// <summary>
    /// Completion callback given to the typer. Opening input here rather than in BeginTutorial
    /// keeps swipes blocked while the hint is still being written.
    /// </summary>
    public void StartTutorial()
    {
        isTyping = false;
        isBeginTutorial = true;
        if (OnStartTutorial != null)
        {
            OnStartTutorial();
        }
    }

    /// <summary>
    /// Looks up the Vignetting component on the object named GameCamera. It then sets the blur
    /// toward 75 when _control is true and toward 0 otherwise, using MyMath.Lerp with factor 1f.
    /// </summary>
    public void BeginBlur(bool _control)
    {
        if (blurEffect == null)
        {
            Debug.Log("TutorialController : First initialization, looking for Vignetting script");
            vignetting = GameObject.Find("GameCamera").GetComponent<Vignetting>();
        }

        if (_control)
        {
            vignetting.blur = MyMath.Lerp((int)vignetting.blur , 75, 1f);
        }
        else
        {
            vignetting.blur = MyMath.Lerp((int)vignetting.blur, 0, 1f);
        }
    }

    /// <summary>
    /// Decides whether a swipe counts for the current step. Each case starts from valid and rules
    /// out finger counts (_swipeCount) and swipe types; anything not ruled out passes, so counts
    /// such as 0 or above 4 pass wherever they are not listed. Example: in SMASH, one finger with
    /// SOUTH_LONG keeps isValid true and resumes time, while two fingers or SOUTH_SHORT returns
    /// false and the game stays paused.
    /// </summary>
    public bool OnCheckIfInputValid(InputController.SwipeType _input, int _swipeCount = 1)
    {
        if (isTyping)
        {
            return false;
        }
        if (!isBeginTutorial)
        {
            return false;
        }
        bool isValid = true;
        Debug.Log("=======" + _swipeCount + "======");
        switch (tutorialType)
        {
            // Intro: any count from 1 to 3 is rejected, and the swipe type is ignored.
            case TutorialType.NONE:
                if (_swipeCount == 1)
                {
                    isValid = false;
                }
                if (_swipeCount == 2)
                {
                    isValid = false;
                }
                if (_swipeCount == 3)
                {
                    isValid = false;
                }
                break;
            // SERVE accepts a one-finger swipe in any direction except south. Time was not paused
            // for it, so it is not resumed here.
            case TutorialType.SERVE:
                if (_swipeCount == 2)
                {
                    isValid = false;
                }
                if (_swipeCount == 3)
                {
                    isValid = false;
                }
                if (_swipeCount == 4)
                {
                    isValid = false;
                }
                if (_input == InputController.SwipeType.SOUTH_LONG)
                {
                    isValid = false;
                }
                if (_input == InputController.SwipeType.SOUTH_SHORT)
                {
                    isValid = false;
                }
                break;
            // Same rule as SERVE, plus resuming the time frozen by BeginTutorial.
            case TutorialType.DIRECTION:
                if (_swipeCount == 2)
                {
                    isValid = false;
                }
                if (_swipeCount == 3)
                {
                    isValid = false;
                }
                if (_swipeCount == 4)
                {
                    isValid = false;
                }
                if (_input == InputController.SwipeType.SOUTH_LONG)
                {
                    isValid = false;
                }
                if (_input == InputController.SwipeType.SOUTH_SHORT)
                {
                    isValid = false;
                }
                if (isValid)
                {
                    Time.timeScale = 1f;
                }
                break;
            case TutorialType.SMASH:
                if (_swipeCount == 2)
                {
                    isValid = false;
                }
                if (_swipeCount == 3)
                {
                    isValid = false;
                }
                if (_swipeCount == 4)
                {
                    isValid = false;
                }
                if (_input != InputController.SwipeType.SOUTH_LONG)
                {
                    isValid = false;
                }
                if (isValid)
                {
                    Time.timeScale = 1f;
                }
                break;
            // Accepts exactly two fingers in any direction.
            case TutorialType.SUPERSHOT:
                if (_swipeCount == 1)
                {
                    isValid = false;
                }
                if (_swipeCount == 3)
                {
                    isValid = false;
                }
                if (_swipeCount == 4)
                {
                    isValid = false;
                }
                if (isValid)
                {
                    Time.timeScale = 1f;
                }
                break;
            // Same rule as SMASH: one finger, SOUTH_LONG only.
            case TutorialType.WINSMASH:
                if (_swipeCount == 2)
                {
                    isValid = false;
                }
                if (_swipeCount == 3)
                {
                    isValid = false;
                }
                if (_swipeCount == 4)
                {
                    isValid = false;
                }
                if (_input != InputController.SwipeType.SOUTH_LONG)
                {
                    isValid = false;
                }
                if (isValid)
                {
                    Time.timeScale = 1f;
                }
                break;
            // Accepts exactly three fingers; the time scale is left as BeginTutorial set it.
            case TutorialType.THANKYOU:
                if (_swipeCount == 1)
                {
                    isValid = false;
                }
                if (_swipeCount == 2)
                {
                    isValid = false;
                }
                if (_swipeCount == 4)
                {
                    isValid = false;
                }
                break;
            default:
                Debug.Log("TutorialController : Please enter valid tutorial type");
                break;
        }

        if (!isValid)
        {
            Debug.Log("TutorialController : Invalid input ...");
        }

        // On a valid swipe the step is closed: the box is hidden, the blur removed and the
        // repeating guide stopped by its coroutine name.
        if (isValid)
        {
            tutorialBox.SetActive(false);
            BeginBlur(false);
            StopCoroutine("CustomInvokeRepeating");
        }

        return isValid;
    }

    /// <summary>
    /// Only advances the step; the caller must call BeginTutorial to show it. Past THANKYOU the
    /// value has no named step.
    /// </summary>
    public void GotoNextTutorial()
    {
        tutorialType++;
    }

    public int GetTutorialType()
    {
        return (int)tutorialType;
    }

    /// <summary>
    /// Starts Guide repeating through CustomInvokeRepeating, stopping any earlier repeater first so
    /// only one guide loop runs. Coroutines are started by name so that StopCoroutine with the same
    /// name can end them, here and in OnCheckIfInputValid.
    /// </summary>
    public void BeginGuide()
    {
        MyFunction myFunction = Guide;
        object[] _obj = new object[] {myFunction, 1f };
        StopCoroutine("CustomInvokeRepeating");
        StartCoroutine("CustomInvokeRepeating", _obj);
    }

    /// <summary>
    /// Restarts the finger's move from moveOrigin to moveTarget over 0.5 seconds, stopping any move
    /// still in progress.
    /// </summary>
    public void Guide()
    {
        Vector3 now = moveObj.transform.position;

        object[] _obj = new object[] { moveOrigin, moveTarget, 0.5f };
        StopCoroutine("MoveObj");
        StartCoroutine("MoveObj", _obj);
    }


    /// <summary>
    /// Moves moveObj along the line from _obj[0] to _obj[1] over _obj[2] seconds. Unscaled delta
    /// time keeps it moving while Time.timeScale is 0. With inTime 0.5 at 60 frames per second, t
    /// grows by about 0.033 per frame and the loop ends after about 30 frames; the last position
    /// set uses a t below 1.
    /// </summary>
    public IEnumerator MoveObj(object[] _obj)
    {
        Vector3 from = (Vector3)_obj[0];
        Vector3 to = (Vector3)_obj[1];
        float inTime = (float)_obj[2];

        float t = 0f;
        while (t < 1f)
        {
            moveObj.transform.position = MyMath.Lerp(from, to, t);
            yield return null;
            t += Time.unscaledDeltaTime / inTime;
        }
    }


    /// <summary>
    /// Calls _obj[0] repeatedly until stopped. The counter adds 0.01 per frame, not per second, so
    /// an interval of 1 means roughly 100 frames between calls. Because the counter is raised
    /// before it is checked, the first call comes after one interval, not at once. The initial
    /// yield delays reading the arguments by one frame.
    /// </summary>
    public IEnumerator CustomInvokeRepeating(object[] _obj)
    {
        yield return null;
        MyFunction method = (MyFunction)_obj[0];
        float interval = (float)_obj[1];

        float counter = 0f;

        while (true)
        {
            counter += 0.01f;

            if (counter >= interval)
            {
                counter = 0f;
            }
            if (counter == 0f)
            {
                method();
            }
            yield return null;
        }
    }
}
