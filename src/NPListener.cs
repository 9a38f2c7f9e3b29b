using System;
using System.Collections;

/// <summary>
/// The forms the screens call on an SDK listener (its result is kept by the part in ToyManager.cs):
/// waiting for the answer, reading its code and the signed-in account, and letting it go.
/// </summary>
public partial class NPListener : IDisposable
{
	/// <summary>
	/// What the listener waits for.
	/// </summary>
	public enum ListenerType
	{
		None,
		Login,
	}

	/// <summary>
	/// The account an SDK sign-in answers with.
	/// </summary>
	public class ToyData
	{
		public string NPSN;
		public string NPToken;
		public string MemberCode;
	}

	public ListenerType listenerType;

	/// <summary>
	/// True once the listener is let go: a later answer is no longer waited for.
	/// </summary>
	bool unregistered;

	public NPListener()
	{
	}

	public NPListener(ListenerType type)
	{
		listenerType = type;
	}

	/// <summary>
	/// The SDK's error code of the answer (0 is success).
	/// </summary>
	public int ErrorCode { get { return Result == null ? 0 : Result.resultJson["errorCode"].AsInt; } }

	public bool IsError { get { return IsDone && ErrorCode != (int)WELVIVIK.NPError.NPErrorCodeSucceeded; } }

	public bool IsResultOk()
	{
		return IsDone && !IsError;
	}

	/// <summary>
	/// The signed-in account of a sign-in answer.
	/// </summary>
	public ToyData NPToyData
	{
		get
		{
			SimpleJSON.JSONNode r = Result.resultJson["result"];
			return new ToyData { NPSN = r["npSN"].Value, NPToken = r["npToken"].Value, MemberCode = r["memberCode"].Value };
		}
	}

	/// <summary>
	/// Starts what the listener type names (a sign-in with the platform NPTransManager was
	/// activated for) and waits for its answer.
	/// </summary>
	public IEnumerator StartListener()
	{
		if (listenerType == ListenerType.Login)
			WELVIVIK.NPAccount.Instance.Login((WELVIVIK.INPListener)this);
		return WaitUntilDone();
	}

	public IEnumerator WaitUntilDone()
	{
		while (!IsDone && !unregistered)
			yield return null;
	}

	public void GetResult(out int resultCode, out string resultInfo)
	{
		resultCode = ErrorCode;
		resultInfo = Result == null ? null : Result.resultJson["result"].ToString();
	}

	public void Unregist()
	{
		unregistered = true;
	}

	public void Dispose()
	{
		Unregist();
	}
}
