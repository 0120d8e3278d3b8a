using UnityEngine;

/// <summary>
/// An animated UI panel. UIController copies its TempUISystem entry's settings here and calls
/// SetActive. SetActive dispatches the LeanTween event UI_ACTIVE or UI_DEACTIVE with this panel as
/// the data, and the UIManagers then tween the panel. A panel set to NONE takes its end position at
/// once, because UIManager does not tween NONE. Positions are world positions. "Outside" is one
/// screen width or height from originPos on the side chosen, or customPos when isCustom is set.
/// </summary>
public class UISystem : MonoBehaviour
{
	public TransitionType transitionType;
	public LeanTweenType movementType;
	public bool isCustom;
	public SlideInDirection transitionSlideIn;
	public SlideOutDirection transitionSlideOut;
	public PopDirection popDirection;
	public Vector2 customPos;
	public int transitionSpeed = 6;
	public float delayTime;
	public bool isIndividual;

	public Vector3 originPos;
	public bool isActive;
	public CanvasGroup group;

	/// <summary>Called by UIController.Awake for the panels in its list.</summary>
	public void OnAwake()
	{
		Initialize();
	}

	/// <summary>Records where the panel is shown and the CanvasGroup that fades use.</summary>
	public void Initialize()
	{
		originPos = transform.position;
		group = GetComponent<CanvasGroup>();
	}

	/// <summary>Toggles the panel.</summary>
	public void SetActive()
	{
		SetActive(!isActive);
	}

	/// <summary>Shows or hides the panel. It dispatches even when the state stays the same,
	/// because callers wait for the completion of the transition.</summary>
	public void SetActive(bool _isActive)
	{
		isActive = _isActive;
		if (transitionType == TransitionType.NONE)
		{
			transform.position = _isActive ? originPos : (Vector3)GoToOutsidePosition();
			return;
		}
		DataManager.LeanTweenEvent e = _isActive ? DataManager.LeanTweenEvent.UI_ACTIVE : DataManager.LeanTweenEvent.UI_DEACTIVE;
		LeanTween.dispatchEvent((int)e, this);
	}

	public bool CheckIsTweening()
	{
		return LeanTween.isTweening(gameObject);
	}

	/// <summary>Puts the panel where its "in" tween starts. A slide starts outside on the
	/// slide-in side, a fade starts at alpha 0 and a pop starts at its pop-out scale.</summary>
	public void BackToStartingPosition()
	{
		switch (transitionType)
		{
			case TransitionType.SLIDE:
				transform.position = isCustom ? (Vector3)customPos : originPos + Offset((SlideOutDirection)transitionSlideIn);
				break;
			case TransitionType.FADE:
				transform.position = originPos;
				if (group != null) group.alpha = 0f;
				break;
			case TransitionType.POP:
				transform.position = originPos;
				transform.localScale = PopOutValue();
				break;
		}
	}

	public Vector2 GoToOutsidePosition()
	{
		return isCustom ? customPos : (Vector2)(originPos + Offset(transitionSlideOut));
	}

	/// <summary>The scale that a pop-out ends at and a pop-in starts from.</summary>
	public Vector2 PopOutValue()
	{
		switch (popDirection)
		{
			case PopDirection.HORIZONTAL: return new Vector2(0f, 1f);
			case PopDirection.VERTICAL: return new Vector2(1f, 0f);
			case PopDirection.REVERSE: return new Vector2(1.5f, 1.5f);
			default: return Vector2.zero;
		}
	}

	// SlideInDirection has the same members and values as SlideOutDirection.
	static Vector3 Offset(SlideOutDirection _side)
	{
		switch (_side)
		{
			case SlideOutDirection.LEFT: return new Vector3(-Screen.width, 0f, 0f);
			case SlideOutDirection.RIGHT: return new Vector3(Screen.width, 0f, 0f);
			case SlideOutDirection.TOP: return new Vector3(0f, Screen.height, 0f);
			case SlideOutDirection.BOTTOM: return new Vector3(0f, -Screen.height, 0f);
			default: return Vector3.zero;
		}
	}
}
