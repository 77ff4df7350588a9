using UnityEngine;
using UnityEngine.Advertisements;

//Ads: a banner from the start and one interstitial after the splash, unless ads are removed

public class CAds : MonoBehaviour
{
	public string gameID;

	public string bannerID = "banner";

	public string interstitialID = "video";

	public void InitAds()
	{
		Advertisement.Initialize(gameID);
		Advertisement.Banner.Show(bannerID);
	}

	public void StartWhitAds()
	{
		if (!GetComponent<CGame>().GetNoAdsFlag())
			Advertisement.Show(interstitialID);
	}

	public void HideBanner()
	{
		Advertisement.Banner.Hide();
	}
}
