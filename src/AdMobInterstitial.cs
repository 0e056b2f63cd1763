/*
 * Shows an interstitial ad between scenes. Init makes the ad and asks for one, once. The
 * "AdMobInterstitial" scene shows the ad when one is loaded and, when it closes or when there is
 * none, loads nextLevel, or quits the app where nextLevel is "quit". Each time it goes on, a new ad
 * is asked for, for the next time.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobInterstitial : MonoBehaviour {

    public static string nextLevel;

    const string adUnitId = "SolidSquareInterstitial";
    static InterstitialAd interstitial;

    public static void Init() {
        if (interstitial != null) {
            return;
        }
        interstitial = new InterstitialAd(adUnitId);
        Request();
    }

    static void Request() {
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    void Start() {
        Init();
        if (interstitial.IsLoaded()) {
            interstitial.AdClosed += Closed;
            interstitial.Show();
        } else {
            GoOn();
        }
    }

    void Closed(object sender, EventArgs args) {
        interstitial.AdClosed -= Closed;
        GoOn();
    }

    void GoOn() {
        Request();
        if (nextLevel == "quit") {
            Application.Quit();
        } else {
            Application.LoadLevel(nextLevel);
        }
    }
}
