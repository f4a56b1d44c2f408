/*
 * Subclass of UnityAds that adds only a public constructor, so it inherits all behavior.
 */
using UnityEngine;

public class UnityAdsAndroid : UnityAds
{
	public UnityAdsAndroid()
	{
	}
}
