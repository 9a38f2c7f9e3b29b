/*
 * JSON-mapped session holding a session id string, a user id, the client version, the OS type and
 * an asset hash, each under a short key.
 */
using Valvador.LitJson;


using HRBall.DataModel;

namespace HRBall.DataModel
{
	public class Session
	{
		[JsonProperty("sid")]
		public string sessionId;

		[JsonProperty("uid")]
		public long userId;

		[JsonProperty("cvs")]
		public string clientVersion;

		[JsonProperty("otp")]
		public OsType osType;

		[JsonProperty("ahs")]
		public string assetHash;
	}
}
