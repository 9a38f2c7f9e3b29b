/*
 * Checks LineupBuilder's skills, swaps, substitutions and team power against a five-player fixture
 * held in the static CommonData tables. MakeBuilder overwrites those tables and builds a fresh
 * builder, so each test gets the same state. Only players 1 to 3 start in the builder; players 4
 * and 5 join later through SubstitutePlayer. Because the fixture is global, the class sits in the
 * "PlayerLoop" collection, and xUnit runs the tests of one collection one after another.
 */
using System.Collections.Generic;
using HRBall.Components;
using HRBall.DataModel;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>LineupBuilder on a small team: order skill by team, combo skill by slot, swaps, substitution, team power.</summary>
	[Collection("PlayerLoop")]
	public class LineupBuilderTests
	{
		/// <summary>
		/// The combos are copied into a new list, so an origin given none gets an empty combo list,
		/// as origin 300 does.
		/// </summary>
		static PlayerOrigin Origin(long id, Position position, TeamOrigin team, PlayerAbility ability, params int[] combos)
		{
			return new PlayerOrigin { playerOriginId = id, mainPosition = position, teamOrigin = team, defaultAbility = ability, comboSkills = new List<int>(combos) };
		}

		static Player NewPlayer(long id, long originId, PlayerAbility levelUp = null)
		{
			// A missing level-up becomes an all-zero ability, so the ability sums always have a
			// value to add.
			return new Player { id = id, playerOriginId = originId, addedAbilityLevelUp = levelUp ?? new PlayerAbility() };
		}

		static LineupPlayer Slot(long playerId, LineupPosition position, LineupOrder order)
		{
			return new LineupPlayer { playerId = playerId, lineupPosition = position, lineupOrder = order };
		}

		/// <summary>Two Hanshin batters (SS, C) sharing combo 7 and a Yomiuri pitcher; order skill 5 gives Hanshin batters +3 contact when two play, combo 7 gives its batters +4 power.</summary>
		static LineupBuilder MakeBuilder()
		{
			// Origins 400 (CF) and 500 (B1) share the team origin of 100 and 200 but carry no
			// combo. They later show order skill 5 reaching substitutes while combo 7 loses a
			// holder.
			CommonData.playerOrigins = new Dictionary<long, PlayerOrigin> {
				{ 100, Origin(100, Position.SS, TeamOrigin.HANSHIN_TIGERS, new PlayerAbility { contact = 10, power = 10 }, 7) },
				{ 200, Origin(200, Position.C, TeamOrigin.HANSHIN_TIGERS, new PlayerAbility { contact = 20 }, 7) },
				{ 300, Origin(300, Position.SP, TeamOrigin.YOMIURI_GIANTS, new PlayerAbility { control = 30 }) },
				{ 400, Origin(400, Position.CF, TeamOrigin.HANSHIN_TIGERS, new PlayerAbility { eye = 15 }) },
				{ 500, Origin(500, Position.B1, TeamOrigin.HANSHIN_TIGERS, new PlayerAbility { eye = 5 }) },
			};
			// The indices in players match the ids minus one, so players[3] is id 4. GetRange(0,
			// 3) hands the builder ids 1 to 3.
			CommonData.players = new List<Player> { NewPlayer(1, 100, new PlayerAbility { contact = 1 }), NewPlayer(2, 200), NewPlayer(3, 300, new PlayerAbility { stamina = 2 }), NewPlayer(4, 400), NewPlayer(5, 500) };
			CommonData.propertyData = new PropertyData {
				orderSkillPropertyData = new Dictionary<int, OrderSkillProperty> { { 5, new OrderSkillProperty { condition = 2, effectAbilityTypes = new List<PlayerAbilityType> { PlayerAbilityType.CONTACT }, effectAbility = 3 } } },
				comboSkillPropertyData = new Dictionary<int, ComboSkillProperty> { { 7, new ComboSkillProperty { condition = 2, effectAbilityTypes = new List<PlayerAbilityType> { PlayerAbilityType.POWER }, effectAbility = 4 } } },
				positionPenaltyData = new Dictionary<PositionGrade, double> { { PositionGrade.S, 1.0 }, { PositionGrade.NONE, 0.5 } },
			};
			// The order condition matches batters whose teamOrigin field equals the enum name
			// given as a string.
			CommonData.gameData = new GameData {
				orderSkillConditions = new List<OrderSkillCondition> { new OrderSkillCondition { code = 5, target = OrderSkillTarget.BATTER, field = "teamOrigin", type = ConditionValueType.ENUM, value = "HANSHIN_TIGERS" } },
				comboSkillConditions = new List<ComboSkillCondition> { new ComboSkillCondition { code = 7, target = LineupSkillTarget.BATTER } },
			};
			var lineup = new Lineup {
				lineupPlayers = new List<LineupPlayer> { Slot(1, LineupPosition.SS, LineupOrder.BATTER_1), Slot(2, LineupPosition.C, LineupOrder.BATTER_2), Slot(3, LineupPosition.SP, LineupOrder.START_1) },
				teamFacilityAbility = new PlayerAbility { contact = 5, control = 7 },
				changable = true,
			};
			return new LineupBuilder(TeamOrigin.HANSHIN_TIGERS, LineupType.MAIN, lineup, CommonData.players.GetRange(0, 3), null);
		}

		[Fact]
		public void BuildsSkillsAndSwapsAndSubstitutesByItsRules()
		{
			var builder = MakeBuilder();
			// The order skill is built from the game data at once; combo skills only on the first change.
			var order = Assert.Single(builder.orderSkills);
			Assert.True(order.apply);
			Assert.Equal(new List<long> { 1, 2 }, order.effectedPlayerIds);
			// Two affected batters times +3 contact gives 6.
			Assert.Equal(6, builder.OrderSkillTeamPower);
			Assert.Empty(builder.comboSkills);

			LineupPlayer first = builder.GetLineupPlayer(1L), second = builder.GetLineupPlayer(2L);
			builder.SwapLineupOrder(first, second);
			Assert.Equal(LineupOrder.BATTER_2, first.lineupOrder);
			Assert.Equal(LineupPosition.SS, first.lineupPosition);
			Assert.True(Assert.Single(builder.comboSkills).apply);
			// Two holders of combo 7 times +4 power gives 8.
			Assert.Equal(8, builder.ComboSkillTeamPower);
			Assert.Empty(builder.FindInvalidPositionPlayer());

			// Unlike SwapLineupOrder, this swap also moves the positions, so both players end up
			// off their main positions.
			builder.SwapLineupPlayer(first, second);
			Assert.Equal(LineupPosition.C, first.lineupPosition);
			Assert.Equal(2, builder.FindInvalidPositionPlayer().Count);
			builder.SwapLineupPosition(first, second);

			// An empty starting slot whose position the CF can't field takes the position of the empty CF slot.
			var empty = builder.GetLineupPlayer(LineupOrder.BATTER_3);
			Assert.NotEqual(LineupPosition.CF, empty.lineupPosition);
			builder.SubstitutePlayer(empty, CommonData.players[3]);
			Assert.Equal(4L, empty.playerId);
			Assert.Equal(LineupPosition.CF, empty.lineupPosition);
			// Player 4 shares the team origin, so three batters now meet the condition and the
			// power is 3 times 3, which is 9.
			Assert.Equal(new List<long> { 1, 2, 4 }, builder.orderSkills[0].effectedPlayerIds);
			Assert.Equal(9, builder.OrderSkillTeamPower);

			// An occupied slot: the old player leaves and the combo loses its second player.
			builder.SubstitutePlayer(second, CommonData.players[4]);
			Assert.Null(builder.GetPlayer(2));
			Assert.Equal(5L, second.playerId);
			// Player 1 is left as the only holder of combo 7, below its condition of 2, so the
			// combo stays listed but no longer applies.
			Assert.False(Assert.Single(builder.comboSkills).apply);
			Assert.Equal(new List<long> { 1, 4, 5 }, builder.orderSkills[0].effectedPlayerIds);
		}

		[Fact]
		public void TeamPowerAddsAbilityLevelUpSkillsAndFacilityOfTheLineupPlayers()
		{
			var builder = MakeBuilder();
			TeamPower power = builder.GetTeamPower();
			// Batters: (20 + 1 + 3 + 5) + (20 + 0 + 3 + 5); pitcher: 30 + 2 + 0 + 7.
			Assert.Equal(57, power.batterTeamPower);
			Assert.Equal(39, power.pitcherTeamPower);
			Assert.Equal(96, power.teamPower);
			// Only the order skill counts here (2 times 3), because combo skills are not built
			// until the first change.
			Assert.Equal(6, power.addedBatterTeamPowerByLineupSkill);
			Assert.Equal(96, builder.TeamPower);

			// Off his position the SS plays at the NONE penalty (half of 20).
			builder.SwapLineupPlayer(builder.GetLineupPlayer(1L), builder.GetLineupPlayer(2L));
			// The NONE factor of 0.5 halves only the base ability. The level-up, the order skill,
			// combo 7 (now built by the swap) and the facility are added whole: 10 + 1 + 3 + 4 + 5
			// = 23.
			Assert.Equal(10 + 1 + 3 + 4 + 5, builder.GetLineupAbility(CommonData.players[0]).Total);
		}
	}
}
