/*
 * A Facebook app request that carries a RequestKind in its JSON data. The static helpers build
 * outgoing send requests with a localized title and message, and OnUpdate reads the kind back from
 * the request's data.
 */
using System;
using System.Text;

public class Request : FacebookRequest
{
	public Request() : this(RequestKind.UNKNOWN)
	{
	}

	public Request(RequestKind iKind)
	{
		mKind	= iKind;
	}

	public const string DATA_KIND = "Kind";

	private RequestKind mKind;

	public static FacebookAPIs.SendRequest MakeSendRequest(RequestKind iKind)
	{
		return MakeSendRequest(iKind, null);
	}

	public static FacebookAPIs.SendRequest MakeSendRequest(RequestKind iKind, string[] iSendIDs)
	{
		ST_GameStrings g = ST_Singleton<ST_GameStrings>.GetInstance();
		// The string keys follow the pattern "AppRequest_<kind>_Message" and
		// "AppRequest_<kind>_Title", where kind is the enum member's name.
		string keyBase = string.Format("AppRequest_{0}", iKind);
		string message = g.GetString(keyBase + "_Message");
		string title = g.GetString(keyBase + "_Title");
		return new FacebookAPIs.SendRequest(message, iSendIDs, MakeData(iKind), title);
	}

	public static string MakeData(RequestKind iKind)
	{
		ST_JSONParameters parameters = new ST_JSONParameters();
		parameters.Clear();
		// The data holds one entry, "Kind", set to the enum member's name, which OnUpdate parses
		// back.
		parameters.AddString(DATA_KIND, iKind.ToString());
		return parameters.GetParameters();
	}

	public void SetKind(RequestKind iKind)
	{
		mKind	= iKind;
	}

	public RequestKind GetKind()
	{
		return mKind;
	}

	public override string MakeData()
	{
		return MakeData(mKind);
	}

	protected override void OnUpdate()
	{
		// The kind is reset first, so data that is missing, lacks "Kind" or holds an unknown name
		// leaves UNKNOWN. An Enum.Parse exception is swallowed.
		mKind		= RequestKind.UNKNOWN;
		ST_JSONParameters p	= new ST_JSONParameters(GetData());
		if (!p.Is())
		{
			return;
		}
		if (p.Is(DATA_KIND))
		{
			try
			{
				mKind = (RequestKind)Enum.Parse(typeof(RequestKind), p.GetString(DATA_KIND));
			}
			catch (Exception){}
		}
	}
}
