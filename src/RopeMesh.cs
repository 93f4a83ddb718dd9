/*
 * Builds a tube mesh along a polyline of joint points through a RopeTubeRenderer. Initialize must
 * run first to store the radius and create the renderer. After that, SetJointPoints supplies
 * points and UpdateMesh optionally inserts extra points. It then computes a rotation per point,
 * using an up vector carried over from the previous call, and scales the material texture by the
 * point count.
 */
using UnityEngine;
using System.Collections.Generic;


//================================================================================
//	クラス
//================================================================================
public class RopeMesh : MonoBehaviour
{
    /// <summary>
    /// Passed to the tube renderer as the number of edges around the tube's cross-section.
    /// </summary>
    public int CrossSegments = 6;
	public float TextureTiling = 5.0f;
	public float jointSpacing;

    RopeTubeRenderer mTubeRenderer;
	
	Vector3[] mJointPoints;
	float mRadius;
	/// <summary>
	/// Zero means no frame has been computed yet. After that it holds the up vector found for point
	/// 0, so the twist of the tube stays continuous from one call to the next.
	/// </summary>
	Vector3 mPastUp = Vector3.zero;

	
	public void SetJointPoints( Vector3[] iPoints )
	{
		mJointPoints = iPoints;
	}
	
	public void UpdateMesh( bool iUpdateJointSpace )
	{
		//ジョイントを増やす
		if( iUpdateJointSpace )
		{
			// Inserts points every jointSpacing from each point toward the next. For a 1.0-unit
			// gap with spacing 0.3, the count is (int)3.33 = 3, giving points at 0.3, 0.6 and 0.9.
			// The result replaces mJointPoints, so calling again without new points densifies the
			// array again.
			List< Vector3 > aPoints = new List < Vector3 > ();
			for( int i = 0 ; i < mJointPoints.Length ; i++ )
			{
				aPoints.Add( mJointPoints[ i ] );
				if( i + 1 < mJointPoints.Length )
				{
					Vector3 aDir = mJointPoints[ i ] - mJointPoints[ i + 1 ];
					int aInsertCount = (int)( aDir.magnitude / jointSpacing );
					for( int j = 0 ; j < aInsertCount ; j++ )
					{
						Vector3 aVec = -aDir.normalized * jointSpacing * ( j + 1 );
						aPoints.Add( mJointPoints[ i ] + aVec );
					}
				}
			}
			mJointPoints = aPoints.ToArray();
		}
		float[] aWidths = new float[mJointPoints.Length];
		for ( int i = 0 ; i < mJointPoints.Length ; i++ )
		{
			aWidths[ i ] = mRadius;
		}
		if( mTubeRenderer != null )
		{
			mTubeRenderer.SetPointsAndRotations( mJointPoints, GetRotations( mJointPoints ) );
			mTubeRenderer.SetEdgeCount( CrossSegments );
			mTubeRenderer.SetRadiuses( aWidths );
			mTubeRenderer.Update();
		}
		// Tiling grows with the point count, so 10 points at TextureTiling 5 gives 50 repeats. It
		// is set on the shared material.
		gameObject.renderer.sharedMaterial.mainTextureScale =
				new Vector2( mJointPoints.Length * TextureTiling , 1 );

	}
	
	/// <summary>
	/// Needs at least two points, since the last direction is copied from the one before it.
	/// </summary>
	private Quaternion[] GetRotations( Vector3[] iPoints )
	{
		Vector3[] aVecs = new Vector3[ iPoints.Length ];
		Quaternion[] aRot = new Quaternion[ iPoints.Length ];
		Vector3 aDiffDir, aVec;
		for( int i = 0 ; i < iPoints.Length - 1 ; i++ )
		{
			aVecs[ i ] = iPoints[ i + 1 ] - iPoints[ i ];
		}
		aVecs[ iPoints.Length - 1 ] = aVecs[ iPoints.Length - 2 ];
		
		// For the first frame, the reference vector is right when the first segment is vertical (x
		// and z both zero) and up otherwise, so it is not parallel to that segment.
		if( mPastUp == Vector3.zero )
		{
			if( aVecs[ 0 ].x == 0 && aVecs[ 0 ].z == 0 )
			{
				aVec = Vector3.right;
			}
			else
			{
				aVec = Vector3.up;
			}
		}
		else
		{
			aVec = mPastUp;
		}
		
		for( int i = 0 ; i < iPoints.Length ; i++ )
		{
			// Interior points face along the sum of their two adjacent segments. Endpoints use
			// their own segment, unless first and last point coincide and the polyline closes on
			// itself.
			if( i != 0 && i != iPoints.Length - 1 )
			{
				aDiffDir = aVecs[ i ] + aVecs[ i - 1 ];
			}
			else if( iPoints[ 0 ] == iPoints[ iPoints.Length - 1 ] )
			{
				aDiffDir = aVecs[ iPoints.Length - 1 ] + aVecs[ 0 ];
			}
			else
			{
				aDiffDir = aVecs[ i ];
			}
			
			if( aDiffDir == Vector3.zero )
			{
				aRot[ i ] = Quaternion.identity;
			}
			else
			{
				aDiffDir.Normalize();
				// vA is the side vector. If the reference is parallel to the direction, the fixed
				// cross product (0.04, 0.12, 0) is used instead. aVec then becomes the new up
				// vector, perpendicular to the direction, and is carried on to the next point.
				Vector3 vA = Vector3.Cross( aVec, aDiffDir );
				if( vA == Vector3.zero )
				{
					vA = Vector3.Cross(
							new Vector3( -0.3f, 0.1f, 0.0f ), new Vector3( 0.0f, 0.0f, 0.4f ) );
				}
				aVec = Vector3.Cross( aDiffDir, vA );
				
				if( i == 0 )
				{
					mPastUp = aVec;
				}

				if( vA != Vector3.zero )
				{
					aRot[ i ].SetLookRotation( -vA, aVec );
				}
			}
			
		}
		return aRot;
	}
	
	public void Initialize( float iRadius )
	{
		mRadius = iRadius;
		mTubeRenderer = new RopeTubeRenderer( gameObject, false );
		mTubeRenderer.calculateTangents = true;
    }
}
