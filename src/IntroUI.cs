/*
 * Plays a logo intro on a fiber that Update steps by hand. Initialize creates the fiber and hides
 * the logos. Begin runs Logic, which fades the logos in, plays the bats for the two listed themes,
 * holds, fades out and then sets finished. A key press before finished starts a short fade-out
 * instead and raises OnSkipClicked. Timing uses real-time delta.
 */
using UnityEngine;
using System.Collections;
using System;

public class IntroUI : View, IGameView {

	public UISprite[] logos;
	
	public bool Finished {
		get {
			return finished;
		}
	}
	
	public ParticleSystem bats;
	
	public System.Action OnSkipClicked;

	Fibers.Fiber fiber;
	bool finished;

	/// <summary>
	/// Needs Initialize first, since the fiber is created there.
	/// </summary>
	public void Begin (float duration, bool showLogoimmediately)
	{
		fiber.Start (Logic (duration, showLogoimmediately));
		finished = false;
	}

	static IEnumerator ColorSprite (UISprite[] sprites, Color sourceColor, Color destColor, AnimationCurve curve, float duration)
	{
		float timer = 0.0f;

		while (true)
		{
			float progress = Mathf.Clamp01(timer / duration);

			for (int  i = 0; i < sprites.Length; i++)
			{
				// Every sprite gets the same color, taken from one curve value per frame.
				sprites[i].color = Color.Lerp(sourceColor, destColor, Interpolate(progress, curve));
			}

			// Drawn before the check, so the final pass lands exactly on destColor.
			if( timer > duration )
				break;

			timer += FiberAnimations.DeltaRealTime;
			yield return null;
		}
	}

	IEnumerator Finish ()
	{
		finished = true;
		yield return null;
	}

	public void Initialize (GameMenu gameMenu)
	{
		fiber = new Fibers.Fiber (Fibers.FiberBucket.Manual);

		for (int i = 0; i < logos.Length; i++)
		{
			logos[i].gameObject.SetActive(false);
		}
	}

	static float Interpolate (float value, AnimationCurve curve)
	{
		// A null curve gives linear progress.
		return curve == null ? value : curve.Evaluate (value);
	}

	IEnumerator Logic (float duration, bool showLogoimmediately)
	{
		for (int i = 0; i < logos.Length; i++)
		{
			logos[i].color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			logos[i].gameObject.SetActive(true);
		}

		if (!showLogoimmediately) {
			// The duration is split into parts: 0.2 wait unless skipped, 0.15 fade-in, 0.4 hold,
			// 0.1 fade-out; a duration of 5 gives 1, 0.75, 2 and 0.5 seconds.
			yield return FiberHelper.Wait (duration * 0.2f);
		}

		yield return ColorSprite (logos, logos[0].color, Color.white, AnimationCurve.EaseInOut (0.0f, 0.0f, 1.0f, 1.0f), duration * 0.15f);

		if( ThemeManager.Instance.CurrentTheme ==  ThemeTypes.HA || ThemeManager.Instance.CurrentTheme == ThemeTypes.HAUNTED)
		{
			bats.Play();
		}

		yield return FiberHelper.Wait(duration * 0.4f);
		
		yield return ColorSprite (logos, logos[0].color, new Color(1.0f, 1.0f, 1.0f, 0.0f), AnimationCurve.EaseInOut (0.0f, 0.0f, 1.0f, 1.0f), duration * 0.1f);

		yield return Finish ();
	}

	void SkipClicked (UIEvent e)
	{
		if (!finished)
		{
			fiber.Start (SkipLogic ());

			if (OnSkipClicked != null)
			{
				OnSkipClicked ();
			}
		}
	}

	IEnumerator SkipLogic ()
	{
		// Fades from the first logo's current color, so it continues from whatever alpha the intro
		// had reached.
		yield return ColorSprite (logos, logos[0].color, new Color(1.0f, 1.0f, 1.0f, 0.0f), AnimationCurve.EaseInOut (0.0f, 0.0f, 1.0f, 1.0f), 0.2f);

		yield return Finish ();
	}

	void UnloadSprite (UISprite sprite)
	{
		sprite.gameObject.SetActive(false);

		Texture mainTexture = sprite.renderer.sharedMaterial.mainTexture;
		sprite.renderer.sharedMaterial.mainTexture = null;

		Resources.UnloadAsset(mainTexture);
	}

	void Update ()
	{
		if (fiber != null)
		{
			fiber.Step ();
		}

		// Any key counts as a skip; SkipClicked does not read its event argument.
		if (Input.anyKeyDown)
		{
			SkipClicked (new UIEvent ());
		}
	}
}
