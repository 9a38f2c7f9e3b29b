using System;
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel {
	public class CBTFinishInfoData
	{
		[JsonProperty("id")]
		public string id;

		[JsonProperty("tnm")]
		public string teamName;

		[JsonProperty("rnk")]
		public int rank;		//	int	선정순위

		[JsonProperty("w")]
		public int win;		//	int	승

		[JsonProperty("l")]
		public int lose;		//	int	패

		[JsonProperty("d")]
		public int draw;		//	int	무승부

		[JsonProperty("cs")]
		public string csMail;		//	string	고객센터이메일

		[JsonProperty("ste")]
		public string homePage;		//	string	팀홈페이지
	}

	/// <summary>
	/// Closed beta rewards. Titles are listed apart from the other paid items.
	/// </summary>
	public class CbtRewardData
	{
		[JsonProperty("rpd")]
		public int remainPaidDiamondAmount;	//	int	보상 다이아 (구매) 잔여수량
		[JsonProperty("ppl")]
		public List<Player> paidPlayers;	//	한시선수 리스트
		[JsonProperty("pim")]
		public List<Item> paidItems;	//	보상 리스트 : 칭호 외의 보상 ==> PaidRewardItem
		[JsonProperty("tls")]
		public List<Title> titles;	//	보상 리스트 : 칭호 ==> PaidRewardItem.item(Title)
		[JsonProperty("epr")]
		public List<Item> expiredPlayerReward;	//	선수 영입권 삭제시 보상 리스트 ==> ExpiredPlayerReward	윈형만료 가능한 선수
	}

	public class ComboSkillCondition
	{
		public int code;                                //  int 결과( 정상코드 or Error코드) //소문자
		public LineupSkillTarget target;
		public List<LineupOrder> lineupOrders;
		public List<LineupPosition> positions;

		/// <summary>
		/// The player must first pass the role check for the target; targets other than BATTER and
		/// PITCHER skip that check. Then, for each list that is non-empty, the player's order or
		/// position must be in it. A null or empty list means that part has no restriction.
		/// </summary>
		public bool Matches(LineupPlayer lineupPlayer)
		{
			switch (target)
			{
				case LineupSkillTarget.BATTER:
					if (!LineupOrderUtils.IsBatter(lineupPlayer.lineupOrder))
						return false;
					break;
				case LineupSkillTarget.PITCHER:
					if (!LineupOrderUtils.IsPitcher(lineupPlayer.lineupOrder))
						return false;
					break;
			}
			if (lineupOrders != null && lineupOrders.Count > 0 && !lineupOrders.Contains(lineupPlayer.lineupOrder))
				return false;
			if (positions != null && positions.Count > 0 && !positions.Contains(lineupPlayer.lineupPosition))
				return false;
			return true;
		}
	}

	// 보상 이미지 테이블 정보 클래스
	public class ImageTextInfo
	{
		[JsonProperty("n")] 
		public string name;
		[JsonProperty("w")] 
		public int width;
		[JsonProperty("h")] 
		public int height;
	}
}
