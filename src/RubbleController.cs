/*
 * Drops rubble above the player at random intervals during play. SetUp reads the cooldown range
 * and drop width from the stage. Update counts the cooldown down while playing, unpaused and
 * outside the tutorial, and starts DropProcess when it runs out. DropProcess shows a warning,
 * spawns rubble above the player, holds it still for 1.5 s and then releases it. mIsDropProcess
 * lets only one drop run at a time. LateUpdate culls rubble that falls far below the player, and
 * an accident or reaching the goal clears all rubble.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//================================================================================
//	クラス
//================================================================================
public class RubbleController : MonoBehaviour
{
	private PlayerController mPlayer;
	private float mCoolTimeMin;
	private float mCoolTimeMax;
	private float mCoolTime;
	private float mDropWidth;
	private bool mIsDropProcess;
	private List< Rigidbody > mRubbles;


	public void SetUp( Stage iStage )
	{
		mCoolTimeMin = iStage.RubbleCoolTimeMin;
		mCoolTimeMax = iStage.RubbleCoolTimeMax;
		mDropWidth = iStage.RubbleDropWidth;
		// The first drop comes after the full maximum cooldown.
		mCoolTime = mCoolTimeMax;
	}
	
	
	//==============================
	// イベント
	//==============================
	private void Start()
	{
		mRubbles = new List< Rigidbody >();
	}

	private void Update()
	{
		//タイミングマネージャを取得
    	ClimbDownManager aManager = ST_Singleton<ClimbDownManager>.GetInstance();
		TutorialManager aTutorialManager = ST_Singleton<TutorialManager>.GetInstance();
		
		//終了フラグ
		if (aManager.isPlaying == false) 
		{
			return;
		}
		
		//PAUSE中はスキップ
		if (aManager.isPause == true)
		{
			return;
		}
		
		if( aTutorialManager != null && aTutorialManager.IsBoot() )
		{
			return;
		}
		
		//地震中か、ゴール後は瓦礫を破棄
		if( aManager.accidentController.HasAccident() || aManager.isGoal )
		{
			if( mRubbles.Count > 0 )
			{
				DestroyAllRubbles();
			}
			return;
		}
		
		// The countdown runs even while a drop is in progress, so the next wait overlaps the 1.5 s
		// warning.
		mCoolTime -= ST_Singleton<ST_Time>.GetInstance().GetDeltaTime();

		if( mIsDropProcess )
		{
			return;
		}
		
		if( mCoolTime <= 0.0f )
		{
			// The next interval is reset before the player check, so with no player this cycle
			// passes without a drop.
			mCoolTime = Random.Range( mCoolTimeMin, mCoolTimeMax );
			mPlayer = ST_Singleton<ClimbDownManager>.GetInstance().player;
			if( mPlayer != null )
			{
				StartCoroutine( DropProcess() );
			}
		}
	}
	
	private void LateUpdate()
	{
		PlayerController aPlayer = ST_Singleton<ClimbDownManager>.GetInstance().player;
		
		if( aPlayer == null )
		{
			return;
		}
		
		for( int i = 0; i < mRubbles.Count; i++ )
		{
			if( mRubbles[ i ] != null )
			{
				// Rubble 30 or more units below the player is destroyed and removed from the list.
				if( mRubbles[ i ].position.y <= aPlayer.transform.position.y - 30 )
				{
					Object.Destroy( mRubbles[ i ].gameObject );
					mRubbles.RemoveAt( i );
				}
			}
		}
	}

	private void DestroyAllRubbles()
	{
		for( int i = 0; i < mRubbles.Count; i++ )
		{
			if( mRubbles[ i ] != null )
			{
				Object.Destroy( mRubbles[ i ].gameObject );
			}
		}
		mRubbles.Clear();
	}
	
	private IEnumerator DropProcess()
	{
		// StartCoroutine runs this synchronously up to the first yield, so the flag is already set
		// when Update returns.
		mIsDropProcess = true;
		yield return null;

		ST_Resources aResources = ST_Singleton< ST_Resources >.GetInstance();
		ST_SceneManager aSceneManager = ST_Singleton< ST_SceneManager >.GetInstance();
		UI_RubbleWarning aUIWarning = ST_Singleton< ST_UIManager >.GetInstance().Create< UI_RubbleWarning >(
			"UI_RubbleWarning", ST_Singleton< ClimbDownManager >.GetInstance().menu.AnchorTC );
		Stage aStage = ST_Singleton< Stages >.GetInstance().GetCurrent();

		// The map ID is zero-padded to three digits, so MapID 7 gives "Rubbles/Rubble_007".
		string aResourcePath = string.Format( "Rubbles/Rubble_{0:000}", aStage.MapID );
		Rigidbody aRubble_Resource = aResources.Get< Rigidbody >( aResourcePath );
		Rigidbody aRubbleBody = aSceneManager.Instantiate< Rigidbody >( aRubble_Resource, Vector3.up * 10000.0f, Quaternion.identity );
		aRubbleBody.GetComponent<Attack_Rubble>().SetUp( aStage.RubbleDamage, SE.HIT_RUBBLE );
		aUIWarning.SetRubble( aRubbleBody.transform, mPlayer.transform );
		aRubble_Resource = null;
		
		mRubbles.Add( aRubbleBody );
		
		// The spawn point is 30 units above the player and 0.6 toward -z, shifted on x by a random
		// amount within half the drop width. A width of 4 gives ±2.
		aRubbleBody.position = mPlayer.transform.position +
				( ( Vector3.up * 30.0f ) + ( Vector3.back * 0.6f ) );
		float aWidth = mDropWidth / 2.0f;
		Vector3 aHDeviation = aRubbleBody.position + ( Vector3.right * Random.Range( -aWidth, aWidth ) );
		aRubbleBody.position = aHDeviation;
		// Kept kinematic and asleep so the rubble hangs in place while the warning shows.
		aRubbleBody.isKinematic = true;					//警告時には、動きを止めておく
		aRubbleBody.Sleep();
		
		yield return new WaitForSeconds( 1.5f );			//警告中
		
		// The rubble may have been destroyed during the wait by DestroyAllRubbles or LateUpdate.
		// The flag is cleared in either case.
		if( aRubbleBody != null )
		{
			aRubbleBody.isKinematic = false;	
		}
		mIsDropProcess = false;
	}
}
