// Stand-in for the ad service: shows no ad and grants no reward, says so on the console and counts the requests.
using UnityEngine;

public static class AdManager {
	public static int interstitialRequests;
	public static int rewardedVideoRequests;

	public static void ShowInterstial(bool force) {
		interstitialRequests++;
		Debug.Log("AdManager stand-in: no interstitial shown");
	}

	public static void ShowRewardedVideo() {
		rewardedVideoRequests++;
		Debug.Log("AdManager stand-in: no rewarded video shown, no reward granted");
	}
}
