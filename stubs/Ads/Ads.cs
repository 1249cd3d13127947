// Stand-in for the ad services (Unity Ads video, AdMob banner and full-page ads): nothing is shown;
// each call is logged and a video plays through at once.
using UnityEngine;
using System;

public class UnityAdsManager
{
	public static readonly UnityAdsManager Instance = new UnityAdsManager();

	// The argument says whether the video was skipped.
	public static event Action<bool> UnityAdsVideoCompleted;

	public void ShowUnityAdsVedio()
	{
		Debug.Log( "Ads: video shown, played through" );
		if( UnityAdsVideoCompleted != null )
			UnityAdsVideoCompleted( false );
	}
}

public class AdMobManager
{
	public static readonly AdMobManager Instance = new AdMobManager();

	public bool ShowFullPageAd()
	{
		Debug.Log( "Ads: full-page ad shown" );
		return true;
	}

	public void ShowAdMob()
	{
		Debug.Log( "Ads: banner shown" );
	}

	public void HideAdMob()
	{
		Debug.Log( "Ads: banner hidden" );
	}
}
