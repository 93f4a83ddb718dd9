/*
 * Awake makes a separate camera object parented to this one; GetCamera returns it.
 */
using UnityEngine;

// ゲームカメラ
public class CameraController : MonoBehaviour
{
	private Camera mCamera;

	private void Awake()
	{
		mCamera = new GameObject( "GameCamera" ).AddComponent< Camera >();
		mCamera.transform.parent = transform;
	}

	public Camera GetCamera()
	{
		return mCamera;
	}
}
