/*
 * Shows a powerup icon whose background moves from a source to a destination and then stays active
 * while the powerup lasts. Initialize enables only the pivot whose name matches the powerup,
 * case-insensitively, and builds a manually stepped fiber. The owner advances it through Step,
 * which returns the fiber's Step result and pulses the icon's scale while the active background is
 * showing. With a handler, the icon's state follows the handler's reported PowerupState. Without
 * one, it runs on a pause-aware timer.
 */
using System;
using System.Collections;
using Fibers;
using UnityEngine;

public class InGamePowerupIcon : MonoBehaviour
{
	[Serializable]
	public class Pivot
	{
		public string Name;
		public GameObject pivot;
	}

	public Pivot[] pivots;
	
	public GameObject activeBackground;
	public GameObject inactiveBackground;
	
	private Fiber fiber;
	private Game game;

	public void Initialize(Game game, string powerupName, float timer, Vector3 sourcePosition, Vector3 destPosition, PowerupFinishedHandler finishedHandler)
	{
		this.game = game;

		for(int a = 0; a < pivots.Length; a++)
		{
			pivots[a].pivot.SetActive(pivots[a].Name.Equals(powerupName, StringComparison.InvariantCultureIgnoreCase));
		}
		
		fiber = new Fiber(Movement(sourcePosition, destPosition, timer, finishedHandler), FiberBucket.Manual);


	}

	private IEnumerator Movement(Vector3 sourcePosition, Vector3 destPosition, float timer, PowerupFinishedHandler finishedHandler)
	{
		activeBackground.SetActive(false);
		inactiveBackground.SetActive(true);

		yield return FiberAnimations.MoveTransform(activeBackground.transform, sourcePosition, destPosition, AnimationCurve.EaseInOut(0, 0, 1, 1), .3f);

		if (finishedHandler != null)
		{
			// The handler is polled every frame: the icon stays inactive while it reports
			// Inactive, then shows active until it stops reporting Activating.
			while (finishedHandler(this) == PowerupState.Inactive)
			{
				yield return null;
			}

			activeBackground.SetActive(true);
			inactiveBackground.SetActive(false);

			while (finishedHandler(this) == PowerupState.Activating)
			{
				yield return null;
			}

		}
		else
		{
			activeBackground.SetActive(true);
			inactiveBackground.SetActive(false);

			// For timer 10: wait max(0, 7.5 − 0.3) = 7.2 s, then blink for 2.5 s; with the 0.3 s
			// move this totals about 10 s.
			yield return Wait(Mathf.Max(0, timer * 0.75f - 0.3f));

			float blinkTimer = timer*0.25f;

			while (blinkTimer > 0)
			{
				if (!game.Paused)
				{
					blinkTimer -= Time.deltaTime;
				}
				// The icon is visible for the upper half of each 0.25 s cycle of the remaining
				// time, giving a blink every quarter second.
				gameObject.SetActive(blinkTimer%0.25 > 0.125);
				yield return 0;
			}
		}
	}

	public bool Step()
	{
		if (fiber == null)
			return false;

		if (activeBackground.activeSelf)
		{
			// Scale oscillates between 0.9 and 1.1 following a sine of ten times game time.
			transform.localScale = Vector3.one*Mathf.Lerp(0.9f, 1.1f, 0.5f + 0.5f*Mathf.Sin(Time.time*10));
		}

		return fiber.Step();
	}

	/// <summary>
	/// Counts down only while the game is not paused, so paused time does not shorten the wait.
	/// </summary>
	private IEnumerator Wait(float duration)
	{
		while (duration > 0)
		{
			if (!game.Paused)
			{
				duration -= Time.deltaTime;
			}

			yield return null;
		}
	}
	
	public delegate int PowerupFinishedHandler(InGamePowerupIcon icon);
}
