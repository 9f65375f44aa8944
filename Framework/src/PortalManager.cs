/*
 * Holds store-specific ids and opens store, rating or Facebook links for the platform chosen by
 * the static MyPortal. The component publishes itself as Instance in Awake, so Instance is null
 * until one wakes, and the last to wake replaces any earlier one. MyPortal is static and defaults
 * to Play, so it is not set through this component's inspector fields.
 */
using System;
using UnityEngine;

public class PortalManager : MonoBehaviour {

    public static PortalNames MyPortal = PortalNames.Play;

    [HideInInspector] public string FacebookPage;
    [HideInInspector] public bool IsPaidVersion = false;
    [HideInInspector] public bool IsBazaarReleasedVersion = false;
    [HideInInspector] public bool IsReleasedTest;

    public string IOSFreeId = "iOS id";
    public string IOSPaidId = "iOS paid id";
    public string AppleBundleIdentifier = "com.Company.EnglishProductName";
    public string EnglishBundleIdentifier = "com.Company.EnglishProductName";
    public string PersianBundleIdentifier = "com.Company.PersianProductName";
    public string iOSDeveloperName = "name";
    public string AndroidPublisherName = "name";
    public string BazaarDeveloperId = "id";
    public int BundleVersionCode = 100;
    /// <summary>
    /// Counted in whole days since DateTime's zero point and compared in IsGameReleased.
    /// </summary>
    public int AppleReleaseDay = 730000;

    private static PortalManager _reference;
    public static PortalManager Instance { get { return _reference; } }

    void Awake() {
        _reference = this;
    }

    public string GetIOSId() {
        return IsPaidVersion ? IOSPaidId : IOSFreeId;
    }

    public void OpenMoreGames() {
        // Every PortalNames value has a case below, so url is set before OpenURL is called.
        string url = null;
        switch (MyPortal) {
            case PortalNames.Apple:
                url = "itms-apps://itunes.com/apps/" + iOSDeveloperName;
                break;
            case PortalNames.Play:
            case PortalNames.PlayBazaar:
                url = "market://search?q=pub:\"" + AndroidPublisherName + "\"";
                break;
            case PortalNames.Bazaar:
                url = "bazaar://collection?slug=by_author&aid=" + BazaarDeveloperId;
                break;
        }
        Application.OpenURL(url);
    }

    public void OpenRatePage() {
        // The Apple case opens nothing. Both Bazaar variants use the Persian bundle id, while Play
        // uses the English one.
        switch (MyPortal) {
            case PortalNames.Apple:
                break;
            case PortalNames.Play:
                Application.OpenURL("market://details?id=" + EnglishBundleIdentifier);
                break;
            case PortalNames.Bazaar:
                Application.OpenURL("http://cafebazaar.ir/app/" + PersianBundleIdentifier);
                break;
            case PortalNames.PlayBazaar:
                Application.OpenURL("market://details?id=" + PersianBundleIdentifier);
                break;
        }
    }

    public void OpenFacebookPage() {
        Application.OpenURL(FacebookPage);
    }

    /// <summary>
    /// In the editor only IsReleasedTest decides. On Apple it depends on the date, on Bazaar on a
    /// flag, and Play and PlayBazaar always count as released.
    /// </summary>
    public bool IsGameReleased() {
        if (Application.isEditor)
            return IsReleasedTest;
        if (MyPortal == PortalNames.Apple)
            return DateTime.Now.Ticks / 864000000000L > AppleReleaseDay;
        else if (MyPortal == PortalNames.Bazaar)
            return IsBazaarReleasedVersion;
        else
            return true;
    }
}

public enum PortalNames {
    Apple,
    Play,
    Bazaar,
    PlayBazaar,
}
