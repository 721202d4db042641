// Stand-in for the AdMob ads (outside service): banners and interstitials only log; a rewarded video
// reports itself watched and calls the callback at once. The scene holds the one AdMob object.
using UnityEngine;

public class AdMob : SingletonMonoBehaviour<AdMob> {

	public void RequestBanner() { Debug.Log("AdMob: banner requested (nothing is shown)"); }

	public void destroy() { Debug.Log("AdMob: banner removed"); }

	public void showInterstitial() { Debug.Log("AdMob: interstitial requested (nothing is shown)"); }

	public void ShowRewardVideo(System.Action callback) {
		Debug.Log("AdMob: rewarded video watched");
		if (callback != null) callback();
	}
}
