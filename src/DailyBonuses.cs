/*
 * Opens the daily bonus menu at most once per local calendar day by storing today's yyyy-MM-dd
 * date in game data.
 */
using System;
using UnityEngine;

// デイリーボーナス
public class DailyBonuses : MonoBehaviour
{
	private const string MENU_NAME_DAILY_BONUS = "Menu_DailyBonus";
	private const string KEY = "DailyBonus";
	private const string KEY_DATE = "Date";

	// Opens the menu once a calendar day; true when it opened.
	public bool BootDailyBonusMenu( GameObject iOwner )
	{
		ST_GameData aGameData = ST_Singleton< ST_GameData >.GetInstance();
		string aToday = DateTime.Today.ToString( "yyyy-MM-dd" );
		if( aGameData.GetString( KEY, KEY_DATE, null ) == aToday )
		{
			return false;
		}
		aGameData.SetString( KEY, KEY_DATE, aToday );
		// Saved at once so the date outlasts this session.
		aGameData.Save();
		ST_Singleton< ST_UIManager >.GetInstance().BootMenu( MENU_NAME_DAILY_BONUS, iOwner );
		return true;
	}
}
