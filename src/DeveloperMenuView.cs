/*
 * Immediate-mode developer menu: each OnGUI pass draws a dimmed full-screen panel with toggles for
 * static debug flags, a frame-rate lock, a cache-clearing button and buttons that force managed
 * and native crashes. Pressing Done sets the finished flag read through Finished and ends the
 * modal with code 0, while Initialize and Show clear that flag again. Start builds the backdrop
 * texture that OnGUI draws.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeveloperMenuView : View, IGameView {
    public GameSettings settings;
    public GUISkin debugSkin;

    private List<string> allRanks = new List<string>();
    private List<List<string>> modulesByRank = new List<List<string>>();
    private Vector2 scrollPosition = new Vector2(0, 0);
    private Texture2D background;
    /// <summary>
    /// These flags are static, so every instance shares them and their values persist after the
    /// menu closes.
    /// </summary>
    public static bool _30FPSLock;
    public static bool EnableEveryplay = false;
    private bool finished = false;
    private bool resetInProgress = false;
    public static bool ShowDeveloperHUD;
    public static bool ShowModuleName;

    private void OnGUI() {
        GUISkin oldSkin = GUI.skin;
        GUI.skin = debugSkin;

        Color oldColor = GUI.color;
        // Tints the white backdrop texture to black at 0.8 alpha, and the old color is restored
        // straight after so the controls below are drawn untinted.
        GUI.color = new Color(0f, 0f, 0f, 0.8f);
        GUI.DrawTexture(new Rect(10f, 10f, Screen.width - 20, Screen.height - 20), background);
        GUI.color = oldColor;

        GUILayout.BeginArea(new Rect(20, 20, Screen.width - 40, Screen.height - 40));
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);
        GUILayout.BeginVertical();

        ShowDeveloperHUD = GUILayout.Toggle(ShowDeveloperHUD, "Show FPS");

        ShowModuleName = GUILayout.Toggle(ShowModuleName, "Show Module Name");

        EnableEveryplay = GUILayout.Toggle(EnableEveryplay, "Enable Everyplay");

        // Settings change only when the toggle actually flips, not on every repaint. Locked means
        // vSync on every second refresh with a target of 30, and unlocked means every refresh with
        // a target of 60.
        bool _30FPSLockReal = GUILayout.Toggle(_30FPSLock, "30 FPS Lock");
        if (_30FPSLockReal != _30FPSLock) {
            _30FPSLock = _30FPSLockReal;
            QualitySettings.vSyncCount = _30FPSLock ? 2 : 1;
            Application.targetFrameRate = _30FPSLock ? 30 : 60;
        }

        if (GUILayout.Button("Clear asset bundle cache")) {
            Caching.CleanCache();
        }

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("C# NullReference")) {
            // Reads a member through a null local on purpose, so this button raises a
            // NullReferenceException.
            GameDirector director = null;
            CloudUser user = director.CloudClient.GetUserForCloudId(string.Empty);
        }
        if (GUILayout.Button("C# Exception")) {
            throw new System.Exception("TESTING");
        }
        if (GUILayout.Button("Native null pointer")) {
            HockeySDKCommon.forceCrashNullPointer();
        }
        if (GUILayout.Button("Native raise exception")) {
            HockeySDKCommon.forceCrashRaiseException();
        }
        if (GUILayout.Button("Native throw exception")) {
            HockeySDKCommon.forceCrashThrowException();
        }
        GUILayout.EndHorizontal();

        GUILayout.Space(10);
        GUILayout.FlexibleSpace();

        if (GUILayout.Button("Done")) {
            finished = true;
            EndModal(0);
        }

        GUILayout.EndVertical();
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Returns the edited value instead of changing a field. The first pair of buttons steps by
    /// largeIncrement and the second by smallIncrement, and the result is clamped at zero, so 0.05
    /// minus 0.1 gives 0.
    /// </summary>
    private float FloatButtons(string text, float variable, float smallIncrement = 0.1f, float largeIncrement = 1f) {
        GUILayout.BeginHorizontal();
        GUILayout.Label(string.Format("{0}: {1}", text, variable.ToString("0.0")), GUILayout.Width(250));
        if (GUILayout.Button("-")) {
            variable -= largeIncrement;
        }
        if (GUILayout.Button("+")) {
            variable += largeIncrement;
        }
        if (GUILayout.Button("-")) {
            variable -= smallIncrement;
        }
        if (GUILayout.Button("+")) {
            variable += smallIncrement;
        }
        variable = Mathf.Max(0, variable);
        GUILayout.EndHorizontal();
        return variable;
    }

    private void Slider(string text, ref float variable, float min, float max) {
        GUILayout.BeginHorizontal();
        GUILayout.Label(string.Format("{0} {1}", text, variable.ToString("0.0")));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        // The slider sits on its own row below the label, and the new value goes back through ref.
        variable = GUILayout.HorizontalSlider(variable, min, max);
        GUILayout.EndHorizontal();
    }

    private T ToggleEnum<T>(string text, T selected) {
        // Falls back to the first name if selected matches none. A click then advances and wraps,
        // so with three names index 2 becomes 3 % 3 = 0.
        int index = 0;
        string[] names = System.Enum.GetNames(typeof(T));
        for (int x = 0; x < names.Length; x++) {
            if (selected.ToString() == names[x]) {
                index = x;
                break;
            }
        }
        if (GUILayout.Button(names[index])) {
            index++;
            index %= names.Length;
        }
        return (T)System.Enum.Parse(typeof(T), names[index]);
    }

    public void Initialize(GameMenu gameMenu) {
        finished = false;
    }

    public void Show() {
        finished = false;
    }

    public override void OnEnable() {
    }

    private void OnDisable() {
    }

    public static void StaticInitialize() {
    }

    private void Start() {
        background = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        background.SetPixel(0, 0, Color.white);
        background.Apply();
    }

    public bool Finished {
        get {
            return finished;
        }
    }

}
