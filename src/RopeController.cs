/*
 * Drives a two-part rope. One part is a tube mesh from a start transform to an end transform,
 * shaped by bone points from a separate RopeCollision object. The other is a physics QuickRope2
 * hanging from the end transform. Awake creates an anchor object under the scene root. SetUp must
 * run before the other methods, because it builds the mesh renderer, the collision object and the
 * hanging rope that Update, LateUpdate, OnWillRenderObject, SetVisible and MovePosition rely on.
 * Terminate destroys the objects created here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//================================================================================
//	クラス
//================================================================================
public class RopeController : MonoBehaviour
{
	/// <summary>
	/// Passed to RopeMesh as the tube radius, and used as the constant thickness of the hanging
	/// rope's curve.
	/// </summary>
	public float Radius;

	/// <summary>
	/// Created in Awake, moved by UpdateAnchorPoint, and handed to RopeCollision in SetUp, so Awake
	/// must run before SetUp.
	/// </summary>
	private Transform mAnchor;
	private Transform mClutchStart;
	private Transform mClutchEnd;
	private Transform mEdgeRope;
	private float mDamage;
	private float mDamageMax;
	private bool mIsBroken;
	private Vector3[] mJointPositions;
	private RopeMesh mRopeMesh;
	private RopeCollision mRopeCollision;


	public RopeCollision GetCollision()
	{
		return mRopeCollision;
	}
	
	/// <summary>
	/// Needs a RopeMesh component on this object, because mRopeMesh is read from it and initialised
	/// at once.
	/// </summary>
	public void SetUp( Transform iClutchStart , Transform iClutchEnd )
	{
		mClutchStart = iClutchStart;	//ロープの始点
		mClutchEnd = iClutchEnd;		//ロープの終点
		mRopeMesh = GetComponent<RopeMesh>();
		mRopeMesh.Initialize( Radius );
		
		// The collision object is parented to this object's parent, so it is a sibling and does
		// not follow this transform when Update moves it.
		GameObject aRopeCollisionObject = new GameObject( "RopeCollision" );
		aRopeCollisionObject.transform.parent = transform.parent;
		mRopeCollision = aRopeCollisionObject.AddComponent<RopeCollision>();
		mRopeCollision.SetUp( mAnchor, mClutchStart, mClutchEnd, 0.05f );
		
		// Both keys hold Radius, so the hanging rope is equally thick from its start (0) to its
		// end (1).
		AnimationCurve aCurve =
			new AnimationCurve( new Keyframe( 0 , Radius ) , new Keyframe( 1 , Radius ) );
		
		// The hanging rope is laid out from the end transform to a point 20 units straight below
		// it.
		QuickRope2 aQr = QuickRope2.Create( mClutchEnd.position,
				mClutchEnd.position + Vector3.down * 20.0f, BasicRopeTypes.Mesh );
		mEdgeRope = aQr.transform;
		mEdgeRope.parent = ST_Singleton<ST_SceneManager>.GetInstance().GetSceneRoot();
		aQr.gameObject.layer = 12;
		aQr.GetComponent< QuickRope2Mesh >().curve = aCurve;
		aQr.colliderRadius = 0.2f;
		aQr.jointSpacing = 0.5f;
		aQr.GetComponent< QuickRope2Mesh >().textureTiling = 5;
		aQr.colliderType = RopeColliderType.Capsule;
		aQr.solverOverride = RopeSolver.None;
		aQr.mass = 0.01f;
		aQr.drag = 0.35f;
		aQr.angDrag = 0.1f;
		aQr.useGravity = true;
		// ropeEnd is moved out of the rope's hierarchy to the scene root and placed 15 units
		// toward -z from the end transform. This is why TerminateProcess has to destroy it
		// separately.
		aQr.ropeEnd.transform.parent = ST_Singleton<ST_SceneManager>.GetInstance().GetSceneRoot();
		aQr.ropeEnd.transform.position = iClutchEnd.position + Vector3.back * 15.0f;
		aQr.enablePhysics = true;
		// All fields above are assigned before this call.
		aQr.ApplyRopeSettings();

		// The hinge ties the end transform to the rope's rigidbody. Making the end kinematic means
		// the hanging rope swings from it without dragging it.
		HingeJoint aJoint = mClutchEnd.gameObject.AddComponent<HingeJoint>();
		aJoint.connectedBody = aQr.rigidbody;
		mClutchEnd.rigidbody.isKinematic = true;
		
		// Shadows are turned off on the renderers of both the hanging rope and the tube mesh.
		Renderer[] aRenderers = mEdgeRope.GetComponentsInChildren<Renderer>();
		foreach( Renderer aRenderer in aRenderers )
		{
			aRenderer.castShadows = false;
			aRenderer.receiveShadows = false;
			aRenderer.useLightProbes = true;
		}
		
		Renderer[] aRenderers2 = mRopeMesh.GetComponentsInChildren<Renderer>();
		foreach( Renderer aRenderer in aRenderers2 )
		{
			aRenderer.castShadows = false;
			aRenderer.receiveShadows = false;
			aRenderer.useLightProbes = true;
		}
	}
	
	/// <summary>
	/// Shows or hides both parts together, so SetUp must have run first.
	/// </summary>
	public void SetVisible( bool iVisible )
	{
		Renderer[] aRenderers = mRopeMesh.GetComponentsInChildren<Renderer>();
		foreach( Renderer aRenderer in aRenderers )
		{
			aRenderer.enabled = iVisible;
		}
		
		Renderer[] aRenderers2 = mEdgeRope.GetComponentsInChildren<Renderer>();
		foreach( Renderer aRenderer in aRenderers2 )
		{
			aRenderer.enabled = iVisible;
		}
	}
	
	/// <summary>
	/// Moves every joint body and every body under ropeEnd to the same point with zero velocity.
	/// The whole hanging rope collapses onto iPosition and carries no speed from before the jump.
	/// </summary>
	public void MovePosition( Vector3 iPosition )
	{
		if( mEdgeRope != null )
		{
			QuickRope2 aRope = mEdgeRope.GetComponent<QuickRope2>();
			if( aRope != null )
			{
				foreach( GameObject aJoint in aRope.Joints )
				{
					Rigidbody aBody = aJoint.GetComponent<Rigidbody>();
					if( aBody != null )
					{
						aBody.position = iPosition;
						aBody.velocity = Vector3.zero;
					}
				}
				
				Rigidbody[] aBodies = aRope.ropeEnd.GetComponentsInChildren<Rigidbody>();
				foreach( Rigidbody aBody in aBodies )
				{
					aBody.position = iPosition;
					aBody.velocity = Vector3.zero;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the coroutine so a caller can yield on it. All destruction happens in its first
	/// step, and it finishes one frame later.
	/// </summary>
	public YieldInstruction Terminate()
	{
        return StartCoroutine(TerminateProcess());
	}
	
	/// <summary>
	/// When iPlanting is set, the point just assigned is then projected onto a wall by
	/// PlantingAnchor.
	/// </summary>
	public void UpdateAnchorPoint( Vector3 iPoint, bool iPlanting)
	{
		mAnchor.position = iPoint;
		
		if(iPlanting)
		{
			PlantingAnchor();
		}
	}
	
	private void PlantingAnchor()
	{
		if(mAnchor == null)
		{
			return;
		}

		// The ray starts 100 units toward -z from the anchor and is cast along +z against the WALL
		// layer only. With the anchor at z=0 it starts at z=-100, and the anchor snaps to the
		// first wall hit. On a miss the anchor keeps the point it was given.
		Vector3 aPlaneVec = -Vector3.forward * 100.0f;
		Vector3 aPlantAnchorPos = mAnchor.position + aPlaneVec;
		LayerMask aWall = ST_Unity.GetLayerMask( Layer.WALL );
		Ray aRay = new Ray( aPlantAnchorPos, Vector3.forward );
		RaycastHit aHit;

		if(Physics.Raycast(aRay, out aHit, Mathf.Infinity,aWall))
		{
			mAnchor.position = aHit.point;
		}
	}


	//--------------------------------------------------
	// イベント
	//--------------------------------------------------
    private void Update()
	{
		if( mClutchStart != null )
		{
			// The tube mesh object follows the rope's start every frame.
			transform.position = mClutchStart.position;
		}
	}
	
	private void OnWillRenderObject()
	{
		// Unity calls this once for each camera rendering the object, so the mesh may be rebuilt
		// more than once per frame. A camera named "SceneCamera" is skipped.
		if( Camera.current != null && Camera.current.name != "SceneCamera" )
		{
			if( mClutchStart != null )
			{
				Vector3[] aPoints = mRopeCollision.GetBonePoints();
				if( aPoints != null && aPoints.Length > 0 )
				{
					mRopeMesh.SetJointPoints( aPoints );
					GameState aState = ST_Singleton< ClimbDownManager >.GetInstance().GetCurrentState();
					// Extra joints are inserted between bone points only while the game state is
					// PAUSE or START.
					mRopeMesh.UpdateMesh( aState == GameState.PAUSE || aState == GameState.START );
				}
			}
		}
	}
	
	private void LateUpdate()
	{
		if( mEdgeRope != null )
		{
			if( mClutchEnd != null )
			{
				// Done in LateUpdate so the hanging rope takes the end transform's final position
				// for the frame.
				mEdgeRope.position = mClutchEnd.position;
			}
		}
	}

    private IEnumerator TerminateProcess()
    {
		if( mRopeCollision != null )
		{
			Object.Destroy( mRopeCollision.gameObject );
		}
		if( mEdgeRope != null )
		{
			Object.Destroy( mEdgeRope.GetComponent< QuickRope2 >().ropeEnd );
			Object.Destroy( mEdgeRope.gameObject );
		}
		if( mAnchor != null )
		{
			Object.Destroy( mAnchor.gameObject );
		}
        yield return null;
    }
	
	private void Awake()
	{
		mAnchor = new GameObject( "RopeAnchor" ).transform;
		mAnchor.parent = ST_Singleton< ST_SceneManager >.GetInstance().GetSceneRoot();
		// The anchor starts at local position (0, 1030, -30) under the scene root.
		mAnchor.localPosition = ( Vector3.up * 1030.0f ) + ( Vector3.back * 30.0f );
	}
}
