using System;
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

/// <summary>
/// Steps the fibers of the Update bucket once a frame. It lives on a hidden object that is made on
/// first use and kept across scene loads; Pool is that one controller.
/// </summary>
public class FiberCtrl : MonoBehaviour
{
	private static FiberCtrl pool;

	private List<Fiber> fibers = new List<Fiber>();
	// Fibers started and the frames they were started in. One started between frames is first
	// stepped in the next frame, one started during a frame in the frame after, whatever order the
	// scripts run in.
	private List<Fiber> started = new List<Fiber>();
	private List<int> startedFrames = new List<int>();

	private float lastRealTime;
	private float deltaRealTime;

	public static FiberCtrl Pool
	{
		get
		{
			// A destroyed controller equals null, so another one is made once it is gone.
			if (pool == null)
			{
				GameObject holder = new GameObject("FiberCtrl");
				holder.hideFlags = HideFlags.HideInHierarchy;
				DontDestroyOnLoad(holder);
				pool = holder.AddComponent<FiberCtrl>();
			}

			return pool;
		}
	}

	/// <summary>
	/// Seconds of real time between the last two frames, whatever Time.timeScale is.
	/// </summary>
	public float DeltaRealTime
	{
		get { return deltaRealTime; }
	}

	/// <summary>
	/// Runs enumerator in a fiber of its own in the Update bucket and returns it; a fiber that
	/// yields it waits until it has ended. With stepNow the first step is taken here, before Run
	/// returns, as StartCoroutine does; otherwise it is taken on the next frame (AdProviderManagerBase
	/// runs one from its constructor, before the derived constructor has set what it reads).
	/// </summary>
	public Fiber Run(IEnumerator enumerator, bool stepNow = false)
	{
		Fiber fiber = new Fiber(enumerator, FiberBucket.Update);

		if (stepNow)
			fiber.Step();

		return fiber;
	}

	internal void Add(Fiber fiber)
	{
		if (!fibers.Contains(fiber) && !started.Contains(fiber))
		{
			started.Add(fiber);
			startedFrames.Add(Time.frameCount);
		}
	}

	/// <summary>
	/// Yields instruction to Unity's own coroutine loop and calls done once it has resumed.
	/// </summary>
	internal static IEnumerator Await(object instruction, Action done)
	{
		yield return instruction;
		done();
	}

	private void Awake()
	{
		lastRealTime = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		float now = Time.realtimeSinceStartup;
		deltaRealTime = now - lastRealTime;
		lastRealTime = now;

		int i = 0;
		while (i < started.Count)
		{
			if (startedFrames[i] < Time.frameCount)
			{
				fibers.Add(started[i]);
				started.RemoveAt(i);
				startedFrames.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}

		// Fibers started while these step go to started, so this list does not change here.
		foreach (Fiber fiber in fibers)
			fiber.Step();

		fibers.RemoveAll(fiber => fiber.IsTerminated);
	}
}
