/*
 * Checks narrower rules of play: what pause keeps and restores, how touches and the confirm box
 * interact, video blinking, reuse of the crash-effect pool, negative saved lives, an exact-price
 * purchase, item effects, rating per version, videos closed early, when interstitials are left
 * out, map wrapping, Escape and joystick thresholds. Each test drives the game with the base
 * class's commands and reads the results from the scene, the audio sources, PlayerPrefs and the
 * host's object list.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest {
    static float X { get { return MyFighter.transform.localPosition.x; } }
    /// <summary>
    /// Counts every CrashFish clone the host holds, active or not, which is how many effects the
    /// pool has created.
    /// </summary>
    static int Fishes { get { return EngineHost.Objects.Count(o => o.name == "CrashFish(Clone)"); } }

    static bool Playing(string clip) {
        return Find("AudioManager").GetComponentsInChildren<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip);
    }

    [Fact]
    public void PauseStopsObjectsAndSoundsAndEachGetsItsOwnStateBack() {
        StartRun();
        Run("frames 60", "key Fire 1", "tap Pause");
        // Pause disables the fighter and the bullet in flight and stops the engine sound. Continue
        // gives each back its own state.
        Assert.False(MyFighter.enabled || MyFighter.MyBullet.enabled || Playing("engine"));
        Run("frames 30", "tap Continue");
        Assert.True(MyFighter.enabled && MyFighter.MyBullet.enabled && Playing("engine"));
        // The engine now plays on the source of the shot stopped by the pause: a new shot leaves it alone.
        Run("frames 60", "key Fire 1");
        Assert.True(Playing("shot") && Playing("engine"));
        Run("frames 60", "tap Pause", "tap Continue");
        Assert.True(MyFighter.enabled && Playing("engine"));
        // A bullet that was already stopped when paused stays stopped after Continue.
        Assert.False(MyFighter.MyBullet.enabled);
        Run("tap Pause", "tap NewGame");
        Assert.Equal(GameState.Loading, State);
        // NewGame from pause leaves the fighter disabled in Loading until the first Fire.
        Assert.False(MyFighter.enabled);
    }

    [Fact]
    public void TouchesRaiseDownStayUpAndCancelButNothingUnderTheConfirmBox() {
        // A tap under the confirm box reaches nothing underneath it.
        Run("tap Exit", "tap NewGame");
        Assert.False(Shown("SettingsMenu"));
        Run("confirm no", "tap NewGame", "tap Mode1", "tap SettingsContinue", "tap Fire");
        // In Loading a tap on Fire does not start play, but a one-frame hold does.
        Assert.Equal(GameState.Loading, State);
        Run("hold Fire 1");
        Assert.Equal(GameState.Ingame, State);
        float x = X;
        Run("hold DpadLeft 5 0 100");
        Assert.True(X < x);
        x = X;
        Run("frames 10");
        // Lifting the finger after a hold stops the sideways movement.
        Assert.Equal(x, X);
    }

    [Fact]
    public void VideoButtonHiddenAndShownAgainBlinksOnOneChain() {
        StartRun();
        // The button is hidden by the NewGame reload and shown again. It is on 50 frames after the
        // Fire and off 15 later, in step with a single blinking chain.
        Run("frames 24", "tap Pause", "tap NewGame", "key Fire 1", "frames 50");
        SpriteRenderer frame = Find("Video").GetComponent<SpriteRenderer>();
        Assert.True(frame.enabled && Shown("VideoTapMe"));
        Run("frames 15");
        Assert.False(frame.enabled || Shown("VideoTapMe"));
    }

    [Fact]
    public void CrashPoolReusesAnEndedFishButNotABusyOne() {
        StartRun();
        // The ship's fish has ended when the fuel is hit; the bridge needs two at once.
        Run("tilt 0 0.3", "key Fire 60");
        // The ship's effect is reused for the fuel depot, so only one fish exists. The bridge's
        // score of 740 comes with a second one.
        Assert.Equal(1, Fishes);
        Run("key Fire 700");
        Assert.Equal(740, Scene.Score);
        Assert.Equal(2, Fishes);
    }

    [Fact]
    public void ContinueWithMinusOneLivesStartsTheLastLife() {
        PlayerPrefs.SetInt("LastLifeCount", -1);
        Start(RuntimePlatform.Android);
        // A saved -1 lives gets no Continue on the first start.
        Assert.False(Shown("Continue"));
        StartRun();
        Start(RuntimePlatform.Android);
        PlayerPrefs.SetInt("LastLifeCount", -1);
        Run("tap Continue");
        // After a run has saved its values, Continue with -1 starts with 0 lives and saves the 0
        // back.
        Assert.Equal(0, Scene.LifeCount);
        Assert.Equal(0, PlayerPrefs.GetInt("LastLifeCount"));
        Assert.True(Shown("SettingsContinue"));
    }

    [Fact]
    public void BuyingWithExactlyThePriceBuys() {
        SetCoins(600);
        Run("tap Shop", "tap Item_NoFuelCrash", "tap Buy");
        Assert.Equal(0, Coins);
        // The purchase is saved under the item's name as the enum value of Purchased_Enabled, and
        // no not-enough-coins box appears.
        Assert.Equal((int)ShopItemStates.Purchased_Enabled, PlayerPrefs.GetInt("NoFuelCrash"));
        Assert.False(Shown("ConfirmBox"));
    }

    [Fact]
    public void MultiCrashBulletFliesOnThroughTheShipToTheFuel() {
        SetItem(ShopItems.MultiCrash, ShopItemStates.Purchased_Enabled);
        StartRun();
        Run("frames 60");
        // The same 110 in 60 frames as with holding Fire, here from a single shot, and the fuel
        // depot falls too.
        Assert.Equal(110, Scene.Score);
        Assert.False(Shown("M1Fuel"));
    }

    [Fact]
    public void NoFuelCrashBulletPassesTheDepotAndRefillGoesOn() {
        SetItem(ShopItems.NoFuelCrash, ShopItemStates.Purchased_Enabled);
        StartRun();
        Run("frames 350", "key Fire 5");
        Assert.Equal(30, Scene.Score);
        // The bullet passes the depot without destroying it, so the fighter is still registered as
        // over it and refuels with the filling and engine sounds.
        Assert.True(Shown("M1Fuel") && Playing("filling") && Playing("engine"));
        Assert.Equal(Find("M1Fuel").GetComponent<Collider2D>(), MyFighter.OverFuelcollider);
    }

    [Fact]
    public void RateIsPaidOncePerBundleVersionAndAQuickReturnKeepsItOpen() {
        Run("tap Rate", "focus false", "focus true");
        Assert.Equal(0, Coins);
        Start(RuntimePlatform.Android);
        // The quick return paid nothing, but the next start pays 300. Rating again in the same
        // version pays nothing more, clears RateOpend and hides the shop's rate button.
        Assert.Equal(300, Coins);
        Run("tap Rate");
        Start(RuntimePlatform.Android);
        Assert.Equal(300, Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("RateOpend"));
        Run("tap Shop");
        Assert.False(Shown("ShopRate"));
    }

    [Fact]
    public void VideoClosedBeforeItsEndPaysNothing() {
        RewardBasedVideoAd.ClosedBeforeEnd = true;
        Run("frames 10", "menuvideo");
        // Closing early gives the watch-completely message and no coins. The next video, watched
        // to its end, adds 200.
        Assert.Equal("To get coins you should watch video completely.", ConfirmText);
        Assert.Equal(0, Coins);
        Run("confirm yes", "menuvideo");
        Assert.Equal("200 coins added.", ConfirmText);
        Start(RuntimePlatform.Android);
        RewardBasedVideoAd.ClosedBeforeEnd = true;
        StartRun();
        // Closing the in-play video before its end after choosing a life leaves the lives at 3,
        // and play can still continue.
        Run("tap Video", "confirm no", "frames 40");
        Assert.Contains(Printed, l => l.StartsWith("Ad: rewarded video shown"));
        Assert.Equal(3, Scene.LifeCount);
        Run("tap Continue");
        Assert.Equal(GameState.Ingame, State);
    }

    [Fact]
    public void NoInterstitialWithRemoveAdsOrThePaidVersion() {
        for (int paid = 0; paid < 2; paid++) {
            Start(RuntimePlatform.Android);
            // The first pass uses RemoveAds and the second the paid version. Each ends in a game
            // over, and neither prints any interstitial.
            ShopManager.Instance.RemoveAds = paid == 0;
            PortalManager.Instance.IsPaidVersion = paid == 1;
            StartRun();
            Run("tilt 0.3 0", "frames 200", "key Fire 1", "frames 200", "key Fire 1", "frames 200", "key Fire 1", "frames 200");
            Assert.True(Shown("GameOverMenu"));
        }
        Assert.DoesNotContain(Printed, l => l.StartsWith("Ad: interstitial"));
    }

    [Fact]
    public void MapTwosBridgeLoadsMapOneAgain() {
        StartRun();
        Run("tilt 0 0.3", "key Fire 1580");
        // 1580 frames of firing pass both bridges and wrap back to map 1. Map2 is then found above
        // y 3000.
        Assert.True(Scene.Score >= 1480);
        Assert.Equal("MAP 1", Text("MapNumber"));
        Assert.Equal(1, PlayerPrefs.GetInt("LastMapId"));
        Assert.Contains(EngineHost.Objects, o => o.name == "Map2" && o.transform.position.y > 3000);
    }

    [Fact]
    public void EscapeAsksToQuitOnlyOnTheMainMenu() {
        // Escape in settings or in the shop asks nothing and leaves those menus working. Only back
        // on the main menu does it ask to quit.
        Run("tap Settings", "key Escape 1", "tap SettingsShop", "key Escape 1");
        Assert.False(Shown("ConfirmBox"));
        Assert.True(Shown("ShopMenu"));
        Run("tap ShopBack", "tap SettingsBack", "key Escape 1");
        Assert.Equal("Are you sure?", ConfirmText);
    }

    [Fact]
    public void JoystickPressesPastAQuarterAndReleasesInside() {
        Start(RuntimePlatform.LinuxPlayer);
        StartRun();
        float x = X;
        Run("axis JoystickHorizontal -0.3", "axis JoystickVertical -0.3", "frames 10");
        // A joystick value of -0.3, past a quarter of its range, presses left and, on the vertical
        // axis, sets Up.
        Assert.True(X < x && MyFighter.Up);
        // Moving back to -0.2, inside the quarter, releases left, so x then holds still.
        Run("axis JoystickHorizontal -0.2", "frames 1");
        x = X;
        Run("frames 10");
        Assert.Equal(x, X);
    }
}
