// Stand-in for the Appodeal ad service: every call prints one line (`ad: ...`); no ad is fetched or
// shown. The types that initialize names count as loaded.
using System.Collections.Generic;
using UnityEngine;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common {

	public static class AdTypes {
		public static string Names (int adTypes) {
			List<string> names = new List<string> ();
			string[] all = { "interstitial", "skippable video", "non-skippable video" };
			for (int i = 0; i < all.Length; i++) {
				if ((adTypes & (1 << i)) != 0) {
					names.Add (all[i]);
				}
			}
			return string.Join (", ", names);
		}
	}
}

namespace AppodealAds.Unity.Api {

	public static class Appodeal {
		public const int INTERSTITIAL = 1;
		public const int SKIPPABLE_VIDEO = 2;
		public const int NON_SKIPPABLE_VIDEO = 4;
		static int loaded;

		public static void disableNetwork (string network) {
			Debug.Log ("ad: network " + network + " off");
		}

		public static void disableLocationPermissionCheck () {
			Debug.Log ("ad: location permission check off");
		}

		public static void confirm (int adTypes) {
			Debug.Log ("ad: confirm " + AdTypes.Names (adTypes));
		}

		/// <summary>
		/// The app key is not used here, unlike the real service, which needs it to start.
		/// </summary>
		public static void initialize (string appKey, int adTypes) {
			loaded = adTypes;
			Debug.Log ("ad: initialize " + AdTypes.Names (adTypes));
		}

		public static bool isLoaded (int adTypes) {
			return (loaded & adTypes) != 0;
		}

		public static void show (int adTypes) {
			Debug.Log ("ad: show " + AdTypes.Names (adTypes));
		}
	}
}
