// Stand-in for the studio framework: changes scenes and holds the current one's root.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class ST_SceneManager : MonoBehaviour
{
	private ST_Scene mScene;
	private Scene? mRequestScene;
	private Scene? mPreviousScene;

	// The current scene is terminated and destroyed, then Scene_<Name> is made, initialized and booted.
	public void RequestScene(Scene iScene)
	{
		mRequestScene = iScene;
		StartCoroutine(ChangeScene(iScene));
	}

	private IEnumerator ChangeScene(Scene iScene)
	{
		if (mScene != null)
		{
			mScene.Interrupt(STEZ_Parameter.TERMINATE);
			yield return mScene.Terminate();
			mPreviousScene = mScene.GetID();
			Destroy(mScene.gameObject);
		}
		string aName = "Scene_" + string.Concat(iScene.ToString().Split('_').Select(w => w.Substring(0, 1) + w.Substring(1).ToLowerInvariant()));
		Debug.Log("Scene: " + aName);
		mScene = (ST_Scene)new GameObject(aName).AddComponent(Type.GetType(aName));
		mScene.mID = iScene;
		yield return mScene.Initialize();
		mScene.Interrupt(STEZ_Parameter.BOOT);
	}

	public bool IsRequestScene(Scene iScene)
	{
		return mRequestScene == iScene;
	}

	public bool IsPreviousScene(Scene iScene)
	{
		return mPreviousScene == iScene;
	}

	public Transform GetSceneRoot()
	{
		return mScene == null ? null : mScene.transform;
	}

	// A copy made under the scene root.
	public new T Instantiate<T>(T iOriginal) where T : UnityEngine.Object
	{
		return SetRoot(UnityEngine.Object.Instantiate(iOriginal));
	}

	public T Instantiate<T>(T iOriginal, Vector3 iPosition, Quaternion iRotation) where T : UnityEngine.Object
	{
		return SetRoot((T)UnityEngine.Object.Instantiate(iOriginal, iPosition, iRotation));
	}

	private T SetRoot<T>(T iObject) where T : UnityEngine.Object
	{
		(iObject is GameObject ? ((GameObject)(UnityEngine.Object)iObject).transform : ((Component)(UnityEngine.Object)iObject).transform).parent = GetSceneRoot();
		Debug.Log("Scene: " + iObject.name + " made under " + mScene.name);
		return iObject;
	}

	private void OnApplicationPause(bool iIsPause)
	{
		if (mScene != null)
		{
			mScene.Interrupt(iIsPause ? STEZ_Parameter.PAUSE : STEZ_Parameter.BOOT);
		}
	}
}
