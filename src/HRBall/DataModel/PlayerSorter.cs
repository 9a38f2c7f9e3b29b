/*
 * Orders players and player origins by a chosen field. PlayerSortFieldUtils holds one comparison
 * per field and returns them by PlayerSortField. PlayerSortOption applies the chosen comparison in
 * its direction, then breaks ties with fixed rules that ignore the direction and end on an id.
 * Options persist through PrefsUtils under a key, and Copy is a shallow clone.
 */
using System;

using System.Collections.Generic;

namespace HRBall.DataModel
{
	public static class PlayerSortFieldUtils
	{
		/// <summary>
		/// CompareNone always reports a tie, so a None sort falls straight through to the tie-break
		/// chain.
		/// </summary>
		public static int CompareNone(Player player1, Player player2) { return 0; }
		public static int CompareGrade(Player player1, Player player2) { return CompareGrade(player1.PlayerOrigin, player2.PlayerOrigin); }
		public static int CompareLevel(Player player1, Player player2) { return player1.level.CompareTo(player2.level); }
		public static int CompareAbility(Player player1, Player player2) { return player1.currentAbility.Total.CompareTo(player2.currentAbility.Total); }
		public static int CompareCreateTime(Player player1, Player player2) { return player1.createDtm.CompareTo(player2.createDtm); }
		public static int CompareName(Player player1, Player player2) { return player1.DisplayName.CompareTo(player2.DisplayName); }

		public static int CompareNone(PlayerOrigin player1, PlayerOrigin player2) { return 0; }
		public static int CompareAbility(PlayerOrigin player1, PlayerOrigin player2) { return player1.defaultAbility.Total.CompareTo(player2.defaultAbility.Total); }
		public static int CompareGrade(PlayerOrigin player1, PlayerOrigin player2) { return player1.grade.CompareTo(player2.grade); }

		/// <summary>
		/// Compare(Player, Player) calls this result without a null check, so its sortBy must be
		/// one of the five fields handled here.
		/// </summary>
		public static Comparison<Player> GetPlayerComparison (this PlayerSortField field)
		{
			switch (field)
			{
				case PlayerSortField.None: return CompareNone;
				case PlayerSortField.Grade: return CompareGrade;
				case PlayerSortField.Level: return CompareLevel;
				case PlayerSortField.Ability: return CompareAbility;
				case PlayerSortField.CreateTime: return CompareCreateTime;
			}

			return null;
		}
		/// <summary>
		/// Handles only None, Grade and Ability. Any other field gives null, which
		/// Compare(PlayerOrigin, PlayerOrigin) treats as a tie.
		/// </summary>
		public static Comparison<PlayerOrigin> GetPlayerOriginComparison (this PlayerSortField field)
		{
			switch (field)
			{
				case PlayerSortField.None: return CompareNone;
				case PlayerSortField.Grade: return CompareGrade;
				case PlayerSortField.Ability: return CompareAbility;
			}

			return null;
		}
	}

	public class PlayerSortOption : IComparer<Player>, IComparer<PlayerOrigin>
	{
		public PlayerSortField sortBy;
		public bool ascending = true;

		public bool IsDefault { get { return sortBy == PlayerSortField.None; } }
		
		/// <summary>
		/// Example with sortBy Level and ascending false: levels 5 and 7 compare to -1, which is
		/// negated to 1, so the level-7 player comes first. Equal values fall through to higher
		/// grade, then name ascending, then higher level, then smaller createDtm, then smaller id.
		/// </summary>
		public int Compare (Player x, Player y)
		{
			int cmp = sortBy.GetPlayerComparison()(x, y);
			if (cmp != 0) return ascending ? cmp : -cmp;
			
			cmp = PlayerSortFieldUtils.CompareGrade(x, y);
			if (cmp != 0) return -cmp;
			
			cmp = PlayerSortFieldUtils.CompareName(x, y);
			if (cmp != 0) return cmp;
			
			cmp = PlayerSortFieldUtils.CompareLevel(x, y);
			if (cmp != 0) return -cmp;
			
			cmp = PlayerSortFieldUtils.CompareCreateTime(x, y);
			if (cmp != 0) return cmp;
			
			return x.id.CompareTo(y.id);
		}
		/// <summary>
		/// Same scheme with a shorter chain: the chosen field in its direction, then higher grade,
		/// then smaller playerOriginId.
		/// </summary>
		public int Compare (PlayerOrigin x, PlayerOrigin y)
		{
			Comparison<PlayerOrigin> comparison = sortBy.GetPlayerOriginComparison();
			int cmp = comparison != null ? comparison(x, y) : 0;
			if (cmp != 0) return ascending ? cmp : -cmp;
			
			cmp = PlayerSortFieldUtils.CompareGrade(x, y);
			if (cmp != 0) return -cmp;
			
			return x.playerOriginId.CompareTo(y.playerOriginId);
		}

		/// <summary>
		/// Load and Save store the whole option, both field and direction, under the given prefs
		/// key.
		/// </summary>
		public static PlayerSortOption Load(string key) { return PrefsUtils.GetObject<PlayerSortOption>(key); }
		public void Save(string key) { PrefsUtils.SetObject(key, this); }
	
		public PlayerSortOption Copy() { return (PlayerSortOption)MemberwiseClone(); }
	}
}
