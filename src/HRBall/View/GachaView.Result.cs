using HRBall.DataModel;
using HRBall.Popup;
using Valvador.UI;

namespace HRBall.View
{
	/// <summary>
	/// The end of a draw bought through GachaBuyPopup: the reply's counters go onto the campaign and the drawn
	/// cards are revealed in CardOpenPopup, which picks the big-card reveal for a single card itself.
	/// </summary>
	public partial class GachaView
	{
		public void AfterGacha(Campaign campaign, GachaBuyInfo buyInfo, bool isSingle = false, bool isBought = false)
		{
			ShowDrawn(campaign, buyInfo.players, buyInfo.campaignConfig);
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
			ShowDrawn(campaign, buyInfo.players, buyInfo.campaignConfig);
		}

		void ShowDrawn(Campaign campaign, System.Collections.Generic.List<Player> players, UserCampaignConfig config)
		{
			campaign.userCampaignConfig = config;
			UIManager.Instance.Popup<CardOpenPopup>().Open(players, campaign.cardpack.resourceInfo);
		}
	}
}
