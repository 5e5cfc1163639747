/*
 * Starts the game and offers it ad calls: OnCreate creates Game1, gives it this activity through
 * mainActivity, makes a View of it the content and runs it, and the other methods forward to the
 * two ad objects.
 */
using Ads;
using Android.OS;
using Android.Views;
using Microsoft.Xna.Framework;

namespace Pacific_Wings
{
	public class Activity1 : AndroidGameActivity
	{
		BannerAd banner = new BannerAd();
		InterstitialAd interstitial = new InterstitialAd();

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			Game1 game = new Game1 ();
			game.mainActivity = this;
			SetContentView (new View (game));
			game.Run ();
		}

		public void CreateBannerAd ()
		{
			banner.Show ();
		}

		public void HideBannerAd ()
		{
			banner.Hide ();
		}

		public void ShowInterstitialAd ()
		{
			interstitial.Show ();
		}

		public bool isInterstitialAvailable ()
		{
			return interstitial.IsLoaded;
		}
	}
}
