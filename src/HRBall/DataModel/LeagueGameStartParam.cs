using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// Sent to start a league game: the game, the in-game items taken in (as items or as item ids
	/// with the user item of the first one) and the side chosen.
	/// </summary>
	public partial class LeagueGameStartParam
	{
		[JsonProperty("gid")]
		public long gameId;

		[JsonProperty("typ")]
		public int type;

		[JsonProperty("itm")]
		public List<Item> items;

		[JsonProperty("iid")]
		public List<int> itemIds;

		[JsonProperty("uii")]
		public long userItemId;

		[JsonProperty("uit")]
		public List<int> useIngameItems;

		[JsonProperty("hma")]
		public HomeAway homeAway;

		// A ranking game's start also takes its overview's game type, competition and both decks, and the home side's stamina.
		[JsonProperty("lgt")]
		public LeagueType? leagueGameType;

		[JsonProperty("cid")]
		public long comId;

		[JsonProperty("awy")]
		public List<long> away;

		[JsonProperty("hom")]
		public List<long> home;

		[JsonProperty("hsl")]
		public Stamina? homeSelect;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
