using System;
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;
using Xunit;

// The game's fibers: who steps them, waits, exit actions, nesting and side-by-side runs.
public class FiberTests
{
	static IEnumerator Count(int[] steps, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			steps[0]++;
			yield return null;
		}
	}

	static IEnumerator Log(List<string> log, string name, IEnumerator nested)
	{
		log.Add(name + " in");
		yield return new Fiber.OnExit(delegate { log.Add(name + " exit"); });
		yield return nested;
		log.Add(name + " out");
	}

	[Fact]
	public void AnUpdateFiberStepsOnceAFrameFromTheNextAndAManualOneOnlyThroughStep()
	{
		TestSetup.ResetPlayer();
		int[] update = new int[1];
		int[] manual = new int[1];
		new Fiber(Count(update, 100));
		Fiber fiber = new Fiber(Count(manual, 100), FiberBucket.Manual);
		Assert.Equal(0, update[0]);

		Player.Frame();
		Player.Frame();
		Assert.Equal(2, update[0]);
		Assert.Equal(0, manual[0]);

		Assert.True(fiber.Step());
		Assert.Equal(1, manual[0]);
		Assert.Equal(2, update[0]);
	}

	[Fact]
	public void AWaitOfHalfASecondGoesOnFifteenFramesLater()
	{
		TestSetup.ResetPlayer();
		bool done = false;
		Fiber fiber = FiberCtrl.Pool.Run(Then(new Fiber.Wait(0.5f), delegate { done = true; }), true);

		for (int i = 0; i < 14; i++)
		{
			Player.Frame();
		}
		Assert.False(done);
		Assert.False(fiber.IsTerminated);

		Player.Frame();
		Assert.True(done);
		Assert.True(fiber.IsTerminated);
	}

	static IEnumerator Then(IEnumerator first, Action then)
	{
		yield return first;
		then();
	}

	[Fact]
	public void ANestedEnumeratorRunsInsideAndItsParentResumesInTheStepItEnds()
	{
		TestSetup.ResetPlayer();
		List<string> log = new List<string>();
		Fiber fiber = new Fiber(Log(log, "parent", Log(log, "child", Count(new int[1], 1))), FiberBucket.Manual);

		Assert.True(fiber.Step());
		Assert.Equal(new[] { "parent in", "child in" }, log);

		Assert.False(fiber.Step());
		Assert.Equal(new[] { "parent in", "child in", "child out", "child exit", "parent out", "parent exit" }, log);
		Assert.True(fiber.IsTerminated);
	}

	[Fact]
	public void ExitActionsRunNewestFirstWhenTerminatedOrStartedAgain()
	{
		TestSetup.ResetPlayer();
		List<string> log = new List<string>();
		Fiber fiber = new Fiber(Log(log, "parent", Log(log, "child", Count(new int[1], 100))), FiberBucket.Manual);
		fiber.Step();

		fiber.Terminate();
		Assert.Equal(new[] { "parent in", "child in", "child exit", "parent exit" }, log);
		Assert.True(fiber.IsTerminated);
		Assert.False(fiber.Step());

		log.Clear();
		fiber.Start(Log(log, "first", Count(new int[1], 100)));
		fiber.Step();
		fiber.Start(Log(log, "second", Count(new int[1], 100)));
		Assert.Equal(new[] { "first in", "first exit" }, log);
	}

	[Fact]
	public void CompoundRunsSideBySideAndEndsWhenTheLongestHasEnded()
	{
		TestSetup.ResetPlayer();
		int[] shortOne = new int[1];
		int[] longOne = new int[1];
		bool done = false;
		Fiber fiber = new Fiber(Then(FiberHelper.Compound(Count(shortOne, 2), Count(longOne, 4)), delegate { done = true; }), FiberBucket.Manual);

		for (int i = 0; i < 4; i++)
		{
			Assert.True(fiber.Step());
		}
		Assert.Equal(2, shortOne[0]);
		Assert.Equal(4, longOne[0]);
		Assert.False(done);

		Assert.False(fiber.Step());
		Assert.True(done);
	}
}
