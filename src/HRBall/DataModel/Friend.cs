/*
 * Holds one friend-list entry as LitJson maps it, each field read from the short key in its
 * JsonProperty.
 */
using System;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// Another user as the friend list shows them: team, relation, training and assist state.
	/// relationRequestedDtm is epoch milliseconds (UTC).
	/// </summary>
	public class Friend
	{
		[JsonProperty("fid")]
		public long friendId;
		[JsonProperty("rel")]
		public FriendRelation relation;
		[JsonProperty("tnm")]
		public string teamName;
		[JsonProperty("tlv")]
		public int teamLevel;
		[JsonProperty("tpw")]
		public int teamPower;
		[JsonProperty("pft")]
		public TeamOrigin preferedTeam;
		[JsonProperty("tit")]
		public Title title;
		[JsonProperty("mpi")]
		public long mainPlayerId;
		/// <summary>
		/// Unlike relationRequestedDtm, this is mapped straight to a DateTime, not kept as epoch
		/// milliseconds.
		/// </summary>
		[JsonProperty("lld")]
		public DateTime lastLoginDtm;
		[JsonProperty("rrd")]
		public long relationRequestedDtm;
		[JsonProperty("tcl")]
		public int trainingCenterLevel;
		[JsonProperty("tst")]
		public TrainingStatus trainingStatus;
		[JsonProperty("tpi")]
		public long trainingPlayerId;
		/// <summary>
		/// A span left rather than a moment: 5400 is 5400 / SECONDS_OF_HOUR = 1 hour, plus 1800 /
		/// SECONDS_OF_MINUTE = 30 minutes.
		/// </summary>
		[JsonProperty("ter")]
		public long trainingEndRemainSeconds;
		[JsonProperty("far")]
		public bool facilityAssistRequest;
		[JsonProperty("fad")]
		public bool facilityAssistRequested;
		[JsonProperty("sst")]
		public FriendStampStatus stampStatus;
	}
}
