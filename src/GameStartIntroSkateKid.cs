using System.Collections;
using UnityEngine;

/// <summary>
/// The kid animations that run for the intro.
/// </summary>
public class GameStartIntroSkateKid : MonoBehaviour
{
    /// <summary>
    /// Fiber that is used to backflip. 
    /// </summary>
    Fibers.Fiber fiber = new Fibers.Fiber(Fibers.FiberBucket.Manual);

    /// <summary>
    /// Runs the animations.
    /// </summary>
    IEnumerator Animations()
    {
        // JumpStart is replaced by Streakbonus03 in the same frame, so only Streakbonus03 is seen
        // to start; the second play after 1.1 seconds restarts it.
        animation.Play("JumpStart");
        animation.Play("Streakbonus03");

        yield return new Fibers.Fiber.Wait(1.1f);

        animation.Play("Streakbonus03");
    }

    /// <summary>
    /// The main logic for the kid.
    /// </summary>
    IEnumerator Logic()
    {
        // The time before the kid starts running to a wall. The camera
        // is idle in this time.
        yield return new Fibers.Fiber.Wait(5);

        // Start the running and backflip fibers.
        var enums = new[] 
        { 
            FiberAnimations.MoveTransform(transform, transform.position, transform.position + Vector3.right * 8, null, 5), 
            this.Animations() 
        };

        // Compound ends only after both the move and the animations have finished, so the kid is
        // hidden after the 5 second move at the earliest.
        yield return FiberHelper.Compound(enums);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Called when the script is first enabled, starts the main logic fiber.
    /// </summary>
    private void Start()
    {
        // The fiber is in the manual bucket, so nothing advances it except the Step call in
        // Update.
        fiber.Start(Logic());
    }

    /// <summary>
    /// Called every update, steps whichever animations/logic
    /// we are running.
    /// </summary>
    private void Update()
    {
        fiber.Step();
    }
}
