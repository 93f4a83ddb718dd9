/*
 * Ring gauge settings that map a ring size ratio to one of the configured hit areas and look up an
 * area by its type.
 */
using System;

// リンググラフ設定
[Serializable]
public class RingGauge : ST_IIdentifiable<int>
{
	public int ID;
	public Area[] Areas;
	public float OneWaySeconds		= 1.0f;

	// エリア情報
	[Serializable]
	public class Area
	{
		public RingGaugeArea Type;
		public float MissWidth;
		public float MissHeight;
	}

	// エリア割合
	private const float AREA_BAD_OUT = 1.0f;
	/// <summary>
	/// Sizes in (0.45, 0.5025] are PERFECT, (0.5025, 0.6] GOOD, (0.6, 1.0] BAD, and anything else
	/// is MISS, including values of 1.0 or more. For example, 0.55 gives GOOD.
	/// </summary>
	private const float AREA_GOOD_OUT = 0.6f;
	private const float AREA_PERFECT_OUT = 0.5025f;
	private const float AREA_MISS_OUT = 0.45f;

	// リンググラフ取得
	public int GetID()
	{
		return ID;
	}

	// エリア情報取得
	public Area GetArea(float iRingSize)
	{
		// 割合で判定
		if ((AREA_PERFECT_OUT >= iRingSize) && (iRingSize > AREA_MISS_OUT))
		{
			return GetArea(RingGaugeArea.PERFECT);
		}
		else if((AREA_GOOD_OUT >= iRingSize) && (iRingSize > AREA_PERFECT_OUT))
		{
			return GetArea(RingGaugeArea.GOOD);
		}
		else if((AREA_BAD_OUT >= iRingSize) && (iRingSize > AREA_GOOD_OUT))
		{
			return GetArea(RingGaugeArea.BAD);
		}
		else
		{
			return GetArea(RingGaugeArea.MISS);
		}
	}

	// エリア情報取得
	public Area GetArea(RingGaugeArea iArea)
	{
		// Returns the first area of the requested type, or null if Areas has none of that type.
		foreach(Area a in Areas)
		{
			if(a.Type == iArea)
			{
				return a;
			}
		}
		return null;
	}
}
