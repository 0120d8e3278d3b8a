/// <summary>
/// Two asset bundle download modes, DIRECT at zero and XML.
/// </summary>
public enum DownloadAssetBundleType 
{
	DIRECT,
	XML
}
