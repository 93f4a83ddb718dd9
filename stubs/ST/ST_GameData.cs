// Stand-in for the studio framework: the saved game, in one file in the save folder.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public interface ST_ISaveLoad
{
	void Load(ST_GameData iGameData);
	void Save(ST_GameData iGameData);
	void ResetBegin(ST_GameData iGameData);
	void ResetEnd(ST_GameData iGameData);
}

public class ST_GameData : MonoBehaviour
{
	// Values under each key; Get and Set outside a Load or Save use the empty key.
	private Dictionary<string, Dictionary<string, string>> mValues;
	private readonly List<string> mKeys = new List<string>();
	private string mKey = string.Empty;

	private string GetPath()
	{
		return Path.Combine(Application.persistentDataPath, "GameData.json");
	}

	private void Awake()
	{
		mValues = File.Exists(GetPath()) ?
			JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(GetPath())) :
			new Dictionary<string, Dictionary<string, string>>();
	}

	private Dictionary<string, string> GetValues()
	{
		if (!mValues.ContainsKey(mKey))
		{
			mValues[mKey] = new Dictionary<string, string>();
		}
		return mValues[mKey];
	}

	public int GetInt(string iKey, int iDefault)
	{
		string aValue;
		return GetValues().TryGetValue(iKey, out aValue) ? int.Parse(aValue, CultureInfo.InvariantCulture) : iDefault;
	}

	public void SetInt(string iKey, int iValue)
	{
		GetValues()[iKey] = iValue.ToString(CultureInfo.InvariantCulture);
	}

	public string GetString(string iKey, string iSubKey, string iDefault)
	{
		string aValue;
		return GetValues().TryGetValue(iKey + "." + iSubKey, out aValue) ? aValue : iDefault;
	}

	public void SetString(string iKey, string iSubKey, string iValue)
	{
		GetValues()[iKey + "." + iSubKey] = iValue;
	}

	// Hands the values saved under iKey to each live ST_ISaveLoad.
	public void Load(string iKey)
	{
		Visit(iKey, s => s.Load(this));
	}

	public void Save(string iKey)
	{
		Visit(iKey, s => s.Save(this));
		Write();
	}

	// Saves every key used so far.
	public void Save()
	{
		foreach (string aKey in mKeys.ToArray())
		{
			Visit(aKey, s => s.Save(this));
		}
		Write();
	}

	private void Visit(string iKey, System.Action<ST_ISaveLoad> iAction)
	{
		if (!mKeys.Contains(iKey))
		{
			mKeys.Add(iKey);
		}
		mKey = iKey;
		foreach (ST_ISaveLoad aSaveLoad in FindObjectsOfType<MonoBehaviour>().OfType<ST_ISaveLoad>())
		{
			iAction(aSaveLoad);
		}
		mKey = string.Empty;
	}

	private void Write()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(GetPath(), JsonSerializer.Serialize(mValues));
	}
}
