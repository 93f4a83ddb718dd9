using UnityEngine;

// ゲーム全体の情報
public class Game : MonoBehaviour
{
	private const string KEY_PURCHASED_STAR = "Game_PurchasedStar";

	public int GetPurchasedStar()
	{
		return ST_Singleton< ST_GameData >.GetInstance().GetInt( KEY_PURCHASED_STAR, 0 );
	}

	// The balance is kept in the game data, so the full save stores it.
	public void AddPurchasedStar( int iCount )
	{
		ST_Singleton< ST_GameData >.GetInstance().SetInt( KEY_PURCHASED_STAR, GetPurchasedStar() + iCount );
	}
}
