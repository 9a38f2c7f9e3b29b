/*
 * Runner identifies a single runner, from the batter-runner to third base. Runners is a bit set of
 * occupied bases, and its localization attributes pass the base numbers into the label.
 */
using System;

namespace HRBall.DataModel
{
	public enum Runner
	{
		BR, //타자주자
		B1, //1주자
		B2, //2주자
		B3, //3주자
	}


	[Flags]
	public enum Runners
	{
		NONE = 0x00,
		[Localization("common_Base01", 1)]
		B_1 = 0x01,
		[Localization("common_Base01", 2)]
		B_2 = 0x02,
		[Localization("common_Base01", 3)]
		B_3 = 0x04,
		/// <summary>
		/// Each combination is the OR of single bases: B_13 is 0x01 | 0x04 = 0x05, and B_123 is
		/// 0x07, all three bases occupied.
		/// </summary>
		[Localization("common_Base02", 1, 2)]
		B_12 = 0x03,
		[Localization("common_Base02", 1, 3)]
		B_13 = 0x05,
		[Localization("common_Base02", 2, 3)]
		B_23 = 0x06,
		[Localization("common_Base03")]
		B_123 = 0x07,
	}
}
