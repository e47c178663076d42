using UnityEngine;
using AppodealAds.Unity.Api;

/// <summary>
/// Starts the ad SDK for interstitials and shows one after each level outcome. Other scripts reach
/// it through the static manager.
/// </summary>
public class AdManager : MonoBehaviour {

	public static AdManager manager;
	public string appKey;

	void Awake() {
		manager = this;
		Appodeal.initialize(appKey, Appodeal.INTERSTITIAL);
	}

	public void ShowInterstitial() {
		// Nothing is shown while the SDK has no interstitial loaded.
		if(Appodeal.isLoaded(Appodeal.INTERSTITIAL)) {
			Appodeal.show(Appodeal.INTERSTITIAL);
		}
	}
}
