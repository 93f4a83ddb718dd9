// Stand-in for the studio framework: items found by their ID.
using System.Collections.Generic;

public interface ST_IIdentifiable<TKey>
{
	TKey GetID();
}

public class ST_IdentifiableMap<TKey, TValue> : Dictionary<TKey, TValue> where TValue : ST_IIdentifiable<TKey>
{
	// Every item of the list under its ID, the invalid ID left out.
	public ST_IdentifiableMap(TValue[] iList, TKey iInvalidID)
	{
		foreach (TValue aItem in iList ?? new TValue[0])
		{
			if (!EqualityComparer<TKey>.Default.Equals(aItem.GetID(), iInvalidID))
			{
				this[aItem.GetID()] = aItem;
			}
		}
	}
}
