// Stand-in for the studio framework: string parameters as a JSON object.
using System;
using System.Collections.Generic;
using System.Text.Json;

public class ST_JSONParameters
{
	private readonly Dictionary<string, string> mParameters = new Dictionary<string, string>();
	private readonly bool mIsObject = true;

	public ST_JSONParameters()
	{
	}

	public ST_JSONParameters(string iJSON)
	{
		try
		{
			using (JsonDocument aDocument = JsonDocument.Parse(iJSON))
			{
				foreach (JsonProperty aProperty in aDocument.RootElement.EnumerateObject())
				{
					mParameters[aProperty.Name] = aProperty.Value.ValueKind == JsonValueKind.String ? aProperty.Value.GetString() : aProperty.Value.GetRawText();
				}
			}
		}
		catch (Exception e) when (e is ArgumentNullException || e is JsonException || e is InvalidOperationException)
		{
			mIsObject = false;
		}
	}

	public void Clear()
	{
		mParameters.Clear();
	}

	public void AddString(string iKey, string iValue)
	{
		mParameters[iKey] = iValue;
	}

	public string GetParameters()
	{
		return JsonSerializer.Serialize(mParameters);
	}

	// Whether the text was a JSON object.
	public bool Is()
	{
		return mIsObject;
	}

	public bool Is(string iKey)
	{
		return mParameters.ContainsKey(iKey);
	}

	public string GetString(string iKey)
	{
		string aValue;
		return mParameters.TryGetValue(iKey, out aValue) ? aValue : null;
	}
}
