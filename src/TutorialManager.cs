/*
 * Opens the tutorial menu until the FINISH phase is stored in game data; dismissing that menu,
 * which reports to this object, stores and saves it.
 */
using UnityEngine;

// チュートリアル管理
public class TutorialManager : MonoBehaviour
{
	private const string MENU_NAME_TUTORIAL = "Menu_Tutorial";
	private const string KEY_FORMAT = "Tutorial_{0}";

	public bool IsFinish( TutorialPhase iPhase )
	{
		// Keys use the enum name, e.g. FINISH reads Tutorial_FINISH; any nonzero value counts as
		// done.
		return ST_Singleton< ST_GameData >.GetInstance().GetInt( string.Format( KEY_FORMAT, iPhase ), 0 ) != 0;
	}

	public void BootTutorial()
	{
		if( !IsFinish( TutorialPhase.FINISH ) )
		{
			ST_Singleton< ST_UIManager >.GetInstance().BootMenu( MENU_NAME_TUTORIAL, gameObject );
		}
	}

	public bool IsBoot()
	{
		STEZ_Menu aMenu = ST_Singleton< ST_UIManager >.GetInstance().GetMenu< STEZ_Menu >( MENU_NAME_TUTORIAL, false );
		return aMenu != null && aMenu.gameObject.activeSelf;
	}

	// Closing the tutorial finishes it.
	private void OnDismiss( STEZ_Menu iMenu )
	{
		// The name check keeps other menus' dismissals from finishing the tutorial.
		if( iMenu.name == MENU_NAME_TUTORIAL )
		{
			ST_GameData aGameData = ST_Singleton< ST_GameData >.GetInstance();
			aGameData.SetInt( string.Format( KEY_FORMAT, TutorialPhase.FINISH ), 1 );
			aGameData.Save();
		}
	}
}
