/*
 * Checks the game-over menu, the shop, the effects of items, rating, reward videos, ads, store
 * portals, the confirm box, the logger and the on-screen displays. Ads and page openings are not
 * visible on screen, so they are checked as lines the host prints, such as "Ad: interstitial
 * shown" or "OpenURL: " lines collected in Printed. Crash and GameOver build up losses, PlayWith
 * fixes the owned items before a run, and Digits reads a number display child by child. Some tests
 * restart partway through, so purchases, coins and rating flags written earlier carry over through
 * the shared saved values.
 */
using System;
using System.Linq;
using System.Threading;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class JobTests2 : GameTest {
    /// <summary>
    /// Counts every interstitial printed since the test began, so the values asserted add up over
    /// the whole test.
    /// </summary>
    int Interstitials { get { return Printed.Count(l => l.StartsWith("Ad: interstitial shown")); } }

    /// <summary>
    /// Each pass fires once, tilts hard right for 200 frames to crash on the bank, and centres the
    /// tilt before the reload. Four passes use up the three starting lives.
    /// </summary>
    void Crash(int times) {
        for (int i = 0; i < times; i++)
            Run("key Fire 1", "tilt 0.5 0", "frames 200", "tilt 0 0");
    }

    /// <summary>
    /// Ends in the game-over menu and answers no to its offer, leaving that menu on screen.
    /// </summary>
    void GameOver() {
        StartRun();
        Crash(4);
        Assert.True(Shown("GameOverMenu"));
        Run("confirm no");
    }

    /// <summary>
    /// Restarts, then sets every item from TouchKill up to but not including YellowFlag: the listed
    /// ones to Purchased_Enabled and all others to Purchased_Disabled. This keeps items from an
    /// earlier part of the test out of the next run.
    /// </summary>
    void PlayWith(params ShopItems[] items) {
        Start(RuntimePlatform.Android);
        for (ShopItems i = ShopItems.TouchKill; i < ShopItems.YellowFlag; i++)
            SetItem(i, items.Contains(i) ? ShopItemStates.Purchased_Enabled : ShopItemStates.Purchased_Disabled);
    }

    static Animation2D[] Digits(string number) {
        Transform t = Find(number).transform;
        // Unlike Shows, this returns every digit child in transform order, hidden ones included.
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<Animation2D>()).ToArray();
    }

    [Fact]
    public void GameOverMenuRestartsAtOnceOpensShopAndGoesToMainMenu() {
        GameOver();
        Run("tap GameOverShop");
        Assert.True(Shown("ShopMenu"));
        // Restart goes straight to Loading with 3 lives and a score of 0, without the settings
        // menu. Going to the main menu after a game over offers no Continue.
        Run("tap ShopBack", "tap Restart");
        Assert.Equal(GameState.Loading, State);
        Assert.Equal(3, Scene.LifeCount);
        Assert.Equal(0, Scene.Score);
        Assert.False(Shown("GameOverMenu") || Shown("SettingsMenu"));
        Crash(4);
        Run("confirm no", "tap GameOverMainMenu");
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("Continue") || Shown("GameOverMenu"));
    }

    [Fact]
    public void EscapeAsksToQuitOnMainMenuAfterGameOver() {
        GameOver();
        Run("tap GameOverMainMenu", "key Escape 1");
        Assert.Equal("Are you sure?", ConfirmText);
    }

    [Fact]
    public void ShopBuysTogglesSavesAndGoesBackWhereOpened() {
        Assert.Equal(Color.yellow, MyFighter.MyBullet.MySpriteRenderer.color);
        // SpeedX2 costs 500. Trying to buy with 0 coins shows the not-enough-coins message instead
        // of buying.
        Run("tap Shop", "tap Item_SpeedX2");
        Assert.Equal("500", Text("InfoPrice"));
        Run("tap Buy");
        Assert.Equal("You don't have enough coins to buy this item.", ConfirmText);
        SetCoins(500);
        // Buying spends the whole 500, and tapping the owned item again turns it off, which
        // survives a restart as Purchased_Disabled.
        Run("confirm yes", "tap Buy", "tap Item_SpeedX2");
        Assert.Equal(0, Coins);
        Assert.False(ShopManager.Instance.IsItemEnabled(ShopItems.SpeedX2));
        Run("tap ShopBack");
        Assert.True(Shown("MainMenu"));
        // Back returns to whichever menu opened the shop.
        Run("tap Settings", "tap SettingsShop", "tap ShopBack");
        Assert.True(Shown("SettingsMenu"));
        Start(RuntimePlatform.Android);
        Assert.Equal(ShopItemStates.Purchased_Disabled, ShopManager.Instance.GetItemState(ShopItems.SpeedX2));
        GameOver();
        // The game-over menu's upgrade button turns the item back on, and the shop opened from
        // there returns to that menu.
        Run("tap Upgrade_SpeedX2", "tap Upgrade_SpeedX2", "tap GameOverShop", "tap ShopBack");
        Assert.True(ShopManager.Instance.IsItemEnabled(ShopItems.SpeedX2));
        Assert.True(Shown("GameOverMenu"));
    }

    [Fact]
    public void ItemsChangePlay() {
        PlayWith(ShopItems.StartWith4, ShopItems.FuelX2, ShopItems.SpeedX2);
        StartRun();
        Assert.Equal(4, Scene.LifeCount);
        Transform fuel = Find("FuelIndicator").transform, cam = Find("GameCamera").transform;
        float x = fuel.localPosition.x;
        Run("frames 60");
        // With FuelX2 the gauge drops 50/17 in 60 frames, checked to two decimal places.
        Assert.Equal(50f / 17, x - fuel.localPosition.x, 2);
        Run("tilt 0 0.3", "frames 10");
        float y = cam.position.y;
        Run("frames 30");
        // With SpeedX2 the camera climbs 180 in 30 frames once moving forward.
        Assert.Equal(180, cam.position.y - y, 0);

        PlayWith(ShopItems.NoGround, ShopItems.HouseTreeCrash);
        StartRun();
        Run("frames 30", "tilt -0.3 0", "frames 57", "tilt 0 0", "key Fire 200");
        Assert.Equal(GameState.Ingame, State);
        // The 80 is 30 for the ship plus 50 for the house that HouseTreeCrash lets the bullet
        // destroy, and NoGround keeps the leftward trip from crashing.
        Assert.Equal(80, Scene.Score);

        PlayWith(ShopItems.MultiCrash);
        StartRun();
        Run("frames 60");
        // MultiCrash gives 110 in 60 frames from a single shot.
        Assert.Equal(110, Scene.Score);

        PlayWith(ShopItems.NoFuelCrash);
        StartRun();
        Run("key Fire 90");
        // With NoFuelCrash, 90 frames of firing still score only the ship's 30, and the fuel depot
        // stays.
        Assert.Equal(30, Scene.Score);
        Assert.True(Shown("M1Fuel"));

        PlayWith(ShopItems.TouchKill);
        // TouchKill hides the Fire button, and a tap on the ship both starts play and scores it.
        Run("tap NewGame", "tap SettingsContinue");
        Assert.False(Shown("Fire"));
        Run("tap M1Ship");
        Assert.Equal(GameState.Ingame, State);
        Assert.Equal(30, Scene.Score);
    }

    [Fact]
    public void RateOpensStoreAndPaysOncePerVersion() {
        // Returning at once after opening the store pays nothing. Sleeping for 7.1 seconds of real
        // time before the focus returns does pay, so the time away is measured by the clock rather
        // than by frames.
        Run("tap Rate", "focus false", "focus true");
        Assert.Contains("OpenURL: market://details?id=com.Company.EnglishProductName", Printed);
        Assert.Equal(0, Coins);
        Run("focus false");
        Thread.Sleep(7100);
        Run("focus true");
        Assert.Equal(300, Coins);
        Assert.False(Find("ShopRate").activeSelf);
    }

    [Fact]
    public void VideosRewardOnlyWhenWatchedToTheEnd() {
        AdManager ads = AdManager.Instance;
        string unit = ads.admobVideoUnitId, zone = ads.adcolonyZoneId;
        // Empty unit and zone ids keep any video from loading, so both the main-menu and the shop
        // video answer with their own not-available messages.
        ads.admobVideoUnitId = ads.adcolonyZoneId = ""; // no video loads
        Run("frames 10", "menuvideo");
        Assert.Equal("Video is not available now. Please try later.", ConfirmText);
        Run("confirm yes", "tap Shop", "tap ShopVideo");
        Assert.Equal("Not Available!\nPlease try later.", ConfirmText);
        ads.admobVideoUnitId = unit;
        ads.adcolonyZoneId = zone;
        // With the ids restored, 1830 frames let videos load. The shop video and the menu video
        // together pay 400, and a third request straight after is told to wait.
        Run("confirm yes", "frames 1830", "tap ShopVideo", "tap ShopBack", "menuvideo");
        Assert.Equal(400, Coins);
        Run("confirm yes", "menuvideo");
        Assert.Equal("You should wait for next video.", ConfirmText);
        Run("confirm yes");
        StartRun();
        // During play, yes on the video offer pays 200 coins, while no gives a life instead,
        // taking 3 lives to 4.
        Run("tap Video", "confirm yes", "frames 40");
        Assert.Equal(600, Coins);
        Assert.Equal(3, Scene.LifeCount);
        Run("tap Video", "confirm no", "frames 40");
        Assert.Equal(600, Coins);
        Assert.Equal(4, Scene.LifeCount);
        Run("tap Continue");
        // With 4 lives, five crashes reach the game-over offer, and yes there continues the run in
        // Loading instead of ending it.
        Crash(5);
        Run("confirm yes", "frames 40");
        Assert.Equal(GameState.Loading, State);
        Assert.False(Shown("GameOverMenu"));
    }

    [Fact]
    public void AdsShowBannerAndInterstitialsEveryFewCrashesUnlessRemoved() {
        // The banner is shown at startup, before any run.
        Assert.Contains("Ad: banner shown (ADMOB_BANNER_UNIT_ID_PLACEHOLDER, SmartBanner, Bottom)", Printed);
        StartRun();
        Crash(2);
        // No interstitial after two crashes, and one after the fourth.
        Assert.Equal(0, Interstitials);
        Crash(2);
        Assert.Equal(1, Interstitials);
        // After 5400 more frames and a restart, one crash brings another interstitial. With
        // RemoveAds, and then with the paid version, later crashes add none.
        Run("confirm no", "frames 5400", "tap Restart");
        Crash(1);
        Assert.Equal(2, Interstitials);
        ShopManager.Instance.RemoveAds = true;
        Run("frames 5400");
        Crash(2);
        ShopManager.Instance.RemoveAds = false;
        PortalManager.Instance.IsPaidVersion = true;
        Crash(1);
        Assert.True(Shown("GameOverMenu"));
        Assert.Equal(2, Interstitials);
    }

    [Fact]
    public void VideoButtonShowsInPlayAndPauseBlinksAndHides() {
        // Outside play the video button is hidden, and tapping it only prints that it is not on
        // screen.
        Run("frames 1", "tap Video");
        Assert.False(Shown("Video") || Shown("VideoTapMe"));
        Assert.Contains("Video is not on screen", Printed);
        StartRun();
        Renderer text = Find("VideoText").GetComponent<Renderer>();
        Assert.True(Shown("Video") && Shown("VideoTapMe") && text.enabled);
        // In play the button blinks: its tap-me sign and text are off 65 frames in and back on 60
        // frames later. The button stays while paused and is hidden once crashed and after the
        // reload.
        Run("frames 65");
        Assert.False(Shown("VideoTapMe") || text.enabled);
        Run("frames 60");
        Assert.True(Shown("VideoTapMe") && text.enabled);
        Run("tap Pause");
        Assert.True(Shown("Video"));
        Run("tap Continue", "tilt 0.5 0", "frames 90");
        Assert.Equal(GameState.Crashed, State);
        Assert.False(Shown("Video"));
        Run("tilt 0 0", "frames 120");
        Assert.Equal(GameState.Loading, State);
        Assert.False(Shown("Video"));
    }

    [Fact]
    public void PortalsOpenTheirPagesAndShowTheirLanguageAndButtons() {
        PortalManager pm = PortalManager.Instance;
        // For every portal, the more-games and rate pages are opened in turn. Only Bazaar reports
        // the game as unreleased.
        foreach (PortalNames p in Enum.GetValues<PortalNames>()) {
            PortalManager.MyPortal = p;
            pm.OpenMoreGames();
            pm.OpenRatePage();
            Assert.Equal(p != PortalNames.Bazaar, pm.IsGameReleased());
        }
        pm.FacebookPage = "https://facebook.com/page";
        pm.OpenFacebookPage();
        PortalManager.MyPortal = PortalNames.Play;
        // The menu ads open the two other games' pages last, so the expected list holds the pages
        // in the order they were opened.
        Run("menuad 0", "menuad 1");
        Assert.Equal(new[] {
            "itms-apps://itunes.com/apps/name",
            "market://search?q=pub:\"name\"", "market://details?id=com.Company.EnglishProductName",
            "bazaar://collection?slug=by_author&aid=id", "http://cafebazaar.ir/app/com.Company.PersianProductName",
            "market://search?q=pub:\"name\"", "market://details?id=com.Company.PersianProductName",
            "https://facebook.com/page",
            "market://details?id=com.example.firstgame", "market://details?id=com.example.secondgame"
        }, Printed.Where(l => l.StartsWith("OpenURL: ")).Select(l => l.Substring(9)));
        Assert.Equal("iOS id", pm.GetIOSId());
        // The paid version has its own iOS id.
        pm.IsPaidVersion = true;
        Assert.Equal("iOS paid id", pm.GetIOSId());
        Assert.False(Find("PurchaseArea").activeSelf || Find("ScoreCoinsPersian").activeSelf);
        // Scenes.Start is called directly because Start would set the portal back to Play. With
        // Bazaar the Persian score display and the purchase area show and the English one is
        // hidden. With Apple the English display and RestorePurchases show.
        PortalManager.MyPortal = PortalNames.Bazaar;
        Scenes.Start(RuntimePlatform.Android, PrefsFile);
        Assert.False(Find("ScoreCoinsEnglish").activeSelf || Find("ShopVideo").activeSelf || Find("RestorePurchases").activeSelf);
        Assert.True(Find("ScoreCoinsPersian").activeSelf && Find("PurchaseArea").activeSelf);
        PortalManager.MyPortal = PortalNames.Apple;
        Scenes.Start(RuntimePlatform.Android, PrefsFile);
        Assert.True(Find("ScoreCoinsEnglish").activeSelf && Find("RestorePurchases").activeSelf);
    }

    [Fact]
    public void ConfirmBoxBlocksInputUntilAnsweredAndPassesTheChoice() {
        bool? choice = null;
        // While the box is up, a tap on NewGame underneath does nothing, and answering passes
        // false for No to the callback.
        Scene.confirmBox.ShowConfirm("Sure?", "YES", b => choice = b, "NO");
        Run("tap NewGame");
        Assert.Equal("Sure?", ConfirmText);
        Assert.True(Shown("ConfirmNo"));
        Assert.False(Shown("SettingsMenu"));
        Run("confirm no");
        Assert.False(choice);
        Assert.False(Shown("ConfirmBox"));
        // With no second label the box shows only one button, and after yes the menu below
        // responds again.
        Scene.confirmBox.ShowConfirm("Done", "OK", b => choice = b);
        Assert.False(Shown("ConfirmNo"));
        Run("confirm yes", "tap NewGame");
        Assert.True(choice);
        Assert.True(Shown("SettingsMenu"));
    }

    [Fact]
    public void LoggerPrintsAndShowsTheLatestLines() {
        Logger.Log("one");
        Logger.LogWarning("two");
        Logger.LogError("three");
        // Printed lines carry Warning or Error prefixes, the on-screen log leaves them off, and it
        // keeps only the latest five lines, so "one" drops out after the sixth.
        Assert.Equal(new[] { "one", "Warning: two", "Error: three" }, Printed.Skip(Printed.Count - 3));
        Assert.Equal("one\ntwo\nthree", Text("LogDisplay"));
        Logger.Log("4");
        Logger.Log("5");
        Logger.Log("6");
        Assert.Equal("two\nthree\n4\n5\n6", Text("LogDisplay"));
    }

    [Fact]
    public void AnchorsAnimationsAndNumbersShowOnScreen() {
        // Anchor positions are rounded to whole numbers before they are compared.
        Assert.Equal(new[] { -240, 400, 240, 400, 0, -400 }, new[] { "LivesAnchor", "ScoreAnchor", "FuelAnchor" }
            .Select(a => Find(a).transform.localPosition).SelectMany(p => new[] { p.x, p.y }).Select(v => (int)Math.Round(v)));
        Run("tap NewGame", "tap SettingsContinue", "frames 60");
        Animation2D ship = Find("M1Ship").GetComponent<Animation2D>();
        Assert.True(ship.enabled);
        ship.Pause();
        int frame = ship.CurrentFrameIndex;
        Run("frames 30");
        Assert.Equal(frame, ship.CurrentFrameIndex);
        ship.Resume();
        Run("frames 1");
        // The ship animation alternates between frames 0 and 1, so after Resume one frame turns
        // frame f into 1 - f. While paused it holds its frame.
        Assert.Equal(1 - frame, ship.CurrentFrameIndex);
        Run("key Fire 1", "frames 40");
        // A shot ship's animation stops at frame 0.
        Assert.False(ship.enabled);
        Assert.Equal(0, ship.CurrentFrameIndex);
        Animation2D[] score = Digits("Score");
        // Digits run from the ones place: a score of 30 shows frame 0 in the first child and 3 in
        // the second, with the third hidden. Three lives need one visible digit.
        Assert.Equal(new[] { 0, 3 }, score.Take(2).Select(d => d.CurrentFrameIndex));
        Assert.Equal(new[] { true, true, false }, score.Take(3).Select(d => d.Visibility));
        Assert.Equal(Color.yellow, score[0].GetComponent<SpriteRenderer>().color);
        Assert.Equal(new[] { true, false }, Digits("Lives").Select(d => d.Visibility));
    }

    [Fact]
    public void FocusAndPauseAreCounted() {
        // Each focus change is also counted as a pause change of the opposite sense, so two focus
        // losses give pause true : 2.
        Run("focus false", "focus true", "focus false");
        Assert.Equal("focus false : 2", Text("FocusFalse"));
        Assert.Equal("focus true : 1", Text("FocusTrue"));
        Assert.Equal("pause true : 2", Text("PauseTrue"));
        Assert.Equal("pause false : 1", Text("PauseFalse"));
    }
}
