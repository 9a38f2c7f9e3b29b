using System;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// An entry a friend wrote in the guest room of the team facilities, with the player card the
	/// friend showed.
	/// </summary>
	public class GuestBook
	{
		[JsonProperty("fui")]
		public long friendUserId;

		[JsonProperty("tnm")]
		public string teamName;

		[JsonProperty("fpt")]
		public TeamOrigin friendPreferedTeam;

		[JsonProperty("tit")]
		public Title title;

		[JsonProperty("msg")]
		public string message;

		[JsonProperty("pid")]
		public long playerId;

		[JsonProperty("poi")]
		public long playerOriginId;

		[JsonProperty("rgd")]
		public DateTime registerDtm;
	}
}
