/*
 * Scene that hosts the climb-down game through ClimbDownManager. SceneInitialize turns on the game
 * camera, loads and instantiates the manager, and waits for its Prepare. Interrupt starts the
 * manager on BOOT and calls its Resume on TERMINATE. SceneTerminate waits for the manager's
 * Terminate. When leaving for another scene after the tutorial is finished, it shows a full-screen
 * ad and waits until the ad closes.
 */
using UnityEngine;
using System.Collections;


public class Scene_ClimbDown : ST_Scene
{
	protected override IEnumerator SceneInitialize()
	{
		ST_SceneManager aSceneManager = ST_Singleton< ST_SceneManager >.GetInstance();
		ST_Resources aResources = ST_Singleton< ST_Resources >.GetInstance();

		//加工中にキャラが表示されてしまうため
		CameraController aCamController = ST_Singleton< CameraController >.GetInstance();
		aCamController.GetCamera().gameObject.SetActive( true );
		
		ClimbDownManager aManager_Resource = aResources.Get< ClimbDownManager >( "Objects/ClimbDownManager" );
		
		yield return null;

		// Instantiated one frame after the prefab is fetched, and Prepare is awaited one frame
		// later.
		ClimbDownManager aManager = aSceneManager.Instantiate< ClimbDownManager >( aManager_Resource );
		
		yield return null;
		
		aManager_Resource = null;

		yield return aManager.Prepare();
	}
	
	protected override IEnumerator SceneTerminate()
	{
		ClimbDownManager aManager = ST_Singleton< ClimbDownManager >.GetInstance();
		
		if( aManager != null )
		{
			yield return aManager.Terminate();
		}
		
		yield return null;
		
		ST_SceneManager aSceneManager = ST_Singleton< ST_SceneManager >.GetInstance();

		// Skipped when this same scene is requested again, so the ad appears only when leaving for
		// another scene.
		if( !aSceneManager.IsRequestScene( Scene.CLIMB_DOWN ) )
		{
			//下りきったなら広告表示する
			if( ST_Singleton< TutorialManager >.GetInstance().IsFinish( TutorialPhase.FINISH ) )
			{
				ST_Singleton< Native >.GetInstance().ShowFullScreenAds();
				while( ST_Singleton< Native >.GetInstance().IsFullScreenAds() )
				{
					yield return null;
				}
			}
		}
	}
	
	public override int Interrupt( int iParameter )
	{
		ClimbDownManager aManager = ST_Singleton< ClimbDownManager >.GetInstance();  
		// BOOT records the screen, allows product dialogs and starts the manager.
		if( iParameter == STEZ_Parameter.BOOT )
		{
			ST_Singleton< Native >.GetInstance().ScreenTracking( GetID() );
			ST_Singleton< Products >.GetInstance().SetOpenableDialog( true );
			aManager.Begin();
		} 
		else if( iParameter == STEZ_Parameter.PAUSE )
		{
			ST_Singleton< Products >.GetInstance().SetOpenableDialog( false );
		}
		else if( iParameter == STEZ_Parameter.TERMINATE )
		{
			// On TERMINATE, the BGM is stopped with a 1.0 argument before the manager's Resume is
			// called.
			ST_Singleton< ST_SoundManager >.GetInstance().StopBGM( 1.0f );
			aManager.Resume();
		}

		return base.Interrupt( iParameter );
	}
}
