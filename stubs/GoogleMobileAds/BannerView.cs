// Stand-in for the Google Mobile Ads plugin's BannerView: no ad network; loading shows the banner at once (printed) and raises AdLoaded.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		readonly AdSize size;
		readonly AdPosition position;

		public event EventHandler<EventArgs> AdLoaded;
#pragma warning disable CS0067 // no network: loading never fails, and nobody taps the banner
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;
#pragma warning restore CS0067

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			size = adSize;
			this.position = position;
		}

		public void LoadAd(AdRequest request)
		{
			Debug.Log("[Ad] banner shown: " + size + " at " + position);
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			Debug.Log("[Ad] banner hidden: " + size + " at " + position);
		}
	}
}
