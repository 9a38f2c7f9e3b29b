/*
 * Ties each BallCount member to ball and strike numbers through a BallCountAttribute on its enum
 * field; GetBall and GetStrike read that attribute by reflection, and ToBallCount searches every
 * member for a pair.
 */
using System;

using Valvador.LitJson;


namespace HRBall.DataModel
{
	[AttributeUsage (AttributeTargets.Field)]
	public class BallCountAttribute : Attribute
	{
		public int Ball		= default(int);
		public int Strike	= default(int);
	}

	public static class BallCountUtils
	{
		private static BallCountAttribute GetAttribute(BallCount code)
		{
			return (BallCountAttribute)Attribute.GetCustomAttribute (typeof(BallCount).GetField (code.ToString()), typeof(BallCountAttribute));
		}	

		public static int GetBall(this BallCount ballCount)
		{
			return GetAttribute(ballCount).Ball;
		}

		public static int GetStrike(this BallCount ballCount)
		{
			return GetAttribute(ballCount).Strike;
		}

		/// <summary>
		/// 숫자형으로 입력된 볼, 스트라이크를 enum BallCount로 반환합니다.
		/// 유효하지 않은 값일 경우 B0S0이 반환됩니다.
		/// </summary>
		public static BallCount ToBallCount(int ball, int strike)
		{
			// Enum.GetValues gives the members in value order, so if two members share a pair the
			// lower one is returned.
			foreach (BallCount value in Enum.GetValues(typeof(BallCount)))
			{
				if (GetBall(value) == ball && GetStrike(value) == strike)
					return value;
			}

			return BallCount.B0S0;
		}
	}
}
