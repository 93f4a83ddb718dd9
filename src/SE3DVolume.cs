/*
 * Plays TargetSE once the player comes within Range and sets its volume by closeness. Range is
 * compared with the squared distance, so it is in squared units.
 */
using UnityEngine;


//================================================================================
//	クラス
//================================================================================
public class SE3DVolume : MonoBehaviour
{
	public float Range;
	public SE TargetSE;
	private ST_Sound mSE;


	//==============================
	// イベント
	//==============================
	private void Update()
	{
		if( !enabled )
		{
			return;
		}
		
		ClimbDownManager aManager = ST_Singleton<ClimbDownManager>.GetInstance();
		PlayerController aPlayer = aManager.player;
		if( aPlayer == null )
		{
			return;
		}

		float aDistance = ( aPlayer.transform.position - transform.position ).sqrMagnitude;
		
		if( aDistance <= Range )
		{
			if( mSE == null )
			{
				mSE = ST_Singleton< ST_SoundManager >.GetInstance().PlayGetSound< SE >( TargetSE );
			}
			
			// Volume falls off with the square of the ratio. With Range 100 and a squared distance
			// of 25, the ratio is 0.75 and the volume 0.5625.
			float aRatio = 1.0f - Mathf.Clamp01( aDistance / Range );
			mSE.SetVolume( aRatio * aRatio, 0.0f );
		}
	}
	
	private void OnEnabled()
	{
	}
	
	private void OnDisabled()
	{
	}
}
