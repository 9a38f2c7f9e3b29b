/*
 * Adds GetText to GameMode, passing the mode to TextAttribute.GetText.
 */
namespace HRBall.DataModel
{
	public static class GameModeUtils
	{
		public static string GetText(this GameMode mode)
		{
			return TextAttribute.GetText(mode);
		}
	}
}
