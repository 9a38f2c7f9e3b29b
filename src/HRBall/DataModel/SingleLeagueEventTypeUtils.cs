/*
 * Builds badge text for a single league event type. Reward and player-exp events insert eventValue
 * into their localized format string, the ball-cost event ignores it, and any other type gives an
 * empty string.
 */
namespace HRBall.DataModel
{
	public static class SingleLeagueEventTypeUtils
	{
		public static string SingleLeagueEventTypeToString (SingleLeagueEventType singleLeagueEventType, double eventValue = 0)
		{
			switch (singleLeagueEventType)
			{
				case SingleLeagueEventType.REWARD_EVENT:		return string.Format(Localization.Get ("badge_lobby_singleLeague_01"), eventValue);
				case SingleLeagueEventType.BALL_COST_EVENT:	return Localization.Get ("badge_lobby_singleLeague_02");
				case SingleLeagueEventType.PLAYER_EXP_EVENT:	return string.Format(Localization.Get ("badge_lobby_singleLeague_03"), eventValue);
			}

			return string.Empty;
		}
	}
}
