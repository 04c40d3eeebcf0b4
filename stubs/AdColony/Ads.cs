// Stand-in for the AdColony API: no ad network is reached; every request fills at once, and a shown ad
// prints which network showed it.
using System;
using UnityEngine;

namespace AdColony
{
    public class AppOptions
    {
    }

    public class InterstitialAd
    {
        public string ZoneId;
    }

    public static class Ads
    {
        public static event Action<InterstitialAd> OnRequestInterstitial;

        public static void Configure(string appId, AppOptions options, string[] zoneIds)
        {
        }

        public static void RequestInterstitialAd(string zoneId)
        {
            OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId });
        }

        public static void ShowAd(InterstitialAd ad)
        {
            Engine.Print("ad AdColony " + ad.ZoneId);
        }
    }
}
