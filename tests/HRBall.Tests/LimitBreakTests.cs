using System.Collections.Generic;
using HRBall.DataModel;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>Limit-break materials: two or more named cards of one person, not yet created ones left out.</summary>
	[Collection("PlayerLoop")]
	public class LimitBreakTests
	{
		[Fact]
		public void OnlyNamedCardsOfAPersonWithAnotherSuchCardCanBreakTheLimit()
		{
			CommonData.playerOrigins = new Dictionary<long, PlayerOrigin> {
				{ 100, new PlayerOrigin { playerOriginId = 100, personCode = 11 } },
				{ 101, new PlayerOrigin { playerOriginId = 101, personCode = 11, alias = "Masked" } },
				{ 102, new PlayerOrigin { playerOriginId = 102, personCode = 11 } },
				{ 200, new PlayerOrigin { playerOriginId = 200, personCode = 22 } },
				{ 201, new PlayerOrigin { playerOriginId = 201, personCode = 22 } },
			};
			CommonData.players = new List<Player> {
				new Player { id = 1, playerOriginId = 100 }, new Player { id = 2, playerOriginId = 101 },
				new Player { id = 3, playerOriginId = 102 }, new Player { id = 4, playerOriginId = 200 },
				new Player { id = 5, playerOriginId = 201, status = PlayerStatus.BEFORE_CREATED },
			};
			List<long> ids = CommonData.GetAllLimitBreakablePlayers().ConvertAll(p => p.id);
			ids.Sort();
			Assert.Equal(new List<long> { 1, 3 }, ids);
		}
	}
}
