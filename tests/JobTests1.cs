/*
 * Drives the game through the host's command strings and checks menu flow, saved settings,
 * steering, shooting, fuel, lives, scoring and map changes. Each test begins on the scene the base
 * class starts for Android and sends commands through Run, which fails on the first command that
 * is not accepted. Results are read back from the scene singletons, from named objects and from
 * PlayerPrefs. Several tests call Start again partway through to restart on the same saved values,
 * so whatever an earlier step wrote, such as the last score, map or settings, is what the restart
 * sees. Moved, Play and ContinueFrom wrap the command sequences the tests repeat.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests1 : GameTest {
    static float X { get { return MyFighter.transform.localPosition.x; } }
    /// <summary>
    /// Camera height stands in for progress along the river: the pause test expects it to stay
    /// still while paused and to rise while playing.
    /// </summary>
    static float CamY { get { return Find("GameCamera").transform.position.y; } }
    /// <summary>
    /// Fuel is read from the indicator's local x. Burning lowers it, refuelling raises it, and the
    /// empty-tank test expects it at -100 or below once the fighter has crashed.
    /// </summary>
    static float Fuel { get { return Find("FuelIndicator").transform.localPosition.x; } }
    static int Map { get { return MapManager.Instance.CurrentMapId; } }

    static bool Alarm {
        // True while any AudioSource under AudioManager is playing a clip named "alarm", whichever
        // child source it uses.
        get { return Find("AudioManager").GetComponentsInChildren<AudioSource>().Any(s => s.isPlaying && s.clip.name == "alarm"); }
    }

    static string Shows(string number) {
        // Reads a number display as text: only the visible digits, ordered left to right by local
        // x, each contributing its current frame index. For a score of 10010 the five visible
        // digits give the string "10010", and hidden spare digits are left out.
        return string.Concat(Find(number).GetComponentsInChildren<Animation2D>().Where(d => d.Visibility)
            .OrderBy(d => d.transform.localPosition.x).Select(d => d.CurrentFrameIndex));
    }

    (float, float) Moved(params string[] lines) {
        // Takes X and CamY before the commands and returns their changes as (dx, dy), so a
        // positive dy means the camera climbed during those commands.
        float x = X, y = CamY;
        Run(lines);
        return (X - x, CamY - y);
    }

    /// <summary>
    /// Restarts on the given platform with NoGround enabled before the run begins, so the long
    /// sideways moves in the steering test do not end on a bank. The settings taps go between
    /// NewGame and SettingsContinue. One Fire starts play, and 30 frames follow before measuring.
    /// </summary>
    void Play(RuntimePlatform platform, params string[] settings) {
        Start(platform);
        SetItem(ShopItems.NoGround, ShopItemStates.Purchased_Enabled);
        Run("tap NewGame");
        Run(settings);
        Run("tap SettingsContinue", "key Fire 1", "frames 30");
    }

    /// <summary>
    /// Writes the saved run values that Continue reads, then restarts so the main menu offers
    /// Continue. The 30 frames after the first Fire are enough to shoot the first ship for 30
    /// points, so a saved 980 becomes 1010.
    /// </summary>
    void ContinueFrom(int score) {
        PlayerPrefs.SetInt("LastScore", score);
        PlayerPrefs.SetInt("LastLifeCount", 2);
        PlayerPrefs.SetInt("LastMapId", 1);
        Start(RuntimePlatform.Android);
        Run("tap Continue", "tap SettingsContinue", "key Fire 1", "frames 30");
    }

    /// <summary>
    /// Reaching a run through NewGame shows settings with Continue but no Back, and shows MAP 1
    /// while loading. Choosing NewGame from the pause menu resets the score to 0, the lives to 3
    /// and the camera to 0, puts the first ship back and leaves the bullet off.
    /// </summary>
    [Fact]
    public void NewGameOpensSettingsAndTheFirstFireStartsPlay() {
        Run("tap NewGame");
        Assert.True(Shown("SettingsContinue") && !Shown("SettingsBack"));
        Run("tap SettingsContinue", "frames 5");
        Assert.Equal(GameState.Loading, State);
        Assert.True(Shown("Map1") && Shown("Map2") && Shown("MapNumber"));
        Assert.Equal("MAP 1", Text("MapNumber"));
        Run("key Fire 1", "frames 60");
        Assert.Equal(GameState.Ingame, State);
        Assert.Equal(30, Scene.Score);
        Run("tap Pause", "tap NewGame", "frames 5");
        Assert.Equal(GameState.Loading, State);
        Assert.Equal((0, 3, 0f), (Scene.Score, Scene.LifeCount, CamY));
        Assert.True(Shown("M1Ship") && !MyFighter.MyBullet.enabled);
    }

    [Fact]
    public void ContinueAfterARestartRestoresLivesScoreAndMap() {
        StartRun();
        // Tilting forward while firing for 760 frames ends on map 2 with one life lost. The
        // expected values after the restart are whatever this run saved, not fixed numbers.
        Run("tilt 0 0.3", "key Fire 760", "tilt 0.3 0", "frames 200");
        var saved = (lives: Scene.LifeCount, score: Scene.Score, map: Map);
        Assert.Equal((2, 2), (saved.lives, saved.map));
        Start(RuntimePlatform.Android);
        Run("tap Continue");
        Assert.Equal(saved, (Scene.LifeCount, Scene.Score, Map));
        Assert.True(Shown("SettingsContinue") && !Shown("SettingsBack"));
        Run("tap SettingsContinue", "frames 5");
        Assert.Equal("MAP 2", Text("MapNumber"));
        Assert.True(Shown("Map2"));
    }

    [Fact]
    public void PauseButtonEscapeAndLeavingTheAppPauseAndContinueResumes() {
        StartRun();
        // Each of the three ways to pause is checked in turn. The camera must hold its height
        // through 30 paused frames and climb again after Continue.
        foreach (string pause in new[] { "tap Pause", "key Escape 1", "focus false" }) {
            Run(pause);
            float y = CamY;
            Run("frames 30");
            Assert.Equal(GameState.OptionMenu, State);
            Assert.True(Shown("MainMenu") && Shown("Continue"));
            Assert.Equal(y, CamY);
            Run("tap Continue", "frames 30");
            Assert.Equal(GameState.Ingame, State);
            Assert.True(CamY > y);
        }
        // On iPhone, losing focus while still in Loading also opens the option menu.
        Start(RuntimePlatform.IPhonePlayer);
        Run("tap NewGame", "tap SettingsContinue", "focus false");
        Assert.Equal(GameState.OptionMenu, State);
    }

    [Fact]
    public void SettingsAreSavedPlaceTheControlsAndShowAfterARestart() {
        Run("tap Settings");
        Assert.True(Shown("SettingsBack") && !Shown("SettingsContinue"));
        Run("tap Mode1", "tap FixedSpeed", "tap Flip");
        // Each setting is saved to PlayerPrefs as 1 when it is turned on.
        Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("ControlMode"), PlayerPrefs.GetInt("FixedSpeed"), PlayerPrefs.GetInt("FlipControls")));
        Assert.True(Shown("FixedSpeedCross") && Shown("FlipCross"));
        Assert.Equal(Find("Mode1").transform.position.x, Find("ControlSelected").transform.position.x);
        // Flip swaps the controls: the dpad moves right of centre and Fire moves left.
        Assert.True(Find("DpadControl").transform.localPosition.x > 0 && Find("Fire").transform.localPosition.x < 0);
        Run("tap SettingsBack");
        Assert.True(Shown("MainMenu") && !Shown("SettingsMenu"));
        StartRun();
        Run("tap AutoFire");
        Assert.Equal(1, PlayerPrefs.GetInt("AutoFireState"));
        Start(RuntimePlatform.Android);
        Run("tap Settings");
        // The cross is checked with activeSelf because only its own flag counts here, whether or
        // not its parent is showing.
        Assert.True(Shown("FixedSpeedCross") && Shown("FlipCross") && Find("AutoFireCross").activeSelf);
        Assert.True(Find("DpadControl").transform.localPosition.x > 0);
        Run("tap SettingsShop");
        Assert.True(Shown("ShopMenu") && !Shown("SettingsMenu"));
    }

    [Fact]
    public void ExitAndEscapeAskFirstAndOnlyYesQuits() {
        Run("tap Exit");
        Assert.Equal("Are you sure?", ConfirmText);
        // On the main menu Escape asks the same question that Exit asks.
        Run("confirm no", "key Escape 1");
        Assert.Equal("Are you sure?", ConfirmText);
        Run("confirm no");
        Assert.True(Shown("MainMenu") && !Shown("ConfirmBox"));
        StartRun();
        // In play, the first Escape pauses and the second one, now on the menu, asks to quit. The
        // quit is seen only as a printed "Application.Quit" line, and it appears only after yes.
        Run("key Escape 1", "key Escape 1");
        Assert.True(Shown("ConfirmBox"));
        Assert.DoesNotContain("Application.Quit", Printed);
        Run("confirm yes");
        Assert.Contains("Application.Quit", Printed);
    }

    [Fact]
    public void KeysDpadStickAndTiltSteerAndChangeSpeed() {
        Play(RuntimePlatform.Android); // mode 3: tilt
        // On Android the default mode is tilt. Tilting forward and right for 30 frames moves the
        // fighter right and the camera more than 60 up.
        var (dx, dy) = Moved("tilt 0.3 0.3", "frames 30");
        Assert.True(dx > 0 && dy > 60);
        Run("tilt 0.3 0", "frames 120");
        // After 120 frames of sideways tilt, x equals 220 to one decimal place.
        Assert.Equal(220, X, 1);
        Play(RuntimePlatform.Android, "tap Mode2");
        (dx, dy) = Moved("hold Stick 30"); // a resting finger: idle speed
        // A resting finger on the stick gives no sideways movement and about 64 units of climb in
        // 30 frames, the idle speed.
        Assert.True(dx == 0 && System.Math.Abs(dy - 64) < 1);
        (dx, dy) = Moved("hold Stick 30 -60 60");
        Assert.True(dx < 0 && dy > 64);
        Play(RuntimePlatform.Android, "tap Mode1", "tap FixedSpeed");
        Run("hold DpadUp 15");
        // With FixedSpeed, holding up shows the speed bar with its indicator moved right of zero,
        // and the higher speed lasts after release.
        Assert.True(Shown("SpeedBar") && Find("SpeedIndicator").transform.localPosition.x > 0);
        Assert.True(Moved("frames 30").Item2 > 60);
        Assert.True(Moved("hold DpadLeft 30").Item1 < 0);
        Play(RuntimePlatform.LinuxPlayer);
        Assert.True(Moved("key Right 30").Item1 > 0);
        // An axis value stays set across frames until it is put back to 0, which keeps it from
        // affecting the Up check that follows.
        Run("axis JoystickHorizontal -1");
        Assert.True(Moved("frames 30").Item1 < 0);
        Run("axis JoystickHorizontal 0");
        Assert.True(Moved("key Up 30").Item2 > 60);
    }

    [Fact]
    public void BulletFliesResetsOnHitViewEdgeOrWallAndFireCanBeHeldOrAuto() {
        StartRun();
        Bullet b = MyFighter.MyBullet;
        Run("frames 5");
        // Five frames after the first Fire the bullet is in flight above y 20, its resting height.
        Assert.True(b.enabled && b.transform.localPosition.y > 20);
        Run("frames 25");
        Assert.Equal(30, Scene.Score);
        // By then it has hit the ship for 30 points, been disabled and been put back at y 20.
        Assert.True(!b.enabled && b.transform.localPosition.y == 20);
        Run("key Fire 60");
        // Holding Fire for 60 frames keeps shooting and brings the score to 110. A single press
        // followed by 60 frames leaves the bullet off.
        Assert.Equal(110, Scene.Score);
        Run("key Fire 1", "frames 60");
        Assert.False(b.enabled);
        // AutoFire keeps a bullet flying without holding Fire. The next AutoFire tap turns it off
        // again.
        Run("tap AutoFire", "key Fire 1", "frames 90");
        Assert.True(b.enabled);
        Run("key Fire 1", "frames 60");
        Assert.False(b.enabled);
        // At x 123 the narrower river ahead: its bank stops the bullet, unless NoGround.
        Run("tap AutoFire", "tilt 0.3 0", "frames 37", "tilt 0 0.3", "frames 204", "key Fire 1", "frames 25");
        Assert.False(b.enabled);
        // The same short shot now stays in flight because NoGround is enabled.
        SetItem(ShopItems.NoGround, ShopItemStates.Purchased_Enabled);
        Run("key Fire 1", "frames 25");
        Assert.True(b.enabled);
    }

    [Fact]
    public void ShotTargetsScoreAndCrashFromThePoolAndHousesOnlyWithHouseTreeCrash() {
        StartRun();
        Run("frames 25");
        Assert.Equal(30, Scene.Score);
        Assert.False(Shown("M1Ship"));
        // The hidden ship's crash effect is a pooled CrashFish clone placed at the ship's
        // position.
        Assert.Equal(Find("M1Ship").transform.position, Find("CrashFish(Clone)").transform.position);
        Run("tilt 0 0.3", "key Fire 460");
        // Firing while moving forward for 460 frames reaches 240 and clears the fuel depot, the
        // helicopter and the jet.
        Assert.Equal(240, Scene.Score);
        Assert.False(Shown("M1Fuel") || Shown("M1Heli") || Shown("M1Jet"));
        SetItem(ShopItems.NoGround, ShopItemStates.Purchased_Enabled);
        // NewGame from pause resets the score, so the later 0 and 50 count only the run near the
        // house.
        Run("tilt 0 0", "tap Pause", "tap NewGame", "key Fire 1", "tilt -0.3 0", "frames 57", "tilt 0 0", "key Fire 200");
        Assert.Equal(0, Scene.Score);
        // Without HouseTreeCrash, 200 frames of firing at the house score nothing and leave it
        // standing. With the item, 60 frames take it down for 50.
        Assert.True(Shown("M1House"));
        SetItem(ShopItems.HouseTreeCrash, ShopItemStates.Purchased_Enabled);
        Run("key Fire 60");
        Assert.Equal(50, Scene.Score);
        Assert.False(Shown("M1House"));
    }

    [Fact]
    public void FuelBurnsRefillsOverADepotAlarmsWhenLowAndCrashesWhenEmpty() {
        StartRun();
        Run("frames 320");
        float burnt = Fuel;
        // After 320 frames the tank has burnt below its full 100. The next 60 frames over the
        // depot fill it back up.
        Assert.True(burnt < 100);
        Run("frames 60");
        Assert.True(Fuel > burnt);
        SetItem(ShopItems.NoGround, ShopItemStates.Purchased_Enabled);
        // Steering diagonally with NoGround avoids banks and depots. The alarm is silent at frame
        // 1500 and sounding by 1600, and the fighter crashes by 2160. The crash costs one life
        // once its 120 frames have passed.
        Run("tilt 0.3 -0.3", "frames 1500");
        Assert.False(Alarm);
        Run("frames 100");
        Assert.True(Alarm);
        Run("frames 560");
        Assert.Equal(GameState.Crashed, State);
        Assert.True(Fuel <= -100);
        Run("frames 120");
        Assert.Equal(2, Scene.LifeCount);
    }

    [Fact]
    public void BankCrashCostsALifeAndTheLastEndsInTheGameOverMenu() {
        // One crash: fire once, which scores the first ship's 30, then tilt right for 60 frames
        // into the bank.
        string[] crash = { "key Fire 1", "frames 30", "tilt 0.3 0", "frames 60", "tilt 0 0" };
        Run("tap NewGame", "tap SettingsContinue");
        Run(crash);
        // The life is taken only when the reload begins, 120 frames after the crash, and the
        // reload puts the fighter and camera back at zero.
        Assert.Equal((GameState.Crashed, 3), (State, Scene.LifeCount));
        Run("frames 120");
        Assert.Equal((GameState.Loading, 2), (State, Scene.LifeCount));
        Assert.Equal((0f, 0f), (X, CamY));
        Assert.True(Shown("M1Ship"));
        Run(crash);
        Run("frames 130");
        Run(crash);
        Run("frames 130");
        // The 2120 shown later is these 2000 plus 30 from each of the four lives' first shots. The
        // 20 coins won match the 10 per thousand that the next test expects.
        Scene.Score += 2000;
        Run(crash);
        Run("frames 130");
        Assert.True(Shown("GameOverMenu"));
        Assert.Equal(("2120", "2120", "20"), (Text("ScoreValue"), Text("HighScoreValue"), Text("CoinsWonValue")));
        Assert.Equal("Game Over!\nDo you want to get a fighter by watching a video?", ConfirmText);
    }

    [Fact]
    public void EveryThousandPaysCoinsAndEveryTenThousandALife() {
        ContinueFrom(980);
        // Crossing 1000 pays 10 coins and keeps the 2 lives. The second restart keeps the saved
        // coins, so with FreeCoinsX2 the 30 is those 10 plus a doubled 20 for crossing 10000,
        // which also adds a life (2 to 3).
        Assert.Equal((1010, 2, 10), (Scene.Score, Scene.LifeCount, Coins));
        ShopManager.Instance.FreeCoinsX2 = true;
        ContinueFrom(9980);
        Assert.Equal((10010, 3, 30), (Scene.Score, Scene.LifeCount, Coins));
        Assert.Equal(("10010", "3"), (Shows("Score"), Shows("Lives")));
    }

    [Fact]
    public void ShootingABridgeLoadsTheNextMapAndTheLastWrapsToTheFirst() {
        StartRun();
        Run("tilt 0 0.3", "key Fire 760");
        // Shooting map 1's bridge loads map 2 and saves map 2 with a score of 740 at that moment.
        Assert.Equal((2, "MAP 2"), (Map, Text("MapNumber")));
        Assert.Equal((2, 740), (PlayerPrefs.GetInt("LastMapId"), PlayerPrefs.GetInt("LastScore")));
        // Map 2's bridge wraps back to map 1, and the saved score keeps up with the live one.
        Run("key Fire 800");
        Assert.Equal((1, "MAP 1", 1), (Map, Text("MapNumber"), PlayerPrefs.GetInt("LastMapId")));
        Assert.Equal(Scene.Score, PlayerPrefs.GetInt("LastScore"));
    }
}
