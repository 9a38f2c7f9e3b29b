/*
 * Adds text lookups to SingleLeagueDifficultyEnum. Two of them read the
 * SingleLeagueDifficultyAttribute on the enum member and localize one of its keys. ToLocalization
 * instead switches over easy, normal and hard with fixed keys.
 */
using System;

namespace HRBall.DataModel
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SingleLeagueDifficultyAttribute : Attribute
	{
		public string localizationName = default(string);
		public string stringName = default(string);
	}

	public static class SingleLeagueDifficultyExtensions
	{
		#region Private methods

		/// <summary>
		/// Finds the member's field by its ToString name and reads its attribute. A member without
		/// the attribute gives null, which both callers turn into a null result.
		/// </summary>
		private static SingleLeagueDifficultyAttribute GetAttribute(SingleLeagueDifficultyEnum difficulty)
		{
			return (SingleLeagueDifficultyAttribute)Attribute.GetCustomAttribute(
				typeof(SingleLeagueDifficultyEnum).GetField(difficulty.ToString()),
				typeof(SingleLeagueDifficultyAttribute));
		}

		#endregion

		#region Public methods

		public static string GetLocalizationName(this SingleLeagueDifficultyEnum difficulty)
		{
			var attr = GetAttribute(difficulty);
			return attr != null ? Localization.Get(attr.localizationName) : null;
		}

		public static string GetStringName(this SingleLeagueDifficultyEnum difficulty)
		{
			var attr = GetAttribute(difficulty);
			return attr != null ? Localization.Get(attr.stringName) : null;
		}

		/// <summary>
		/// Unlike the two attribute lookups, an unmatched value here gives string.Empty rather than
		/// null.
		/// </summary>
		public static string ToLocalization(this SingleLeagueDifficultyEnum difficulty)
		{
			switch (difficulty)
			{
				case SingleLeagueDifficultyEnum.EASY:		return Localization.Get("singleLeague_rewardInfo_easy");
				case SingleLeagueDifficultyEnum.NORMAL:		return Localization.Get("singleLeague_rewardInfo_normal");
				case SingleLeagueDifficultyEnum.HARD:		return Localization.Get("singleLeague_rewardInfo_hard");
			}

			return string.Empty;
		}

		#endregion
	}
}
