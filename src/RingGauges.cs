/*
 * Singleton lookup of RingGauge settings by ID. The map is built from List in Initialize, and an
 * unknown ID returns null.
 */
using System;
using System.Collections.Generic;

public class RingGauges : ST_XMLSingleton<RingGauges>
{
	public RingGauge[] List;
	private ParameterDictionary	mParameters;

	[Serializable]
	class ParameterDictionary : ST_IdentifiableMap<int, RingGauge>
	{
		public ParameterDictionary(RingGauge[] iList, int iInvalidID) : base(iList, iInvalidID)
		{
		}
	}

	public RingGauge GetParameter(int iID)
	{
		return mParameters.ContainsKey(iID) ? mParameters[iID] : null;
	}

	protected override void Initialize()
	{
		// 0 is passed as the invalid ID for the map.
		mParameters	= new ParameterDictionary(List, default(int));
	}
}
