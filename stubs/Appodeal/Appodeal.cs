// Stand-in for the API class of the Appodeal ad SDK's Unity plug-in: no ad network is reached. Once
// initialized for interstitials it has one ready, and show prints that one was shown.
using System;

namespace AppodealAds.Unity.Api {
	public class Appodeal {
		public const int INTERSTITIAL = 1;
		static int initialized;

		public static void initialize(string appKey, int adTypes) {
			initialized |= adTypes;
		}

		public static bool isLoaded(int adTypes) {
			return (initialized & adTypes) != 0;
		}

		public static void show(int adTypes) {
			Console.WriteLine("ad: interstitial shown");
		}
	}
}
