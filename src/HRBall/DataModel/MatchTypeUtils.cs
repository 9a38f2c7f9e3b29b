
/*
 * Maps rival, friend and special match types to sprite names. Every other match type gets null.
 */
namespace HRBall.DataModel
{
	public static class MatchTypeUtils
	{
		public static string GetSpriteName (this MatchType type)
		{
			switch (type)
			{
				case MatchType.RIVAL:
					return "txt_rival";

				case MatchType.FRIEND:
					return "txt_friend";

				case MatchType.SPECIAL:
					return "txt_spacial";
			}

			return null;
		}
	}
}
