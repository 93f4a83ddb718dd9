using UnityEngine;

// 瓦礫の警告
public class UI_RubbleWarning : MonoBehaviour
{
	private Transform mRubble;
	private Transform mPlayer;

	public void SetRubble( Transform iRubble, Transform iPlayer )
	{
		mRubble = iRubble;
		mPlayer = iPlayer;
	}

	// The warning stands while its rubble exists.
	private void Update()
	{
		if( mRubble == null )
		{
			Destroy( gameObject );
		}
	}
}
