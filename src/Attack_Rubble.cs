/*
 * Stores the damage and hit sound given to a rubble piece.
 */
using UnityEngine;

// 瓦礫の攻撃
public class Attack_Rubble : MonoBehaviour
{
	private float mDamage;
	private SE mHitSE;

	public void SetUp( float iDamage, SE iHitSE )
	{
		mDamage = iDamage;
		mHitSE = iHitSE;
	}
}
