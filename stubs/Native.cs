// Stand-in for the native ads and analytics plug-in: logs screens, and shows an ad that closes by itself.
using UnityEngine;

public class Native : MonoBehaviour
{
	private const float FULL_SCREEN_ADS_SECONDS = 2.0f;
	private float mFullScreenAdsTime;

	public void ScreenTracking(object iScreenID)
	{
		Debug.Log("Analytics: screen " + iScreenID);
	}

	public void ShowFullScreenAds()
	{
		mFullScreenAdsTime = FULL_SCREEN_ADS_SECONDS;
		Debug.Log("Ads: full-screen ad open");
	}

	public bool IsFullScreenAds()
	{
		return mFullScreenAdsTime > 0.0f;
	}

	private void Update()
	{
		if (IsFullScreenAds())
		{
			mFullScreenAdsTime -= Time.deltaTime;
			if (!IsFullScreenAds())
			{
				Debug.Log("Ads: full-screen ad closed");
			}
		}
	}
}
