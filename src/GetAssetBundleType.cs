/// <summary>
/// Whether an asset bundle is located by URL or by name.
/// </summary>
public enum GetAssetBundleType 
{
	URL,
	NAME
}
