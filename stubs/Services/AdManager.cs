// Stand-in for the ad services (AdManager): no ad network is reached and no ad is shown; it prints
// what was asked. Instance stays null unless the host puts one in a scene.
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public enum TypeAd { AdmobInterstitialAd, DirectTapFullScreenAd, AppbankInterstitialAd }

	/// <summary>
	/// Finished runs since the last full-screen ad.
	/// </summary>
	public static int countFinishLevel;

	public static AdManager Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public void InitAd()
	{
		Debug.Log("[ads] init (no ads)");
	}

	public void HideAds()
	{
		Debug.Log("[ads] hide");
	}

	public void ShowAds(TypeAd type)
	{
		Debug.Log("[ads] show " + type + " (no ads)");
	}
}
