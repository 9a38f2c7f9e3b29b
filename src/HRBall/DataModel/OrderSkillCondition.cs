/*
 * Tests a player against skill conditions and collects the codes of every condition in the shared
 * game data that the player meets. Each condition first filters by the target role. It then reads
 * the named field from the player's origin record through a data accessor and compares it
 * according to the declared value type.
 */
using System;
using System.Collections.Generic;
using Valvador.LitJson;
using UnityEngine;
using Valvador.Data;

namespace HRBall.DataModel
{
	public class OrderSkillCondition
	{
		public int code;					//  int 결과( 정상코드 or Error코드) //소문자
		public OrderSkillTarget target;
		public string field;					// 필드명 //소문자
		public ConditionValueType type;					// 대상값 유형 //소문자
		public object value;					// String 대상값 //소문자
		public int? min;		// Int		최소값 //소문자
		public int? max;		// Int		최대값 //소문자

		public bool Matches(Player player, TeamOrigin? preferedTeam)
		{
			switch (target)
			{
				case OrderSkillTarget.BATTER:
					if (!player.IsBatter)
						return false;
					break;
				case OrderSkillTarget.PITCHER:
					if (player.IsBatter)
						return false;
					break;
				case OrderSkillTarget.MAIN_PLAYER:
					if (!player.mainPlayer)
						return false;
					break;
			}

			// The field is read from the player's origin record, not from the player object
			// itself.
			DataAccessor accessor = DataAccessors.Get(typeof(PlayerOrigin));
			object val = accessor.GetMemberAccessor(field).GetValue(player.PlayerOrigin);

			switch (type)
			{
				case ConditionValueType.ENUM:
					return value.ToString() == val.ToString();
				case ConditionValueType.INT:
					return Convert.ToInt32(value) == Convert.ToInt32(val);
				case ConditionValueType.BOOL:
					return Convert.ToBoolean(value) == Convert.ToBoolean(val);
				case ConditionValueType.PREFERED_TEAM:
					return preferedTeam != null && (int)preferedTeam == (int)val;
				case ConditionValueType.SINGLE_TEAM:
					return true;
				// RANGE bounds are inclusive, and either one may be null to leave that side open;
				// for example, min 3 and max 5 accept 3, 4 and 5.
				case ConditionValueType.RANGE:
					if (min != null && min > Convert.ToInt32(val))
						return false;
					if (max != null && max < Convert.ToInt32(val))
						return false;
					return true;
			}

			// Value types not handled above never match.
			return false;
		}

		/// <summary>
		/// Codes come back in the order of the shared condition list; the list is empty when
		/// nothing matches.
		/// </summary>
		public static List<int> FindAll(Player player, TeamOrigin? preferedTeam)
		{
			List<int> lst = new List<int>();
			foreach(OrderSkillCondition item in CommonData.gameData.orderSkillConditions)
				if (item.Matches(player, preferedTeam))
					lst.Add(item.code);
			return lst;
		}
	}
}
