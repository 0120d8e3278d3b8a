/*
 * Lazily created singleton around the Android Flurry plugin. The first access to Instance tries to
 * start a session, but only while the network is reachable, choosing the API key by DataManager's
 * build version. Each LogEvent overload retries the session start when none is running, then
 * forwards the event only while the network is reachable, otherwise it just logs the reason. The
 * FlurryEventType overloads use the enum member's name as the event key.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryAnalyticsController : MonoBehaviour 
{
	readonly string IOSAppID = "YOUR_FLURRY_IOS_API_KEY";
	readonly string IOSTalvirioAppID = "YOUR_FLURRY_IOS_TALVIRIO_API_KEY";
	readonly string AndroidAppID = "YOUR_FLURRY_ANDROID_API_KEY";
	readonly string AndroidTalvirioAppID = "YOUR_FLURRY_ANDROID_TALVIRIO_API_KEY";
	
	/// <summary>
	/// Static flag checked before every event; it is set true only when a start was attempted with
	/// network available.
	/// </summary>
	static bool isStartSession;

	static FlurryAnalyticsController instance = null;
	public static FlurryAnalyticsController Instance 
	{
	    get 
	    {
	        // Persistence comes from Awake's DontDestroyOnLoad, which runs during AddComponent,
	        // before the session start below.
	        if(instance == null)
	        {
	            GameObject container = new GameObject("~FlurryAnalyticController");
	            container.AddComponent<FlurryAnalyticsController>();
	            instance = container.GetComponent<FlurryAnalyticsController>();
	            instance.StartFlurrySession();
	        }
	        return instance;
	     }
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
			
	private void StartFlurrySession()
	{
		// With no network the session is left unstarted; the next LogEvent call tries again.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			isStartSession = true;

			if(DataManager.Instance.JumpSmashVersion == JumpSmashVersion.TALVIRIO)
			{
				Debug.Log("Init Talvirio Flurry");
				FlurryAndroid.onStartSession(AndroidTalvirioAppID, false, false);
			}
			else
			{
				Debug.Log("Init Global Flurry");
				FlurryAndroid.onStartSession(AndroidAppID, false, false);
			}
			Debug.Log("StartSession");
		}
		else
		{
			isStartSession = false;
		}
	}
	
	public void SetGender(string _gender)
	{
	}
	/// <summary>
	/// Age goes straight to the plugin, with no session or network check.
	/// </summary>
	public void SetAge(int _age)
	{		
		FlurryAndroid.setAge(_age);
	}
	
	public void LogEvent(FlurryEventType _eventData, bool _isTimed)
	{
		LogEvent(_eventData.ToString(), _isTimed );
	}
		
	public void LogEvent(string _eventKey, bool _isTimed)
	{
		// A failed retry here leaves the flag false, so the event is dropped with only a debug
		// message.
		if (!isStartSession)
		{
			StartFlurrySession();
		}
		if (isStartSession)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				Debug.Log("Event Logged with : " + _eventKey);
				FlurryAndroid.logEvent(_eventKey, _isTimed);
			}
			else
			{
				Debug.Log ("FlurryAnalytic Info : No Internet Access!");
			}
		}
		else
		{
			Debug.Log ("FlurryAnalytic Info : The Session Not Start");
		}
	}
	
	public void LogEvent(FlurryEventType _eventData, Dictionary<string, string> _data, bool _isTimed)
	{
		LogEvent(_eventData.ToString(), _data, _isTimed);
	}
	
	public void LogEvent(string _eventKey, Dictionary<string, string> _data, bool _isTimed)
	{
		
		if(!isStartSession)
		{
			StartFlurrySession();
		}
		
		if(isStartSession)
		{
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				FlurryAndroid.logEvent(_eventKey, _data, _isTimed);
			}
			else
			{
				Debug.Log("FlurryAnalytic Info : No Internet Access!");
			}
		}
		else
		{
			Debug.Log("FlurryAnalytic Info : The Session Not Start");
		}
	}
	
	/// <summary>
	/// Calls the plugin directly with no session or network check; the key should match the one
	/// used for the timed LogEvent.
	/// </summary>
	public void EndTimedEvent(string _eventData)
	{
		FlurryAndroid.endTimedEvent(_eventData);
	}
}
