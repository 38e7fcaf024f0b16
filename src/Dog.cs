/*
 * Pet that trails the player: each frame, Logic picks a point from the player's recent path,
 * smooths it, eases toward it, tilts to the ground below and steps a manually driven powerup
 * routine. That routine shares currentPosition with Logic and may override its y, which is how the
 * dog hops to catch shields. Only Logic writes the transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fibers;

public class Dog : PetBehaviour {
    private Vector3 currentPosition;
    private Quaternion currentRotation;
    private Vector3 targetPosition;
    private Quaternion targetRotation;

    protected override IEnumerator Logic() {
        currentPosition = transform.position;
        currentRotation = transform.rotation;

        Queue<Vector3> positions = new Queue<Vector3>();
        Queue<Vector3> smoothedPositions = new Queue<Vector3>();

        Fiber findPowerUpFiber = new Fiber(FindPowerUp(), FiberBucket.Manual);
        while (true) {
            positions.Enqueue(gamePlayer.transform.position);
            while (positions.Count > 100) {
                positions.Dequeue();
            }

            //first choice is closed position
            float minimumDifferenceX = float.MaxValue;
            // Starts from the oldest sample and keeps the one whose x lies nearest to half a unit
            // behind the player. Only that point's y and z are used, because x is then forced to
            // the target.
            targetPosition = positions.Peek();
            float xPositionToCompare = gamePlayer.transform.position.x - 0.5f;
            foreach (var pos in positions) {
                float currentDifferenceX = Mathf.Abs(pos.x - xPositionToCompare);
                if (currentDifferenceX < minimumDifferenceX) {
                    minimumDifferenceX = currentDifferenceX;
                    targetPosition = pos;
                }
            }
            targetPosition.x = xPositionToCompare;
            //always lag behind in to the back
            targetPosition.z -= 0.2f;
            //Little below the calculated target pos, because running on inclines seems to smooth stuff out.
            targetPosition.y -= 0.08f;
            smoothedPositions.Enqueue(targetPosition);
            while (smoothedPositions.Count > 5) {
                smoothedPositions.Dequeue();
            }
            Vector3 current = Vector3.zero;
            foreach (var pos in smoothedPositions) {
                current += pos;
            }

            // Averages the last five targets to damp jitter. The queue is never empty here,
            // because a target was just added.
            current *= (1f / smoothedPositions.Count);

            // Vector3.Lerp clamps its factor to 1, so with 50 times the frame time the dog snaps
            // to the average once a frame takes 0.02 s or more. At 60 fps it covers about 83% of
            // the gap.
            currentPosition = Vector3.Lerp(currentPosition, current, Time.deltaTime * 50);

            // The powerup routine runs after the lerp and before the transform write, so any y it
            // sets is what shows this frame.
            findPowerUpFiber.Step();

            transform.position = currentPosition;
            //check vertical rotation
            transform.rotation = currentRotation;
            Ray rayCast = new Ray(transform.position + new Vector3(0f, 0.5f, 0), new Vector3(0f, -0.7f, 0f));
            RaycastHit rayCastResult;

            targetRotation = Quaternion.identity;

            // Casts a sphere of radius 0.3 downward from half a unit above the dog. On a hit the
            // dog faces +z with its up along the surface normal, and otherwise it eases back to
            // level.
            if (Physics.SphereCast(rayCast, 0.3f, out rayCastResult)) {
                targetRotation = Quaternion.LookRotation(new Vector3(0f, 0f, 1f), rayCastResult.normal);
            }
            currentRotation = Quaternion.Slerp(currentRotation, targetRotation, Time.deltaTime * 5f);

            yield return null;
        }
    }


    #region POWERUPS
    /// <summary>
    /// Scans only shields beyond the last handled x, so each is rolled for once. It catches each
    /// one with a 40% chance once the dog gets within 0.7 units of it.
    /// </summary>
    private IEnumerator FindPowerUp() {
        float xPos = this.transform.position.x;
        while (true) {
            PowerupItem powerup;
            //Wait until next powerup is here.
            powerup = GetPowerup(xPos);
            while (powerup == null) {
                yield return null;
                powerup = GetPowerup(xPos);
            }
            xPos = powerup.transform.position.x;
            //Wait before catching it.
            while (this.currentPosition.x < powerup.transform.position.x - 0.7f) {
                yield return null;
            }
            if (UnityEngine.Random.value >= 0.4f) {
                continue;
            }

            //move up and down.
            yield return MovePosition(currentPosition, powerup.transform.position, 0.2f,
                AnimationCurve.EaseInOut(0, 0, 1, 1)
            );

            //catch it.
            powerup.PickUp();

            yield return MoveBack(powerup.transform.position, 0.2f,
                AnimationCurve.EaseInOut(0, 0, 1, 1)
            );
        }
    }

    private IEnumerator MoveBack(Vector3 source, float duration, AnimationCurve curve) {
        // Writes y only once, at time 0. The ease curve passed from FindPowerUp gives 0 there, so
        // y becomes source.y, and the loop then only waits out the duration.
        float time = 0f;
        this.currentPosition.y = Mathf.Lerp(
            source.y,
            this.currentPosition.y,
            curve.Evaluate(Mathf.Clamp01(time / duration))
        );
        while (time <= duration) {
            time += Time.deltaTime;
            yield return null;
        }
    }

    private IEnumerator MovePosition(Vector3 source, Vector3 target, float duration, AnimationCurve curve) {
        float time = 0f;
        while (true) {
            // y follows the curve from source to target. The break is checked after the write, so
            // the last pass runs with the factor clamped to 1 and ends exactly at target.y.
            this.currentPosition.y = Mathf.Lerp(
                source.y,
                target.y,
                curve.Evaluate(Mathf.Clamp01(time / duration)));
            if (time > duration) { break; };
            time += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Nearest unpicked shield beyond the given x, or null if there is none.
    /// </summary>
    private PowerupItem GetPowerup(float xpositionLargerThanThis) {
        PowerupItem powerupItem = null;
        float closestX = float.MaxValue;
        foreach (var element in game.LevelSpawner.GameElementSpawner.SpawnedElements) {
            PowerupItem powerup = element as PowerupItem;
            if (powerup == null || powerup.IsPickedUp)
                continue;
            // The comparison is strict, so a shield at exactly the scan mark, such as the one just
            // handled, is skipped.
            if (powerup.transform.position.x <= xpositionLargerThanThis)
                continue;
            Powerup item = game.Powerups.GetPowerupFromID(powerup.PowerupGUID);
            if (!(item is Shield))
                continue;
            if (powerup.transform.position.x < closestX) {
                powerupItem = powerup;
                closestX = powerup.transform.position.x;
            }
        }
        return powerupItem;
    }
    #endregion
    protected override void Started() {
    }

    protected override void Ended() {
    }
}
