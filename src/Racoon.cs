/*
 * Makes a pet trail the player along the player's own recent path and sometimes hop to collect a
 * score doubler. Each frame Logic eases currentPosition toward a smoothed point just behind the
 * player, then steps a fiber running FindPowerUp, which shares currentPosition but changes only
 * its y. The pet is then tilted toward the ground beneath it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fibers;
public class Racoon : PetBehaviour
{
	private Vector3 currentPosition;
	private Quaternion currentRotation;
	private Vector3 targetPosition;
	private Quaternion targetRotation;
	protected override void Ended()
	{
	}
	private IEnumerator FindPowerUp()
	{
		// Starts at the pet's own x, so only powerups still ahead of the pet are considered.
		float positionThreshold = base.transform.position.x;
		while (true)
		{
			PowerupItem powerup;
			while ((powerup = this.GetPowerup(positionThreshold)) == null)
			{
				yield return null;
			}
			positionThreshold = powerup.transform.position.x;
			while (this.currentPosition.x < powerup.transform.position.x - 0.7f)
			{
				yield return null;
			}
			// Each powerup gets one 40% roll; on failure the loop moves on to the next one.
			if (UnityEngine.Random.value < 0.4f)
			{
				// The hop eases only y to the powerup's height over 0.2 s while Logic keeps moving
				// x and z.
				yield return this.MovePosition(this.currentPosition, powerup.transform.position, 0.2f, AnimationCurve.EaseInOut(0f, 0f, 1f, 1f));
				powerup.PickUp();
				// Blends from the powerup's height back to the y that Logic's follow step set this
				// frame, so the pet lands back on its path.
				yield return this.MoveBack(powerup.transform.position, 0.2f, AnimationCurve.EaseInOut(0f, 0f, 1f, 1f));
			}
		}
	}
	private PowerupItem GetPowerup(float xpositionLargerThanThis)
	{
		PowerupItem result = null;
		float nearestX = float.MaxValue;
		using (IEnumerator<GameElementTraits> enumerator = base.game.LevelSpawner.GameElementSpawner.SpawnedElements.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameElementTraits current = enumerator.Current;
				PowerupItem powerupItem = current as PowerupItem;
				if (!(powerupItem == null) && !powerupItem.IsPickedUp)
				{
					// Only score doublers beyond the threshold qualify, so one already rolled for
					// is not rolled for again. Of these, the smallest x wins.
					if (powerupItem.transform.position.x > xpositionLargerThanThis && base.game.Powerups.GetPowerupFromID(powerupItem.PowerupGUID) is ScoreDoubler)
					{
						if (powerupItem.transform.position.x < nearestX)
						{
							result = powerupItem;
							nearestX = powerupItem.transform.position.x;
						}
					}
				}
			}
		}
		return result;
	}
	protected override IEnumerator Logic()
	{
		this.currentPosition = base.transform.position;
		this.currentRotation = base.transform.rotation;
		Queue<Vector3> points = new Queue<Vector3>();
		Queue<Vector3> recentTargets = new Queue<Vector3>();
		Fiber powerupFiber = new Fiber(this.FindPowerUp(), FiberBucket.Manual);
		while (true)
		{
			// One player position is recorded per frame, and the newest 100 are kept.
			points.Enqueue(this.gamePlayer.transform.position);
			while (points.Count > 100)
			{
				points.Dequeue();
			}
			float closestDistance = float.MaxValue;
			this.targetPosition = points.Peek();
			// The recorded point whose x is nearest to 0.5 behind the player supplies y and z, so
			// the pet follows the ground the player crossed there.
			float targetX = this.gamePlayer.transform.position.x - 0.5f;
			using (Queue<Vector3>.Enumerator enumerator = points.GetEnumerator())
			{
				Vector3 current;
				while (enumerator.MoveNext())
				{
					current = enumerator.Current;
					float distance = Mathf.Abs(current.x - targetX);
					if (distance < closestDistance)
					{
						closestDistance = distance;
						this.targetPosition = current;
					}
				}
			}
			this.targetPosition.x = targetX;
			this.targetPosition.z -= 0.2f;
			this.targetPosition.y -= 0.08f;
			recentTargets.Enqueue(this.targetPosition);
			// Averaging the last five targets damps sudden jumps; the count is at least one after
			// the enqueue above, so the division never divides by zero.
			while (recentTargets.Count > 5)
			{
				recentTargets.Dequeue();
			}
			Vector3 averageTarget = Vector3.zero;
			using (Queue<Vector3>.Enumerator targetEnumerator = recentTargets.GetEnumerator())
			{
				Vector3 target;
				while (targetEnumerator.MoveNext())
				{
					target = targetEnumerator.Current;
					averageTarget += target;
				}
			}
			averageTarget *= 1f / recentTargets.Count;
			// The blend factor is deltaTime × 50, about 0.83 at 60 fps; at 50 fps or slower it
			// reaches 1 and the pet snaps to the target.
			this.currentPosition = Vector3.Lerp(this.currentPosition, averageTarget, Time.deltaTime * 50f);
			// Stepped after the follow blend so a hop's y overrides it before the transform is
			// written.
			powerupFiber.Step();
			base.transform.position = this.currentPosition;
			base.transform.rotation = this.currentRotation;
			// A sphere of radius 0.3 is cast downward from 0.5 above the pet; on a hit the pet's
			// up aligns with the surface normal, otherwise it eases back upright.
			Ray ray = new Ray(base.transform.position + new Vector3(0f, 0.5f, 0f), new Vector3(0f, -0.7f, 0f));
			this.targetRotation = Quaternion.identity;
			RaycastHit hit;
			if (Physics.SphereCast(ray, 0.3f, out hit))
			{
				this.targetRotation = Quaternion.LookRotation(new Vector3(0f, 0f, 1f), hit.normal);
			}
			this.currentRotation = Quaternion.Slerp(this.currentRotation, this.targetRotation, Time.deltaTime * 5f);
			yield return null;
		}
	}
	private IEnumerator MoveBack(Vector3 source, float duration, AnimationCurve curve)
	{
		float time = 0f;
		while (true)
		{
			// Runs one more pass once time exceeds duration, so the last frame evaluates the curve
			// at exactly 1 before breaking.
			this.currentPosition.y = Mathf.Lerp(source.y, this.currentPosition.y, curve.Evaluate(Mathf.Clamp01(time / duration)));
			if (time > duration)
			{
				break;
			}
			time += Time.deltaTime;
			yield return null;
		}
		yield break;
	}
	private IEnumerator MovePosition(Vector3 source, Vector3 target, float duration, AnimationCurve curve)
	{
		float time = 0f;
		while (true)
		{
			// Same timing as MoveBack: the final pass leaves y at the target's height.
			this.currentPosition.y = Mathf.Lerp(source.y, target.y, curve.Evaluate(Mathf.Clamp01(time / duration)));
			if (time > duration)
			{
				break;
			}
			time += Time.deltaTime;
			yield return null;
		}
		yield break;
	}
	protected override void Started()
	{
	}
}
