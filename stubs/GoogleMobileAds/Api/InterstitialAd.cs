// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): no ad service, an ad loads after a short game
// time, is shown as a printed line and closes on the next frame.
using System;
using System.Collections;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		static MonoBehaviour runner;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request) { Runner().StartCoroutine(Load()); }

		public bool IsLoaded() { return loaded; }

		public void Destroy() { loaded = false; AdLoaded = null; AdClosed = null; }

		public void Show()
		{
			Debug.Log("Ad: interstitial " + adUnitId + " shown");
			loaded = false;
			Runner().StartCoroutine(Close());
		}

		IEnumerator Load()
		{
			yield return new WaitForSeconds(0.3f);
			loaded = true;
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		IEnumerator Close()
		{
			yield return null;
			if (AdClosed != null) AdClosed(this, EventArgs.Empty);
		}

		static MonoBehaviour Runner()
		{
			if (runner == null)
			{
				GameObject ads = new GameObject("GoogleMobileAds");
				UnityEngine.Object.DontDestroyOnLoad(ads);
				runner = ads.AddComponent<AdRunner>();
			}
			return runner;
		}

		class AdRunner : MonoBehaviour { }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize { }
}
