using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// A clan with its members and the users asking to join it.
	/// </summary>
	public class ClanMemberList
	{
		[JsonProperty("cln")]
		public Clan clan;

		[JsonProperty("jus")]
		public List<ClanMember> joinedUsers;

		[JsonProperty("rju")]
		public List<RequestedJoinUser> requestJoinUsers;
	}
}
