using System;
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// Achievement definition read through LitJson. The wire keys are the short JsonProperty names,
	/// so renaming a field keeps the format, but changing a key breaks it.
	/// </summary>
	public class Achievement {
		[JsonProperty("id")]
		public int id;
		[JsonProperty("do")]
		public int displayOrder; // 업적목록표시순서
		[JsonProperty("ac")]
		public AchievementCategory category; // 업적분류 : 미확인(조건, 미션, br, mv(story), 백일탭, 한일전)
		[JsonProperty("adc")]
		public AchievementDetailCategory detailCategory; // 업적상세분류 : 미확인
		[JsonProperty("tit")]
		public string title; // 업적명
		[JsonProperty("lv")]
		public int level; // 업적단계
		[JsonProperty("avl")]
		public int achieveValue; // 업적달성조건값
		[JsonProperty("va")]
		public bool valueAccumulating; // 달성조건값변경여부 : 미확인
		[JsonProperty("ri")]
		public Item rewardItem; // 업적달성보상아이템
		[JsonProperty("ct")]
		public string contentText; // 업적설명
		[JsonProperty("ga")]
		public bool googleAchievement; // 구글업적여부
		[JsonProperty("gaid")]
		public string googlePlayID; // 구글플레이ID
		[JsonProperty("aaid")]
		public string appleGameCenterID; // 애플게임센터ID
	}
	
	public class AchievementCategory {
		[JsonProperty("ord")]
		public int order; // 업적분류표시순서
		[JsonProperty("tit")]
		public string title; // 업적분류명
		[JsonProperty("ast")]
		public string asset; // 리소스경로:업적목록아이콘
		[JsonProperty("nm")]
		public string name; // name
	}
	
	public class AchievementDetailCategory {
		[JsonProperty("ac")]
		public AchievementCategory parent; // 업적분류 - achievementCategory.nm 로 조회함
		[JsonProperty("tit")]
		public string id;	// 분류명
		[JsonProperty("nm")]
		public string name;	// 영문이름
	}


	/// <summary>
	/// Per-user progress on one achievement. The three timestamps are nullable and stay null until
	/// the matching step has happened.
	/// </summary>
	public class UserAchievement {
		[JsonProperty("vlu")]
		public int value; // 달성횟수
		[JsonProperty("achd")]
		public bool achieved; // 업적달성유무
		[JsonProperty("adt")]
		public DateTime? achieveDtm; // 업적달성일시
		[JsonProperty("cdt")]
		public DateTime? checkDtm; // 확인일시
		[JsonProperty("rdt")]
		public DateTime? rewardDtm; // 보상획득일시
		[JsonProperty("ach")]
		public Achievement achievement; // 사용자업적 : 실제 업적정보
	}

	/// <summary>
	/// Holds the current user achievement and the following one side by side.
	/// </summary>
	public class RewardAchievement {
		public UserAchievement userAchievement;
		public UserAchievement userNextAchievement;
	}

	public class UserAchievements {
		public List<UserAchievement> userAchievement; // 업적리스트
	}
	
	public class UserAchievementCategory {
		[JsonProperty("ac")]
		public AchievementCategory achievementCategory; // 업적
		[JsonProperty("hna")]
		public bool hasNewAchievement; // 확인되지 않은 새업적유무 true : 확안하지 않은 업적이 있음. false : 없다
	}
	
	/// <summary>
	/// The JSON key is singular while the field name is plural, so the key must stay as written.
	/// </summary>
	public class UserAchievementCategories {
		[JsonProperty("userAchievementCategory")]
		public List<UserAchievementCategory> userAchievementCategories; // 업적카테고리 리스트
	}
}
