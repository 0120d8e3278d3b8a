/*
 * Keeps a named list of panel entries and turns them on or off with transitions. Awake attaches or
 * finds the UIManager on the same object and wakes every registered panel. Each ActivateUI
 * overload first checks that none of the targeted panels is still tweening, then copies the
 * entry's transition settings onto every panel and calls its SetActive. UIManager runs the tweens
 * and calls OnStartingTransitionCounter when a counted tween starts. When that tween completes,
 * UIManager invokes OnCompleteTransition and then OnTransitionCounter, which lowers
 * transitionCounter again. Callers register completion callbacks with ClearOnCompleteTrasition and
 * AddOnCompleteTransition before activating.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIController : MonoBehaviour {

	/// <summary>
	/// Entries are matched by name string in every lookup; several entries may share a name, and
	/// all of them are acted on.
	/// </summary>
	public List<TempUISystem> allUI = new List<TempUISystem>(1);

	UIManager uiManager;

	/// <summary>
	/// UIManager fires this once per completed counted tween, not once per ActivateUI call: a
	/// three-member group fires it three times.
	/// </summary>
	public Action OnCompleteTransition;

	/// <summary>
	/// UIManager invokes this right after OnCompleteTransition; Initialize subscribes the counter
	/// decrement to it.
	/// </summary>
	public Action OnTransitionCounter; 
	/// <summary>
	/// Number of counted tweens started and not yet completed; it rises in
	/// OnStartingTransitionCounter and falls through OnTransitionCounter.
	/// </summary>
	private int transitionCounter;

	void Awake()
	{
		// Subscribes the counter decrement before the manager and panels are woken.
		Initialize();

		// Reuses a UIManager already on this object or adds one. UIManager.OnAwake finds this
		// controller with GetComponent, so both must share the GameObject.
		if(GetComponent<UIManager>() == null)
		{
			uiManager = gameObject.AddComponent<UIManager>();
		}
		else
		{
			uiManager = GetComponent<UIManager>();
		}
		
		// Runs before the panels' OnAwake calls below, so the LeanTween listeners are registered
		// first.
		uiManager.OnAwake();

		// Only entries present in the serialized list at this point are woken here; entries added
		// later go through AddUISystem, which calls Initialize instead.
		foreach (var item in allUI)
		{
			if(!item.isGroup)
			{
				if(item.uiSystem != null)
				{
					item.uiSystem.OnAwake();
				}
			}
			else
			{
				foreach(var items in item.uiSystems)
				{
					if(items != null)
					{
						items.OnAwake();
					}
					
				}
			}
		}
	}
	
	public void AddOnCompleteTransition (Action _callback)
	{
		if(_callback != null)
		{
			// Removing first means adding the same callback twice leaves one subscription, so it
			// still runs once per completed tween.
			OnCompleteTransition -= _callback;
			OnCompleteTransition += _callback;
		}
	}
	
	public void ClearOnCompleteTrasition ()
	{
		// Drops every callback, including ones added by any other caller of this controller.
		OnCompleteTransition = null;
	}

	public void AddUISystem(TempUISystem _temp)
	{
		allUI.Add(_temp);

		if(!_temp.isGroup)
		{
			// Single entries must carry a non-null uiSystem, and groups non-null members, because
			// there is no null check here as there is in Awake.
			_temp.uiSystem.Initialize();
		}
		else
		{
			foreach(var item in _temp.uiSystems)
			{
				item.Initialize();
			}
		}
	}

	public void RemoveUISystem(string _name)
	{
		// Removes every entry with that name; a name with no match leaves the list unchanged.
		allUI.RemoveAll(item => item.name == _name);
	}
	/// <summary>
	/// Called once from Awake. Calling it again would subscribe the decrement twice and lower the
	/// counter by two per tween.
	/// </summary>
	void Initialize()
	{
		OnTransitionCounter += OnCompleteTransitionCounter;
	}

	public void OnStartingTransitionCounter()
	{
		// UIManager calls this just before it starts a counted tween.
		transitionCounter++;
	}

	void OnCompleteTransitionCounter()
	{
		transitionCounter--;
	}

	/// <summary>
	/// Counted tweens still running; CheckIsDone polls each panel's CheckIsTweening instead of
	/// using this value.
	/// </summary>
	public int CheckTotalTweening()
	{
		return transitionCounter;
	}
	
	/// <summary>
	/// Overwrites originPos on every non-null panel of each entry whose name is listed; a name
	/// listed twice just writes the same value twice.
	/// </summary>
	public void SetStartingPosition(Vector3 _pos,params string[] _names)
	{
		if(allUI.Count == 0)
		{
			Debug.LogError("No UI is assign");
			return;
		}
		foreach (var item in allUI)
		{
			foreach (var name in _names)
			{
				if(item.name == name)
				{
					if(!item.isGroup)
					{
						if(item.uiSystem != null)
						{
							item.uiSystem.originPos = _pos;
						}
					}
					else
					{
						for(int i = 0; i < item.uiSystems.Count; i ++)
						{
							if(item.uiSystems[i] != null)
							{
								item.uiSystems[i].originPos = _pos;
							}
						}
					}
				}
			}
		}
	}

	public void ActivateUI()
	{
		// If any registered panel is still tweening, the call is dropped, not queued.
		if(CheckIsDone())
		{
			// Reached only after CheckIsDone, which returns true for an empty list, so an empty
			// list does end up at this log.
			if(allUI.Count == 0)
			{
				Debug.LogError("No UI is assign");
				return;
			}
			foreach (var item in allUI)
			{
				if(!item.isGroup)
				{
					if(item.uiSystem != null)
					{
						// Settings are pushed onto the panel on every call, so changes to the
						// entry take effect at the next activation.
						item.uiSystem.transitionType = item.transitionType;
						item.uiSystem.movementType = item.movementType;
						item.uiSystem.isCustom = item.isCustom;
						item.uiSystem.transitionSlideIn = item.transitionSlideIn;
						item.uiSystem.transitionSlideOut = item.transitionSlideOut;
						item.uiSystem.popDirection = item.popDirection;
						item.uiSystem.customPos = item.customPos;
						item.uiSystem.transitionSpeed = item.transitionSpeed;
						item.uiSystem.delayTime = item.delayTime;
						item.uiSystem.isIndividual = item.isIndividual;
						item.uiSystem.SetActive();
					}
				}
				else
				{
					// Null members are skipped but still use up an index, so with a null at
					// position 1 the member at position 2 gets twice the base delay.
					for(int i = 0; i < item.uiSystems.Count; i ++)
					{
						if(item.uiSystems[i] != null)
						{
							item.uiSystems[i].transitionType = item.transitionType;
							item.uiSystems[i].movementType = item.movementType;
							item.uiSystems[i].isCustom = item.isCustom;
							item.uiSystems[i].transitionSlideIn = item.transitionSlideIn;
							item.uiSystems[i].transitionSlideOut = item.transitionSlideOut;
							item.uiSystems[i].popDirection = item.popDirection;
							item.uiSystems[i].customPos = item.customPos;
							item.uiSystems[i].transitionSpeed = item.transitionSpeed;
							// Group members start one after another: with delayTime 0.2 the
							// members get 0, 0.2 and 0.4 seconds, so the first member never waits.
							item.uiSystems[i].delayTime = item.delayTime * i;
							item.uiSystems[i].isIndividual = item.isIndividual;
							item.uiSystems[i].SetActive();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Same as the parameterless overload, except that the requested state is passed to each
	/// panel's SetActive.
	/// </summary>
	public void ActivateUI(bool _isActive)
	{
		if(CheckIsDone())
		{
			if(allUI.Count == 0)
			{
				Debug.LogError("No UI is assign");
				return;
			}
			foreach (var item in allUI)
			{
				if(!item.isGroup)
				{
					if(item.uiSystem != null)
					{
						item.uiSystem.transitionType = item.transitionType;
						item.uiSystem.movementType = item.movementType;
						item.uiSystem.isCustom = item.isCustom;
						item.uiSystem.transitionSlideIn = item.transitionSlideIn;
						item.uiSystem.transitionSlideOut = item.transitionSlideOut;
						item.uiSystem.popDirection = item.popDirection;
						item.uiSystem.customPos = item.customPos;
						item.uiSystem.transitionSpeed = item.transitionSpeed;
						item.uiSystem.delayTime = item.delayTime;
						item.uiSystem.isIndividual = item.isIndividual;
						item.uiSystem.SetActive(_isActive);
					}
				}
				else
				{
					for(int i = 0; i < item.uiSystems.Count; i ++)
					{
						if(item.uiSystems[i] != null)
						{
							item.uiSystems[i].transitionType = item.transitionType;
							item.uiSystems[i].movementType = item.movementType;
							item.uiSystems[i].isCustom = item.isCustom;
							item.uiSystems[i].transitionSlideIn = item.transitionSlideIn;
							item.uiSystems[i].transitionSlideOut = item.transitionSlideOut;
							item.uiSystems[i].popDirection = item.popDirection;
							item.uiSystems[i].customPos = item.customPos;
							item.uiSystems[i].transitionSpeed = item.transitionSpeed;
							item.uiSystems[i].delayTime = item.delayTime * i;
							item.uiSystems[i].isIndividual = item.isIndividual;
							item.uiSystems[i].SetActive(_isActive);
						}
					}
				}
			}
		}
		
	}
	

	public void ActivateUI(params string[] _names)
	{
		// Only the named entries are checked for running tweens, so panels under other names may
		// still be moving.
		if(CheckIsDone(_names))
		{
			if(allUI.Count == 0)
			{
				Debug.LogError("No UI is assign");
				return;
			}
			foreach (var item in allUI)
			{
				// Each entry is compared against every name, so a name passed twice activates its
				// panels twice.
				foreach (var name in _names)
				{
					if(item.name == name)
					{
						if(!item.isGroup)
						{
							if(item.uiSystem != null)
							{
								item.uiSystem.transitionType = item.transitionType;
								item.uiSystem.movementType = item.movementType;
								item.uiSystem.isCustom = item.isCustom;
								item.uiSystem.transitionSlideIn = item.transitionSlideIn;
								item.uiSystem.transitionSlideOut = item.transitionSlideOut;
								item.uiSystem.popDirection = item.popDirection;
								item.uiSystem.customPos = item.customPos;
								item.uiSystem.transitionSpeed = item.transitionSpeed;
								item.uiSystem.delayTime = item.delayTime;
								item.uiSystem.isIndividual = item.isIndividual;
								item.uiSystem.SetActive();
							}
						}
						else
						{
							for(int i = 0; i < item.uiSystems.Count; i ++)
							{
								if(item.uiSystems[i] != null)
								{
									item.uiSystems[i].transitionType = item.transitionType;
									item.uiSystems[i].movementType = item.movementType;
									item.uiSystems[i].isCustom = item.isCustom;
									item.uiSystems[i].transitionSlideIn = item.transitionSlideIn;
									item.uiSystems[i].transitionSlideOut = item.transitionSlideOut;
									item.uiSystems[i].popDirection = item.popDirection;
									item.uiSystems[i].customPos = item.customPos;
									item.uiSystems[i].transitionSpeed = item.transitionSpeed;
									item.uiSystems[i].delayTime = item.delayTime * i;
									item.uiSystems[i].isIndividual = item.isIndividual;
									item.uiSystems[i].SetActive();
								}
							}
						}
					}
				}
			}
			
		}
	}

	/// <summary>
	/// Named variant of ActivateUI(bool), with the same per-member stagger for groups.
	/// </summary>
	public void ActivateUI(bool _isActivate, params string[] _names)
	{
		if(CheckIsDone(_names))
		{
			if(allUI.Count == 0)
			{
				Debug.LogError("No UI is assign");
				return;
			}
			foreach (var item in allUI)
			{
				foreach (var name in _names)
				{
					if(item.name == name)
					{
						if(!item.isGroup)
						{
							if(item.uiSystem != null)
							{
								item.uiSystem.transitionType = item.transitionType;
								item.uiSystem.movementType = item.movementType;
								item.uiSystem.isCustom = item.isCustom;
								item.uiSystem.transitionSlideIn = item.transitionSlideIn;
								item.uiSystem.transitionSlideOut = item.transitionSlideOut;
								item.uiSystem.popDirection = item.popDirection;
								item.uiSystem.customPos = item.customPos;
								item.uiSystem.transitionSpeed = item.transitionSpeed;
								item.uiSystem.delayTime = item.delayTime;
								item.uiSystem.isIndividual = item.isIndividual;
								item.uiSystem.SetActive(_isActivate);
							}
						}
						else
						{
							for(int i = 0; i < item.uiSystems.Count; i ++)
							{
								if(item.uiSystems[i] != null)
								{
									item.uiSystems[i].transitionType = item.transitionType;
									item.uiSystems[i].movementType = item.movementType;
									item.uiSystems[i].isCustom = item.isCustom;
									item.uiSystems[i].transitionSlideIn = item.transitionSlideIn;
									item.uiSystems[i].transitionSlideOut = item.transitionSlideOut;
									item.uiSystems[i].popDirection = item.popDirection;
									item.uiSystems[i].customPos = item.customPos;
									item.uiSystems[i].transitionSpeed = item.transitionSpeed;
									item.uiSystems[i].delayTime = item.delayTime * i;
									item.uiSystems[i].isIndividual = item.isIndividual;
									item.uiSystems[i].SetActive(_isActivate);
								}
							}
						}
					}
				}
			}
			
		}
	}

	public void ActivateUI(float _delayTime, params string[] _names)
	{
		if(CheckIsDone(_names))
		{
			if(allUI.Count == 0)
			{
				Debug.LogError("No UI is assign");
				return;
			}
			foreach (var item in allUI)
			{
				foreach (var name in _names)
				{
					if(item.name == name)
					{
						if(!item.isGroup)
						{
							if(item.uiSystem != null)
							{
								item.uiSystem.transitionType = item.transitionType;
								item.uiSystem.movementType = item.movementType;
								item.uiSystem.isCustom = item.isCustom;
								item.uiSystem.transitionSlideIn = item.transitionSlideIn;
								item.uiSystem.transitionSlideOut = item.transitionSlideOut;
								item.uiSystem.popDirection = item.popDirection;
								item.uiSystem.customPos = item.customPos;
								item.uiSystem.transitionSpeed = item.transitionSpeed;
								item.uiSystem.delayTime = _delayTime;
								item.uiSystem.isIndividual = item.isIndividual;
								item.uiSystem.SetActive();
							}
						}
						else
						{
							for(int i = 0; i < item.uiSystems.Count; i ++)
							{
								if(item.uiSystems[i] != null)
								{
									item.uiSystems[i].transitionType = item.transitionType;
									item.uiSystems[i].movementType = item.movementType;
									item.uiSystems[i].isCustom = item.isCustom;
									item.uiSystems[i].transitionSlideIn = item.transitionSlideIn;
									item.uiSystems[i].transitionSlideOut = item.transitionSlideOut;
									item.uiSystems[i].popDirection = item.popDirection;
									item.uiSystems[i].customPos = item.customPos;
									item.uiSystems[i].transitionSpeed = item.transitionSpeed;
									// Here _delayTime replaces the entry's delay and is not
									// multiplied by the member index, so all group members start
									// together.
									item.uiSystems[i].delayTime = _delayTime;
									item.uiSystems[i].isIndividual = item.isIndividual;
									item.uiSystems[i].SetActive();
								}
							}
						}
					}
				}
			}
			
		}
	}

	/// <summary>
	/// Combines the explicit state with the shared, unstaggered delay.
	/// </summary>
	public void ActivateUI(bool _isActivate, float _delayTime, params string[] _names)
	{
		if(CheckIsDone(_names))
		{
			if(allUI.Count == 0)
			{
				Debug.LogError("No UI is assign");
				return;
			}
			foreach (var item in allUI)
			{
				foreach (var name in _names)
				{
					if(item.name == name)
					{
						if(!item.isGroup)
						{
							if(item.uiSystem != null)
							{
								item.uiSystem.transitionType = item.transitionType;
								item.uiSystem.movementType = item.movementType;
								item.uiSystem.isCustom = item.isCustom;
								item.uiSystem.transitionSlideIn = item.transitionSlideIn;
								item.uiSystem.transitionSlideOut = item.transitionSlideOut;
								item.uiSystem.popDirection = item.popDirection;
								item.uiSystem.customPos = item.customPos;
								item.uiSystem.transitionSpeed = item.transitionSpeed;
								item.uiSystem.delayTime = _delayTime;
								item.uiSystem.isIndividual = item.isIndividual;
								item.uiSystem.SetActive(_isActivate);
							}
						}
						else
						{
							for(int i = 0; i < item.uiSystems.Count; i ++)
							{
								if(item.uiSystems[i] != null)
								{
									item.uiSystems[i].transitionType = item.transitionType;
									item.uiSystems[i].movementType = item.movementType;
									item.uiSystems[i].isCustom = item.isCustom;
									item.uiSystems[i].transitionSlideIn = item.transitionSlideIn;
									item.uiSystems[i].transitionSlideOut = item.transitionSlideOut;
									item.uiSystems[i].popDirection = item.popDirection;
									item.uiSystems[i].customPos = item.customPos;
									item.uiSystems[i].transitionSpeed = item.transitionSpeed;
									item.uiSystems[i].delayTime = _delayTime;
									item.uiSystems[i].isIndividual = item.isIndividual;
									item.uiSystems[i].SetActive(_isActivate);
								}
							}
						}
					}
				}
			}
			
		}
	}

	/// <summary>
	/// Returns false at the first non-null panel that reports a running tween. With no entries, or
	/// only null panels, it returns true.
	/// </summary>
	bool CheckIsDone()
	{
		bool result = true;
		foreach (var item in allUI)
		{
			if(!item.isGroup)
			{
				if(item.uiSystem != null)
				{
					if(item.uiSystem.CheckIsTweening())
					{
						return false;
					}
					else
						result = true;
				}
			}
			else
			{
				
				for(int i = 0; i < item.uiSystems.Count; i ++)
				{
					if(item.uiSystems[i] != null)
					{
						if(item.uiSystems[i].CheckIsTweening())
						{
							return false;
						}
						else
							result = true;
					}
				}
			}
		}
		return result;
	}

	bool CheckIsDone(params string[] _names)
	{
		// With an empty name list, or names that match nothing, nothing is checked and the result
		// is true.
		bool result = true;
		foreach (var item in allUI)
		{
			foreach (var name in _names)
			{
				if(item.name == name)
				{
					if(!item.isGroup)
					{
						if(item.uiSystem != null)
						{
							if(item.uiSystem.CheckIsTweening())
							{
								return false;
							}
							else
								result = true;
						}
					}
					else
					{
						
						for(int i = 0; i < item.uiSystems.Count; i ++)
						{
							if(item.uiSystems[i] != null)
							{
								if(item.uiSystems[i].CheckIsTweening())
								{
									return false;
								}
								else
									result = true;
							}
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// For a single entry, returns that panel's isActive. For a group, returns true only if every
	/// non-null member is active, stopping at the first inactive one. When several entries share
	/// the name, the last one that sets result wins. An empty group leaves result unchanged, which
	/// is false if nothing set it earlier.
	/// </summary>
	public bool CheckIsActive(string _name)
	{
		bool result = false;

		foreach (var item in allUI)
		{
			if(item.name == _name)
			{
				if(!item.isGroup)
				{
					if(item.uiSystem != null)
					{
						result = item.uiSystem.isActive;
					}
				}
				else
				{
					for(int i = 0; i < item.uiSystems.Count; i ++)
					{
						if(item.uiSystems[i] != null)
						{
							if(item.uiSystems[i].isActive)
							{
								result = true;
							}
							else
							{
								result = false;
								break;
							}
						}
					}
				}
			}
		}
		return result;
	}
}
