/*
 * Performs the tweens behind UIController's panels. It listens for the global LeanTween UI_ACTIVE
 * and UI_DEACTIVE events, ignores panels its own controller does not list, and starts a slide,
 * fade, pop or flip chosen by the panel's transitionType. Tweens of panels not flagged
 * isIndividual are counted on the controller. When they finish, they report back through
 * OnComplete, which runs the controller's completion callbacks and counter decrement. Fade-out and
 * pop-out also move the panel to its outside position once they end.
 */
using UnityEngine;
using System;

public class UIManager : MonoBehaviour {

	UIController uiController;

	Action OnComplete;
	Action OnCompleteTransition;

	public void OnAwake()
	{
		uiController = GetComponent<UIController>();
		AddEventListener();
	}

	void AddEventListener()
	{
		OnComplete += OnCompleteTween;
		// OnCompleteTransition is still null here, so this adds nothing and OnComplete holds only
		// OnCompleteTween.
		OnComplete += OnCompleteTransition;
		LeanTween.addListener((int)DataManager.LeanTweenEvent.UI_ACTIVE, TransitionActive);
		LeanTween.addListener((int)DataManager.LeanTweenEvent.UI_DEACTIVE, TransitionDeactive);
	}

	void OnDestroy()
	{
		// Unregisters the same handlers so a destroyed manager no longer receives these events.
		LeanTween.removeListener((int)DataManager.LeanTweenEvent.UI_ACTIVE, TransitionActive);
		LeanTween.removeListener((int)DataManager.LeanTweenEvent.UI_DEACTIVE, TransitionDeactive);
	}


	void TransitionActive(LTEvent e)
	{
		// The event payload must be a UISystem; any other object makes this cast throw.
		UISystem sys = (UISystem)e.data;
		if(!IsOwnSystem(sys)) return;

		// Transition types not listed here start no tween and leave the counter unchanged.
		switch(sys.transitionType)
		{

			case TransitionType.SLIDE:
			SlideIn(sys);
			break;

			case TransitionType.FADE:
			FadeIn(sys);
			break;

			case TransitionType.POP:
			PopIn(sys);
			break;
			case TransitionType.FLIP:
			FlipIn(sys);
			break;
		}
		
		
	}

	void TransitionDeactive(LTEvent e)
	{
		UISystem sys = (UISystem)e.data;
		if(!IsOwnSystem(sys)) return;

		switch(sys.transitionType)
		{
			case TransitionType.SLIDE:
			SlideOut(sys);
			break;
			case TransitionType.FADE:
			FadeOut(sys);
			break;
			case TransitionType.POP:
			PopOut(sys);
			break;
			case TransitionType.FLIP:
			FlipOut(sys);
			break;
		}
		
		
	}

	// The LeanTween listeners are global, so every UIManager hears every panel: tween (and count)
	// only the panels of this manager's own UIController.
	bool IsOwnSystem(UISystem _sys)
	{
		return uiController.allUI.Exists(item => item.uiSystem == _sys || (item.uiSystems != null && item.uiSystems.Contains(_sys)));
	}

	void SlideIn(UISystem _go)
	{
		_go.BackToStartingPosition();
		// Counted tweens end in OnComplete. Individual ones neither raise the counter nor fire the
		// controller's callbacks.
		if(!_go.isIndividual)
		{
			uiController.OnStartingTransitionCounter();
			LeanTween.move(_go.gameObject, _go.originPos, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnComplete(OnComplete);	
		}
		else
		{
			LeanTween.move(_go.gameObject, _go.originPos, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime);
		}
	}
	void SlideOut(UISystem _go)
	{
		Vector2 outPos = _go.GoToOutsidePosition();
		if(!_go.isIndividual)
		{
			uiController.OnStartingTransitionCounter();
			LeanTween.move(_go.gameObject, outPos, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnComplete(OnComplete);	
		}
		else
		{
			LeanTween.move(_go.gameObject, outPos, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime);
		}
	}

	void FadeIn(UISystem _go)
	{
		_go.BackToStartingPosition();
		if(!_go.isIndividual)
		{
			uiController.OnStartingTransitionCounter();
			LeanTween.value(_go.gameObject, SetAlpha, 0, 1, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnUpdateParam(_go).setOnComplete(OnComplete);	
		}
		else
		{
			LeanTween.value(_go.gameObject, SetAlpha, 0, 1, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnUpdateParam(_go);
		}
	}

	void FadeOut(UISystem _go)
	{
		
		
		if(!_go.isIndividual)
		{
			uiController.OnStartingTransitionCounter();
			// The field serves only as a scratch delegate. It gets a closure for this panel and is
			// combined with OnComplete so the move runs before the controller callbacks. It is
			// then reset so the next call does not inherit it.
			OnCompleteTransition += ()=> {OnTransitionOutFinish(_go);};
			LeanTween.value(_go.gameObject, SetAlpha, 1, 0, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnUpdateParam(_go).setOnComplete(OnCompleteTransition + OnComplete);
			OnCompleteTransition = null;
		}
		else
		{
			OnCompleteTransition += ()=> {OnTransitionOutFinish(_go);};
			LeanTween.value(_go.gameObject, SetAlpha, 1, 0, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnUpdateParam(_go).setOnComplete(OnCompleteTransition);
			OnCompleteTransition = null;
		}

		
	}

	void PopIn(UISystem _go)
	{

		_go.BackToStartingPosition();
		if(!_go.isIndividual)
		{
			uiController.OnStartingTransitionCounter();
			LeanTween.scale(_go.gameObject, new Vector2(1,1), SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnComplete(OnComplete);
		}
		else
		{
			LeanTween.scale(_go.gameObject, new Vector2(1,1), SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime);
		}
		
	}

	void PopOut(UISystem _go)
	{

		Vector2 popOutVal = _go.PopOutValue();

		if(!_go.isIndividual)
		{
			uiController.OnStartingTransitionCounter();
			OnCompleteTransition += ()=> {OnTransitionOutFinish(_go);};
			LeanTween.scale(_go.gameObject, popOutVal, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnComplete(OnCompleteTransition + OnComplete);
			OnCompleteTransition = null;
		}
		else
		{
			OnCompleteTransition += ()=> {OnTransitionOutFinish(_go);};
			LeanTween.scale(_go.gameObject, popOutVal, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnComplete(OnCompleteTransition);
			OnCompleteTransition = null;
		}
		
		
	}

	void FlipIn(UISystem _go)
	{
		if(!_go.isIndividual)
		{
			uiController.OnStartingTransitionCounter();
			// A 359-degree turn about the up axis; FlipOut plays the same rotation.
			LeanTween.rotateAround(_go.gameObject, Vector3.up , 359, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnComplete(OnComplete);	
		}
		else
		{
			LeanTween.rotateAround(_go.gameObject, Vector3.up , 359, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime);	
		}
	}
	void FlipOut(UISystem _go)
	{
		if(!_go.isIndividual)
		{
			uiController.OnStartingTransitionCounter();
			LeanTween.rotateAround(_go.gameObject, Vector3.up , 359, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnComplete(OnComplete);
		}
		else
		{
			LeanTween.rotateAround(_go.gameObject, Vector3.up , 359, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime);	
		}
	}
	void OnTransitionOutFinish(UISystem _go)
	{
		// The Vector2 widens to a Vector3 with z set to 0, and it is applied as a world position.
		_go.transform.position = _go.GoToOutsidePosition();
	}

	void SetAlpha(float _alpha, object _go)
	{

		// Update callback for the fade tweens; the panel arrives as the setOnUpdateParam argument.
		UISystem go = _go as UISystem;
		go.group.alpha = _alpha;
	}

	float SetSpeed(UISystem _go)
	{

		float calSpeed = 0;

		// Speeds 1 to 11 map to (11 - speed) / 10 seconds: 1 gives 1.0, 6 gives 0.5 and 11 gives
		// 0. Zero and values above 11 give 0, while a negative speed such as -1 gives 1.2.
		if(_go.transitionSpeed != 0 && _go.transitionSpeed <= 11)
		{
			calSpeed = (11 - _go.transitionSpeed)/10f;
		}
		
		return calSpeed;
	}

	void OnCompleteTween()
	{
		// Callbacks run before the decrement, so CheckTotalTweening called inside them still
		// counts the tween that just ended.
		if(uiController.OnCompleteTransition != null)
		uiController.OnCompleteTransition();
		


		if(uiController.OnTransitionCounter != null)
		uiController.OnTransitionCounter();
	}

}
