/*
 * Sets up the Appodeal ad SDK once at Start and shows ads when other scripts ask for them. Awake
 * stores this component in a static field and keeps it across scene loads, so Instance returns
 * null and logs an error if read before that.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class AdsController : MonoBehaviour {

	static AdsController instance;

	public static AdsController Instance{
		get{
			if(instance == null){
				Debug.LogError("AdsController instance does not exist");
			}
			return instance;
		}
	}

	void Awake () {
		instance = this;

		DontDestroyOnLoad (this);
	}

	void Start () {
		configAppodeal ();
	}

	void Update () {
	
	}

	public void showAdsWithDelay(){
		// Invoke finds the method by its name, so renaming showAds silently stops this delayed
		// call.
		Invoke ("showAds", 2.3f);
	}

	public void showAds(){
		showAppodealInterstitial ();
	}

	void configAppodeal(){
		string appKey = "YOUR_APPODEAL_APP_KEY";

		Appodeal.disableNetwork ("mailru");
		Appodeal.disableNetwork ("yandex");
		Appodeal.disableLocationPermissionCheck ();
		Appodeal.confirm (Appodeal.SKIPPABLE_VIDEO);


		// Init Appodeal SDK
		Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.SKIPPABLE_VIDEO | Appodeal.NON_SKIPPABLE_VIDEO);
	}



	public void showAppodealInterstitial(){
		Appodeal.show (Appodeal.INTERSTITIAL);
	}

	public void showAppodealVideo(){
		if (Appodeal.isLoaded (Appodeal.SKIPPABLE_VIDEO)) {
			Appodeal.show (Appodeal.SKIPPABLE_VIDEO);
		}else{
			Appodeal.show (Appodeal.INTERSTITIAL);
		}
	}

	public void showAppodealNonSkipableVideo(){
		// Falls back from non-skippable video to skippable video, then to an interstitial if
		// neither has loaded.
		if (Appodeal.isLoaded (Appodeal.NON_SKIPPABLE_VIDEO)) {
			Appodeal.show (Appodeal.NON_SKIPPABLE_VIDEO);
		}else if (Appodeal.isLoaded (Appodeal.SKIPPABLE_VIDEO)) {
			Appodeal.show (Appodeal.SKIPPABLE_VIDEO);
		}else{
			Appodeal.show (Appodeal.INTERSTITIAL);
		}
	}


	void OnApplicationPause(bool paused) {
		
		if (!paused) {
		}
	}
}
