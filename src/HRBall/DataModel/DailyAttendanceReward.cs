using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class DailyAttendanceReward : Item {
		[JsonProperty("day")]
		public int day; // 보상일자
		[JsonProperty("rcv")]
		public bool received; // 출석보상 보상함유무(true:수령완료, false:미수령)
	}
	
	public class DailyAttendanceRewards {
		/// <summary>
		/// todayReward is a code, not a count: 1 means an unclaimed reward exists and 2 means none.
		/// </summary>
		[JsonProperty("tdr")]
		public int todayReward; // 수령하지 않은 출석보상 유무(1:보상있음, 2:보상없음)
		[JsonProperty("mon")]
		public int month; // 출석보상 대상월
		[JsonProperty("rws")]
		public List<DailyAttendanceReward> rewards; // 출석보상항목리스트
	}
}
