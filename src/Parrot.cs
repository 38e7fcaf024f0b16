/*
 * Runs a pet parrot that hovers beside the game camera and flies out to coins the player has
 * passed without collecting. Logic is the main loop. Each frame it sets a hover target and facing
 * from the camera, then steps the manually driven CollectCoins fiber, which can overwrite the
 * target while it chases a coin. It then lerps position and rotation and places the bird at the
 * average of its last three positions. The collider is active only during a chase. The coin
 * searches read the spawner's live element list on every call.
 */
using System;
using Fibers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Time = UnityEngine.Time;


    public class Parrot : PetBehaviour
    {
        public GameObject collider;
        private Vector3 currentPosition;
        private Quaternion currentRotation;
        private float smoothPosition;
        private Vector3 targetPosition;
        private Quaternion targetRotation;
        /// <summary>
        /// Holds coins already targeted in one FindCoins sweep so the sweep skips them. It is
        /// cleared when a sweep starts.
        /// </summary>
        private HashSet<Coin> usedCoins = new HashSet<Coin>();

        private IEnumerator CollectCoins()
        {
            // Only coins to the right of this x count as missed. It starts at the parrot's x when
            // the fiber first runs and moves past each finished streak.
            float coinEvaluationXPos = this.transform.position.x;

            while (true)
            {
                this.collider.SetActive(false);

                Coin missedCoin = null;

                while (missedCoin == null)
                {
                    missedCoin = this.FindMissedCoin(coinEvaluationXPos);
                    // Runs one scan per frame. A frame is also yielded after a hit, before the
                    // flight starts.
                    yield return null;
                }
                this.collider.SetActive(true);

                int streakID = missedCoin.ModuleStreakIndex;

                // Logic steps this fiber after setting the hover target, so FlyToCoin's target
                // write wins on each frame it runs. The chase ends when the coin is picked up or
                // 2.5 s have passed.
                yield return this.FlyToCoin(missedCoin, 2.5f);
                this.collider.SetActive(false);

                Coin lastStreakCoin = FindLastStreakCoin(streakID);

                // If no coin in the streak is left, or the chased coin is its last one, the search
                // resumes from the same x.
                if (lastStreakCoin == null || lastStreakCoin == missedCoin)
                {
                    yield return null;
                    continue;
                }

                // Moving the threshold just past the streak's last coin makes the next search skip
                // the rest of that streak. For example, a last coin at x = 40 gives a threshold of
                // 40.01.
                coinEvaluationXPos = lastStreakCoin.transform.position.x + 0.01f;

                // Waits until the player is 0.25 past that coin before searching again.
                while (this.gamePlayer.transform.position.x <= lastStreakCoin.transform.position.x + 0.25f)
                {
                    yield return null;
                }

                yield return null;
            }
        }

        protected override void Ended()
        {
        }

        private IEnumerator FindCoins()
        {
            this.usedCoins.Clear();
            int coins = 10;
            int i = 0;
            while (i < coins)
            {
                Coin coin = this.FindNextCoin(this.currentPosition);
                if (coin != null)
                {
                    this.usedCoins.Add(coin);
                    yield return this.FlyToCoin(coin, 0.06f);
                    i++;
                }
                else
                {
                    yield return null;
                }
            }
        }

        private Coin FindLastStreakCoin(int streakID)
        {
            // Returns the uncollected coin with the largest x among those sharing streakID, or
            // null when none is left.
            float lastX = float.MinValue;
            Coin lastStreakCoin = null;
            foreach (GameElementTraits element in this.game.LevelSpawner.GameElementSpawner.SpawnedElements)
            {
                Coin coin = element as Coin;
                if (coin == null || coin.IsPickedUp)
                {
                    continue;
                }
                if (coin.ModuleStreakIndex == streakID)
                {
                    if (coin.transform.position.x > lastX)
                    {
                        lastX = coin.transform.position.x;
                        lastStreakCoin = coin;
                    }
                }
            }
            return lastStreakCoin;
        }

        private Coin FindMissedCoin(float xpositionGreaterThanThis)
        {
            foreach (GameElementTraits element in this.game.LevelSpawner.GameElementSpawner.SpawnedElements)
            {
                Coin coin = element as Coin;
                if (coin != null && !coin.IsPickedUp)
                {
                    if (coin.transform.position.x > xpositionGreaterThanThis)
                    {
                        // A coin counts as missed once it lies more than 0.3 behind the player in
                        // x. The first match in spawn-list order is returned, which is not
                        // necessarily the nearest.
                        if (coin.transform.position.x < this.gamePlayer.transform.position.x - 0.3f)
                        {
                            return coin;
                        }
                    }
                }
            }

            return null;
        }

        private Coin FindNextCoin(Vector3 fromHere)
        {
            float closestSqrDistance = float.MaxValue;
            Coin closestCoin = null;
            foreach (GameElementTraits element in this.game.LevelSpawner.GameElementSpawner.SpawnedElements)
            {
                Coin coin = element as Coin;
                if (coin == null || coin.IsPickedUp || this.usedCoins.Contains(coin))
                {
                    continue;
                }
                // A candidate must be at most 1 behind the player and within 4 units of fromHere,
                // since 16 is 4 squared. If it is ahead of the player, it must also be at least
                // 0.5 away, since 0.25 is 0.5 squared. The nearest candidate left wins.
                if (coin.transform.position.x >= this.gamePlayer.transform.position.x - 1f)
                {
                    float sqrDistance = Vector3.SqrMagnitude(coin.transform.position - fromHere);
                    if (sqrDistance <= 16f)
                    {
                        if (coin.transform.position.x <= this.gamePlayer.transform.position.x || sqrDistance >= 0.25f)
                        {
                            if (sqrDistance < closestSqrDistance)
                            {
                                closestCoin = coin;
                                closestSqrDistance = sqrDistance;
                            }
                        }
                    }
                }
            }
            return closestCoin;
        }

        private IEnumerator FlyToCoin(Coin coin, float duration)
        {
            float time = 0f;
            while (true)
            {
                Debug.DrawLine(coin.transform.position, coin.transform.position + new Vector3(0f, 0f, 100f));
                // The target lies 0.35 beyond the coin along the line from the parrot, so the bird
                // aims slightly past the coin. It is recomputed each frame as both of them move.
                this.targetPosition = coin.transform.position + (Vector3.Normalize(coin.transform.position - this.currentPosition) * 0.35f);
                this.smoothPosition = 5f;
                this.targetRotation = Quaternion.Euler(0f, 0f, -15f);
                // The exit check comes after the target writes, so the final frame still sets a
                // target before the loop ends without yielding.
                if (coin.IsPickedUp || time > duration)
                {
                    break;
                }
                time += Time.deltaTime;
                yield return null;
            }
        }

        protected override IEnumerator Logic()
        {
            this.currentPosition = this.transform.position;
            this.currentRotation = this.transform.rotation;
            Fiber coinSearchFiber = new Fiber(this.CollectCoins(), FiberBucket.Manual);
            this.smoothPosition = 5f;
            Queue<Vector3> lastPositions = new Queue<Vector3>();
            this.collider.SetActive(false);

            while (true)
            {
                // The hover point sits at camera-local (-0.75, 1.5, -0.5) and bobs ±0.2 in world y
                // at 3.5 rad/s.
                this.targetPosition = this.game.gameCamera.transform.TransformPoint(new Vector3(-0.75f, 1.5f, -0.5f));
                this.targetPosition.y += Mathf.Sin(Time.time * 3.5f) * 0.2f;
                // Looks toward a point near the camera, then turns -90° about y, so the model's
                // local +x axis points at that spot.
                this.targetRotation =
                    Quaternion.LookRotation(this.game.gameCamera.transform.TransformPoint(new Vector3(0f, 0.4f, -0.5f)) - this.currentPosition) *
                    Quaternion.Euler(0f, -90f, 0f);

                coinSearchFiber.Step();

                // At 60 fps with smoothPosition 5, the factor is about 0.083, so each frame closes
                // about 8% of the remaining gap.
                this.currentPosition = Vector3.Lerp(this.currentPosition, this.targetPosition, Time.deltaTime * this.smoothPosition);
                this.currentRotation = Quaternion.Lerp(this.currentRotation, this.targetRotation, Time.deltaTime * 5f);

                lastPositions.Enqueue(this.currentPosition);
                // Averaging the last three lerped positions smooths the motion further. Early
                // frames average fewer samples, and Count is never zero at the division.
                while (lastPositions.Count > 3)
                {
                    lastPositions.Dequeue();
                }

                Vector3 avg = Vector3.zero;
                foreach (var v in lastPositions)
                {
                    avg += v;
                }
                avg = avg * (1.0f / lastPositions.Count);

                this.transform.position = avg;
                this.transform.rotation = this.currentRotation;

                yield return null;
            }
        }

        protected override void Started()
        {
        }
    }
