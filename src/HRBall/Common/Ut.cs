using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace HRBall.Common
{
	/// <summary>
	/// Small helpers of the sign-in: reading local files through WWW, hashes and times.
	/// </summary>
	public static class Ut
	{
		/// <summary>
		/// The last WWW WWWLoadStreaming started.
		/// </summary>
		public static WWW www;

		/// <summary>
		/// The server's open time (seconds) the team reply gives.
		/// </summary>
		public static int openTime;

		/// <summary>
		/// Reads a local file through WWW into www: a relative path from StreamingAssets, an absolute
		/// one as it is; asFile false takes path as a URL. Yield it to wait.
		/// </summary>
		public static IEnumerator WWWLoadStreaming(string path, bool asFile)
		{
			string url = path;
			if (asFile)
				url = new Uri(Path.IsPathRooted(path) ? path : Path.Combine(Application.streamingAssetsPath, path)).AbsoluteUri;
			www = new WWW(url);
			yield return www;
		}

		/// <summary>
		/// The lower-case hex MD5 of the UTF-8 text.
		/// </summary>
		public static string ToMD5(this string text)
		{
			return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty))).ToLowerInvariant();
		}

		/// <summary>
		/// Seconds since 1970-01-01 UTC.
		/// </summary>
		public static long GetTotalSeconds(this DateTime time)
		{
			return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		}
	}
}
