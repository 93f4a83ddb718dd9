using UnityEngine;

// 所持コイン
public class Coins : MonoBehaviour
{
	private const string KEY_POSSESS_COUNT = "Coins_PossessCount";

	public int GetPossessCount()
	{
		return ST_Singleton< ST_GameData >.GetInstance().GetInt( KEY_POSSESS_COUNT, 0 );
	}

	// The balance is kept in the game data, so the full save stores it.
	public void AddPossessCount( int iCount )
	{
		ST_Singleton< ST_GameData >.GetInstance().SetInt( KEY_POSSESS_COUNT, GetPossessCount() + iCount );
	}
}
