/*
 * Keeps a capsule collider along the rope's last free segment and bends the rope around walls.
 * When the rope touches a wall, a bend point is inserted in front of the clutch start. Each
 * LateUpdate removes the newest bend once the line around it is clear of walls, moves the capsule
 * between the clutch start and the nearest bend or the anchor, and refreshes the exposed bone
 * positions. SetUp must run first, and ResetBones defers a rebuild to the next LateUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class RopeCollision : MonoBehaviour
{
	Transform mAnchor;
	Transform mClutchStart;
	Transform mClutchEnd;
	float mRadius;
	Vector3[] mBonePoints;
	/// <summary>
	/// Order is anchor, then bends, then clutch start at Count-2 and clutch end at Count-1. So
	/// Count-3 is always the newest bend, or the anchor when there is none.
	/// </summary>
	List<Transform> mBones;
	List<GameObject> mAddedBones;
	CapsuleCollider mRopeCollider;
	bool mIsResetBones;

	// コライダー取得
	public CapsuleCollider GetCollider()
	{
		return mRopeCollider;
	}

	// 初期化
	public void SetUp(Transform iAnchor, Transform iClutchStart, Transform iClutchEnd, float iRadius)
	{
		mAnchor = iAnchor;
		mClutchStart = iClutchStart;
		mClutchEnd = iClutchEnd;
		mRadius = iRadius;

		mBones = new List<Transform>();
		mAddedBones = new List<GameObject>();

		mRopeCollider = gameObject.AddComponent<CapsuleCollider>();
		mRopeCollider.radius = iRadius;
		// Axis 2 is Z, which MoveRotation's LookRotation later points along the segment.
		mRopeCollider.direction = 2;
		gameObject.layer = (int)Layer.ROPE;

		gameObject.AddComponent<Rigidbody>();
		rigidbody.useGravity = false;
		rigidbody.freezeRotation = false;

		ResetBones();
	}

	// 作成した折れ点も破棄
	void OnDestroy()
	{
		foreach (GameObject go in mAddedBones)
		{
			if (go != null) Destroy(go);
		}
	}

	// ボーンリセット
	public void ResetBones()
	{
		mIsResetBones = true;
	}

	// ボーンポイント取得
	public Vector3[] GetBonePoints()
	{
		return mBonePoints;
	}

	void LateUpdate()
	{
		if(mBones == null) return;

		if (mAnchor == null || mClutchStart == null) return;

		if (mIsResetBones)
		{
			mIsResetBones = false;

			foreach (GameObject go in mAddedBones)
			{
				// Bends are destroyed at once so the list rebuilds cleanly within this frame.
				if (go != null) DestroyImmediate(go);
			}
			mAddedBones.Clear();
			mBones.Clear();
			mBones.Add(mAnchor);
			mBones.Add(mClutchStart);
			mBones.Add(mClutchEnd);
			mBonePoints = new Vector3[] { };
		}

		if (mBones.Count >= 4)
		{
			LayerMask mask = ST_Unity.GetLayerMask(Layer.WALL);
			RaycastHit hit;
			// Example: with anchor A, bend P, start S and end E, if the line A→S hits no wall, P
			// is removed. At most one bend is removed per frame.
			if (!Physics.Linecast(mBones[mBones.Count - 4].position, mBones[mBones.Count - 2].position, out hit, mask))
			{
				Transform tr = mBones[mBones.Count - 3];
				mBones.Remove(tr);
				DestroyImmediate(tr.gameObject);
			}
		}
	
		if (mRopeCollider != null && mRopeCollider.enabled)
		{
			// The capsule sits at the segment's midpoint. Its height is the length minus 0.1, but
			// never below 0.
			Vector3 pos = Vector3.Lerp(mClutchStart.position, mBones[mBones.Count - 3].position, 0.5f);
			float distance = Vector3.Distance(mClutchStart.position, mBones[mBones.Count - 3].position);

			rigidbody.MovePosition(pos);
			rigidbody.MoveRotation(Quaternion.LookRotation(mClutchStart.position - mBones[mBones.Count - 3].position));

			mRopeCollider.height = Mathf.Max(distance - 0.1f, 0.0f);
			rigidbody.velocity = Vector3.zero;
		}

		mBonePoints = new Vector3[mBones.Count];
		for (int i = 0; i < mBones.Count; ++i)
		{
			// A null bone leaves a zero vector at its index.
			if (mBones[i] != null) mBonePoints[i] = mBones[i].position;
		}
	}

	void OnCollisionStay(Collision iCollision)
	{
		if (iCollision.gameObject.layer == (int)Layer.WALL &&
			mClutchStart != null)
		{
			Transform contact = new GameObject().transform;
			contact.parent = ST_Singleton<ST_SceneManager>.GetInstance().GetSceneRoot();
			// The point is pushed out along the contact normal by the rope radius, so the bend
			// sits just off the wall surface.
			contact.position = iCollision.contacts[0].point + (iCollision.contacts[0].normal * mRadius);
			contact.rotation = Quaternion.LookRotation(mClutchStart.position - contact.position);
			
			// The point goes before the clutch start and end. This handler runs on every collision
			// stay, so contact can add several points.
			mBones.Insert(mBones.Count - 2, contact);
			mAddedBones.Add(contact.gameObject);
		}
	}
}
