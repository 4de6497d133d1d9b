// Stand-in for the ad mediation plug-in (AdMedManager): reaches no ad network, keeps and prints what was asked.
using System;
using UnityEngine;

public class AdMedManager : MonoBehaviour {
	public bool interstitialLoaded;
	public bool bannerShown;
	public string lastRequest;

	void Ask(string what){
		lastRequest = what;
		Console.WriteLine("[ad] " + what);
	}

	public void LoadInitializeAd(){
		interstitialLoaded = true;
		Ask("load interstitial");
	}

	public void ShowInitializeAd(){
		Ask(interstitialLoaded ? "show interstitial" : "show interstitial (none loaded)");
		interstitialLoaded = false;
	}

	public void ShowBanner(){
		bannerShown = true;
		Ask("show banner");
	}

	public void HideBanner(){
		bannerShown = false;
		Ask("hide banner");
	}
}
