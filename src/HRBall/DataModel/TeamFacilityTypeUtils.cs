

/*
 * Extension lookups for TeamFacilityType. They return a sprite name from the TextAttribute, a
 * facilities name from the CodeAttribute and the linked PlayerAbilityType. A parts icon name is
 * built by offsetting a per-facility base code by the parts type.
 */
namespace HRBall.DataModel
{
	public static class TeamFacilityTypeUtils
	{
		public static string GetSpriteName (this TeamFacilityType type)
		{
			return TextAttribute.GetText(type);
		}

		public static string GetFacilitiesName (this TeamFacilityType type)
		{
			return CodeAttribute.GetCode(type);
		}

		/// <summary>
		/// Base codes step by 5 from 30001. For example, CONTROL with a pt int value of 2 gives
		/// 30028, which is cast to TeamFacilityPartsType and appended to "TEAM_FACILITY_" as its
		/// name. MOVEMENT uses 30031 and OFFSPEED 30036, so case order differs from code order. An
		/// unlisted facility returns null.
		/// </summary>
		public static string GetPartsIconName (this TeamFacilityType type, TeamFacilityPartsType pt)
		{
			int code = 0;
			string prefix = "TEAM_FACILITY_";

			switch (type)
			{
				case TeamFacilityType.CONTACT:
					code = 30001;
					prefix += (TeamFacilityPartsType)(code + (int)pt);
					break;

				case TeamFacilityType.POWER:
					code = 30006;
					prefix += (TeamFacilityPartsType)(code + (int)pt);
					break;
					
				case TeamFacilityType.EYE:
					code = 30011;
					prefix += (TeamFacilityPartsType)(code + (int)pt);
					break;
					
				case TeamFacilityType.RUNNING:
					code = 30016;
					prefix += (TeamFacilityPartsType)(code + (int)pt);
					break;
					
				case TeamFacilityType.FIELDING:
					code = 30021;
					prefix += (TeamFacilityPartsType)(code + (int)pt);
					break;
					
				case TeamFacilityType.CONTROL:
					code = 30026;
					prefix += (TeamFacilityPartsType)(code + (int)pt);
					break;
					
				case TeamFacilityType.OFFSPEED:
					code = 30036;
					prefix += (TeamFacilityPartsType)(code + (int)pt);
					break;

				case TeamFacilityType.MOVEMENT:
					code = 30031;
					prefix += (TeamFacilityPartsType)(code + (int)pt);
					break;
					
				case TeamFacilityType.MENTAL:
					code = 30041;
					prefix += (TeamFacilityPartsType)(code + (int)pt);
					break;
					
				case TeamFacilityType.STAMINA:
					code = 30046;
					prefix += (TeamFacilityPartsType)(code + (int)pt);
					break;
					
				default:
					prefix = null;
				break;
			}

			return prefix;
		}

		public static PlayerAbilityType? GetPlayerAbilityType(this TeamFacilityType type)
		{
			return PlayerAbilityTypeAttribute.GetPlayerAbilityType(type);
		}
	}
}
