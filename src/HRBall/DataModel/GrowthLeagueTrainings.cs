/*
 * Holds one training choice: its kind, a stage number and an isTraining flag. Static lookups turn
 * each GrowthLeagueTraining kind into UI text or a sprite name. Every lookup switches over the
 * same four kinds in the same order: team, break, personal and personal special. Any other value
 * returns null, so callers must handle null. The text lookups go through Localization.Get, so
 * results follow the current language.
 */
namespace HRBall.DataModel
{
	public class GrowthLeagueTrainings
	{
		public GrowthLeagueTraining growthLeagueTraining;
	    public int stage;
		public bool isTraining;

		/// <summary>
		/// Name for the training kind, taken from keys instructiveLeague_playball_text20 to text23
		/// in kind order.
		/// </summary>
		public static string GetName (GrowthLeagueTraining growthLeagueTraining)
		{
			switch (growthLeagueTraining)
			{
				case GrowthLeagueTraining.TEAM_TRAINING:				return Localization.Get ("instructiveLeague_playball_text20");
				case GrowthLeagueTraining.BREAK:						return Localization.Get ("instructiveLeague_playball_text21");
				case GrowthLeagueTraining.PERSONAL_TRAINING:			return Localization.Get ("instructiveLeague_playball_text22");
				case GrowthLeagueTraining.PERSONAL_SPECIAL_TRAINING:	return Localization.Get ("instructiveLeague_playball_text23");
			}
			
			return null;
		}
		
		/// <summary>
		/// Description text from keys practice_text02, text18, text19 and text20, so the keys are
		/// not consecutive.
		/// </summary>
		public static string GetDescription (GrowthLeagueTraining growthLeagueTraining)
		{
			switch (growthLeagueTraining)
			{
				case GrowthLeagueTraining.TEAM_TRAINING:				return Localization.Get ("instructiveLeague_practice_text02");
				case GrowthLeagueTraining.BREAK:						return Localization.Get ("instructiveLeague_practice_text18");
				case GrowthLeagueTraining.PERSONAL_TRAINING:			return Localization.Get ("instructiveLeague_practice_text19");
				case GrowthLeagueTraining.PERSONAL_SPECIAL_TRAINING:	return Localization.Get ("instructiveLeague_practice_text20");
			}
			
			return null;
		}

		/// <summary>
		/// Returns a separate description set whose keys run consecutively, from practice_text23 to
		/// text26.
		/// </summary>
		public static string GetDescriptionNewline (GrowthLeagueTraining growthLeagueTraining)
		{
			switch (growthLeagueTraining)
			{
				case GrowthLeagueTraining.TEAM_TRAINING:				return Localization.Get ("instructiveLeague_practice_text23");
				case GrowthLeagueTraining.BREAK:						return Localization.Get ("instructiveLeague_practice_text24");
				case GrowthLeagueTraining.PERSONAL_TRAINING:			return Localization.Get ("instructiveLeague_practice_text25");
				case GrowthLeagueTraining.PERSONAL_SPECIAL_TRAINING:	return Localization.Get ("instructiveLeague_practice_text26");
			}
			
			return null;
		}

		/// <summary>
		/// Confirmation text uses keys practice_text04 to text07. GetConfirmLoading uses the next
		/// four, text08 to text11, in the same kind order.
		/// </summary>
		public static string GetConfirm (GrowthLeagueTraining growthLeagueTraining)
		{
			switch (growthLeagueTraining)
			{
				case GrowthLeagueTraining.TEAM_TRAINING:				return Localization.Get ("instructiveLeague_practice_text04");
				case GrowthLeagueTraining.BREAK:						return Localization.Get ("instructiveLeague_practice_text05");
				case GrowthLeagueTraining.PERSONAL_TRAINING:			return Localization.Get ("instructiveLeague_practice_text06");
				case GrowthLeagueTraining.PERSONAL_SPECIAL_TRAINING:	return Localization.Get ("instructiveLeague_practice_text07");
			}
			
			return null;
		}
		
		public static string GetConfirmLoading (GrowthLeagueTraining growthLeagueTraining)
		{
			switch (growthLeagueTraining)
			{
				case GrowthLeagueTraining.TEAM_TRAINING:				return Localization.Get ("instructiveLeague_practice_text08");
				case GrowthLeagueTraining.BREAK:						return Localization.Get ("instructiveLeague_practice_text09");
				case GrowthLeagueTraining.PERSONAL_TRAINING:			return Localization.Get ("instructiveLeague_practice_text10");
				case GrowthLeagueTraining.PERSONAL_SPECIAL_TRAINING:	return Localization.Get ("instructiveLeague_practice_text11");
			}
			
			return null;
		}

		/// <summary>
		/// Returns plain sprite names, not localized text, numbered 01 to 04 in kind order.
		/// </summary>
		public static string GetSpriteName(GrowthLeagueTraining growthLeagueTraining)
		{
			switch (growthLeagueTraining)
			{
				case GrowthLeagueTraining.TEAM_TRAINING:				return "btn_training_01";
				case GrowthLeagueTraining.BREAK:						return "btn_training_02";
				case GrowthLeagueTraining.PERSONAL_TRAINING:			return "btn_training_03";
				case GrowthLeagueTraining.PERSONAL_SPECIAL_TRAINING:	return "btn_training_04";
			}

			return null;
		}
	}
}
