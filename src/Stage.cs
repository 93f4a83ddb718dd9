/*
 * Stage settings read from XML: map number, rubble cool time range, drop width and damage.
 */
using System;

// ステージ設定
[Serializable]
public class Stage : ST_IIdentifiable<int>
{
	public int ID;
	public int MapID;
	public float RubbleCoolTimeMin;
	public float RubbleCoolTimeMax;
	public float RubbleDropWidth;
	public float RubbleDamage;

	public int GetID()
	{
		return ID;
	}
}
