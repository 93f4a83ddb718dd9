// Stand-in for the studio framework: the live instance of a manager.
using UnityEngine;

public static class ST_Singleton<T> where T : MonoBehaviour
{
	// The live T; when there is none, one is made on a new game object named after T.
	public static T GetInstance()
	{
		T aInstance = Object.FindObjectOfType<T>();
		if (aInstance == null)
		{
			aInstance = new GameObject(typeof(T).Name).AddComponent<T>();
		}
		return aInstance;
	}
}
