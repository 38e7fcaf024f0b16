#define NEW_FIBER

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DradaVel;
using DradaVel.Net;
using DradaVel.Request;
using Fibers;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class LoadingView : View
{
    public TextureQuad backgroundImage;
    public Camera camera;
    public UILabel tipPreBuck;
    public UILabel tipPostBuck;
    public UISprite buckIcon;
    public UISprite tipFrame;
    public Transform tips;
    public UILabel loadingLabel;

    private Fiber fiber;
    private Texture2D imageTexture;
    private float progress;

    private static Vector2 REFERENCE_SIZE = new Vector2(12.8f, 7.2f);

    public static Vector2 AdjustSizeForScreenAspect(Vector2 size)
    {
        if (size.x > 0f)
        {
            float screenAspect = (float)Screen.height / (float)Screen.width;
            float requiredAspect = size.y / size.x;
            if (screenAspect > requiredAspect)
            {
                size.y = size.x * screenAspect;
                return size;
            }
            if (screenAspect < requiredAspect)
            {
                size.x = size.y / screenAspect;
            }
        }

        return size;
    }

    void Awake()
    {
        fiber = new Fiber(Loading(), FiberBucket.Manual);

        // always keep loading screen
        DontDestroyOnLoad(gameObject);

        // fit to screen
        Vector2 realSize = AdjustSizeForScreenAspect(REFERENCE_SIZE);
        float halfOrthoSize = realSize.y * 0.5f;

        SetSizeAndDoLayout(realSize);
        camera.orthographicSize = halfOrthoSize;

        // rotate image unless it's landscape
        if (IsSplashScreenLandscape())
        {
            backgroundImage.transform.localScale = new Vector3(realSize.x, realSize.y, 1f);
        }
        else
        {
            backgroundImage.transform.localScale = new Vector3(realSize.y, realSize.x, 1f);
            backgroundImage.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
        }
        // get tips and calculate position to align them in the center
        string tipFull = Language.Get("LOG_TO_RECEIVE_BUCKS");
        int bucksIndex = tipFull.IndexOf("{0}");
        if (bucksIndex != -1)
        {
            string tipPre = tipFull.Substring(0, bucksIndex);
            string tipPost = tipFull.Substring(bucksIndex + 3);


            tipPreBuck.text = tipPre+" "+1+" ";
            tipPostBuck.text = tipPost;

            Vector2 offset1 = Vector2.zero;
            offset1.x *= tipPreBuck.transform.lossyScale.x;

            Vector2 size1 = NGUIMath.CalculateAbsoluteWidgetBounds(buckIcon.transform).extents * 2f;
            Vector2 size2 = NGUIMath.CalculateAbsoluteWidgetBounds(tipFrame.transform).extents * 2f;

            Vector2 offset2 = Vector2.zero;
            offset2.x *= tipPostBuck.transform.lossyScale.x;

            buckIcon.transform.position = tipPreBuck.transform.position + Vector3.right * (offset1.x);
            tipPostBuck.transform.position = tipPreBuck.transform.position + Vector3.right * (offset1.x + size1.x);

            float scaleXFrame = tipFrame.transform.localScale.x;

            float ratio = (scaleXFrame * (offset1.x + size1.x * 2.2f + offset2.x)) / size2.x;
            tipFrame.transform.localScale = new Vector3(ratio, tipFrame.transform.localScale.y, tipFrame.transform.localScale.z);
            
			// scale down tips if too wide
			if (ratio > 3f) {
				float scale = 3f/ratio;
				tips.localScale = new Vector3(scale, scale, 1f);
			}

            // update Loading... text
            loadingLabel.text = ThemeLocalizations.LoadingText(ThemeManager.Instance.CurrentTheme);
        }
    }
    string GetSplashFileName()
    {
       
#if UNITY_EDITOR
        return "splash~.png";
#else
		return "splash.png";
#endif
    }

    public bool IsSplashScreenLandscape()
    {
		return true;
    }

    public void Load()
    {
        string splashImagePath = GetSplashFileName();
    }

    void OnDisable()
    {
        Debug.Log("11111111");
    }

    private IEnumerator Loading()
    {
        Logger.Debug("start loading");
        BasicProfilerTimer loadingTimer = PerformanceMonitor.TimeThis("/loading");

        IEnumerator<float> load = LoadResources();
		while (load.MoveNext())
		{
			Progress = 0.3f * load.Current;
			yield return 0;
		}

        GameObject gamePrefab;
		{
        BasicProfilerTimer firstInstanceTimer = PerformanceMonitor.TimeThis("/loading/instantiate game");
		gamePrefab=Loader.Load("Game") as GameObject;
        firstInstanceTimer.Dispose();
		}


        Game game;
        GameObject gameInstance;
        {
		BasicProfilerTimer gameTimer = PerformanceMonitor.TimeThis("/loading/new Game");

        gameInstance = (GameObject)GameObject.Instantiate(gamePrefab);
        game = gameInstance.GetComponentInChildren<Game>();
        game.OnProgress = (progress) => Progress = 0.3f + 0.7f * progress;
        game.OnProgress(0f);
        yield return game.StartCoroutine(LoadConfigsData(loadingTimer));

        using (BasicProfilerTimer time = PerformanceMonitor.TimeThis("/loading/awake"))
        {
            yield return StartCoroutine(game.Awake());
        }

        using (BasicProfilerTimer time = PerformanceMonitor.TimeThis("/loading/start"))
        {
            yield return StartCoroutine(game.Start());
        }

        AssetDownloadManager.Instance.TryForcedUpdate();

        //Let game overlap loading for a moment
        game.gameObject.SetActive(false);
        LoadingScreen.Pop();
        UnloadResources();

        using (BasicProfilerTimer time = PerformanceMonitor.TimeThis("/loading/loadingsound"))
        {
            PlayLoadingSound();
        }


        AudioListener.volume = 0f;
        yield return new WaitForSeconds(0.3f);
        AudioListener.volume = 1f;

		}
        game.gameObject.SetActive(true);

        ActivityMonitor.Activity activeActivity = ActivityMonitor.Instance.ActiveActivity;

        if (null != activeActivity)
        {
            activeActivity.ConfigData = ActivityMonitor.ActivityData.Create(
                Request.Createresponse(Time.realtimeSinceStartup, gameInstance.transform.lossyScale.x));
        }

        Unload();

        Destroy(gameObject);
    }

    private const string ConfigurationUrl = "http://static.themes.example/Configuration.json";

    /// <summary>
    /// Lays the screen out for size (world units): the picture fills it, the tips sit at its
    /// bottom.
    /// </summary>
    void SetSizeAndDoLayout(Vector2 size)
    {
        backgroundImage.transform.localPosition = Vector3.zero;
        tips.localPosition = new Vector3(0f, -size.y * 0.4f, tips.localPosition.z);
    }

    /// <summary>
    /// Loads what the loading screen shows, reporting its share done: the splash picture.
    /// </summary>
    IEnumerator<float> LoadResources()
    {
        imageTexture = Resources.Load(System.IO.Path.GetFileNameWithoutExtension(GetSplashFileName()), typeof(Texture2D)) as Texture2D;
        yield return 0.5f;

        backgroundImage.SetTexture(imageTexture);
        yield return 1f;
    }

    /// <summary>
    /// Takes the live configuration from the asset server, when it answers, before the game starts.
    /// </summary>
    IEnumerator LoadConfigsData(BasicProfilerTimer loadingTimer)
    {
        using (PerformanceMonitor.TimeThis("/loading/configs"))
        {
            WWW www = new WWW(ConfigurationUrl);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
                GameDirector.Instance.ConfigurationManager.UpdateConfiguration(www.text);
            else
                Logger.Debug("no live configuration: " + www.error);
        }
    }

    /// <summary>
    /// The splash picture stays until the view goes; what else loading needed goes now.
    /// </summary>
    void UnloadResources()
    {
        Resources.UnloadUnusedAssets();
    }

    void PlayLoadingSound()
    {
        GameDirector.Instance.Sounds.uiTransition.Play();
    }

    public void Unload()
    {
        backgroundImage.SetTexture(null);
        Destroy(backgroundImage);
        imageTexture = null;
        Resources.UnloadUnusedAssets();
    }

    void Update()
    {
        fiber.Step();
    }

    public float Progress
    {
        get
        {
            return progress;
        }
        set
        {
            progress = value;
        }
    }
#if UNITY_EDITOR
	[MenuItem("Tools/Test Loading Scene")]
	static void TestLoadingScene()
	{
		if (!EditorApplication.isPlaying)
		{
			EditorApplication.isPlaying = true;
		}
		else
		{
			EditorApplication.isPlaying = false;
		}
		
		EditorApplication.OpenScene("Assets/DradaVel/Scene/Loading.unity");
	}
#endif
}
