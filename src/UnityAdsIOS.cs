/// <summary>
/// Subclass of UnityAds that adds only a public constructor, so it inherits all behavior.
/// </summary>
public class UnityAdsIOS : UnityAds
{
	public UnityAdsIOS()
	{
	}
}
