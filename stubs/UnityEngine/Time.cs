// Stand-in for the Unity engine: time, coroutines and what they may wait for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		internal static int frameCount;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;

		public WaitForSeconds(float iSeconds)
		{
			mSeconds = iSeconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	// A coroutine may yield null, WaitForSeconds, a Coroutine, an AsyncOperation or an IEnumerator,
	// which runs inside it.
	public sealed class Coroutine : YieldInstruction
	{
		private static readonly List<Coroutine> sRunning = new List<Coroutine>();
		private readonly MonoBehaviour mOwner;
		private readonly Stack<IEnumerator> mRoutines = new Stack<IEnumerator>();
		private object mWait;
		private float mWaitEnd;
		private int mFrame;
		private bool mIsDone;

		private Coroutine(MonoBehaviour iOwner, IEnumerator iRoutine)
		{
			mOwner = iOwner;
			mRoutines.Push(iRoutine);
		}

		internal static Coroutine Start(MonoBehaviour iOwner, IEnumerator iRoutine)
		{
			Coroutine aCoroutine = new Coroutine(iOwner, iRoutine);
			sRunning.Add(aCoroutine);
			aCoroutine.Resume();
			return aCoroutine;
		}

		private bool IsWaiting()
		{
			if (mWait is WaitForSeconds)
			{
				return Time.time < mWaitEnd;
			}
			if (mWait is Coroutine)
			{
				return !((Coroutine)mWait).mIsDone;
			}
			return mWait is AsyncOperation ? !((AsyncOperation)mWait).isDone : mFrame == Time.frameCount;
		}

		private void Resume()
		{
			// If the owner is destroyed or inactive, the loop is skipped and the coroutine ends at
			// once without running or any log, where Unity refuses to start one on an inactive
			// object and logs an error.
			while (mRoutines.Count > 0 && mOwner && mOwner.gameObject.activeInHierarchy)
			{
				IEnumerator aRoutine = mRoutines.Peek();
				if (!aRoutine.MoveNext())
				{
					mRoutines.Pop();
					continue;
				}
				if (aRoutine.Current is IEnumerator)
				{
					mRoutines.Push((IEnumerator)aRoutine.Current);
					continue;
				}
				mWait = aRoutine.Current;
				mFrame = Time.frameCount;
				if (mWait is WaitForSeconds)
				{
					mWaitEnd = Time.time + ((WaitForSeconds)mWait).mSeconds;
				}
				if (IsWaiting())
				{
					return;
				}
			}
			mIsDone = true;
		}

		// Runs, once a frame, every coroutine that has stopped waiting; one whose owner is gone ends.
		internal static void ResumeAll()
		{
			foreach (Coroutine aCoroutine in sRunning.ToArray())
			{
				if (!aCoroutine.mOwner || !aCoroutine.mOwner.gameObject.activeInHierarchy)
				{
					aCoroutine.mIsDone = true;
				}
				else if (!aCoroutine.IsWaiting())
				{
					aCoroutine.Resume();
				}
			}
			sRunning.RemoveAll(c => c.mIsDone);
		}

		internal static void Clear()
		{
			sRunning.Clear();
		}
	}
}
