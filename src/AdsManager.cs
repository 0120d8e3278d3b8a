/*
 * Lazily created singleton that persists across scenes and forwards ad calls to the Android
 * Chartboost plugin. Init chooses the credential pair by build version, and ShowAds routes by ad
 * type, where only CHARTBOOST does anything.
 */
using UnityEngine;


public class AdsManager : MonoBehaviour {
	private static AdsManager instance;

	public static AdsManager Instance
	{
		get
		{
			// The first access builds its own GameObject, attaches the component and marks it
			// persistent, so no scene has to contain one.
			if(instance == null)
			{
				GameObject container = new GameObject("~AdsManager");
				container.AddComponent<AdsManager>();
				instance = container.GetComponent<AdsManager>();
				DontDestroyOnLoad(container);						
			}
			return instance;
		}
	}

	void Awake()
	{
	}

	public void Init(AdsType _type)
	{
		Debug.Log("Init AdsManager");
		switch(_type)
		{
			case AdsType.CHARTBOOST:
				if(DataManager.Instance.JumpSmashVersion == JumpSmashVersion.TALVIRIO)
				{
					ChartboostAndroid.init(AdsData.androidTalvirioChartBoostId,AdsData.androidTalvirioChartBoostSignatureId,true);
				}
				else
				{
					ChartboostAndroid.init(AdsData.androidChartBoostId,AdsData.androidChartBoostSignatureId,true);
				}
				break;
			default:
				Debug.Log("There are not selection given for Init in AdsManager");
				break;
		}
	}

	public void ShowAds (AdsType _type, string _location = "")
	{
		switch (_type)
		{
			case AdsType.CHARTBOOST :
				showChartBoostAds(_location);
				break;
			default:
				Debug.Log ("There are no selection given for Show Ads in AdsManager!");
				break;
		}
	}
	private void showChartBoostAds(string _location){

		// For a named location the interstitial is shown and, if none is cached for that location,
		// caching is requested so the next call has one ready; an empty location shows with null
		// and caches nothing.
		if(_location != string.Empty){
			ChartboostAndroid.showInterstitial(_location);
			if(!ChartboostAndroid.hasCachedInterstitial(_location)){
				ChartboostAndroid.cacheInterstitial(_location);
			}
		}else{
			ChartboostAndroid.showInterstitial(null);
		}
	}
}
