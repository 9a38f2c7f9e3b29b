// Stands in for the platform sign-in SDK's value types (WELVIVIK NPResult, NPError, NPLocale,
// NPCSInfo, NPNotificationTime, NPNotificationData, NPCloseResult, INPListenerType).
using System.Collections.Generic;
using SimpleJSON;

namespace WELVIVIK
{
	/// <summary>
	/// The base of every SDK listener interface.
	/// </summary>
	public partial interface INPListenerType
	{
	}

	/// <summary>
	/// The outcome of an SDK call: the request it answers and its JSON.
	/// </summary>
	public partial class NPResult
	{
		public NPRequestTypeTag requestTag { get; private set; }
		public JSONNode resultJson { get; private set; }

		public NPResult(NPRequestTypeTag requestTag, string json)
		{
			this.requestTag = requestTag;
			resultJson = JSONNode.Parse(json);
		}
	}

	/// <summary>
	/// What an SDK screen reports when it closes.
	/// </summary>
	public partial class NPCloseResult
	{
	}

	public enum NPError
	{
		NPErrorCodeSucceeded = 0
	}

	public enum NPLocale
	{
		JA_JP
	}

	/// <summary>
	/// Named values handed to the customer-service screen.
	/// </summary>
	public partial class NPCSInfo : Dictionary<string, string>
	{
	}

	/// <summary>
	/// When a local notification fires: a date, or a delay, as the push type says.
	/// </summary>
	public partial class NPNotificationTime
	{
		public int year, month, day, hour, minute, second;

		public NPNotificationTime(int year, int month, int day, int hour, int minute, int second)
		{
			this.year = year; this.month = month; this.day = day;
			this.hour = hour; this.minute = minute; this.second = second;
		}
	}

	/// <summary>
	/// A local notification: id, text, the link it opens, when, and how the time is read.
	/// </summary>
	public partial class NPNotificationData
	{
		public int id;
		public string message;
		public string moveTarget;
		public NPNotificationTime time;
		public int pushType;

		public NPNotificationData(int id, string message, string moveTarget, NPNotificationTime time, int pushType)
		{
			this.id = id; this.message = message; this.moveTarget = moveTarget;
			this.time = time; this.pushType = pushType;
		}
	}
}
