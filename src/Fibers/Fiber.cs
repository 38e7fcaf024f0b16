using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fibers
{
	/// <summary>
	/// Runs a stack of enumerators, one step at a time. What the top enumerator yields decides what
	/// happens next in the same step:
	/// - an IEnumerator (a Wait too) runs inside the fiber until it ends, then the enumerator that
	///   yielded it resumes;
	/// - an OnExit registers its action and the enumerator goes on at once;
	/// - a Fiber is waited for until it has terminated;
	/// - a Unity yield instruction or a WWW is waited for through a coroutine on FiberCtrl's object;
	/// - anything else (null, 0) ends the step.
	/// The fiber terminates when its last enumerator ends or when Terminate is called.
	/// </summary>
	public class Fiber
	{
		/// <summary>
		/// Yielded to register an action that runs when the enumerator that yielded it ends, or when
		/// the fiber is terminated or started again. Actions run in the reverse order they were
		/// registered in, those of nested enumerators first.
		/// </summary>
		public class OnExit
		{
			public readonly Action action;

			public OnExit(Action action)
			{
				this.action = action;
			}
		}

		/// <summary>
		/// Yielded to wait the given seconds of game time (Time.deltaTime, so it scales with
		/// Time.timeScale). The frame it is yielded in counts, so at 30 frames a second a Wait(1) lets
		/// the fiber go on 30 frames later. Zero or less goes on at once.
		/// </summary>
		public class Wait : IEnumerator
		{
			// A double, so that n frames of Time.deltaTime add up to n frames' worth of seconds.
			private double timer;

			public Wait(float seconds)
			{
				timer = seconds;
			}

			public object Current
			{
				get { return null; }
			}

			public bool MoveNext()
			{
				if (timer <= 0.0)
					return false;

				timer -= Time.deltaTime;
				return true;
			}

			public void Reset()
			{
				throw new NotSupportedException();
			}
		}

		private class Frame
		{
			public IEnumerator enumerator;
			public List<Action> exits = new List<Action>();

			public Frame(IEnumerator enumerator)
			{
				this.enumerator = enumerator;
			}
		}

		private readonly FiberBucket bucket;
		private readonly List<Frame> stack = new List<Frame>();

		// Counts the calls to Terminate (and so to Start), so a step during which the fiber was
		// stopped or restarted drops what the old enumerator yielded.
		private int generation;

		/// <summary>
		/// An empty fiber in the Update bucket; it does nothing until Start.
		/// </summary>
		public Fiber() : this(FiberBucket.Update)
		{
		}

		/// <summary>
		/// An empty fiber; it is terminated until Start.
		/// </summary>
		public Fiber(FiberBucket bucket)
		{
			this.bucket = bucket;
		}

		/// <summary>
		/// A fiber in the Update bucket running enumerator from the next frame.
		/// </summary>
		public Fiber(IEnumerator enumerator) : this(enumerator, FiberBucket.Update)
		{
		}

		/// <summary>
		/// A fiber running enumerator. Its first step is the first call to Step (Manual) or the next
		/// frame (Update); nothing runs in the constructor.
		/// </summary>
		public Fiber(IEnumerator enumerator, FiberBucket bucket) : this(bucket)
		{
			Start(enumerator);
		}

		public bool IsTerminated
		{
			get { return stack.Count == 0; }
		}

		/// <summary>
		/// Terminates what runs (its OnExit actions run) and starts enumerator. Like the constructor,
		/// it does not step.
		/// </summary>
		public void Start(IEnumerator enumerator)
		{
			Terminate();
			Push(enumerator);
		}

		/// <summary>
		/// Runs enumerator on top of what runs, which resumes when it ends. On a terminated fiber this
		/// starts it.
		/// </summary>
		public void Push(IEnumerator enumerator)
		{
			stack.Add(new Frame(enumerator));

			if (bucket == FiberBucket.Update)
				FiberCtrl.Pool.Add(this);
		}

		/// <summary>
		/// Stops the fiber and runs the OnExit actions of every enumerator on it, newest first. It
		/// may be called from inside the fiber's own step.
		/// </summary>
		public void Terminate()
		{
			generation++;

			// The stack is emptied first, so an action may start the fiber again.
			Frame[] frames = stack.ToArray();
			stack.Clear();

			for (int i = frames.Length - 1; i >= 0; i--)
				RunExits(frames[i]);
		}

		/// <summary>
		/// Advances the fiber to its next yield. Returns false once it has terminated.
		/// </summary>
		public bool Step()
		{
			int startedAs = generation;

			while (stack.Count > 0)
			{
				Frame top = stack[stack.Count - 1];
				bool running = top.enumerator.MoveNext();

				// Terminated or started again while the enumerator ran.
				if (generation != startedAs)
					return !IsTerminated;

				if (!running)
				{
					stack.Remove(top);
					RunExits(top);

					if (generation != startedAs)
						return !IsTerminated;

					continue;
				}

				object current = top.enumerator.Current;

				if (current is OnExit)
				{
					top.exits.Add(((OnExit) current).action);
				}
				else if (current is IEnumerator)
				{
					stack.Add(new Frame((IEnumerator) current));
				}
				else if (current is Fiber)
				{
					stack.Add(new Frame(WaitForFiber((Fiber) current)));
				}
				else if (current is YieldInstruction || current is WWW)
				{
					stack.Add(new Frame(WaitForUnity(current)));
				}
				else
				{
					return true;
				}
			}

			return false;
		}

		private static void RunExits(Frame frame)
		{
			for (int i = frame.exits.Count - 1; i >= 0; i--)
				frame.exits[i]();
		}

		private static IEnumerator WaitForFiber(Fiber fiber)
		{
			while (!fiber.IsTerminated)
				yield return null;
		}

		private static IEnumerator WaitForUnity(object instruction)
		{
			bool done = false;
			FiberCtrl.Pool.StartCoroutine(FiberCtrl.Await(instruction, delegate { done = true; }));

			while (!done)
				yield return null;
		}
	}
}
