// Stand-in for the studio framework: the game's texts by key, from XML/ST_GameStrings.xml.
using System.Collections.Generic;

public class ST_GameStrings : ST_XMLSingleton<ST_GameStrings>
{
	public class Entry
	{
		public string Key;
		public string Text;
	}

	public Entry[] List;
	private Dictionary<string, string> mStrings;

	protected override void Initialize()
	{
		mStrings = new Dictionary<string, string>();
		foreach (Entry aEntry in List ?? new Entry[0])
		{
			mStrings[aEntry.Key] = aEntry.Text;
		}
	}

	// The key itself when it has no text.
	public string GetString(string iKey)
	{
		string aText;
		return mStrings.TryGetValue(iKey, out aText) ? aText : iKey;
	}
}
