/*
 * Credit scene shown over map 999. Initialization hides the game camera and loads that map. It
 * plays "Credit" on the animator of the object tagged "MenuAnimation", creates the credit menu,
 * and unloads unused assets. It then waits while a full-screen ad is showing. On BOOT, Interrupt
 * boots the menu and tutorial and starts title BGM unless the previous scene was the title. On
 * TERMINATE it stops BGM unless the title is next. SceneTerminate closes the menu before releasing
 * the map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Scene_Credit : ST_Scene
{
	private const string MENU_NAME_CREDIT = "Menu_Credit";
	
	
	protected override IEnumerator SceneInitialize()
	{
		ST_SceneManager aSceneManager = ST_Singleton< ST_SceneManager >.GetInstance();
		ST_UIManager aUIManager = ST_Singleton< ST_UIManager >.GetInstance();
		
		CameraController aCamController = ST_Singleton< CameraController >.GetInstance();
		aCamController.GetCamera().gameObject.SetActive( false );

		yield return MapManager.Load( 999 );
		
		GameObject aMenuCamera = GameObject.FindWithTag( "MenuAnimation" );
		Animator aAnimator = aMenuCamera.GetComponent< Animator >();
		aAnimator.Play( "Credit" );
		// Each yield gives a frame between the animation starting and the menu being created.
		yield return null;	//バックグラウンドで作成させる
		aUIManager.GetMenu< STEZ_Menu >( MENU_NAME_CREDIT, true );
		yield return null;	//バックグラウンドで作成させる

		//食う時間を与える
		yield return new WaitForSeconds( 0.1f );
		// Unused assets are unloaded and a GC runs only after the map and menu are in place.
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		yield return null;
		yield return new WaitForSeconds( 0.1f );

		// When not arriving from the title, title BGM is started and stopped here during loading.
		// Interrupt plays it again on BOOT.
		if( !aSceneManager.IsPreviousScene( Scene.TITLE ) )
		{
			ST_SoundManager aSoundManager = ST_Singleton< ST_SoundManager >.GetInstance();
			aSoundManager.PlayBGM< BGM >( BGM.TITLE );
			aSoundManager.StopBGM();
			yield return null;
		}

		//広告
		while( ST_Singleton< Native >.GetInstance().IsFullScreenAds() )
		{
			yield return null;
		}
	}
	
	protected override IEnumerator SceneTerminate()
	{
		ST_UIManager aManager = ST_Singleton< ST_UIManager >.GetInstance();
		yield return aManager.TerminateAndWaitMenu( MENU_NAME_CREDIT );

		yield return MapManager.Release();
		aManager.DestroyUnusedMenus();
 		yield return null;
	}
	
	public override int Interrupt( int iParameter )
	{
		ST_SceneManager aSceneManager = ST_Singleton< ST_SceneManager >.GetInstance();
		ST_UIManager aUIManager = ST_Singleton< ST_UIManager >.GetInstance();
		ST_SoundManager aSoundManager = ST_Singleton< ST_SoundManager >.GetInstance();
		
		if( iParameter == STEZ_Parameter.BOOT )
		{
			ST_Singleton< Native >.GetInstance().ScreenTracking( GetID() );
			ST_Singleton< Products >.GetInstance().SetOpenableDialog( true );
			if( !aSceneManager.IsPreviousScene( Scene.TITLE ) )
			{
				aSoundManager.PlayBGM< BGM >( BGM.TITLE );
			}
			aUIManager.BootMenu( MENU_NAME_CREDIT );
			ST_Singleton< TutorialManager >.GetInstance().BootTutorial();
		}
		else if( iParameter == STEZ_Parameter.PAUSE )
		{
			ST_Singleton< Products >.GetInstance().SetOpenableDialog( false );
			aSoundManager.StopBGM( 1.0f );
		}
		else if( iParameter == STEZ_Parameter.TERMINATE )
		{
			// BGM keeps playing when moving on to the title, which shares it.
			if( !aSceneManager.IsRequestScene( Scene.TITLE ) )
			{
				aSoundManager.StopBGM( 1.0f );
			}
		}

		return base.Interrupt( iParameter );
	}
}
