using HRBall.DataModel;
using Valvador.Data.Json;

namespace HRBall.Http
{
	/// <summary>
	/// Reads clan data out of the game server's replies.
	/// </summary>
	public static class ClanUtility
	{
		/// <summary>
		/// The ClanMemberList under key of the reply (its "data"), or defaultList when the reply has none.
		/// </summary>
		public static ClanMemberList ConvertClanMemberListFromJson(JObjectWrapper json, string key, ClanMemberList defaultList)
		{
			return json.Get<ClanMemberList>(key) ?? defaultList;
		}
	}
}
