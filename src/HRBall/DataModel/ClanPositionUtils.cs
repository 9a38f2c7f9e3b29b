/*
 * Maps a ClanPosition to its localized name through Localization.Get. Any position other than
 * master, sub-master or member gives an empty string.
 */
namespace HRBall.DataModel
{
	public class ClanPositionUtils
	{
		public static string GetClanPositionName (ClanPosition clanPosition)
		{
			switch (clanPosition)
			{
				case ClanPosition.MASTER:		return Localization.Get("clan_present_text02");
				case ClanPosition.SUB_MASTER:	return Localization.Get("clan_present_text03");
				case ClanPosition.MEMBER:		return Localization.Get("clan_present_text04");
			}

			return string.Empty;
		}
	}
}
