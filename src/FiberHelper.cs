using System.Collections;
using Fibers;

/// <summary>
/// Enumerators that put other enumerators together, to be yielded inside a fiber.
/// </summary>
public static class FiberHelper
{
	/// <summary>
	/// Waits the given seconds of game time, as Fiber.Wait does.
	/// </summary>
	public static IEnumerator Wait(float seconds)
	{
		return new Fiber.Wait(seconds);
	}

	/// <summary>
	/// Runs the enumerators side by side, each one step a frame, and ends when all of them have
	/// ended. Terminating the fiber that runs this terminates them too.
	/// </summary>
	public static IEnumerator Compound(params IEnumerator[] enumerators)
	{
		Fiber[] fibers = new Fiber[enumerators.Length];
		for (int i = 0; i < enumerators.Length; i++)
		{
			fibers[i] = new Fiber(enumerators[i], FiberBucket.Manual);
		}

		yield return new Fiber.OnExit(delegate
		{
			foreach (Fiber fiber in fibers)
			{
				fiber.Terminate();
			}
		});

		for (;;)
		{
			bool anyRunning = false;
			foreach (Fiber fiber in fibers)
			{
				if (fiber.Step())
					anyRunning = true;
			}

			if (!anyRunning)
				yield break;

			yield return null;
		}
	}

	/// <summary>
	/// The same as Compound.
	/// </summary>
	public static IEnumerator RunParallel(params IEnumerator[] enumerators)
	{
		return Compound(enumerators);
	}

	/// <summary>
	/// Runs the enumerators one after the other, each starting in the step the one before ended.
	/// </summary>
	public static IEnumerator RunSerial(params IEnumerator[] enumerators)
	{
		foreach (IEnumerator enumerator in enumerators)
		{
			yield return enumerator;
		}
	}

	/// <summary>
	/// The same as RunSerial.
	/// </summary>
	public static IEnumerator Combine(params IEnumerator[] enumerators)
	{
		return RunSerial(enumerators);
	}

	/// <summary>
	/// Runs enumerator in a fiber of its own, stepped once with each step of this one, until it
	/// ends. Terminating the fiber that runs this terminates it too.
	/// </summary>
	public static IEnumerator RunIEnumerator(IEnumerator enumerator)
	{
		return Compound(enumerator);
	}
}
