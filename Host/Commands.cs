// Start program: runs one typed command, doing the engine's part of frames, touches, keys and app events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UiText = UnityEngine.UI.Text;

public static class Commands {
    static readonly string[] Buttons = { "Left", "Right", "Up", "Down", "Fire" };

    public static bool Run(string line) {
        string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) {
            return true;
        }
        try {
            switch (a[0]) {
                case "quit":
                    return false;
                case "frames":
                    EngineHost.Step(Int(a, 1, 1));
                    break;
                case "tap":
                    Touch(a[1], 0, 0, 0);
                    break;
                case "hold":
                    Touch(a[1], Int(a, 2, 1), Num(a, 3), Num(a, 4));
                    break;
                case "key":
                    Key(a[1], Int(a, 2, 1));
                    break;
                case "axis":
                    EngineHost.SetAxis(a[1], Num(a, 2));
                    break;
                case "tilt":
                    EngineHost.SetAcceleration(new Vector3(Num(a, 1), Num(a, 2), 0));
                    break;
                case "confirm":
                    Confirm(a[1]);
                    break;
                case "menuvideo":
                case "menuad":
                    State_MainMenu menu = MainMenuState();
                    if (menu == null) {
                        EngineHost.Print("the main menu is not on screen");
                    } else if (a[0] == "menuvideo") {
                        menu.OnVideoAdClick();
                    } else {
                        menu.OnAdClick(Int(a, 1, 0));
                    }
                    EngineHost.Step(1);
                    break;
                case "focus":
                    bool focus = bool.Parse(a[1]);
                    EngineHost.SendMessageToAll("OnApplicationFocus", focus);
                    EngineHost.SendMessageToAll("OnApplicationPause", !focus);
                    EngineHost.Step(1);
                    break;
                case "show":
                    foreach (string s in Show()) {
                        EngineHost.Print(s);
                    }
                    break;
                default:
                    EngineHost.Print("unknown command: " + line);
                    break;
            }
        } catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
            EngineHost.Print("bad arguments: " + line);
        }
        return true;
    }

    public static List<string> Show() {
        GameScene gs = GameScene.Instance;
        List<string> lines = new List<string> {
            "state: " + CoreManager.Instance.CurrentState + ", score: " + gs.Score + ", lives: " + gs.LifeCount
                + ", high score: " + gs.HighScore + ", coins: " + ShopManager.Instance.CoinsCount
                + ", map: " + MapManager.Instance.CurrentMapId
        };
        List<GameObject> shown = EngineHost.Objects.Where(o => o.activeInHierarchy).ToList();
        lines.Add("buttons: " + string.Join(" ", shown.Where(o => o.GetComponent<UI_Button>() != null && OnScreen(o)).Select(o => o.name)));
        foreach (GameObject o in shown) {
            TextMesh mesh = o.GetComponent<TextMesh>();
            UiText ui = o.GetComponent<UiText>();
            string text = mesh != null ? mesh.text : ui != null ? ui.text : null;
            if (!string.IsNullOrEmpty(text)) {
                lines.Add(o.name + ": " + text.Replace("\n", " "));
            }
        }
        return lines;
    }

    static void Touch(string name, int frames, float dx, float dy) {
        GameObject obj = EngineHost.Find(name);
        if (obj == null || !obj.activeInHierarchy || !OnScreen(obj)) {
            EngineHost.Print(obj == null ? "no object named " + name : name + " is not on screen");
            return;
        }
        Vector2 start = CameraOf(obj).WorldToScreenPoint(obj.transform.position);
        Vector2 move = new Vector2(dx, dy);
        EngineHost.SetTouches(new Touch { fingerId = 0, position = start, phase = TouchPhase.Began });
        EngineHost.Step(1);
        for (int i = 1; i <= frames; i++) {
            EngineHost.SetTouches(new Touch { fingerId = 0, position = start + move * ((float)i / frames), phase = TouchPhase.Moved });
            EngineHost.Step(1);
        }
        EngineHost.SetTouches(new Touch { fingerId = 0, position = start + move, phase = TouchPhase.Ended });
        EngineHost.Step(1);
        EngineHost.SetTouches();
    }

    static bool OnScreen(GameObject obj) {
        Vector3 p = CameraOf(obj).WorldToScreenPoint(obj.transform.position);
        return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
    }

    /// <summary>The camera the object is under; the map's objects are seen through the game camera.</summary>
    static Camera CameraOf(GameObject obj) {
        for (Transform t = obj.transform; t != null; t = t.parent) {
            Camera camera = t.GetComponent<Camera>();
            if (camera != null) {
                return camera;
            }
        }
        return GameScene.Instance.TargetCamera;
    }

    static void Key(string name, int frames) {
        if (name != "Escape" && !Buttons.Contains(name)) {
            EngineHost.Print("unknown key: " + name);
            return;
        }
        Press(name, true);
        EngineHost.Step(frames);
        Press(name, false);
    }

    static void Press(string name, bool held) {
        if (name == "Escape") {
            EngineHost.SetKey(KeyCode.Escape, held);
        } else {
            EngineHost.SetButton(name, held);
        }
    }

    static void Confirm(string answer) {
        ConfirmBox box = GameScene.Instance.confirmBox;
        if (answer != "yes" && answer != "no") {
            EngineHost.Print("confirm takes yes or no");
        } else if (!box.gameObject.activeInHierarchy) {
            EngineHost.Print("no confirm box on screen");
        } else {
            box.OnClick(answer == "yes");
            EngineHost.Step(1);
        }
    }

    static State_MainMenu MainMenuState() {
        return EngineHost.Objects.Where(o => o.activeInHierarchy)
            .Select(o => o.GetComponent<State_MainMenu>()).FirstOrDefault(s => s != null);
    }

    static int Int(string[] a, int i, int fallback) {
        return a.Length > i ? int.Parse(a[i], CultureInfo.InvariantCulture) : fallback;
    }

    static float Num(string[] a, int i) {
        return a.Length > i ? float.Parse(a[i], CultureInfo.InvariantCulture) : 0;
    }
}
