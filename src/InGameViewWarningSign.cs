using System;
using System.Collections;
using Fibers;
using UnityEngine;

/// <summary>
/// The sign at the right edge of the screen that warns of a missile coming in at the height of
/// the given world position. It blinks for a while and then tells WillDestroy, which gives it back
/// to its pool.
/// </summary>
public class InGameViewWarningSign : MonoBehaviour
{
	public float duration = 1.5f;
	public float blinkPeriod = 0.25f;
	public GameObject sign;

	public Action WillDestroy;

	Fiber fiber;

	public void StartAnimate(Vector3 worldPosition, GameMenu gameMenu)
	{
		// The height on screen of the missile's world position, in the view's logical units.
		Camera camera = gameMenu.Game.gameCamera.camera;
		Vector3 viewport = camera.WorldToViewportPoint(worldPosition);
		float height = Director.ViewManager.LogicalSize.y;
		Vector3 position = transform.localPosition;
		position.y = (Mathf.Clamp01(viewport.y) - 0.5f) * height;
		transform.localPosition = position;

		gameObject.SetActive(true);
		fiber = new Fiber(Animate(), FiberBucket.Manual);
	}

	IEnumerator Animate()
	{
		float timer = 0f;
		while (timer < duration)
		{
			sign.SetActive(timer % blinkPeriod < blinkPeriod * 0.5f);
			timer += Time.deltaTime;
			yield return null;
		}

		fiber = null;
		if (WillDestroy != null)
		{
			WillDestroy();
		}
	}

	void Update()
	{
		if (fiber != null)
		{
			fiber.Step();
		}
	}
}
