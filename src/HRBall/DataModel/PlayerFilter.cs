/*
 * Holds player filter criteria as lists of allowed teams, grades, growth types, positions and
 * lineup types, plus a flag to drop locked players. An empty list means no restriction on that
 * criterion. A filter can match either a player card or its origin record, and can turn its team,
 * grade, growth-type and position lists into a query string. A static helper keeps one shared
 * preset filter per filter type, with growth types and positions prefilled for that type.
 */
using System.Collections.Generic;
using Valvador.Http;
using UnityEngine;

namespace HRBall.DataModel {

	public class PlayerFilter
	{
		public PlayerFilterType						type;
		public List<TeamOrigin>						teams;
		public List<PlayerGrade>					grades;
		public List<PlayerGrowthType>				growthTypes;
		public List<Position>						positions;
		public List<LineupType> lineupTypes;
		public bool									excludeLocked; // 열지않은 선수 제외

		/// <summary>
		/// Starts with empty lists, so a new filter accepts everything until criteria are added.
		/// </summary>
		public PlayerFilter(PlayerFilterType type)
		{
			this.type = type;
			this.teams = new List<TeamOrigin>();
			this.grades = new List<PlayerGrade>();
			this.growthTypes = new List<PlayerGrowthType>();
			this.positions = new List<Position>();
			this.lineupTypes = new List<LineupType>();
		}

		/// <summary>
		/// True when no criterion is set; the type field is not considered.
		/// </summary>
		public bool IsDefault
		{
			get
			{
				return teams.Count == 0 && grades.Count == 0 && growthTypes.Count == 0 && positions.Count == 0 && lineupTypes.Count == 0 && !excludeLocked;
			}
		}

		/// <summary>
		/// Builds an All-type filter limited to the given grades; with no arguments it limits
		/// nothing.
		/// </summary>
		public static PlayerFilter CreateGradeFilter(params PlayerGrade[] grades)
		{
			PlayerFilter filter = new PlayerFilter(PlayerFilterType.All);
			filter.grades.AddRange(grades);
			return filter;
		}

		static string JoinEnumList<T>(List<T> list)
		{
			// Joins the enum names with commas; for example, values named A and B give "A,B".
			return string.Join(",", list.ConvertAll(i=>i.ToString()).ToArray());
		}

		/// <summary>
		/// Lineup types and the locked flag are not sent. Returns null rather than an empty string
		/// when no list criterion is set.
		/// </summary>
		public string ToQuery()
		{
			KeyValueList lst = new KeyValueList();
			if (teams.Count > 0)
				lst.Add("teamOrigins", JoinEnumList(teams));
			if (grades.Count > 0)
				lst.Add("playerGrades", JoinEnumList(grades));
			if (growthTypes.Count > 0)
				lst.Add("playerGrowthTypes", JoinEnumList(growthTypes));
			if (positions.Count > 0)
				lst.Add("mainPositions", JoinEnumList(positions));
			return lst.Count == 0 ? null : lst.ToQuery();
		}

		public void ResetTeams()
		{
			teams.Clear();
		}

		public void ResetGrades()
		{
			grades.Clear();
		}

		public void ResetGrowthTypes()
		{
			growthTypes.Clear();
		}

		public void ResetPositions()
		{
			positions.Clear();
		}

		public void ResetLineupTypes()
		{
			lineupTypes.Clear();
		}

		public void ResetExcludeLocked()
		{
			excludeLocked = false;
		}

		/// <summary>
		/// Clears every criterion but keeps the filter type.
		/// </summary>
		public void Reset()
		{
			ResetTeams();
			ResetGrades();
			ResetGrowthTypes();
			ResetPositions();
			ResetLineupTypes();
			ResetExcludeLocked();
		}

		/// <summary>
		/// Copies the entries into new lists, so changing the copy leaves this filter's lists
		/// untouched.
		/// </summary>
		public PlayerFilter Copy()
		{
			PlayerFilter result = new PlayerFilter(this.type);
			result.teams.AddRange(teams);
			result.grades.AddRange(grades);
			result.growthTypes.AddRange(growthTypes);
			result.positions.AddRange(positions);
			result.lineupTypes.AddRange(lineupTypes);
			result.excludeLocked = excludeLocked;
			return result;
		}

		/// <summary>
		/// Unlike the constructor, this replaces the growth-type and position lists with ones
		/// derived from the type. For All they hold every enum value, so such a filter is not
		/// IsDefault when those enums have values.
		/// </summary>
		public static PlayerFilter Create(PlayerFilterType type)
		{
			PlayerFilter result = new PlayerFilter(type);
			result.growthTypes = type.GetPlayerGrowthTypes();
			result.positions = type.GetPlayerPositions();
			return result;
		}

		/// <summary>
		/// Checks shared by cards and origin records. The team and grade must be listed, and the
		/// position test passes through either the main position or, when present, the sub
		/// position.
		/// </summary>
		bool Matches(PlayerOrigin player)
		{
			if (this.teams.Count > 0)
				if (!this.teams.Contains(player.teamOrigin))
					return false;
			if (this.grades.Count > 0)
				if (!this.grades.Contains(player.grade))
					return false;
			if (this.positions.Count > 0)
			{
				if (!this.positions.Contains(player.mainPosition))
				{
					// subPosition is nullable and only counts when it is set.
					if (player.subPosition == null || !this.positions.Contains((Position)player.subPosition))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Dispatches on the runtime type; anything other than a Player or a PlayerOrigin, null
		/// included, does not match.
		/// </summary>
		public bool Matches(object player)
		{
			if (player is Player)
				return MatchesPlayer(player as Player);
			else if (player is PlayerOrigin)
				return MatchesPlayerOrigin(player as PlayerOrigin);
			return false;
		}

		/// <summary>
		/// The growth-type test passes if any of the origin's candidate growth types is listed.
		/// </summary>
		public bool MatchesPlayerOrigin(PlayerOrigin player)
		{
			if (!Matches(player))
				return false;

			if (growthTypes.Count > 0)
			{
				bool contained = false;
				for(int i=0, n=player.playerGrowthCandidateTypes.Length; i<n; i++)
				{
					if (growthTypes.Contains(player.playerGrowthCandidateTypes[i]))
					{
						contained = true;
						break;
					}
				}
				if (!contained)
					return false;
			}

			return true;
		}

		/// <summary>
		/// A card is checked on its single current growth type and must sit in at least one listed
		/// lineup type. Locked cards are rejected only while excludeLocked is set.
		/// </summary>
		public bool MatchesPlayer(Player player)
		{
			if (!Matches(player.PlayerOrigin))
				return false;
			
			if (excludeLocked && player.locked)
				return false;

			if (growthTypes.Count > 0)
			{
				if (!this.growthTypes.Contains(player.growthType))
					return false;
			}
			if (lineupTypes.Count > 0)
			{
				bool contained = false;
				foreach(LineupType item in lineupTypes)
				{
					if (player.IsInLineup(item))
					{
						contained = true;
						break;
					}
				}
				if (!contained)
					return false;
			}

			return true;
		}
	}
	
	/// <summary>
	/// Presets are built once and shared, so changing one changes it for every later caller of
	/// GetFilter; use Copy to get an independent filter.
	/// </summary>
	public static class PlayerFilterTypeUtils
	{
		static PlayerFilter AllFilter = PlayerFilter.Create(PlayerFilterType.All);
		static PlayerFilter BatterFilter = PlayerFilter.Create(PlayerFilterType.Batter);
		static PlayerFilter PitcherFilter = PlayerFilter.Create(PlayerFilterType.Pitcher);
		static PlayerFilter StartingPitcherFilter = PlayerFilter.Create(PlayerFilterType.StartingPitcher);
		static PlayerFilter ReliefPitcherFilter = PlayerFilter.Create(PlayerFilterType.ReliefPitcher);

		/// <summary>
		/// Returns null for a type that has no preset.
		/// </summary>
		public static PlayerFilter GetFilter(this PlayerFilterType type)
		{
			switch (type)
			{
				case PlayerFilterType.All:
					return AllFilter;
				case PlayerFilterType.Batter:
					return BatterFilter;
				case PlayerFilterType.Pitcher:
					return PitcherFilter;
				case PlayerFilterType.StartingPitcher:
					return StartingPitcherFilter;
				case PlayerFilterType.ReliefPitcher:
					return ReliefPitcherFilter;
			}
			return null;
		}

		/// <summary>
		/// All yields every Position enum value; each call builds a new list.
		/// </summary>
		public static List<Position> GetPlayerPositions(this PlayerFilterType type)
		{
			switch (type)
			{
				case PlayerFilterType.All:
					return new List<Position>((Position[])System.Enum.GetValues(typeof(Position)));
				case PlayerFilterType.Batter:
					return new List<Position>(PositionUtils.Batters);
				case PlayerFilterType.Pitcher:
					return new List<Position>(PositionUtils.Pitchers);
				case PlayerFilterType.StartingPitcher:
					return new List<Position>(PositionUtils.StartingPitchers);
				case PlayerFilterType.ReliefPitcher:
					return new List<Position>(PositionUtils.ReliefPitchers);
			}
			return null;
		}

		/// <summary>
		/// Starting and relief pitchers share the pitcher growth types.
		/// </summary>
		public static List<PlayerGrowthType> GetPlayerGrowthTypes(this PlayerFilterType type)
		{
			switch (type)
			{
				case PlayerFilterType.All:
					return new List<PlayerGrowthType>((PlayerGrowthType[])System.Enum.GetValues(typeof(PlayerGrowthType)));
				case PlayerFilterType.Batter:
					return new List<PlayerGrowthType>(PlayerGrowthTypeUtils.BatterGrowthTypes);
				case PlayerFilterType.Pitcher:
				case PlayerFilterType.StartingPitcher:
				case PlayerFilterType.ReliefPitcher:
					return new List<PlayerGrowthType>(PlayerGrowthTypeUtils.PitcherGrowthTypes);
			}
			return null;
		}
	}

}
