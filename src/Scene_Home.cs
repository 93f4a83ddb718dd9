/*
 * Home scene over map 999. Initialization creates eight menus, one per frame, and plays "Menu" on
 * the "MenuAnimation" object. It frees unused assets, and once the tutorial is finished it may
 * open the daily bonus menu. On BOOT, Interrupt shows the main menu and tutorial unless the daily
 * bonus menu was opened. In that case OnDismiss boots the main menu when "Menu_DailyBonus" is
 * dismissed. SceneTerminate closes all twelve named menus, including the help menus not created
 * here, then releases the map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Scene_Home : ST_Scene
{
	private const string MENU_NAME_MAIN = "Menu_Main";
	private const string MENU_NAME_STATUS = "Menu_Status";
	private const string MENU_NAME_COSTUME = "Menu_Costume";
	private const string MENU_NAME_SKILL = "Menu_Skill";
	private const string MENU_NAME_STAGE = "Menu_Stage";
	private const string MENU_NAME_STAGE_MISSION = "Menu_Stage_Mission";
	private const string MENU_NAME_STORE = "Menu_Store";
	private const string MENU_NAME_OPTION = "Menu_Option";
	private const string MENU_NAME_HELP_TOP = "Menu_Help_Top";
	private const string MENU_NAME_HELP_001 = "Menu_Help_001";
	private const string MENU_NAME_HELP_002 = "Menu_Help_002";
	private const string MENU_NAME_HELP_003 = "Menu_Help_003";
	/// <summary>
	/// Set from BootDailyBonusMenu during initialization and cleared by OnDismiss. While true, BOOT
	/// does not show the main menu.
	/// </summary>
	private bool mIsDailyBonus;
	
	
	protected override IEnumerator SceneInitialize()
	{
		ST_UIManager aUIManager = ST_Singleton< ST_UIManager >.GetInstance();
		
		CameraController aCamController = ST_Singleton< CameraController >.GetInstance();
		aCamController.GetCamera().gameObject.SetActive( false );

		yield return MapManager.Load( 999 );

		yield return null;

		GameObject aMenuCamera = GameObject.FindWithTag( "MenuAnimation" );
		Animator aAnimator = aMenuCamera.GetComponent< Animator >();
		aAnimator.Play( "Menu" );

		// Each menu is followed by a yield, so creation is spread over separate frames.
		aUIManager.GetMenu< STEZ_Menu >( MENU_NAME_MAIN, true );
		yield return null;
		aUIManager.GetMenu< STEZ_Menu >( MENU_NAME_STATUS, true );
		yield return null;
		aUIManager.GetMenu< STEZ_Menu >( MENU_NAME_COSTUME, true );
		yield return null;
		aUIManager.GetMenu< STEZ_Menu >( MENU_NAME_SKILL, true );
		yield return null;
		aUIManager.GetMenu< STEZ_Menu >( MENU_NAME_STAGE, true );
		yield return null;
		aUIManager.GetMenu< STEZ_Menu >( MENU_NAME_STAGE_MISSION, true );
		yield return null;
		aUIManager.GetMenu< STEZ_Menu >( MENU_NAME_STORE, true );
		yield return null;
		aUIManager.GetMenu< STEZ_Menu >( MENU_NAME_OPTION, true );
		yield return null;
		
		//食う時間を与える
		yield return new WaitForSeconds( 0.1f );
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		yield return null;
		yield return new WaitForSeconds( 0.1f );
		
		ST_SoundManager aSoundManager = ST_Singleton< ST_SoundManager >.GetInstance();
		// Briefing BGM is started and then stopped during loading. Interrupt plays it again on
		// BOOT.
		aSoundManager.PlayBGM< BGM >( BGM.BRIEFING );
		aSoundManager.StopBGM();
		yield return null;

		// Reset on every initialization. A daily bonus is only checked after the tutorial reaches
		// FINISH.
		mIsDailyBonus = false;
		//デイリーボーナスの判定
		if( ST_Singleton< TutorialManager >.GetInstance().IsFinish( TutorialPhase.FINISH ) )
		{
			mIsDailyBonus = ST_Singleton< DailyBonuses >.GetInstance().BootDailyBonusMenu( gameObject );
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
		// The help menus are closed first. They are not created in SceneInitialize, so they only
		// exist if opened later.
		yield return aManager.TerminateAndWaitMenu( MENU_NAME_HELP_001 );
		yield return aManager.TerminateAndWaitMenu( MENU_NAME_HELP_002 );
		yield return aManager.TerminateAndWaitMenu( MENU_NAME_HELP_003 );
		yield return aManager.TerminateAndWaitMenu( MENU_NAME_HELP_TOP );
		yield return aManager.TerminateAndWaitMenu( MENU_NAME_OPTION );
		yield return aManager.TerminateAndWaitMenu( MENU_NAME_MAIN );
		yield return aManager.TerminateAndWaitMenu( MENU_NAME_STATUS );
		yield return aManager.TerminateAndWaitMenu( MENU_NAME_COSTUME );
		yield return aManager.TerminateAndWaitMenu( MENU_NAME_SKILL );
		yield return aManager.TerminateAndWaitMenu( MENU_NAME_STAGE );
		yield return aManager.TerminateAndWaitMenu( MENU_NAME_STAGE_MISSION );
		yield return aManager.TerminateAndWaitMenu( MENU_NAME_STORE );
		yield return MapManager.Release();
		aManager.DestroyUnusedMenus();
 		yield return null;
	}
	
	public override int Interrupt( int iParameter )
	{
		ST_UIManager aUIManager = ST_Singleton< ST_UIManager >.GetInstance();
		ST_SoundManager aSoundManager = ST_Singleton< ST_SoundManager >.GetInstance();
		
		if( iParameter == STEZ_Parameter.BOOT )
		{
			ST_Singleton< Native >.GetInstance().ScreenTracking( GetID() );
			ST_Singleton< Products >.GetInstance().SetOpenableDialog( true );
			aSoundManager.PlayBGM< BGM >( BGM.BRIEFING );
			// When the daily bonus menu is up, this block is skipped. OnDismiss later boots the
			// main menu without calling BootTutorial.
			if( !mIsDailyBonus )
			{
				aUIManager.BootMenu( MENU_NAME_MAIN );
				ST_Singleton< TutorialManager >.GetInstance().BootTutorial();
			}
		}
		else if( iParameter == STEZ_Parameter.PAUSE )
		{
			ST_Singleton< Products >.GetInstance().SetOpenableDialog( false );
		}
		else if( iParameter == STEZ_Parameter.TERMINATE )
		{
			aSoundManager.StopBGM( 1.0f );
		}

		return base.Interrupt( iParameter );
	}

	/// <summary>
	/// Acts only for "Menu_DailyBonus" while the flag is set. Clearing the flag means the main menu
	/// is booted once.
	/// </summary>
	private void OnDismiss( STEZ_Menu iMenu )
	{
		if( mIsDailyBonus && iMenu.name == "Menu_DailyBonus" )
		{
			ST_Singleton< ST_UIManager>.GetInstance().BootMenu( MENU_NAME_MAIN );
			mIsDailyBonus = false;
		}		
	}
}
