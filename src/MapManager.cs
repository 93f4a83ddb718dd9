/*
 * Loads the numbered map template, e.g. ID 7 reads Maps/Map_007, instantiates it a frame later,
 * and keeps that copy for Release to destroy.
 */
using UnityEngine;
using System.Collections;

// マップの読み込み
public static class MapManager
{
	private static GameObject mMap;

	public static IEnumerator Load( int iMapID )
	{
		GameObject aMap_Resource = ST_Singleton< ST_Resources >.GetInstance().Get< GameObject >( string.Format( "Maps/Map_{0:000}", iMapID ) );
		yield return null;
		mMap = ST_Singleton< ST_SceneManager >.GetInstance().Instantiate< GameObject >( aMap_Resource );
	}

	public static IEnumerator Release()
	{
		if( mMap != null )
		{
			Object.Destroy( mMap );
		}
		mMap = null;
		yield return null;
	}
}
