// Stand-in for the Google Mobile Ads plugin's InterstitialAd: no ad network; loading succeeds at once, showing prints and opens then closes it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		bool loaded;

		public event EventHandler<EventArgs> AdLoaded;
#pragma warning disable CS0067 // no network: loading never fails, nobody leaves the app
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;
#pragma warning restore CS0067

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		// An ad is shown once; the game loads a new one after it closes.
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Debug.Log("[Ad] interstitial shown");
			if (AdOpened != null) AdOpened(this, EventArgs.Empty);
			Debug.Log("[Ad] interstitial closed");
			if (AdClosing != null) AdClosing(this, EventArgs.Empty);
			if (AdClosed != null) AdClosed(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			loaded = false;
		}
	}
}
