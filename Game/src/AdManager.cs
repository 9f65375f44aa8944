/*
 * Picks between ad providers for interstitial, rewarded video and banner ads. Awake sets the
 * singleton first. It then adds one provider component for each entry in the inspector's type
 * arrays, so the array order is the priority order. The availability checks ask each provider in
 * turn, and the display methods pass the request to the first provider that reports a loaded ad.
 * Each provider loads its ads in coroutines and reloads after a close or a failure. Video
 * providers report completion through one static event slot, and the Admob components share a
 * static flag so the SDK is set up only once.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class AdManager : MonoBehaviour {
	/// <summary>
	/// The argument reports whether the ad counts as shown. The Admob video passes whether a reward
	/// was granted, and the AdColony video always passes true.
	/// </summary>
	public delegate void VideoAdFinishedEvent(bool adShown);

	public AdTypes[] interstitialAdTypes;
	public AdTypes[] videoAdTypes;
	public AdTypes[] bannerAdTypes;

	public string adcolonyAppId;
	public string adcolonyZoneId;
	public string admobAppId;
	public string admobVideoUnitId = "ADMOB_VIDEO_UNIT_ID_PLACEHOLDER";
	public string admobInterstitialUnitId = "ADMOB_INTERSTITIAL_UNIT_ID_PLACEHOLDER";
	public string admobBannerUnitId = "ADMOB_BANNER_UNIT_ID_PLACEHOLDER";

	IInterstitialAdInterface[] interstitialAds;
	IVideoAdInterface[] videoAds;
	IBannerAdInterface[] bannerAds;

	/// <summary>
	/// Each provider reads its app, zone and unit ids through this property, so it has to be set
	/// before any provider's Start runs.
	/// </summary>
	public static AdManager Instance {get; private set;}
	/// <summary>
	/// Holds the callback for the video that is showing now. DisplayVideoAd assigns this slot
	/// rather than adding to it, so each call replaces the previous listener, and the slot is not
	/// cleared after it fires.
	/// </summary>
	static event VideoAdFinishedEvent OnVideoAdFinishedEvent = null;

	public void Awake() {
		// Set before the providers are added, so their Start methods can find it.
		Instance = this;
		InitVideoAds();
		InitInterstitialAds();
		InitBannerAds();
	}

	private void InitVideoAds()
	{
		// Adds one component per configured type and keeps the inspector order. An unsupported
		// type logs an error and leaves its slot unset. For example, videoAdTypes {Admob,
		// Adcolony} makes Admob the first provider asked for a video.
		videoAds = new IVideoAdInterface[videoAdTypes.Length];
		
		for (int i = 0; i < videoAds.Length; i++) {
			switch (videoAdTypes [i]) {
				case AdTypes.Adcolony:
					videoAds [i] = gameObject.AddComponent<AdcolonyVideo> ();
					break;
				case AdTypes.Admob:
					videoAds [i] = gameObject.AddComponent<AdmobVideo> ();
					break;
				default:
					Debug.LogError ("shouldn't select this type " + videoAdTypes [i]);
					break;
			}
		}
	}

	private void InitInterstitialAds()
	{
		interstitialAds = new IInterstitialAdInterface[interstitialAdTypes.Length];

		for (int i = 0; i < interstitialAds.Length; i++) {
			switch (interstitialAdTypes [i]) {
				case AdTypes.Admob:
					interstitialAds [i] = gameObject.AddComponent<AdmobInterstitial> ();
					break;
				default:
					Debug.LogError ("shouldn't select this type " + interstitialAdTypes [i]);
					break;
			}
		}
	}

	private void InitBannerAds()
	{
		bannerAds = new IBannerAdInterface[bannerAdTypes.Length];

		for (int i = 0; i < bannerAds.Length; i++) {
			switch (bannerAdTypes [i]) {
				case AdTypes.Admob:
					bannerAds [i] = gameObject.AddComponent<AdmobBanner> ();
					break;
				default:
					Debug.LogError ("shouldn't select this type " + bannerAdTypes [i]);
					break;
			}
		}
	}

	/// <summary>
	/// Returns true as soon as any provider has a loaded ad, and false for an empty array.
	/// </summary>
	public bool IsInterstitialAdAvailable()
	{
		foreach (IInterstitialAdInterface interstitialAd in interstitialAds) {
			if (interstitialAd.IsAvailable ()) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only the first available provider shows its ad. If none is available, nothing happens and
	/// OnClose is not called.
	/// </summary>
	public void DisplayInterstitialAd(Action OnClose)
	{
		foreach (IInterstitialAdInterface interstitialAd in interstitialAds) {
			if (interstitialAd.IsAvailable ()) {
				interstitialAd.DisplayInterstitialAd (OnClose);
				return;
			}
		}
	}

	public bool IsVideoAvailable()
	{
		foreach (IVideoAdInterface videoAd in videoAds) {
			if (videoAd.IsAvailable ()) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the same first-available rule as interstitials. When no video is loaded, the callback
	/// is not invoked.
	/// </summary>
	public void PlayVideoAd(bool force, VideoAdFinishedEvent _onVideoAdFinished)
	{
		foreach (IVideoAdInterface videoAd in videoAds) {
			if (videoAd.IsAvailable ()) { 
				videoAd.DisplayVideoAd (force, _onVideoAdFinished);
				return;
			}
		}
	}

	public interface IInterstitialAdInterface
	{
		bool IsAvailable ();

		void DisplayInterstitialAd (Action OnClose);
	}

	public interface IVideoAdInterface
	{
		bool IsAvailable();

		void DisplayVideoAd(bool force, VideoAdFinishedEvent _onVideoAdFinished);
	}

	public interface IBannerAdInterface
	{
	}

	public class AdmobInterstitial : MonoBehaviour, IInterstitialAdInterface
	{
		private InterstitialAd interstitial;
		private Action OnClose;
		/// <summary>
		/// The ad event handlers only set these flags. Update reads and clears them, so retries and
		/// OnClose run in the component's own update loop. The fields are volatile so that writes
		/// made in the callbacks are seen there.
		/// </summary>
		private volatile bool adFailed = false;
		private volatile bool adClosed = false;

		void Start()
		{
			// This static flag is shared with the other Admob components, so whichever of them
			// starts first initialises the SDK.
			if (!admobInited) {
				MobileAds.Initialize (AdManager.Instance.admobAppId);
				admobInited = true;
			}
			StartCoroutine (RequestInterstitial (0.1f));
		}

		public void DisplayInterstitialAd (Action OnClose)
		{
			// When there is no ad object yet, OnClose runs at once so the caller's flow goes on
			// without an ad.
			if (interstitial != null) {
				// Stored so that Update can call it once the close event has been seen.
				this.OnClose = OnClose;
				interstitial.Show ();
			} else {
				if (OnClose != null) {
					OnClose ();
				}
			}
		}

		public bool IsAvailable () {
			return interstitial != null && interstitial.IsLoaded ();
		}

		IEnumerator RequestInterstitial(float delay)
		{
			yield return new WaitForSeconds (delay);
			// Each load builds a fresh ad object, and the old one is destroyed first.
			if(interstitial != null){
				interstitial.Destroy ();
			}
			interstitial = new InterstitialAd (AdManager.Instance.admobInterstitialUnitId);
			interstitial.OnAdFailedToLoad += (sender, args) => {
				adFailed = true;
			};
			interstitial.OnAdClosed += (sender, args) => {
				adClosed = true;
			};
			interstitial.OnAdLeavingApplication += (sender, args) => {
			};
			// Load the interstitial with the request.
			interstitial.LoadAd(new AdRequest.Builder().Build());
		}

		void Update()
		{
			// A failed load retries after 30 seconds. A closed ad queues the next load after 5
			// seconds and then runs the stored OnClose.
			if (adFailed) {
				adFailed = false;
				StartCoroutine (RequestInterstitial (30f));
			}
			if (adClosed) {
				adClosed = false;
				StartCoroutine (RequestInterstitial (5f));
				if (OnClose != null) {
					OnClose ();
				}
			}
		}
	}

	public class AdcolonyVideo : MonoBehaviour, IVideoAdInterface
	{
		private AdColony.InterstitialAd ad;

		public void Init (params object[] args) { 
		}

		void Start () {
			// All handlers are attached before Configure runs at the end of Start, so the
			// configuration callback has a listener. Once a zone is configured, the first request
			// goes out with no delay.
			AdColony.Ads.OnConfigurationCompleted += (List<AdColony.Zone> zones_) => {
				if (zones_ != null && zones_.Count > 0) {
					StartCoroutine (RequestVideo (0));
				}
			};
			// The ad field becomes non-null only when a request succeeds, which is exactly what
			// IsAvailable checks.
			AdColony.Ads.OnRequestInterstitial += (AdColony.InterstitialAd ad_) => {
				ad = ad_;
			};
			// A failed request clears the ad and retries after 10 seconds.
			AdColony.Ads.OnRequestInterstitialFailedWithZone += (string zoneId) => {
				ad = null;
				StartCoroutine (RequestVideo (10));
			};
			// The ad is dropped as soon as it opens and the next one is requested at once, so
			// IsAvailable is false while an ad plays.
			AdColony.Ads.OnOpened += (AdColony.InterstitialAd ad_) => {
				ad = null;
				StartCoroutine (RequestVideo (0));
			};
			// Always reports true, because a closed AdColony ad counts as shown.
			AdColony.Ads.OnClosed += (AdColony.InterstitialAd ad_) => {
				if (OnVideoAdFinishedEvent != null) {
					OnVideoAdFinishedEvent (true);
				}
			};
			AdColony.Ads.OnExpiring += (AdColony.InterstitialAd ad_) => {
				Debug.Log ("AdColony.Ads.OnExpiring called");
				ad = null;
				StartCoroutine (RequestVideo (0));
			};
			AdColony.AppOptions appOptions = new AdColony.AppOptions();
			string[] zoneIds = new string[]{AdManager.Instance.adcolonyZoneId};
			AdColony.Ads.Configure (AdManager.Instance.adcolonyAppId, appOptions, zoneIds);
		}

		public bool IsAvailable()
		{
			return ad != null;
		}

		public void DisplayVideoAd(bool force, VideoAdFinishedEvent OnVideoAdFinished)
		{
			// Replaces the listener in the shared static event rather than adding another.
			OnVideoAdFinishedEvent = OnVideoAdFinished;
			AdColony.Ads.ShowAd (ad);
		}

		IEnumerator RequestVideo(float delay)
		{
			yield return new WaitForSeconds (delay);
			AdColony.Ads.RequestInterstitialAd (AdManager.Instance.adcolonyZoneId,
				new AdColony.AdOptions());
		}
	}

	public class AdmobVideo : MonoBehaviour, IVideoAdInterface
	{
		private RewardBasedVideoAd rewardBasedVideo;
		private volatile bool adFailed = false;
		private volatile bool adRewarded = false;
		private volatile bool adClosed = false;

		void Start()
		{
			if (!admobInited) {
				MobileAds.Initialize (AdManager.Instance.admobAppId);
				admobInited = true;
			}
			// The rewarded ad object is a shared instance, so handlers are attached once here and
			// reused for every load.
			rewardBasedVideo = RewardBasedVideoAd.Instance;
			rewardBasedVideo.OnAdFailedToLoad += (sender, args) => {
				adFailed = true;
			};
			rewardBasedVideo.OnAdRewarded += (sender, args) => {
				adRewarded = true;
			};
			rewardBasedVideo.OnAdClosed += (sender, args) => {
				adClosed = true;
			};
			rewardBasedVideo.OnAdLeavingApplication += (sender, args) => {
			};
			StartCoroutine (RequestRewardBasedVideo (0.1f));
		}

		void Update()
		{
			// A failed load retries after 30 seconds. On close, the next load is queued, and the
			// callback gets whether OnAdRewarded fired for this viewing. The reward flag is then
			// cleared for the next viewing.
			if (adFailed) {
				adFailed = false;
				StartCoroutine (RequestRewardBasedVideo (30f));
			}
			if (adClosed) {
				adClosed = false;
				StartCoroutine (RequestRewardBasedVideo (30f));
				if (OnVideoAdFinishedEvent != null) {
					OnVideoAdFinishedEvent (adRewarded);
				}
				adRewarded = false;
			}
		}

		public void DisplayVideoAd(bool force, VideoAdFinishedEvent OnVideoAdFinished)
		{
			OnVideoAdFinishedEvent = OnVideoAdFinished;
			rewardBasedVideo.Show ();
		}

		public bool IsAvailable()
		{
			return rewardBasedVideo.IsLoaded();
		}

		IEnumerator RequestRewardBasedVideo(float delay)
		{
			yield return new WaitForSeconds (delay);
			rewardBasedVideo.LoadAd (new AdRequest.Builder ().Build (), AdManager.Instance.admobVideoUnitId);
		}
	}

	public class AdmobBanner : MonoBehaviour, IBannerAdInterface
	{
		void Start()
		{
			if (!admobInited) {
				MobileAds.Initialize (AdManager.Instance.admobAppId);
				admobInited = true;
			}
			ShowBanner ();
		}

		private void ShowBanner()
		{
			// Creates a smart banner at the bottom of the screen and loads it once. The view is
			// not kept in a field, so nothing here hides or reloads it.
			BannerView bannerView = new BannerView (AdManager.Instance.admobBannerUnitId, AdSize.SmartBanner, AdPosition.Bottom);
			AdRequest request = new AdRequest.Builder().Build();
			bannerView.LoadAd(request);
		}
	}

	/// <summary>
	/// Shared by all three Admob components so that the SDK initialisation runs on the first Start
	/// only.
	/// </summary>
	private static bool admobInited = false;
}

public enum AdTypes {
    Admob,
    Adcolony,
}
