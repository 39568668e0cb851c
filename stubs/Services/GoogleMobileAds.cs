// Stand-in for the Google Mobile Ads SDK (AdMob): banners, rectangles and interstitials that load
// at once and print what they are asked; there is nothing to draw.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize MediumRectangle = new AdSize(300, 250);

		public int Width;
		public int Height;

		public AdSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public override string ToString()
		{
			return Width + "x" + Height;
		}
	}

	public enum AdPosition
	{
		Top,
		Bottom
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class BannerView
	{
		private readonly string adUnitId;
		private readonly AdSize size;
		private readonly AdPosition position;

#pragma warning disable CS0067	// never raised: every load succeeds
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore CS0067

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.size = size;
			this.position = position;
		}

		public void LoadAd(AdRequest request)
		{
			Debug.Log("AdMob banner: load " + adUnitId + " (" + size + ", " + position + ")");
		}

		public void Show()
		{
			Debug.Log("AdMob banner: show " + adUnitId);
		}

		public void Hide()
		{
			Debug.Log("AdMob banner: hide " + adUnitId);
		}

		public void Destroy()
		{
			Debug.Log("AdMob banner: destroy " + adUnitId);
		}
	}

	public class InterstitialAd
	{
		private readonly string adUnitId;
		private bool loaded;

		public event EventHandler OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Debug.Log("AdMob interstitial: load " + adUnitId);
			loaded = true;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		// Shows the loaded ad, which is then used up, and reports it closed at once, as if the
		// player had closed it.
		public void Show()
		{
			if (!loaded)
			{
				Debug.Log("AdMob interstitial: show " + adUnitId + " (not loaded)");
				return;
			}
			Debug.Log("AdMob interstitial: show " + adUnitId);
			loaded = false;
			if (OnAdClosed != null)
			{
				OnAdClosed(this, EventArgs.Empty);
			}
		}

		public void Destroy()
		{
			Debug.Log("AdMob interstitial: destroy " + adUnitId);
			loaded = false;
		}
	}
}
