/*
 * Serializable description of one UI panel, or a group of panels, and the transition settings to
 * use for it. UIController matches entries by name and copies these fields onto each UISystem just
 * before activating it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class TempUISystem {

	public string name;
	public bool isGroup;
	public bool isIndividual;
	public UISystem uiSystem;
	public List<UISystem> uiSystems;
	public TransitionType transitionType;
	public LeanTweenType movementType;
	/// <summary>
	/// UIManager.SetSpeed maps this to a duration of (11 - speed) / 10 seconds, so the default 6
	/// gives 0.5 s; 0 or values above 11 give 0.
	/// </summary>
	public int transitionSpeed = 6;
	public float delayTime;
	public bool isCustom;

	public SlideInDirection transitionSlideIn;
	public SlideOutDirection transitionSlideOut;
	public PopDirection popDirection;
	public Vector2 customPos;

	public TempUISystem()
	{
		
	}
	public TempUISystem(string _name ,UISystem _system, TransitionType _type, LeanTweenType _leanTween)
	{
		name = _name;
		isGroup = false;
		isIndividual = false;
		uiSystem = _system;
		transitionType = _type;
		movementType = _leanTween;
	}

	/// <summary>
	/// Marks the entry as a group, so uiSystems is read instead of uiSystem.
	/// </summary>
	public TempUISystem(string _name ,List<UISystem> _systems, TransitionType _type, LeanTweenType _leanTween)
	{
		name = _name;
		isGroup = true;
		isIndividual = false;
		uiSystems = _systems;
		transitionType = _type;
		movementType = _leanTween;
	}

	public void SetSlide(SlideInDirection _in, SlideOutDirection _out)
	{
		transitionSlideIn = _in;
		transitionSlideOut = _out;
	}

	public void SetPop(PopDirection _direction)
	{
		popDirection = _direction;
	}

	public void SetIsCustom(bool _isCustom, Vector2 _customPos)
	{
		isCustom = _isCustom;
		customPos = _customPos;
	}

	public void SetSpeed(int _speed)
	{
		transitionSpeed = _speed;
	}

	public void SetDelayTime(float _time)
	{
		delayTime = _time;
	}
}
