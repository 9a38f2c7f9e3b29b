using System;

public partial class CommonData
{
	/// <summary>
	/// The HTTP error of the account-link steps: Code is the last failed request's status (0 for none),
	/// Action what to show when one fails.
	/// </summary>
	public class HttpErrorFlag
	{
		public int Code;
		public Action Action;

		public void Raise(int code)
		{
			Code = code;
			if (Action != null)
				Action();
		}
	}

	public static HttpErrorFlag httpErrorFlag = new HttpErrorFlag();
}
