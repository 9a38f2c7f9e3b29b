using System.IO;
using Valvador.Resource;

namespace HRBall.Common
{
	/// <summary>
	/// The tamper check of the character resources before the first match: each named resource's
	/// asset bundle must be on record (the JSON table AssetBundleDownloader keeps), present, and hold
	/// the MD5 its record gives. A missing bundle or record fails the check; a changed file marks
	/// the play as cheated.
	/// </summary>
	public static class Cheat
	{
		/// <summary>
		/// True while a check runs.
		/// </summary>
		public static bool isTamperCheck;

		/// <summary>
		/// Every checked resource's bundle file is present.
		/// </summary>
		public static bool returnResourceBundle;

		/// <summary>
		/// Every checked resource is on record in the asset bundle table.
		/// </summary>
		public static bool returnJsonAssetBundleTable;

		/// <summary>
		/// A checked bundle's file differs from its record.
		/// </summary>
		public static bool isCheatedFile;

		/// <summary>
		/// Set by the anti-cheat detection when memory values were tampered with.
		/// </summary>
		public static bool isCheatUsed;

		/// <summary>
		/// Set by the platform when a known cheat app runs beside the game.
		/// </summary>
		public static bool IsCheatAppPlay;

		static int checkedCount;

		/// <summary>
		/// Checks one resource; the results add up over every resource checked (a failure stays).
		/// </summary>
		public static void CheckCheatResourcePostion(string resource)
		{
			isTamperCheck = true;
			if (checkedCount++ == 0) {
				returnResourceBundle = true;
				returnJsonAssetBundleTable = true;
			}
			AssetBundleInfo record = AssetBundleInfo.Load(resource);
			bool onRecord = record != null;
			bool present = onRecord && File.Exists(record.FilePath);
			returnJsonAssetBundleTable &= onRecord;
			returnResourceBundle &= present;
			if (present && AssetBundleDownloader.GetFileMD5(record.FilePath) != record.MD5)
				isCheatedFile = true;
			isTamperCheck = false;
		}

	}
}
