// Stand-in for the Facebook SDK's app requests: a request to send, and a request received.
public static class FacebookAPIs
{
	public class SendRequest
	{
		public readonly string Message;
		public readonly string[] To;
		public readonly string Data;
		public readonly string Title;

		public SendRequest(string iMessage, string[] iTo, string iData, string iTitle)
		{
			Message = iMessage;
			To = iTo;
			Data = iData;
			Title = iTitle;
		}
	}
}

public abstract class FacebookRequest
{
	private string mData;

	public string GetData()
	{
		return mData;
	}

	public abstract string MakeData();

	protected virtual void OnUpdate()
	{
	}

	// A received request's data comes in here.
	public void Receive(string iData)
	{
		mData = iData;
		OnUpdate();
	}
}
