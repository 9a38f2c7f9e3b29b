/*
 * Plain data holders for the ranking coin shop: the market list with its close time and coin
 * balance, and a purchase result with the coin balance and purchase count.
 */
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using HRBall.DataModel;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
	public class RankingCoinShopData
	{
		public DateTime eventMarketCloseDtm;
		public List<RankingCoinMarket> rankingCoinMarket;
		public int rankingCoin;
	}

	public class RankingCoinBuyResult
	{
		public int rankingCoin;
		public int purchaseCount;
	}

}
