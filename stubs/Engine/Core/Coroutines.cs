// Stand-in for the game engine's coroutines (not the real engine): routines stepped once a frame,
// waiting on null, WaitForSeconds, another Coroutine, a CustomYieldInstruction or a nested routine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// Handle of a running routine.
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;

		// What the routine waits on, the frame it yielded in and, for WaitForSeconds, when it ends.
		internal object waitingOn;
		internal int waitFrame;
		internal double deadline;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public static partial class Engine
	{
		static readonly List<Coroutine> coroutines = new List<Coroutine>();

		// Game time as a double, so that waits end on the frame the seconds add up to.
		static double clock;

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine is null) return null;
			if (mb.destroyed || mb.dying || !mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive");
				return null;
			}
			Coroutine c = new Coroutine(mb, routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in coroutines)
			{
				if (ReferenceEquals(c.owner, mb)) c.done = true;
			}
		}

		// Resumes, once each, the routines whose wait is over (those started during this pass
		// wait for the next frame).
		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
					continue;
				}
				if (WaitIsOver(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static bool WaitIsOver(Coroutine c)
		{
			if (frame <= c.waitFrame) return false;
			switch (c.waitingOn)
			{
				case WaitForSeconds _:
					return clock >= c.deadline - 1e-6;
				case Coroutine other:
					return other.done;
				case CustomYieldInstruction custom:
					return !KeepWaiting(c, custom);
				default:
					return true;
			}
		}

		static bool KeepWaiting(Coroutine c, CustomYieldInstruction custom)
		{
			try
			{
				return custom.keepWaiting;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				c.done = true;
				return true;
			}
		}

		// Ends a routine that ran to its end and resumes at once those waiting on it.
		static void Finish(Coroutine c)
		{
			c.done = true;
			foreach (Coroutine waiter in coroutines.ToArray())
			{
				if (!waiter.done && ReferenceEquals(waiter.waitingOn, c))
				{
					waiter.waitingOn = null;
					Step(waiter);
				}
			}
		}

		// Runs the routine up to its next wait (or its end).
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0)
				{
					Finish(c);
					return;
				}
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.done = true;
					return;
				}
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				if (yielded is CustomYieldInstruction custom && !KeepWaiting(c, custom)) continue;
				c.waitingOn = yielded;
				c.waitFrame = frame;
				if (yielded is WaitForSeconds wait) c.deadline = clock + wait.seconds;
				return;
			}
		}
	}
}
