/*
 * Reads each PlayerStatType member's position group, field name and localization from the
 * PlayerStatTypeInfoAttribute on its enum field, which it finds by reflection on the member's
 * name. Each extension method repeats that lookup on every call and returns one of the three
 * strings.
 */
using System;

namespace HRBall.DataModel
{
	[AttributeUsage(AttributeTargets.Field)]
	public class PlayerStatTypeInfoAttribute : Attribute
	{
		public string positionGroupString = default(string);
		public string fieldName = default(string);
		public string localization = default(string);

		/// <summary>
		/// Finds the field by the value's ToString name, so any value looked up must be a named
		/// member that carries the attribute.
		/// </summary>
		public static PlayerStatTypeInfoAttribute GetAttribute<T>(T enumValue)
		{
			return (PlayerStatTypeInfoAttribute)Attribute.GetCustomAttribute(typeof(T).GetField(enumValue.ToString()), typeof(PlayerStatTypeInfoAttribute));
		}
	}

	public static class PlayerStatTypeUtils
	{		
		public static string GetPositionGroupString(this PlayerStatType playerStatType)
		{
			return PlayerStatTypeInfoAttribute.GetAttribute(playerStatType).positionGroupString;
		}

		public static string GetFieldName(this PlayerStatType playerStatType)
		{
			return PlayerStatTypeInfoAttribute.GetAttribute(playerStatType).fieldName;
		}

		public static string GetLocalization(this PlayerStatType playerStatType)
		{
			return PlayerStatTypeInfoAttribute.GetAttribute(playerStatType).localization;
		}
	}
}
