// Stand-in for the studio framework: a scene, and the interrupts that the scene manager sends it.
using System.Collections;
using UnityEngine;

public static class STEZ_Parameter
{
	public const int BOOT = 1;
	public const int PAUSE = 2;
	public const int TERMINATE = 3;
}

public abstract class ST_Scene : MonoBehaviour
{
	internal Scene mID;

	protected abstract IEnumerator SceneInitialize();

	protected abstract IEnumerator SceneTerminate();

	public virtual int Interrupt(int iParameter)
	{
		return 0;
	}

	public Scene GetID()
	{
		return mID;
	}

	internal IEnumerator Initialize()
	{
		return SceneInitialize();
	}

	internal IEnumerator Terminate()
	{
		return SceneTerminate();
	}
}
