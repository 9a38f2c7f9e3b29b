/*
 * Single-league difficulties, each naming two text keys. The localization keys run from text04 for
 * EASY down to text02 for HARD, while the string names run up from title02 to title04.
 */
namespace HRBall.DataModel
{
	public enum SingleLeagueDifficultyEnum
	{
		[SingleLeagueDifficultyAttribute(localizationName="instructiveLeague_playball_text04", stringName="singleLeague_common_title02")]
		EASY,
		[SingleLeagueDifficultyAttribute(localizationName="instructiveLeague_playball_text03", stringName="singleLeague_common_title03")]
		NORMAL,
		[SingleLeagueDifficultyAttribute(localizationName="instructiveLeague_playball_text02", stringName="singleLeague_common_title04")]
		HARD,
	}
}
