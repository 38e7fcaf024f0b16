using System;
using System.Collections;
using UnityEngine;
using Fibers;

/// <summary>
/// Intro view.
/// </summary>
public class IntroView : View, IGameView
{		
	/// <summary>
	/// Gets a value indicating whether this <see cref="IntroView"/> is finished.
	/// </summary>
	/// <value>
	/// <c>true</c> if finished; otherwise, <c>false</c>.
	/// </value>
	public bool Finished { get { return finished; } }
	
	/// <summary>
	/// The logos.
	/// </summary>
	public TextureQuad[] logos;
	
	/// <summary>
	/// The bats.
	/// </summary>
	public ParticleSystem bats;
	
	/// <summary>
	/// Occurs when on skip clicked.
	/// </summary>
	public Action OnSkipClicked;
	
	Fibers.Fiber fiber;
	bool finished;
	
	/// <summary>
	/// Begin the specified duration and showLogoimmediately.
	/// </summary>
	/// <param name='duration'>
	/// Duration.
	/// </param>
	/// <param name='showLogoimmediately'>
	/// Show logoimmediately.
	/// </param>
	public void Begin(float duration, bool showLogoimmediately)
	{
		// Starting the fiber again replaces any running sequence; finished is reset after the
		// start.
		fiber.Start(Logic(duration, showLogoimmediately));
		finished = false;
	}
	
	/// <summary>
	/// Colors the texture quads.
	/// </summary>
	/// <returns>
	/// The texture quads.
	/// </returns>
	/// <param name='quads'>
	/// Quads.
	/// </param>
	/// <param name='sourceColor'>
	/// Source color.
	/// </param>
	/// <param name='destColor'>
	/// Destination color.
	/// </param>
	/// <param name='curve'>
	/// Curve.
	/// </param>
	/// <param name='duration'>
	/// Duration.
	/// </param>
	static IEnumerator ColorTextureQuads(TextureQuad[] quads, Color sourceColor, Color destColor, AnimationCurve curve, float duration)
	{
		// Loops until timer passes duration, writing progress 1 one last time, so the end colour
		// is always applied even at zero duration.
		float timer = 0;
		
		while(true)
		{
			float progress = Mathf.Clamp01(timer / duration);
			
			for(int i = 0; i < quads.Length; i ++)
			{
				quads[i].color = Color.Lerp(sourceColor, destColor, Interpolate(progress, curve));
			}
			
			if(timer > duration)
			{
				break;
			}
			
			// Real time is used, so the fade ignores Time.timeScale.
			timer += FiberAnimations.DeltaRealTime;
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Finish this instance.
	/// </summary>
	IEnumerator Finish()
	{
		for(int i = 0; i < logos.Length; i++)
		{
			UnloadTextureOnTextureQuad(logos[i]);
		}	
		
		finished = true;
		
		yield return null;
	}
	
	/// <summary>
	/// Initialize the IntroView with the specified gameMenu.
	/// </summary>
	/// <param name='gameMenu'>
	/// Game menu.
	/// </param>
	public void Initialize(GameMenu gameMenu)
	{
		// Manual bucket: the fiber advances only through Step in Update.
		fiber = new Fibers.Fiber(Fibers.FiberBucket.Manual);

		for(int i = 0; i < logos.Length; i++)
		{
			logos[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Interpolate the specified value and curve.
	/// </summary>
	/// <param name='value'>
	/// Value.
	/// </param>
	/// <param name='curve'>
	/// Curve.
	/// </param>
	static float Interpolate(float value, AnimationCurve curve)
	{
		return curve == null ? value : curve.Evaluate(value);
	}
	
	/// <summary>
	/// Logic the specified duration and showLogoimmediately.
	/// </summary>
	/// <param name='duration'>
	/// Duration.
	/// </param>
	/// <param name='showLogoimmediately'>
	/// Show logoimmediately.
	/// </param>
	IEnumerator Logic(float duration, bool showLogoimmediately)
	{
		// Only logos[0] gets a themed texture; every quad is faded together regardless.
		logos[0].renderer.sharedMaterial.mainTexture = (Texture2D)ThemeManager.Instance.LoadAsset("Assets/Graphics/IntroLogos/IntroLogo_" + ThemeManager.Instance.CurrentTheme.ToString(), typeof(Texture2D));
		
		for(int i = 0; i < logos.Length; i++)
		{
			logos[i].color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			logos[i].gameObject.SetActive(true);	
		}
		
		if(!showLogoimmediately)
		{
			// Phases take 0.2 + 0.15 + 0.4 + 0.1 of duration, so 10 seconds gives 2 + 1.5 + 4 + 1
			// = 8.5 seconds; the first 2 are skipped when the logo shows at once.
			yield return FiberHelper.Wait(duration * 0.2f);
		}
		
		yield return ColorTextureQuads(logos, logos[0].color, Color.white, AnimationCurve.EaseInOut(0, 0, 1, 1), duration * 0.15f);
		
		if(ThemeManager.Instance.CurrentTheme == ThemeTypes.HA 
			|| ThemeManager.Instance.CurrentTheme == ThemeTypes.HAUNTED)
		{
			bats.Play();
		}
		
		yield return FiberHelper.Wait(duration * 0.4f);
		yield return ColorTextureQuads(logos, logos[0].color, new Color(1.0f, 1.0f, 1.0f, 0.0f), AnimationCurve.EaseInOut(0, 0, 1, 1), duration * 0.1f);
		
		yield return Finish();
	}
	
	/// <summary>
	/// Handler for when on skip clicked
	/// </summary>
	void SkipClicked(UIEvent e)
	{
		// Guards against skipping after Finish has unloaded the textures.
		if(finished)
		{
			return;
		}
		
		// Replaces the running Logic, fading out from whatever alpha logos[0] has reached.
		fiber.Start(SkipLogic());
		
		if(OnSkipClicked != null)
		{
			OnSkipClicked();
		}
	}
	
	/// <summary>
	/// Skips the logic.
	/// </summary>
	IEnumerator SkipLogic()
	{
		yield return ColorTextureQuads(logos, logos[0].color, new Color(1.0f, 1.0f, 1.0f, 0.0f), AnimationCurve.EaseInOut(0, 0, 1, 1), 0.2f);
		yield return Finish();
	}
	
	/// <summary>
	/// Unloads the texture on texture quad.
	/// </summary>
	/// <param name='quad'>
	/// Quad.
	/// </param>
	void UnloadTextureOnTextureQuad(TextureQuad quad)
	{
		quad.gameObject.SetActive(false);
		// The texture is cleared off the shared material before unloading, so no material keeps a
		// reference.
		Texture tex = quad.renderer.sharedMaterial.mainTexture;
		quad.renderer.sharedMaterial.mainTexture = null;
		Resources.UnloadAsset(tex);
	}
	
	/// <summary>
	/// Updates the IntroView
	/// </summary>
	void Update()
	{
		if(fiber != null)
		{
			fiber.Step();
		}
		
		// Any key press counts as a skip, every frame until finished.
		if(UnityEngine.Input.anyKeyDown)
		{
			this.SkipClicked(new UIEvent());
		}
	}
}
