/*
 * Data shapes for a special attendance event, mapped from short JSON keys. The event holds the
 * reward card grade, the days left, a per-day list of guaranteed players, a list of missions and a
 * progress status. Each mission carries current and goal counts, whether a reward can be taken,
 * and that reward. Each player entry links a user player id with a base player id.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class SpecialAttendance {
		[JsonProperty("rpg")]
		public PlayerGrade rewardPlayerGrade; // 보상선수카드등급
		[JsonProperty("rda")]
		public int remainDay; // 출석잔여일
		[JsonProperty("sap")]
		public List<SpecialAttendancePlayer> specialAttendancePlayers; // 출석보상출현보장리스트
		[JsonProperty("sam")]
		public List<SpecialAttendanceMission> specialAttendanceMissions; // 출석보상미션리스트
		[JsonProperty("sas")]
		public SpecialAttendanceStatus status; // 출석보상진행상태
	}
	
	/// <summary>
	/// Reward name, type and amount arrive as separate flat fields alongside the missionReward
	/// item.
	/// </summary>
	public class SpecialAttendanceMission {
		[JsonProperty("msn")]
		public string msn; // 미션명
		[JsonProperty("cct")]
		public int currentCount; // 미션현재달성횟수
		[JsonProperty("gct")]
		public int goalCount; // 미션목표달성횟수
		[JsonProperty("acv")]
		public bool achieve; // 보상획득가능유무
		[JsonProperty("rin")]
		public string rewardItemName; // 미션달성보상명
		[JsonProperty("rit")]
		public string rewardItemType; // 보상유형
		[JsonProperty("ram")]
		public int rewardItemAmount; // 보상수량
		[JsonProperty("tms")]
		public bool todayMission; // 오늘 미션 유무
		[JsonProperty("day")]
		public int day; // 보상선수 오픈가능일수
		[JsonProperty("msr")]
		public Item missionReward; // 출석미션보상
	}
	
	public class SpecialAttendancePlayer {
		[JsonProperty("day")]
		public int day; // 단계
		[JsonProperty("stt")]
		public SpecialAttendancePlayerStatus status; // 선수상태
		[JsonProperty("pid")]
		public long playerId; // 사용자선수ID
		[JsonProperty("poi")]
		public long playerOriginId; // 선수기본정보ID
		[JsonProperty("tpl")]
		public bool todayPlayer; // 오늘선수유무
	}
}
