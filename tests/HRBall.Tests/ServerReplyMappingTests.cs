/*
 * Checks that a user-and-team reply written with short JSON keys maps through JsonMapper into the
 * data model's named fields and enums.
 */
using HRBall.DataModel;
using Valvador.LitJson;
using Xunit;

namespace HRBall.Tests
{
	public class ServerReplyMappingTests
	{
		[Fact]
		public void UserAndTeamReplyMapsIntoRenamedFields()
		{
			// The short keys map to fields: uid to id, gld to gold, dmd to diamond, pcr to
			// purchaseRated, nme to name, lvl to level, ptm to preferedTeam, and pwr to power.
			var data = JsonMapper.ToObject<UserData>(
				"{\"user\":{\"uid\":7,\"gld\":1500,\"dmd\":30,\"bal\":2,\"mbc\":5,\"brs\":90,\"pcr\":\"G\",\"ttr\":\"LOBBY_SWIPE\"}," +
				"\"team\":{\"uid\":7,\"nme\":\"Tigers7\",\"lvl\":4,\"ptm\":\"HANSHIN_TIGERS\",\"pwr\":12345}}");

			Assert.Equal(7L, data.user.id);
			Assert.Equal(1500, data.user.gold);
			Assert.Equal(30, data.user.diamond);
			Assert.Equal(PurchaseRated.G, data.user.purchaseRated);
			// "brs" is kept as a time: with 2 of 5 balls it counts down from 90 seconds.
			Assert.InRange(data.user.ballGenerateRemainSeconds, 89, 90);

			Assert.Equal("Tigers7", data.team.name);
			Assert.Equal(4, data.team.level);
			Assert.Equal(TeamOrigin.HANSHIN_TIGERS, data.team.preferedTeam);
			Assert.Equal(12345, data.team.power);
		}
	}
}
