// Starts the scene the way Host does and drives it with Host's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable {
    protected readonly List<string> Printed = new List<string>();
    protected readonly string PrefsFile = Path.GetTempFileName();

    protected GameTest() {
        EngineHost.Printed += Printed.Add;
        Start(RuntimePlatform.Android);
    }

    public void Dispose() {
        EngineHost.Printed -= Printed.Add;
        EngineHost.Reset();
        File.Delete(PrefsFile);
    }

    /// <summary>Starts (or restarts) the program on the same saved values.</summary>
    protected void Start(RuntimePlatform platform) {
        // The SDKs' events are static and outlive the scene, as they would outlive a restart of
        // the game's objects: a new program starts with none.
        foreach (FieldInfo f in typeof(AdColony.Ads).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                f.SetValue(null, null);
        foreach (FieldInfo f in typeof(RewardBasedVideoAd).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            f.SetValue(RewardBasedVideoAd.Instance, null);
        RewardBasedVideoAd.ClosedBeforeEnd = false;
        PortalManager.MyPortal = PortalNames.Play;
        Scenes.Start(platform, PrefsFile);
    }

    protected void Run(params string[] lines) {
        foreach (string line in lines)
            Assert.True(Commands.Run(line), line);
    }

    protected static GameScene Scene { get { return GameScene.Instance; } }
    protected static GameState State { get { return CoreManager.Instance.CurrentState; } }
    protected static int Coins { get { return ShopManager.Instance.CoinsCount; } }
    protected static Fighter MyFighter { get { return GameScene.Instance.MyFighter; } }
    protected static GameObject Find(string name) { return EngineHost.Find(name); }
    protected static bool Shown(string name) { GameObject o = EngineHost.Find(name); return o != null && o.activeInHierarchy; }
    protected static string ConfirmText { get { return Text("ConfirmMessage"); } }
    protected static string Text(string name) {
        GameObject o = EngineHost.Find(name);
        TextMesh mesh = o.GetComponent<TextMesh>();
        return mesh != null ? mesh.text : o.GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>New Game, Continue in settings, then the first Fire: the run is in play.</summary>
    protected void StartRun() {
        Run("tap NewGame", "tap SettingsContinue");
        Assert.Equal(GameState.Loading, State);
        Run("key Fire 1");
        Assert.Equal(GameState.Ingame, State);
    }

    protected static void SetItem(ShopItems item, ShopItemStates state) {
        ShopManager.Instance.SetItemState(item, state);
    }

    protected static void SetCoins(int coins) { ShopManager.Instance.CoinsCount = coins; }
}
