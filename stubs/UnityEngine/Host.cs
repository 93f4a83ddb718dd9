// Stand-in for the Unity engine: the host's part, which runs the frames. Not Unity API.
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		private static MonoBehaviour[] GetRunning(bool iIsStarted)
		{
			return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && b.mIsStarted == iIsStarted).ToArray();
		}

		private static void Send(MonoBehaviour[] iBehaviours, string iMessage)
		{
			foreach (MonoBehaviour aBehaviour in iBehaviours)
			{
				if (aBehaviour && aBehaviour.enabled && aBehaviour.gameObject.activeInHierarchy)
				{
					aBehaviour.SendEngineMessage(iMessage);
				}
			}
		}

		// One frame of iDeltaTime seconds: physics, Start and Update, coroutines, LateUpdate, rendering.
		public static void RunFrame(float iDeltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = iDeltaTime;
			Time.time += iDeltaTime;
			Physics.Step(iDeltaTime);
			MonoBehaviour[] aStarting = GetRunning(false);
			foreach (MonoBehaviour aBehaviour in aStarting)
			{
				aBehaviour.mIsStarted = true;
			}
			Send(aStarting, "Start");
			Send(GetRunning(true), "Update");
			Coroutine.ResumeAll();
			Send(GetRunning(true), "LateUpdate");
			foreach (Camera aCamera in Object.FindObjectsOfType<Camera>().Where(c => c.enabled))
			{
				Camera.current = aCamera;
				foreach (GameObject aObject in Object.FindObjectsOfType<Renderer>().Where(r => r.enabled).Select(r => r.gameObject).Distinct())
				{
					Send(aObject.mComponents.OfType<MonoBehaviour>().ToArray(), "OnWillRenderObject");
				}
				Camera.current = null;
			}
		}

		public static void SendApplicationPause(bool iIsPause)
		{
			foreach (MonoBehaviour aBehaviour in Object.FindObjectsOfType<MonoBehaviour>())
			{
				aBehaviour.SendEngineMessage("OnApplicationPause", iIsPause);
			}
		}

		// Destroys every object and sets the clock back, for a fresh world.
		public static void Clear()
		{
			while (GameObject.sWorld.Count > 0)
			{
				GameObject.sWorld[0].DestroyObject();
			}
			Coroutine.Clear();
			Time.time = 0.0f;
		}
	}
}
