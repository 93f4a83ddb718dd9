// Stand-in for the studio framework: time, layers and resources.
using UnityEngine;

public class ST_Time : MonoBehaviour
{
	public float GetDeltaTime()
	{
		return Time.deltaTime;
	}
}

public static class ST_Unity
{
	public static LayerMask GetLayerMask(Layer iLayer)
	{
		return 1 << (int)iLayer;
	}
}

public class ST_Resources : MonoBehaviour
{
	// The template at iPath, or its component T.
	public T Get<T>(string iPath) where T : Object
	{
		Object aTemplate = Resources.Load(iPath);
		return aTemplate is T || aTemplate == null ? (T)aTemplate : ((GameObject)aTemplate).GetComponent<T>();
	}
}
