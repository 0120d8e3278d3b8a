/*
 * Shows at most one Chartboost interstitial each time DataManager's ads flag is set. The component
 * persists across scenes and initialises the ad SDK on Start. On each scene load it checks the
 * flag, a random roll and the scene name before calling AdsManager. Showing an ad clears the flag,
 * so later loads skip ads until the flag is set again.
 */
using UnityEngine;

public class AdsHandler : MonoBehaviour {

	/// <summary>
	/// Threshold compared with Random.value; because Random.value never exceeds 1.0, a value of 1
	/// makes every roll pass.
	/// </summary>
	float showPercentage = 1;

	void Start () {
		DontDestroyOnLoad(gameObject);
		InitAds();
	}

	void OnLevelWasLoaded()
	{
		Debug.Log("Is Show Ads : " + DataManager.Instance.IsShowAds + " At Scene : " + Application.loadedLevelName);
		
		if(DataManager.Instance.IsShowAds)
 		{
 			float showChance = Random.value;
 			if(showChance <= showPercentage)
 			{
				switch(Application.loadedLevelName)
				{
					case "CharacterSelection":
						Debug.Log("Show Character Selection Advertisment Now");
						ShowAds(AdsType.CHARTBOOST);
						break;
					case "TournamentScene":
						Debug.Log("Show Tournament Ads : " + TournamentDataManager.GetInstance().GetIsPlaying());
						// In the tournament scene an ad appears only while TournamentDataManager
						// reports no match in progress.
						if(!TournamentDataManager.GetInstance().GetIsPlaying())
						{
							Debug.Log("Show Tournament Selection Advertisment Now");
							ShowAds(AdsType.CHARTBOOST);
						}
						break;
				}
			}
		}
	}

	void ShowAds(AdsType _type)
	{
		switch(_type)
		{
			case AdsType.CHARTBOOST:
				Debug.Log("Show ChartBoost Ads");
				AdsManager.Instance.ShowAds(AdsType.CHARTBOOST, "Level Complete");
				break;
			case AdsType.ADMOB:
				break;
			case AdsType.SMAATO:
				break;
		}

		// The flag is cleared for every type, so the ADMOB and SMAATO cases also use up the flag
		// without showing anything.
		DataManager.Instance.IsShowAds = false;
	}

	public void TestAds()
	{
		AdsManager.Instance.ShowAds(AdsType.CHARTBOOST, "Level Complete");
	}

	public void InitAds()
	{
		AdsManager.Instance.Init(AdsType.CHARTBOOST);
	}
}
