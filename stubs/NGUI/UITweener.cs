// Replacement for NGUI's UITweener: the base of the tweens. While enabled it moves its factor
// from 0 to 1 (forward) or back (reverse) over `duration` seconds of Time.deltaTime, hands each
// step to OnUpdate, and turns itself off at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mFactor = 0f;
	float mDirection = 1f;

	/// <summary>
	/// Puts the tween back at the start of the direction it plays in.
	/// </summary>
	public void ResetToBeginning()
	{
		mFactor = (mDirection > 0f) ? 0f : 1f;
		OnUpdate(mFactor, false);
	}

	public void PlayForward()
	{
		mDirection = 1f;
		enabled = true;
	}

	void Update()
	{
		float step = (duration > 0f) ? Time.deltaTime / duration : 1f;
		mFactor = Mathf.Clamp01(mFactor + step * mDirection);
		bool finished = (mDirection > 0f) ? mFactor >= 1f : mFactor <= 0f;
		OnUpdate(mFactor, finished);
		if (finished) enabled = false;
	}

	/// <summary>
	/// Applies the tween at the factor (0 start, 1 end).
	/// </summary>
	protected abstract void OnUpdate(float factor, bool isFinished);
}
