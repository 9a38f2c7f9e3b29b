/*
 * Loads origins and owned players from JSON into CommonData's shared lists, then checks that
 * PlayerSortOption orders both players and origins by level and that PlayerFilter narrows the
 * sorted players by grade, lock state and team.
 */
using System.Collections.Generic;
using HRBall.DataModel;
using Valvador.LitJson;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// CommonData is static, so this collection keeps the test from running alongside other tests
	/// that set it.
	/// </summary>
	[Collection("PlayerLoop")]
	public class PlayerSorterFilterTests
	{
		[Fact]
		public void PlayersReplyIsOrderedAndFilteredByOriginAndCard()
		{
			CommonData.playerOrigins = JsonMapper.ToObject<Dictionary<long, PlayerOrigin>>(
				"{\"100\":{\"poi\":100,\"nme\":\"Abe\",\"grd\":\"HERO\",\"ogn\":\"HANSHIN_TIGERS\",\"mps\":\"SS\"}," +
				"\"200\":{\"poi\":200,\"nme\":\"Baba\",\"grd\":\"RARE\",\"ogn\":\"YOMIURI_GIANTS\",\"mps\":\"SP\"}," +
				"\"300\":{\"poi\":300,\"nme\":\"Chiba\",\"grd\":\"HERO\",\"ogn\":\"YOMIURI_GIANTS\",\"mps\":\"C\"}}");
			CommonData.players = JsonMapper.ToObject<List<Player>>(
				"[{\"id\":1,\"poi\":300,\"lvl\":5,\"lck\":true},{\"id\":2,\"poi\":200,\"lvl\":9},{\"id\":3,\"poi\":100,\"lvl\":5}]");
			// The short keys poi and lck fill playerOriginId and locked.
			Assert.Equal(300L, CommonData.players[0].playerOriginId);
			Assert.True(CommonData.players[0].locked);

			// Sorting a copy leaves CommonData.players in load order.
			var players = new List<Player>(CommonData.players);
			players.Sort(new PlayerSortOption { sortBy = PlayerSortField.Level, ascending = false });
			// Level 9 first; the two level-5 HERO cards then go by name.
			Assert.Equal(new long[] { 2, 3, 1 }, players.ConvertAll(p => p.id).ToArray());
			// Origins (TradeWantCardPopup's list) have no level: by Level they go by grade, then by id.
			var origins = new List<PlayerOrigin>(CommonData.playerOrigins.Values);
			origins.Sort(new PlayerSortOption { sortBy = PlayerSortField.Level, ascending = false });
			// Both HERO origins come before the RARE one, with 100 ahead of 300.
			Assert.Equal(new long[] { 100, 300, 200 }, origins.ConvertAll(o => o.playerOriginId).ToArray());

			var filter = PlayerFilter.CreateGradeFilter(PlayerGrade.HERO);
			Assert.Equal(new long[] { 3, 1 }, players.FindAll(filter.MatchesPlayer).ConvertAll(p => p.id).ToArray());
			filter.excludeLocked = true;
			filter.teams.Add(TeamOrigin.HANSHIN_TIGERS);
			// Player 1 is locked and dropped; of the rest only player 3, whose origin 100 has the
			// added team, stays.
			Assert.Equal(new long[] { 3 }, players.FindAll(filter.Matches).ConvertAll(p => p.id).ToArray());
		}
	}
}
