// Stand-in for the ad service, which is not rebuilt here: it shows no ad, each call prints one line on standard output.
using System;

namespace Ads
{
    public class BannerAd
    {
        public void Show() => Console.WriteLine("ad: banner shown");

        public void Hide() => Console.WriteLine("ad: banner hidden");
    }

    public class InterstitialAd
    {
        public InterstitialAd()
        {
            Load();
        }

        public bool IsLoaded { get; private set; }

        public void Load()
        {
            IsLoaded = true;
            Console.WriteLine("ad: interstitial loaded");
        }

        public void Show()
        {
            IsLoaded = false;
            Console.WriteLine("ad: interstitial shown");
            Load();
        }
    }
}
