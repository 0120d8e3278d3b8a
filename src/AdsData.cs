/// <summary>
/// Static Chartboost app ID and signature pairs, split by platform and by the TALVIRIO build;
/// AdsManager.Init picks the Android pair that matches DataManager.Instance.JumpSmashVersion and
/// passes both strings to ChartboostAndroid.init.
/// </summary>
public class AdsData {

	public static string iosChartBoostId = "YOUR_CHARTBOOST_IOS_APP_ID";
	public static string iosChartBoostSignatureId = "YOUR_CHARTBOOST_IOS_APP_SIGNATURE";

	public static string iosTalvirioChartBoostId = "YOUR_CHARTBOOST_IOS_TALVIRIO_APP_ID";
	public static string iosTalvirioChartBoostSignatureId = "YOUR_CHARTBOOST_IOS_TALVIRIO_APP_SIGNATURE";

	public static string androidChartBoostId = "YOUR_CHARTBOOST_ANDROID_APP_ID";
	public static string androidChartBoostSignatureId = "YOUR_CHARTBOOST_ANDROID_APP_SIGNATURE";

	public static string androidTalvirioChartBoostId = "YOUR_CHARTBOOST_ANDROID_TALVIRIO_APP_ID";
	public static string androidTalvirioChartBoostSignatureId = "YOUR_CHARTBOOST_ANDROID_TALVIRIO_APP_SIGNATURE";

}
