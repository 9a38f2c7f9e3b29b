using System.Collections.Generic;
using HRBall.DataModel;
using HRBall.Layer;
using HRBall.Popup;
using Valvador.UI;

namespace HRBall.View
{
	/// <summary>
	/// The end of a draw bought through GachaBuyPopup: the reply's counters go onto the campaign and the drawn
	/// cards are revealed in CardOpenPopup. isSingle (a single draw, or a "BIG" pack's) reveals each card on its own,
	/// as a big card; isBought (a ticket draw's) shows the tickets the reply leaves on the footer.
	/// </summary>
	public partial class GachaView
	{
		public void AfterGacha(Campaign campaign, GachaBuyInfo buyInfo, bool isSingle = false, bool isBought = false)
		{
			ShowDrawn(campaign, buyInfo.players, buyInfo.campaignConfig, isSingle);
		}

		public void AfterGacha(Campaign campaign, TicketGachaBuyInfo buyInfo, bool isSingle, bool isBought)
		{
			AfterTicketGacha(campaign, buyInfo, isSingle, isBought);
		}

		/// <summary>
		/// The reply's ticketCount is what the draw used; the campaign keeps the tickets left.
		/// </summary>
		public void AfterTicketGacha(Campaign campaign, TicketGachaBuyInfo buyInfo, bool isSingle, bool isBought)
		{
			campaign.ticketCount -= buyInfo.ticketCount;
			if (isBought)
			{
				Info.totalTicketCount = buyInfo.totalTicketCount;
				UIManager.Instance.Footer<GachaButtons>().ShowNotice(Info.totalTicketCount, (Info.exchangeablePlayerTickets ?? new List<ExchangeablePlayerTicket>()).FindAll(t => t.exchangeableCount > 0).Count);
			}
			ShowDrawn(campaign, buyInfo.players, buyInfo.campaignConfig, isSingle);
		}

		void ShowDrawn(Campaign campaign, List<Player> players, UserCampaignConfig config, bool isSingle)
		{
			campaign.userCampaignConfig = config;
			if (isSingle && players.Count > 1)
			{
				UIManager.Instance.Popup<CardOpenPopup>().Open(players.GetRange(0, 1), campaign.cardpack.resourceInfo).OnClosed = p => ShowDrawn(campaign, players.GetRange(1, players.Count - 1), config, true);
				return;
			}
			UIManager.Instance.Popup<CardOpenPopup>().Open(players, campaign.cardpack.resourceInfo);
		}
	}
}
