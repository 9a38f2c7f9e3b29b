using System;
using System.Collections.Generic;
using Valvador.LitJson;
using UnityEngine;

namespace HRBall.DataModel{
	///////////////////////
	// HRBall.DataModel.Common
	public class TeamPower{
		[JsonProperty("tpw")]
		public int teamPower;						// 팀 파워
		[JsonProperty("btp")]
		public int batterTeamPower;					// 타자 팀 파워
		[JsonProperty("ptp")]
		public int pitcherTeamPower;				// 투수 팀 파워
		[JsonProperty("apw")]
		public int addedTeamPower;					// 라인업 외 팀 파워
		[JsonProperty("abp")]
		public int addedBatterTeamPower;			// 타자 라인업 외 팀 파워
		[JsonProperty("app")]
		public int addedPitcherTeamPower;			// 투수 라인업 외 팀 파워
		[JsonProperty("abl")]
		public int addedBatterTeamPowerByLevelUp;	// 타자 라인업 외 팀 파워(선수 레벨업으로 얻은 팀 파워)
		[JsonProperty("abs")]
		public int addedBatterTeamPowerByLineupSkill;		// 타자 라인업 외 팀 파워(라인업 스킬로 얻은 팀 파워)
		[JsonProperty("abf")]
		public int addedBatterTeamPowerByTeamFacility;		// 타자 라인업 외 팀 파워(내 팀 시설로 얻은 팀 파워)
		[JsonProperty("apl")]
		public int addedPitcherTeamPowerByLevelUp;			// 투수 라인업 외 팀 파워(선수 레벨업으로 얻은 팀 파워)
		[JsonProperty("aps")]
		public int addedPitcherTeamPowerByLineupSkill;		// 투수 라인업 외 팀 파워(라인업 스킬로 얻은 팀 파워)
		[JsonProperty("apf")]
		public int addedPitcherTeamPowerByTeamFacility;		// 투수 라인업 외 팀 파워(내 팀 시설로 얻은 팀 파워)

		/// <summary>
		/// Parameterless constructor used when the record is filled from server JSON rather than
		/// computed from a lineup.
		/// </summary>
		public TeamPower(){}

		/// <summary>
		/// Builds every total from the given lineup; the [JsonProperty] short keys are how these
		/// fields travel to and from the server, so renaming a key breaks the exchange while
		/// renaming a field does not.
		/// </summary>
		public TeamPower(List<Player> players, LineupType lineupType){
			// 라인업에서 타자, 투수 나누기
			var batters = players.FindAll(p => p.IsBatter);
			var pitchers = players.FindAll(p => !p.IsBatter);

			// 타자+투수 파워 총합
			addedBatterTeamPowerByLevelUp = PlayerAbility.Sum(batters.ConvertAll(p => p.addedAbilityLevelUp)).Total;
			addedBatterTeamPowerByLineupSkill = PlayerAbility.Sum(batters.ConvertAll(p => p.GetAddedAbilityLineupSkill(lineupType))).Total;
			addedBatterTeamPowerByTeamFacility = PlayerAbility.Sum(batters.ConvertAll(p => p.addedAbilityTeamFacility)).Total;
			addedPitcherTeamPowerByLevelUp = PlayerAbility.Sum(pitchers.ConvertAll(p => p.addedAbilityLevelUp)).Total;
			addedPitcherTeamPowerByLineupSkill = PlayerAbility.Sum(pitchers.ConvertAll(p => p.GetAddedAbilityLineupSkill(lineupType))).Total;
			addedPitcherTeamPowerByTeamFacility = PlayerAbility.Sum(pitchers.ConvertAll(p => p.addedAbilityTeamFacility)).Total;
			// Added totals are the sum of their three sources. Example: level-up 120, lineup skill
			// 30, facility 50 gives addedBatterTeamPower 200; with 150 on the pitcher side,
			// addedTeamPower is 350.
			addedBatterTeamPower = addedBatterTeamPowerByLevelUp + addedBatterTeamPowerByLineupSkill + addedBatterTeamPowerByTeamFacility;
			addedPitcherTeamPower = addedPitcherTeamPowerByLevelUp + addedPitcherTeamPowerByLineupSkill + addedPitcherTeamPowerByTeamFacility;
			addedTeamPower = addedBatterTeamPower + addedPitcherTeamPower;
			// Team power comes from GetLineupAbility, not from the added figures above, so
			// addedTeamPower is reported beside teamPower and is never added into it here.
			batterTeamPower = PlayerAbility.Sum(batters.ConvertAll(p => p.GetLineupAbility(lineupType))).Total;
			pitcherTeamPower = PlayerAbility.Sum(pitchers.ConvertAll(p => p.GetLineupAbility(lineupType))).Total;
			// Batter power 4000 and pitcher power 3500 give teamPower 7500. All sums are int, so
			// totals wider than int range are not guarded against here.
			teamPower = batterTeamPower + pitcherTeamPower;
		}
	}
	/// <summary>
	/// One lobby banner, shown between startDtm and endDtm; linkType decides whether linkUrl or
	/// linkCode is the target.
	/// </summary>
	public class EventBanner{
		[JsonProperty("sdm")]
		public long				startDtm;
		[JsonProperty("edm")]
		public long				endDtm;
		[JsonProperty("imr")]
		public string			imageUrl;
		[JsonProperty("lty")]
		public LinkType			linkType;
		[JsonProperty("lur")]
		public string			linkUrl;
		[JsonProperty("ltg")]
		public string			linkCode;
		[JsonProperty("cag")]
		public UserContentAuthConfig userContentAuthConfig;
	}

	/// <summary>
	/// Lobby status sent by the server: badges, open events and popups, read once per lobby
	/// refresh.
	/// </summary>
	public class Lobby{
		[JsonProperty("nmr")]
		public bool							notReceivedMissionReward;
		[JsonProperty("dar")]
		public DailyAttendanceRewards		dailyAttendanceRewards;
		[JsonProperty("sas")]
		public SpecialAttendanceStatus 		specialAttendanceStatus;
		[JsonProperty("spo")]
		public long 						specialAttendancePlayerOriginId;
		[JsonProperty("sap")]
		public bool 						specialAttendancePopup;
		[JsonProperty("oti")]
		public List<Item> 					ontimeEventItems;
		[JsonProperty("gpl")]
		public bool 						growthLeaguePlayer;
		[JsonProperty("grp")]
		public List<long> 					growthLeagueRewardPlayerOriginIds;
		[JsonProperty("glo")]
		public bool 						growthLeagueOpen;
		[JsonProperty("get")]
		public long 						growthLeagueEndDtm;
		[JsonProperty("tdc")]
		public bool 						tradedCheck;
		[JsonProperty("tdo")]
		public bool 						tradeOpen;
		[JsonProperty("ebs")]
		public List<EventBanner> 			bannerList;
		[JsonProperty("rps")]
		public bool 						remainedPlayerInStoredBox;
		[JsonProperty("elu")]
		public bool							eventLineup;
		[JsonProperty("pms")]				
		public List<string>					popupMessages;
		[JsonProperty("cas")]
		public List<UserContentAuthConfig>	userContentAuthConfigs;
		// 최근에 오픈된 모드
		[JsonProperty("noc")]
		public List<string>					newOpendGameModes;
		// 이벤트를 종료하려는 모드
		[JsonProperty("sim")]
		public GameMode?					stoppedIngameMode;
		// 다이아 회수 이벤트 여부
		[JsonProperty("dme")]
		public bool							diamonEvent;
		// 볼충전시간 할인 이벤트 여부
		[JsonProperty("bce")]
		public bool							ballChargeTimeEvent;
		// 미니게임 모드
		[JsonProperty("mgm")]
		public MiniGameMode?				miniGameMode;
		// 미니게임 이벤트 종료시각
		[JsonProperty("mee")]
		public long 						minigameEventEndDtm;
		// 개별리그 진행중인 리그정보
		[JsonProperty("sle")]
		public List<SingleLeagueEvent> 		singleLeagueEvents;
		// 랭킹 유무
		[JsonProperty("rko")]
		public bool 						rankingOpen;
		// 랭킹 리그 seasason end date time
		[JsonProperty("ret")]
		public long 						rankingLeagueEndDtm;
		// 랭킹 코인 마켓 close time
		// Adgency에 광고 trancker끄기 위해 미리 서버에서 체크 해서 줌.
		[JsonProperty("rce")]
		public long 						rankingCoinMarketCloseDtm;
		// 팀시설 완성여부
		[JsonProperty("tfc")]
		public bool		 					teamFacilityComplete;
		// 클랜 메시지
		[JsonProperty("cnf")]
		public bool		 					clanNotify;
		// 신규 칭호
		[JsonProperty("ntt")]
		public bool		 					newTitle;
		/// 신규 이벤트
		[JsonProperty("nev")]
		public bool		 					newEvent;
		/// 수령하지 않은 선물함
		[JsonProperty("nrg")]
		public int		 					notReceivedGift;
		/// 친구 알림
		[JsonProperty("fnt")]
		public bool		 					friendNotify;
		/// 상점 이벤트 유무
		[JsonProperty("she")]
		public bool		 					shopEvent;
		[JsonProperty("gce")]
		public bool		 					gachaEvent;    // 뽑기이벤트
		/// 현재 진행 중인 패키지 상품 타입(6시간 이벤트 팩, 48시간 이벤트 팩, 라인업 강화 팩)
		[JsonProperty("ppt")]
		public List<PackageProductType?>	packageProductTypes;
		/// 업적 알림
		[JsonProperty("nac")]
		public bool		 					newAchievement;
		[JsonProperty("afg")]
		public bool		 					ableFreeGacha;
		/// CBT 만족도 조사
		[JsonProperty("sfs")]
		public bool		 					satisfactionSurvey;
		/// CBT 리워드 정보
		[JsonProperty("crd")]
		public CbtRewardData				cbtRewardData;
	}

	/// <summary>
	/// Open state of one content type; openCondition is display text for when the content is still
	/// closed.
	/// </summary>
	public class UserContentAuthConfig{

		[JsonProperty("ctp")]
		public string			contentType;
		[JsonProperty("opd")]
		public bool  			opened;
		[JsonProperty("cac")]
		public string     		openCondition;
	}

	///////////////////////
	// HRBall.DataModel.MiniGame
	public class HomerunDerbyGameData : MiniGameData{
		[JsonProperty("stg")]
		public List<HomerunDerbyGameStage> 		stages;
	}

	/// <summary>
	/// Home-run derby stage; rewards are unlocked per target score through minigameRewards.
	/// </summary>
	public class HomerunDerbyGameStage : MiniGameStage{
		[JsonProperty("apr")]
		public Player 							aiPlayer;
		[JsonProperty("rbs")]
		public int								regualrBats;
		[JsonProperty("mgr")]
		public List<MinigameReward>				minigameRewards;
	}

	public class HomerunDerbyResultParam{
		// 인게임 HR 리스트
		[JsonProperty("hdp")]
		public List<HomerunDerbyHitParam>		homerunDerbyHitParams;
		// 게임 시작 시각
		[JsonProperty("gsd")]
		public long								gameStartDtm;
		public List<MiniGameMode>				modes;
		public MiniGameMode						selectMode;
		public HomerunDerbyGameStage			stageInfo;
		public Player							myPlayer;
		public int								stageCount;
		public MiniGameUnlockInfo				unlockInfos;
		public List<GameResult>					stageScores = new List<GameResult>();
		public List<HomerunDerbyHitParam>		curGameResult;
		public bool								isFinish;
		public bool								isClear;
	}

	/// <summary>
	/// One swing sent back in a home-run derby result. totalScore is reported next to its parts
	/// (grade, hit result and combo scores) and is not computed on the client here.
	/// </summary>
	public class HomerunDerbyHitParam{
		// 각도
		[JsonProperty("agl")]
		public double 							angle;							
		// 공 스피드
		[JsonProperty("spd")]
		public double 							speed;	
		// 비행거리
		[JsonProperty("fdc")]
		public double 							flyDistance;
		// 비행방향
		[JsonProperty("drt")]
		public double 							direction;	
		// z값
		[JsonProperty("z")]
		public double 							z;	
		// 결과
		[JsonProperty("hrt")]
		public HitResult 						hitResult;
		/// 사용 인게임 아이템 타입
		[JsonProperty("iit")]
		public IngameItemType? 					usedIngameItemType;
		/// 점수
		[JsonProperty("scr")]
		public double 							score;
		// 골든볼 여부
		[JsonProperty("gdn")]
		public bool 							golden;
		// 피버 여부
		[JsonProperty("fvr")]
		public bool 							fever;
		// 보너스볼 여부
		[JsonProperty("bnb")]
		public bool 							bonusBall;
		// 총 점수
		[JsonProperty("tsc")]
		public double 							totalScore;
		// 플레이어 레이팅 점수
		[JsonProperty("pgs")]
		public double 							playerGradeScore;
		// HR 결과 점수
		[JsonProperty("hrs")]
		public double 							hitResultScore;
		// 콤보 수
		[JsonProperty("cbc")]
		public double 							comboCount;
		// 콤보수 점수
		[JsonProperty("cbs")]
		public double 							comboCountScore;
		// 피버게이지 누적 량
		[JsonProperty("afg")]
		public int 								addFeverGauge;
		// 현재 피버게이지
		[JsonProperty("cfg")]
		public int 								curFeverGauge;
	}

	/// <summary>
	/// Shared base for both derby data records; maxCount counts only stages whose open conditions
	/// are met.
	/// </summary>
	public class MiniGameData{
		/// 오픈된(오픈조건을 만족한) 스테이지 개수
		[JsonProperty("mct")]
		public int 								maxCount;
		/// 현재 진행중인 게임의 스테이지 숫자
		[JsonProperty("psn")]
		public int 								progressStageNumber;
		/// 점프볼 가능 개수
		[JsonProperty("iis")]
		public List<IngameItem>					ingameItems;
	}

	// 미니게임 난이도
	public static class MiniGameDifficultyEnumUtils{
		/// <summary>
		/// Maps a difficulty to its localized label. Any value outside the four listed gives null,
		/// so callers must handle null before display.
		/// </summary>
		public static string ToLocalizedString(this MiniGameDifficultyEnum diff){
			switch (diff) {
				case MiniGameDifficultyEnum.EASY:
					return Localization.Get ("mini_reward_text04");
				case MiniGameDifficultyEnum.NORMAL:
					return Localization.Get ("mini_reward_text05");
				case MiniGameDifficultyEnum.HARD:
					return Localization.Get ("mini_reward_text06");
				case MiniGameDifficultyEnum.BONUS:
					return Localization.Get ("mini_reward_text07");
				default:
					return null;
			}
		}
	}
	// 미니게임 종류
	public static class MiniGameModeEnumUtils{
		/// <summary>
		/// Returns an empty string rather than null for a null mode or an unlisted value, so the
		/// result can go straight into a label.
		/// </summary>
		public static string ToLocalizedString(this MiniGameMode? mode){
			if (mode.HasValue) {
				switch (mode.Value) {
				case MiniGameMode.BATTER:
					return Localization.Get ("badge_lobby_miniGame_01");
				case MiniGameMode.PITCHER:
					return Localization.Get ("badge_lobby_miniGame_02");
				case MiniGameMode.ALL:
					return Localization.Get ("badge_lobby_miniGame_03");
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Sprite name for the lobby event box. Note that BATTER uses the _02 sprite and PITCHER
		/// uses _01. An empty string means no sprite applies.
		/// </summary>
		public static string ToSpriteName(this MiniGameMode? mode){
			if (mode.HasValue) {
				switch (mode.Value) {
				case MiniGameMode.BATTER:
					return "lobby_event_box_02";
				case MiniGameMode.PITCHER:
					return "lobby_event_box_01";
				case MiniGameMode.ALL:
					return "lobby_event_box";
				}
			}
			return string.Empty;
		}
	}

	public class MiniGameResultParam{
		// 순위
		[JsonProperty("mgd")]
		public MiniGameDecision 				miniGameDecision;
		// 순위 요건
		[JsonProperty("mgs")]
		public MiniGameStandingType 			miniGameStandingType;
	}

	/// <summary>
	/// Result returned after a mini-game. extraScoreByIngameItem is null when no item added score.
	/// </summary>
	public class MiniGameResultRespone{
		public int 								score;
		public int? 							extraScoreByIngameItem;
		public List<MinigameReward> 			rewards;
		/// The stage cleared: MiniGameView's local verdict (MgrMiniInGame.GetGameResult).
		public bool								success;
		/// What the result unlocks.
		public MiniGameUnlockInfo				unlockInfos;
	}
		
	/// <summary>
	/// Common stage state. The stage opens when opendConditionAchievedCount reaches
	/// opendConditionCount, with opened carrying the server's verdict.
	/// </summary>
	public class MiniGameStage{
		// 미니게임 스테이지 번호
		[JsonProperty("sgn")]
		public int 								stageNumber;
		// 미니게임 난이도
		[JsonProperty("mgd")]
		public MiniGameDifficultyEnum			difficulty;
		// 미니게임 스테이지 완료 여부
		[JsonProperty("ply")]
		public bool 							played;
		// 미니게임 오픈 여부
		[JsonProperty("opd")]
		public bool 							opened;
		// 오픈 조건 수
		[JsonProperty("occ")]
		public int 								opendConditionCount;
		// 오픈 조건 완료 수
		[JsonProperty("oca")]
		public int 								opendConditionAchievedCount;
		// 최고 득점
		[JsonProperty("scr")]
		public int 								score;
	}

	public static class MiniGameStandingTypeUtils{
		/// <summary>
		/// The same standing type reads differently by mode. HR and SO pick the home-run text only
		/// for BATTER and use the strikeout text for any other mode. An unlisted type gives null.
		/// </summary>
		public static string ToLocalizedString(this MiniGameStandingType type, MiniGameMode mode){
			switch (type) {
				// 귀중한 원 아웃
				case MiniGameStandingType.OHR:
					return Localization.Get ("mini_homerun_text02");
				// 솔로 홈런
				case MiniGameStandingType.HR:
					return mode == MiniGameMode.BATTER ? Localization.Get ("mini_homerun_text01") : Localization.Get ("mini_strikeout_text07");
				// 스트라이크 아웃
				case MiniGameStandingType.SO:
					return mode == MiniGameMode.BATTER ? Localization.Get ("mini_homerun_text06") : Localization.Get ("mini_strikeout_text03");
				// 아웃
				case MiniGameStandingType.O:
					return Localization.Get ("mini_strikeout_text04");
				// 공중 뜬 원아웃
				case MiniGameStandingType.AO:
					return Localization.Get ("mini_homerun_text03");
				// 라인아웃
				case MiniGameStandingType.GO:
					return Localization.Get ("mini_homerun_text04");
				// 히트
				case MiniGameStandingType.H:
					return Localization.Get ("mini_strikeout_text05");
				// 볼 카운트
				case MiniGameStandingType.B:
					return Localization.Get ("mini_strikeout_text06");
			}
			return null;
		}
	}

	public class MiniGameStartParam{
		// 선수 아이디
		[JsonProperty("pid")]
		public long 							playerId;
		// 아이템 타입 아이디 리스트
		[JsonProperty("iti")]
		public List<int> 						ingameItemTypeIds;
		/// <summary>
		/// Starts with no player and an empty, non-null item list, so items can be added without a
		/// null check.
		/// </summary>
		public MiniGameStartParam(){
			playerId = 0;
			ingameItemTypeIds = new List<int>();
		}
	}

	/// <summary>
	/// A reward granted once the stage score reaches targetScore; received stops it being claimed
	/// twice.
	/// </summary>
	public class MinigameReward {
		// 목표점수
		[JsonProperty("tgs")]
		public int								targetScore;
		// 수령 여부
		[JsonProperty("rcd")]
		public bool 							received;
		// 보상
		[JsonProperty("itm")]
		public Item 							item;
	}

	public class StrikeDerbyGameData : MiniGameData{
		[JsonProperty("stg")]
		public List<StrikeDerbyGameStage> 		stages;
	}

	public class StrikeDerbyGameStage : MiniGameStage {
		[JsonProperty("mgr")]
		public List<MinigameReward>				minigameRewards;
		[JsonProperty("atm")]
		public Team								aiTeam;
	}
		
	public class StrikeDerbyResultParam{
		// 인게임 스트라이크 아웃(삼진) 리스트
		[JsonProperty("sdp")]
		public List<StrikeDerbyPaResult> 		strikeDerbyPaResult;
		// 게임 시작 시각
		[JsonProperty("gsd")]
		public long								gameStartDtm;
		public List<MiniGameMode>				modes;
		public MiniGameMode						selectMode;
		public StrikeDerbyGameStage				stageInfo;
		public Player							myPlayer;
		public int								stageCount;
		public MiniGameUnlockInfo				unlockInfos;
		public List<GameResult>					stageScores = new List<GameResult>();
		public List<StrikeDerbyPaResult>		curGameResult;
		public bool								isFinish;
		public bool								isClear;
	}
	/// <summary>
	/// One plate appearance in the strike derby, identified by batting order.
	/// </summary>
	public class StrikeDerbyPaResult{
		// 타석 결과 코드
		[JsonProperty("prc")]
		public PaResultCode						paResultCode;
		// 타순
		[JsonProperty("bto")]
		public int								batterOrder;
	}
		
	///////////////////////
	// HRBall.DataModel.Mission
	public class DailyMissionState : MissionState {
		[JsonProperty("rwd")]
		public Item 										reward;
		[JsonProperty("icm")]
		public bool											clearMission;
	}

	/// <summary>
	/// Mission screen data: daily states, the weekly bingo, and seconds left until the daily reset.
	/// </summary>
	public class MissionData {
		public List<DailyMissionState> 			dailyMissionStates;
		public WeeklyMissionStateData 			weeklyMissionStateData;
		public long 									dailyMissionReaminSeconds;
	}

	/// <summary>
	/// achieveConditionProgress counts up toward achieveCondition; isAchieved and hasReceivedReward
	/// are separate steps, so a mission can be achieved and still unclaimed.
	/// </summary>
	public class MissionState {
		[JsonProperty("mid")]
		public int										missionEnum;
		[JsonProperty("msc")]
		public string 									missionContent;
		[JsonProperty("acc")]
		public int 										achieveCondition;
		[JsonProperty("acv")]
		public bool										isAchieved;
		[JsonProperty("acp")]
		public int 										achieveConditionProgress;
		[JsonProperty("rcr")]
		public bool 									hasReceivedReward;
	}

	public class WeeklyMissionReward : Item {
		[JsonProperty("typ")]
		public WeeklyMissionRewardType 		type;
		[JsonProperty("trc")]
		public int 							totalReceivedCount;
	}

	/// <summary>
	/// Weekly missions form a bingo board. The gainable counts are rewards earned but not yet
	/// taken, and the achieved counts are lines or clears completed.
	/// </summary>
	public class WeeklyMissionStateData {
		[JsonProperty("msw")]
		public List<MissionState>			weeklyMissionStates;
		[JsonProperty("glr")]
		public int 							gainableBingoLineRewardCount;
		[JsonProperty("alc")]
		public int 							achievedBingoLineCount;
		[JsonProperty("gcr")]
		public int 							gainableBingoClearRewardCount;
		[JsonProperty("abc")]
		public int 							achievedBingoClearCount;
		[JsonProperty("rms")]
		public long 						remainSeconds;
		[JsonProperty("mwr")]
		public List<WeeklyMissionReward> 	missionWeeklyRewards;
	}

	///////////////////////
	// HRBall.DataModel.Player
	public class BatterRecord {
		/// <summary>
		/// Unlike BattingStats, the rate fields here are ints, so their scaling is set by the
		/// server.
		/// </summary>
		[JsonProperty("id")]
		public long								id;
		[JsonProperty("g")]
		public int								g;
		[JsonProperty("ba")]
		public int								ba;
		[JsonProperty("obp")]
		public int								obp;
		[JsonProperty("slg")]
		public int								slg;
	}

	/// <summary>
	/// Season batting totals; the rate fields are doubles as the server sends them.
	/// </summary>
	public class BattingStats {
		[JsonProperty("ba")]
		public double 			ba;
		[JsonProperty("pa")]
		public int 				pa;
		[JsonProperty("ab")]
		public int 				ab;
		[JsonProperty("h")]
		public int 				h;
		[JsonProperty("h2")]
		public int 				h2;
		[JsonProperty("h3")]
		public int 				h3;
		[JsonProperty("hr")]
		public int 				hr;
		[JsonProperty("r")]
		public int 				r;
		[JsonProperty("rbi")]
		public int 				rbi;
		[JsonProperty("so")]
		public int 				so;
		[JsonProperty("bb")]
		public int 				bb;
		[JsonProperty("hbp")]
		public int 				hbp;
		[JsonProperty("sh")]
		public int 				sh;
		[JsonProperty("obp")]
		public double 			obp;
		[JsonProperty("slg")]
		public double 			slg;
		[JsonProperty("basp")]
		public double 			basp;
		[JsonProperty("gdp")]
		public int 				gdp;
	}

	public class BaserunningStats {
		[JsonProperty("sb")]
		public int 				sb;
	}

	public class FieldingStats {
		[JsonProperty("e")]
		public int 				e;
	}

	///////////////////////
	// HRBall.DataModel.Shop
	public class GachaInfo{
		public List<Campaign> 	campaigns;
		/// 보유하고있는 뽑기 티켓 장수
		public int	 			totalTicketCount;
		/// 교환 가능한 선수 티켓 리스트
		public List<ExchangeablePlayerTicket> 	exchangeablePlayerTickets;
	}

	/// <summary>
	/// Players drawn in one purchase, plus the campaign counters after it.
	/// </summary>
	public class GachaBuyInfo{
		public List<Player> 			players;
		public UserCampaignConfig 		campaignConfig;
	}

	/// <summary>
	/// Ticket draw result: ticketCount is what this draw used, and totalTicketCount is what remains
	/// afterward.
	/// </summary>
	public class TicketGachaBuyInfo {
		public List<Player> 			players;
		public UserCampaignConfig 		campaignConfig;
		public int						totalTicketCount;
		public int						ticketCount;
		/// The campaign drawn from (its pack type: "BIG" packs reveal as big cards).
		public Campaign					campaignInfo;
	}

	/// <summary>
	/// One paid option of a campaign: price per unit of draws, and the purchase cap.
	/// </summary>
	public class CampaignPaid{
		[JsonProperty("pt")]
		public string 			paidType;
		[JsonProperty("u")]
		public int				unit;
		[JsonProperty("pc")]
		public int				price;
		[JsonProperty("bpr")]
		public float			bonusPointRate;
		[JsonProperty("pl")]
		public int				purchaseLimit;
	}
		
	public class ExchangeablePlayerTicket {
		// 교환권 ID
		[JsonProperty("eid")]
		public int exchangeInfoId;
		// 노출 순서
		[JsonProperty("vod")]
		public int viewOrder;
		// 재료 티켓 ID
		[JsonProperty("mti")]
		public int materialTicketId;
		// 재료 티켓 수량
		[JsonProperty("mtc")]
		public int materialTicketCount;
		// 유저의 재료 티켓 수량
		[JsonProperty("umc")]
		public int usersMaterialTicketCount;
		// 재료 티켓 아이템 리소스
		[JsonProperty("mri")]
		public ItemResourceInfo materialItemResourceInfo;
		// 결과 티켓 ID
		[JsonProperty("rti")]
		public int resultTicketId;
		// 결과 티켓 수량
		[JsonProperty("rtc")]
		public int resultTicketCount;
		// 결과 티켓 아이템 리소스
		[JsonProperty("rri")]
		public ItemResourceInfo resultItemResourceInfo;
		// 교환 기간 (0~29), 0은 오늘 마감 의미, 마감일 없으면 이벤트 플래그 확인 (yes 이면 -1 로 표시)
		[JsonProperty("rdd")]
		public int remainExchangeDurationDays;
		// 교환 가능 수 (0~n)
		[JsonProperty("ebc")]
		public int exchangeableCount;
		//실제 교환 가능 횟수 (마감/개수제한/없으면 -1)
		[JsonProperty("mbc")]
		public int maxExchangeableCount;
		//실제 이벤트 유무
		[JsonProperty("evt")]
		public bool isEvent;
	}
		
	/// <summary>
	/// Gacha campaign. Its start and end are DateTime values, unlike the long timestamps used
	/// elsewhere in these records.
	/// </summary>
	public class Campaign{
		/// 캠페인 ID
		[JsonProperty("id")]
		public int					campaignId;
		[JsonProperty("tgt")]
		public TagType				tagType;
		[JsonProperty("ctt")]
		public CampaignCategoryType	categoryType;
		[JsonProperty("prd")]
		public bool					periodYn;
		[JsonProperty("fr")]
		public bool					freeYn;
		[JsonProperty("bp")]
		public bool					bonusPointYn;
		[JsonProperty("bpl")]
		public float				bonusPointRateLeft;
		[JsonProperty("bpr")]
		public float				bonusPointRateRight;
		[JsonProperty("sdt")]
		public DateTime				startDtm;
		[JsonProperty("edt")]
		public DateTime				endDtm;
		[JsonProperty("img")]
		public string				imageUrl;
		[JsonProperty("imgh")]
		public float				imageHeight;
		[JsonProperty("imgw")]
		public float				imageWidth;
		[JsonProperty("wn")]
		public string				warningNote;
		[JsonProperty("cdp")]
		public Cardpack				cardpack;
		[JsonProperty("dsc")]
		public string				description;
		/// 무료 뽑기 남은 횟수, 유료 뽑기 누적 횟수
		[JsonProperty("ucc")]
		public UserCampaignConfig	userCampaignConfig;
		/// 뽑기 티켓 장수
		[JsonProperty("tkc")]
		public int					ticketCount;
		[JsonProperty("cps")]
		public List<CampaignPaid>	campaignPaids;
		/// 뽑기 보너스 보상
		[JsonProperty("cd")]
		public string				campaignDetail;
		/// 뽑기 라인업 구성 확률
		[JsonProperty("pgc")]
		public List<CardpackPlayerGradeChance> 	cardpackPlayerGradeChances;
		/// 카드팩 유형 ("BIG" ...)
		public string				cardpackType;
	}
	/// <summary>
	/// Bonus reward given when a campaign's draw count reaches goal.
	/// </summary>
	public class CampaignBonusRewardItem{
		[JsonProperty("gl")]
		public int 				goal;
		/// 캠페인 Id
		[JsonProperty("cid")]
		public int				campaignId;
		/// 보상 타입 P : 선수, C : 선급 마스터 구매권
		[JsonProperty("itp")]
		public string			itemType;
		/// 수량
		[JsonProperty("amt")]
		public int				amount;
		/// 보상 고유 ID
		[JsonProperty("id")]
		public int				id;
		/// 아이템 리소스
		[JsonProperty("irs")]
		public ItemResourceInfo resourceInfo;
	}

	/// <summary>
	/// Card pack; the Yn flags say whether the season, team and position lists restrict the draws.
	/// </summary>
	public class Cardpack{
		/// 구매시 지불해야하는 가격
		[JsonProperty("pc")]
		public int 											price;
		/// 재화 유형
		[JsonProperty("crt")]
		public Currency 									currencyType;
		/// 상품 배경이미지 경로
		[JsonProperty("img")]
		public string 										imageUrl;
		/// 카드팩에서 임의의 선수가 등장할 확률
		[JsonProperty("pgc")]
		public List<CardpackPlayerGradeChance> 				cardpackPlayerGradeChance;
		[JsonProperty("irs")]
		public ItemResourceInfo 							resourceInfo;
		/// 카드팩 ID
		[JsonProperty("id")]
		public int											cardpackId;
		/// 카드팩 명
		[JsonProperty("nm")]
		public string 										name;
		[JsonProperty("ssn")]
		public bool 										seasonYn;
		[JsonProperty("tm")]
		public bool 										teamYn;
		[JsonProperty("pst")]
		public bool 										positionYn;
		[JsonProperty("ssl")]
		public List<Season> 								seasons;
		[JsonProperty("tml")]
		public List<TeamOrigin> 							teams;
		[JsonProperty("ptl")]
		public List<Position> 								positions;
		[JsonProperty("pgl")]
		public List<PlayerGrade> 							playerGrade;
		/// 구매시 경고 문구
		[JsonProperty("wn")]
		public string 										warningNote;
		/// 상품 설명
		[JsonProperty("dsc")]
		public string 										description;
		/// 카드팩에 해당 선수의 거래가능 유무
		[JsonProperty("trd")]
		public bool 										tradeYn;
	}

	/// <summary>
	/// Chance of one grade appearing in the card pack given by cardpackId.
	/// </summary>
	public class CardpackPlayerGradeChance{
		[JsonProperty("pg")]
		public PlayerGrade 		grade;
		[JsonProperty("chc")]
		public float 			chance;
		[JsonProperty("id")]
		public int 				cardpackId;
	}

	///////////////////////
	// HRBall.DataModel.Clan
	public class Clan
	{
		// 클랜 ID
		[JsonProperty("id")]
		public long 						id;
		// 클랜 명
		[JsonProperty("nme")]
		public string 						name;
		// 자신의 클랜 직위(클랜 소속이 아닌 경우 null)
		[JsonProperty("cpt")]
		public ClanPosition 				clanPosition;
		// 클랜장
		[JsonProperty("mst")]
		public ClanMember 					master;
		// 선호 팀 ID
		[JsonProperty("pft")]
		public TeamOrigin 					preferedTeam;
		// 클랜 소개
		[JsonProperty("itd")]
		public string 						introduce;
		// 공지
		[JsonProperty("ntc")]
		public string 						notice;
		// 일일 집계 출석
		[JsonProperty("dad")]
		public int 							dailyAttendance;
		// 주 집계 출석
		[JsonProperty("wad")]
		public int 							weeklyAttendance;
		// 총 멤버 수
		[JsonProperty("mct")]
		public int 							memberCount;
		// 생성일시
		[JsonProperty("ctd")]
		public long 						createdDtm;
		// 해체 예정 일시
		[JsonProperty("dbd")]
		public long 						disbandDate;
		// 최근 메시지
		[JsonProperty("nms")]
		public ClanMessage					newestMessage;
		// 자동 가입 수행 여부
		[JsonProperty("ajt")]
		public bool 						autoJoinExecuted;
		// 오늘 출석 완료 여부
		[JsonProperty("atd")]
		public bool 						attendanced;
		// 클랜 멤버 목록 (ClanManagementPopup이 받아 둔다)
		[JsonIgnore]
		public ClanMemberList				clanMemberList;
	}

	/// <summary>
	/// Sent when a clan is created; the preferred team is given as a team origin.
	/// </summary>
	public class ClanCreationParam
	{
		// 클랜 명
		[JsonProperty("cnm")]
		public string 			clanName;
		// 선호 팀 원본 ID
		[JsonProperty("pft")]
		public TeamOrigin 		preferedTeam;
		// 클랜 소개
		[JsonProperty("itd")]
		public string 			introduce;
	}
}
