/*
 * Runs one descent round in three calls: Prepare starts a coroutine that, over two frames, makes
 * the player from the Objects/Player template, adds accident and rubble components and fetches the
 * climb-down menu; Begin marks play and opens that menu; Terminate closes the menu, waits on it,
 * then destroys the player.
 */
using UnityEngine;
using System.Collections;

// 下降ゲームの進行管理
public class ClimbDownManager : MonoBehaviour
{
	private const string MENU_NAME_CLIMB_DOWN = "Menu_ClimbDown";

	public bool isPlaying;
	public bool isPause;
	public bool isGoal;
	public PlayerController player;
	public AccidentController accidentController;
	public STEZ_Menu menu;
	private GameState mState;

	public GameState GetCurrentState()
	{
		// isPause overrides the stored state, so Resume clearing it brings back START or PLAY
		// unchanged.
		return isPause ? GameState.PAUSE : mState;
	}

	public Coroutine Prepare()
	{
		return StartCoroutine( PrepareProcess() );
	}

	// The player, the HUD and the rubble, set up with the current stage.
	private IEnumerator PrepareProcess()
	{
		ST_SceneManager aSceneManager = ST_Singleton< ST_SceneManager >.GetInstance();
		PlayerController aPlayer_Resource = ST_Singleton< ST_Resources >.GetInstance().Get< PlayerController >( "Objects/Player" );
		player = aSceneManager.Instantiate< PlayerController >( aPlayer_Resource );
		accidentController = gameObject.AddComponent< AccidentController >();
		yield return null;

		menu = ST_Singleton< ST_UIManager >.GetInstance().GetMenu< STEZ_Menu >( MENU_NAME_CLIMB_DOWN, true );
		// Rubble uses the first stage, since GetCurrent returns List[0].
		gameObject.AddComponent< RubbleController >().SetUp( ST_Singleton< Stages >.GetInstance().GetCurrent() );
		mState = GameState.START;
		yield return null;
	}

	public void Begin()
	{
		isPlaying = true;
		mState = GameState.PLAY;
		ST_Singleton< ST_UIManager >.GetInstance().BootMenu( MENU_NAME_CLIMB_DOWN );
	}

	public void Resume()
	{
		isPause = false;
	}

	public Coroutine Terminate()
	{
		return StartCoroutine( TerminateProcess() );
	}

	private IEnumerator TerminateProcess()
	{
		isPlaying = false;
		yield return ST_Singleton< ST_UIManager >.GetInstance().TerminateAndWaitMenu( MENU_NAME_CLIMB_DOWN );
		if( player != null )
		{
			Destroy( player.gameObject );
		}
		player = null;
	}
}
