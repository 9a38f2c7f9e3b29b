using UnityEngine;

namespace HRBall
{
	/// <summary>
	/// Sign-in values kept in PlayerPrefs, under the keys ClanButtons reads for its auth headers.
	/// </summary>
	public static class PlayerPrefsExt
	{
		/// <summary>
		/// One string entry of PlayerPrefs.
		/// </summary>
		public class StringPref
		{
			readonly string key;

			public StringPref(string key)
			{
				this.key = key;
			}

			public string Value {
				get { return PlayerPrefs.GetString(key); }
				set { PlayerPrefs.SetString(key, value); }
			}
		}

		public static readonly StringPref token = new StringPref("autoLoginToken");
		public static readonly StringPref playerId = new StringPref("userId");
	}
}
