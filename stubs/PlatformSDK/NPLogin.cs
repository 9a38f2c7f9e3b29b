// Stands in for the platform sign-in SDK's token calls (WELVIVIK NPLogin, NPBinding, NPTransManager),
// on the local account of the NPAccount stand-in.
using System.Collections;
using System.IO;

namespace WELVIVIK
{
	/// <summary>
	/// Token refresh and sign-out.
	/// </summary>
	public static partial class NPLogin
	{
		public const int TOKEN_REFRESH_RESULT_START = 1;

		/// <summary>
		/// Answers come at once, so no refresh is ever running (0).
		/// </summary>
		public static int GetTokenRefreshStatus()
		{
			return 0;
		}

		public static void LoginForRefreshToken(INPListenerType listener)
		{
			NPAccount.Instance.AnswerAccount(listener, NPRequestTypeTag.NPRequestTypeLogin);
		}

		public static void Logout()
		{
			NPAccount.Instance.SignOut();
		}
	}

	/// <summary>
	/// The SDK's game binding: keeps the auth key and GMS id it is given; each call finishes at once.
	/// </summary>
	public partial class NPBinding
	{
		public static readonly NPBinding Game = new NPBinding();

		public string npAuthKeyData;
		public string gmsId;

		public IEnumerator SetNpAuthKeyDataAsync(string keyData, int index, bool save)
		{
			npAuthKeyData = keyData;
			yield break;
		}

		public IEnumerator SetGmsIdAsync(string gmsId)
		{
			this.gmsId = gmsId;
			yield break;
		}

		public IEnumerator GetNpAuthKeyDataAsync()
		{
			yield break;
		}

		public IEnumerator CheckAnIdAsync()
		{
			yield break;
		}
	}

	/// <summary>
	/// The sign-in transfer: which platform was chosen, where the auth token is kept, the SDK version
	/// and the file that holds the server's start time.
	/// </summary>
	public partial class NPTransManager
	{
		public static readonly NPTransManager Instance = new NPTransManager();

		public int selectType;
		public string authTokenPath;

		public string version
		{
			get { return ToyVersion.VERSION; }
		}

		public string startTimeFile
		{
			get { return Path.Combine(Path.GetTempPath(), "hrball-np-startTime.txt"); }
		}

		public void Activate(int selectType, string authTokenPath)
		{
			this.selectType = selectType;
			this.authTokenPath = authTokenPath;
		}
	}
}
