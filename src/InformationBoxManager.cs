/*
 * Runs the information board between matches as a small state machine over a pattern of InfoState
 * steps chosen by DisplayBoard. The view raises OnCompleteTransition and OnCompleteScroll when a
 * transition or scroll finishes. The handlers here answer by refreshing content, starting the next
 * animation or advancing currentState, so control bounces between this class and
 * InformationBoxView until the pattern is used up. Coroutines move on after a tap caught in Update
 * or after a 300-frame limit. The last state shown decides whether OnStartGame, OnStartRound or
 * OnGameOver fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class InformationBoxManager : MonoBehaviour {

    InfoState informationState;

    InformationBoxView infoView;

    bool isShowing;

    /// <summary>
    /// Set by Update on any left-button release anywhere on screen, and cleared by whichever
    /// coroutine consumes it.
    /// </summary>
    bool isTapped;
    public Action OnStartGame;
    public Action OnStartRound;
    public Action OnGameOver;
    /// <summary>
    /// currentState indexes selectedStateArray and runs ahead of previousState once a step has been
    /// shown; OnCompleteScroll reads that mismatch as the signal to load the next step.
    /// </summary>
    int currentState;
    int maxStateCount;
    bool isInTransition;
    /// <summary>
    /// Cleared once currentState passes the end of the pattern; the next scroll or slide completion
    /// then closes the board instead of showing content.
    /// </summary>
    bool isContentAvailable;

    InfoState[] preGameState = new InfoState[]{InfoState.CINEMATIC, InfoState.PREGAME};
    InfoState[] postGameState = new InfoState[]{InfoState.POSTGAME, InfoState.POSTPREGAME};
    /// <summary>
    /// The last entry of each pattern is the state OnAllContentDisplayFinish sees, so it picks the
    /// callback: PREGAME starts the game, POSTPREGAME the round, and STAT ends it.
    /// </summary>
    InfoState[] endGameState = new InfoState[]{InfoState.POSTGAME, InfoState.STAT};

    /// <summary>
    /// Each value is cast to int for InformationBoxView.ActiveContent, so reordering the members
    /// changes which content panel opens.
    /// </summary>
    public enum InfoState
    {
        CINEMATIC,
        PREGAME,
        POSTGAME,
        POSTPREGAME,
        STAT,
        REWARD,
        UNLOCK
    }

    #region STRING
    string p1Text = string.Empty;
    string p2Text = string.Empty;
    #endregion

    int previousState = -1;

    InfoState[] selectedStateArray = new InfoState[0];

    void Awake()
    {
        infoView = GetComponent<InformationBoxView>();
        // Both view events route back here, and the whole board sequence depends on these two
        // subscriptions.
        infoView.OnCompleteTransition += OnCompleteSlide;
        infoView.OnCompleteScroll += OnCompleteScroll;
    }

    // Use this for initialization
    void Start () 
    {
        UpdateGameTitle();
    }

    // Update is called once per frame
    void Update ()
    {
        if(Input.GetMouseButtonUp(0))
        {
            isTapped = true;
        }
    }

    public void UpdateGameTitle()
    {
        if (DataManager.Instance.GetCurrentGameMode() == GameMode.TOURNAMENT)
        {
            // Tournament titles join the event country with the event type name, with underscores
            // turned into spaces, so a type named A_B reads "A B"; other modes show the mode name
            // followed by " BATTLE".
            infoView.UpdateGameTitle(TournamentDataManager.GetInstance().GetCurrentEventInfo().GetCountry() + " " +
                                     TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType().ToString().Replace("_", " "));
        }
        else
        {
            infoView.UpdateGameTitle(DataManager.Instance.GetCurrentGameMode() + " BATTLE");
        }
    }

    public void UpdatePreGameDetail()
    {
        infoView.UpdateGameDetail(DataManager.Instance.GetGameData().CurrentGameCount);

        // POSTPREGAME stops after the game detail and leaves names and avatars as they are.
        if(informationState == InfoState.POSTPREGAME)
            return;

        CharacterData charData = null;
        GameObject playerBoard = null;
        
        if (DataManager.Instance.GetCurrentGameType() == GameType.SINGLE)
        {
            charData = DataManager.Instance.GetCharacterData(PlayerType.PLAYER);
            infoView.UpdatePlayerName(PlayerType.PLAYER, charData.FullName, charData.squareAvatar);

            charData = DataManager.Instance.GetCharacterData(PlayerType.PLAYER2);
            infoView.UpdatePlayerName(PlayerType.PLAYER2, charData.FullName, charData.squareAvatar);

            playerBoard = null;
        }
        else if (DataManager.Instance.GetCurrentGameType() == GameType.DOUBLE)
        {
            charData = DataManager.Instance.GetCharacterData(PlayerType.PLAYER);
            string firstPlayerShortName = charData.ShortName;
            // Each side's avatar comes from the second character read: the co-player for side one
            // and the co-AI for side two.
            charData = DataManager.Instance.GetCharacterData(PlayerType.COPLAYER);
            string secondPlayerShortName = charData.ShortName;
            // Kept for UpdatePostGameDetail, which reuses them in doubles; they stay empty until a
            // PREGAME step has run.
            p1Text = firstPlayerShortName + "/" + secondPlayerShortName;
            infoView.UpdatePlayerName(PlayerType.PLAYER, p1Text, charData.doubleSquareAvatar);

            charData = DataManager.Instance.GetCharacterData(PlayerType.AI);
            firstPlayerShortName = charData.ShortName;
            charData = DataManager.Instance.GetCharacterData(PlayerType.COAI);
            secondPlayerShortName = charData.ShortName;
            p2Text = firstPlayerShortName + "/" + secondPlayerShortName;
            infoView.UpdatePlayerName(PlayerType.PLAYER2, p2Text, charData.doubleSquareAvatar);
        }
    }

    public void UpdatePostGameDetail()
    {
        // Scores are indexed by game: CurrentGameCount 1 gives index 0, shown as game 1. Names are
        // written only when the index is exactly 0, before clamping, so a count of 0 clamps to
        // index 0 but skips the names.
        int counter = DataManager.Instance.GetGameData().CurrentGameCount - 1;
        if (counter == 0)
        {
            if (DataManager.Instance.GetCurrentGameType() == GameType.SINGLE)
            {
                infoView.UpdatePlayerName(DataManager.Instance.GetCharacterData(PlayerType.PLAYER).FullName,
                                          DataManager.Instance.GetCharacterData(PlayerType.PLAYER2).FullName);

            }
            else if (DataManager.Instance.GetCurrentGameType() == GameType.DOUBLE)
            {
                infoView.UpdatePlayerName(p1Text, p2Text);
            }
        }
        if (counter <= 0)
            counter = 0;
        infoView.UpdatePlayerScore(1, DataManager.Instance.GetGameData().player.Score[counter], counter + 1);
        infoView.UpdatePlayerScore(2, DataManager.Instance.GetGameData().opponent.Score[counter], counter + 1);
        infoView.UpdatePostGameBoard(DataManager.Instance.GetGameData().player.Score[counter], DataManager.Instance.GetGameData().opponent.Score[counter]);
    }

    public void UpdateResultDetail()
    {
    	Debug.Log("Updating result data");
        infoView.UpdateResult(DataManager.Instance.GetGameData());
    }

    public void UpdateEarnedDetail(int _jscoin = 0, int _jsgold = 0)
    {
    }

    public void UpdateFlag(Sprite _p1, Sprite _p2)
    {
        infoView.UpdateFlag(_p1, _p2);
    }

    public void UpdateGameLogo(Sprite _sprite)
    {
        infoView.UpdateGameLogo(_sprite);
    }

    public void SetStarterForCoin(int _starter)
    {
        infoView.SetCoinStarter(_starter);
    }

    #region STANDARD PROCEDURE
    //_value
    //1 ==> PREGAME PATTERN (CINEMATIC, PREGAME)
    //2 ==> POSTGAME PATTERN (POSTGAME, POSTPREGAME)
    //3 ==> ENDGAME PATTERN (POSTGAME, STAT)
    public void DisplayBoard(int _value = 0)
    {
        if(_value == 0)
        {
            Debug.Log("Information Manager : Select a proper pattern to execute ...");
            return;
        }

        InfoState[] newInfoState = new InfoState[0];
        if (_value == 1)
            newInfoState = preGameState;
        else if (_value == 2)
            newInfoState = postGameState;
        else if (_value == 3)
            newInfoState = endGameState;

        // A tap left over from the rally (every mouse-up sets it) would skip the first content.
        isTapped = false;
        // previousState equals currentState, so the first scroll completion shows content instead
        // of advancing.
        previousState = 0;
        currentState = 0;
        maxStateCount = newInfoState.Length;
        isInTransition = false;
        // Any _value other than 1, 2 or 3 leaves an empty pattern and stops here.
        if (currentState >= maxStateCount)
        {
            Debug.Log("Infomation Manager : State not available to execute ...");
            return;
        }
        selectedStateArray = newInfoState;

        isContentAvailable = true;
        informationState = selectedStateArray[currentState];
        // A pattern that starts with CINEMATIC waits in StartCinematic before the board slides in.
        // The coroutine is started by its name string, so renaming StartCinematic breaks this
        // call.
        if (informationState == InfoState.CINEMATIC)
        {
            StartCoroutine("StartCinematic");
        }
        else
        {
            infoView.ActiveBoardTransition(true);
        }
    }

    /*
     * 0   --> CINEMATIC PHASE
     * 1   --> PREGAME PHASE
     * 2   --> POSTGAME PHASE
     * 3   --> POSTPREGAME PHASE
     * 4   --> STAT PHASE
     * 5   --> REWARD PHASE
     * 6   --> UNLOCK PHASE
     * */

    public IEnumerator StartCinematic()
    {
        // Steps past the cinematic entry, making PREGAME the first shown state; previousState is
        // set to 1 to match currentState so the first scroll shows it.
        previousState = 1;
        currentState++;
        informationState = selectedStateArray[currentState];
        int currentCounter = 0;
        // 300 frames, about 5 seconds at 60 frames per second, before the board comes in without a
        // tap.
        int maxCounter = 300;
        do
        {
            yield return null;
            if (isTapped || currentCounter >= maxCounter)
            {
                isTapped = false;
                infoView.ActiveBoardTransition(true);
                yield break;
            }
            currentCounter += 1;
        } while(!isTapped);
    }

    public void OnCompleteSlide()
    {
        // A slide that ends with no content left is the closing slide, so the sequence finishes
        // here.
        if(!isContentAvailable)
        {
            OnAllContentDisplayFinish();
            return;
        }

        RefreshContent();

        isInTransition = true;
        infoView.ActiveBoardScroll();
    }

    public void OnCompleteScroll()
    {
        // No content left: slide the board out, and that slide's completion reaches
        // OnCompleteSlide and ends the sequence.
        if(!isContentAvailable)
        {
            infoView.ActiveBoardTransition(false);
            return;
        }
            
        Debug.Log("Complete Scroll " + currentState + "/" + selectedStateArray.Length);

        // After scrolling away from a finished step, load the next step's content and scroll it
        // in.
        if(!isInTransition)
        {
            isInTransition = true;
            RefreshContent();
            infoView.ActiveBoardScroll();
            return;
        }
        
        // ScrollingContent has advanced currentState. Past the end, the pattern is marked used up;
        // otherwise the next state is taken. Either way the board scrolls once more with
        // isInTransition false, which lands in one of the two branches above.
        if(previousState != currentState && isInTransition)
        {
            if (currentState >= selectedStateArray.Length)
            {
                isContentAvailable = false;
            }
            else
            {
                previousState = currentState;
                informationState = selectedStateArray[currentState];
            }
            isInTransition = false;
            infoView.ActiveBoardScroll();
            return;
        }

        // Content has just scrolled in for the current step: PREGAME also plays the coin
        // animation, then ScrollingContent, started by name, times the step.
        if (isInTransition) 
        {
            switch (informationState)
            {
                case InfoState.PREGAME:
                    infoView.ActiveCoinAnimation();
                    break;
                case InfoState.POSTGAME:
                    break;
                case InfoState.POSTPREGAME:
                    break;
                case InfoState.STAT:
                    break;
                case InfoState.REWARD:
                    break;
                case InfoState.UNLOCK:
                    break;
            }
            StartCoroutine("ScrollingContent");
        }
    }

    public IEnumerator ScrollingContent()
    {
        bool buttonSkip = false;
        // A tap made before this content, as on the info button, would skip it.
        isTapped = false;
        
        // Minimum display time per state: PREGAME 3 s, POSTGAME and POSTPREGAME 0.5 s, STAT 2 s.
        switch (informationState)
        {
            case InfoState.PREGAME:
                buttonSkip = true;
                yield return new WaitForSeconds(3);
                break;
            case InfoState.POSTGAME:
                yield return new WaitForSeconds(0.5f);
                break;
            case InfoState.POSTPREGAME:
                buttonSkip = true;
                yield return new WaitForSeconds(0.5f);
                break;
            case InfoState.STAT:
                buttonSkip = true;
                yield return new WaitForSeconds(2.0f);
                break;
            case InfoState.REWARD:
                break;
            case InfoState.UNLOCK:
                break;
        }

        if(isInTransition)
        {
            // This makes currentState differ from previousState, which OnCompleteScroll reads as a
            // request for the next step.
            currentState += 1;
        }

        int currentCounter = 0;
        int maxCounter = 300;
        do
        {
            yield return null;
            if (isTapped || currentCounter >= maxCounter)
            {
                // Advances on a tap or after 300 frames only when a further state remains; for the
                // last state this check does nothing.
                if (isInTransition && currentState != selectedStateArray.Length)
                {
                    isTapped = false;
                    OnCompleteScroll();
                    yield break;
                }
            }
            
            // Steps with buttonSkip leave the loop after one frame and wait for OnButtonClicked;
            // every shown pattern ends on such a state, so the board closes through the button.
            if(buttonSkip)
            {
                infoView.ShowInfoButton(true);
                yield break;
            }
            currentCounter+=1;
        } while(!isTapped);
    }

    public void OnButtonClicked()
    {
        // Hides the button and continues as if a scroll had completed, which moves past the
        // current step.
        infoView.ShowInfoButton(false);
        OnCompleteScroll();
    }

    public void RefreshContent()
    {
        // Opens the panel for the current state before filling it with data.
        infoView.ActiveContent((int)informationState);
        switch (informationState)
        {
            case InfoState.PREGAME:
                UpdatePreGameDetail();
                break;
            case InfoState.POSTGAME:
                UpdatePostGameDetail();
                break;
            case InfoState.POSTPREGAME:
                UpdatePreGameDetail();
                break;
            case InfoState.STAT:
                UpdateResultDetail();
                break;
            case InfoState.REWARD:
                UpdateEarnedDetail(0, 0);
                break;
            case InfoState.UNLOCK:
                break;
        }
    }

    public void OnAllContentDisplayFinish()
    {
        // Acts on the state shown last; CINEMATIC, POSTGAME and UNLOCK fire nothing.
        switch (informationState)
        {
            case InfoState.CINEMATIC:
                break;
            case InfoState.PREGAME:
                if (OnStartGame != null)
                    OnStartGame();
                break;
            case InfoState.POSTPREGAME:
                if (OnStartRound != null)
                    OnStartRound();
                break;
            case InfoState.STAT:
                if (OnGameOver != null)
                    OnGameOver();
                break;
            case InfoState.REWARD:
                if (OnGameOver != null)
                    OnGameOver();
                break;
            case InfoState.UNLOCK:
                break;
        }
    }
    #endregion
}
