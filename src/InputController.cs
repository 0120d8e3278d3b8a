/*
 * Reads the player's swipes from the touch screen. A swipe is followed from the first finger down
 * until it lifts: its path is kept in SwipeDataList, and its type is up (NORTH) or down (SOUTH),
 * LONG or SHORT by its length against the screen height. A swipe made with two fingers or more
 * raises OnDoubleSwipeComplete, any other OnSwipeComplete. A touch that barely moves is no swipe,
 * and in a tutorial a swipe its TutorialController does not accept is dropped.
 * Swipes are read only while enabled; DisableSwipe also drops one in progress.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InputController : MonoBehaviour
{
    public enum SwipeType
    {
        NORTH_LONG,
        NORTH_SHORT,
        SOUTH_LONG,
        SOUTH_SHORT
    }

    public Action OnSwipeComplete;
    public Action OnDoubleSwipeComplete;

    private bool isSwipeEnabled;
    private bool isSwiping;
    private int fingerCount;

    // Shares of the screen height: the least a swipe must travel, and where a long one starts.
    private readonly float minSwipeLength = 0.05f;
    private readonly float longSwipeLength = 0.25f;

    public SwipeType MSwipeType { get; private set; }
    public List<Vector2> SwipeDataList { get; private set; }

    // In a tutorial, only the swipes its step accepts are played.
    private TutorialController tutorialController;

    void Awake()
    {
        SwipeDataList = new List<Vector2>();
    }

    void Start()
    {
        if (DataManager.Instance.GetCurrentGameType() == GameType.TUTORIAL)
            tutorialController = FindObjectOfType<TutorialController>();
    }

    void Update()
    {
        if (Input.touchCount == 0) return;

        Touch touch = Input.GetTouch(0);
        switch (touch.phase)
        {
            case TouchPhase.Began:
                isSwiping = isSwipeEnabled;
                fingerCount = Input.touchCount;
                SwipeDataList = new List<Vector2>();
                SwipeDataList.Add(touch.position);
                break;
            case TouchPhase.Moved:
            case TouchPhase.Stationary:
                fingerCount = Mathf.Max(fingerCount, Input.touchCount);
                SwipeDataList.Add(touch.position);
                break;
            case TouchPhase.Ended:
                SwipeDataList.Add(touch.position);
                if (isSwiping)
                    EndSwipe();
                break;
            case TouchPhase.Canceled:
                isSwiping = false;
                break;
        }
    }

    void EndSwipe()
    {
        isSwiping = false;

        Vector2 swipe = SwipeDataList[SwipeDataList.Count - 1] - SwipeDataList[0];
        if (Mathf.Abs(swipe.y) < minSwipeLength * Screen.height) return;

        bool isLong = swipe.magnitude >= longSwipeLength * Screen.height;
        if (swipe.y > 0f)
            MSwipeType = isLong ? SwipeType.NORTH_LONG : SwipeType.NORTH_SHORT;
        else
            MSwipeType = isLong ? SwipeType.SOUTH_LONG : SwipeType.SOUTH_SHORT;

        if (tutorialController != null && !tutorialController.OnCheckIfInputValid(MSwipeType, fingerCount))
            return;

        Action swipeEvent = fingerCount >= 2 ? OnDoubleSwipeComplete : OnSwipeComplete;
        if (swipeEvent != null)
            swipeEvent();
    }

    public void EnableSwipe()
    {
        isSwipeEnabled = true;
    }

    public void DisableSwipe()
    {
        isSwipeEnabled = false;
        isSwiping = false;
    }

    /// <summary>
    /// Forgets the last swipe.
    /// </summary>
    public void Reset()
    {
        isSwiping = false;
        fingerCount = 0;
        SwipeDataList = new List<Vector2>();
    }
}
