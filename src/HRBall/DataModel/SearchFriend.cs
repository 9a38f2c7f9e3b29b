using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// One page of a friend search, with the page size the server uses.
	/// </summary>
	public class SearchFriend
	{
		[JsonProperty("fds")]
		public List<Friend> friends;

		[JsonProperty("fsl")]
		public int friendSearchListSize;
	}
}
