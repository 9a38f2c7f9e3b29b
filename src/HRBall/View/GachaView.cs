using System.Collections.Generic;
using HRBall.DataModel;
using HRBall.Layer;
using HRBall.Popup;
using UnityEngine;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.View
{
	/// <summary>
	/// The gacha screen. Its pages ("Gacha", "TicketGacha", "TicketExchange" in the prefab) are shown one
	/// at a time; the footer's GachaButtons switch to the ticket pages. Each page lists its campaigns from the
	/// server's GachaInfo (GET gacha-info); an item's buttons open a single or multi draw (GachaBuyPopup), the
	/// chance list (GachaPlayerListPopup) and the point rewards (GachaPointRewardPopup).
	/// </summary>
	public partial class GachaView : UIView
	{
		static readonly string[] pages = { "Gacha", "TicketGacha", "TicketExchange" };

		public GachaInfo Info { get; private set; }

		public void Show()
		{
			SoundManager.Instance.PlayBgm(BgmKey);
			UIManager.Instance.WaitForResponse<GachaInfo>(HttpApi.Call("GetGachaInfo"), info =>
			{
				Info = info;
				ShowLayer();
				Find<DataHolder>("Gacha/Scroll/Data").Data = info.campaigns.FindAll(c => c.categoryType != CampaignCategoryType.TICKET_GACHA);
				Find<DataHolder>("TicketGacha/Scroll/Data").Data = info.campaigns.FindAll(c => c.categoryType == CampaignCategoryType.TICKET_GACHA);
				Find<DataHolder>("TicketExchange/Scroll/Data").Data = info.exchangeablePlayerTickets;
				var tickets = info.exchangeablePlayerTickets ?? new List<ExchangeablePlayerTicket>();
				UIManager.Instance.Footer<GachaButtons>().ShowNotice(info.totalTicketCount, tickets.FindAll(t => t.exchangeableCount > 0).Count);
			});
		}

		protected override void OnFirstShow()
		{
			foreach (var page in new[] { "Gacha", "TicketGacha" })
			{
				bool isGacha = page == "Gacha";
				Find<DataScrollPanel>(page + "/Scroll/Data").OnCreateItem = go =>
				{
					EventDelegate.Add(go.Find<UIButton>("OnceBtn").onClick, () => UIManager.Instance.Popup<GachaBuyPopup>().Open(Campaign(go), true, isGacha));
					EventDelegate.Add(go.Find<UIButton>("MultiBtn").onClick, () => UIManager.Instance.Popup<GachaBuyPopup>().Open(Campaign(go), false, isGacha));
					EventDelegate.Add(go.Find<UIButton>("ChanceBtn").onClick, () => UIManager.Instance.Popup<GachaPlayerListPopup>().Open(Campaign(go)));
					EventDelegate.Add(go.Find<UIButton>("PointBtn").onClick, () => GachaPointRewardPopup.Open(Campaign(go).userCampaignConfig.point, Campaign(go).campaignId));
				};
				Find<DataScrollPanel>(page + "/Scroll/Data").RenderItem = OnDrawCampaign;
			}
		}

		static Campaign Campaign(GameObject go)
		{
			return go.GetComponent<DataHolder>().Data as Campaign;
		}

		/// <summary>
		/// A campaign: its pack's name, the points gathered and the tickets held.
		/// </summary>
		void OnDrawCampaign(GameObject go, object value)
		{
			var campaign = value as Campaign;
			go.Find<UILabel>("Name").text = campaign.cardpack.name;
			go.Find<UILabel>("Point").text = campaign.userCampaignConfig == null ? "0" : campaign.userCampaignConfig.point.ToString();
			go.Find<UILabel>("TicketCount").text = campaign.ticketCount.ToString();
		}

		public void ShowTicketGacha()
		{
			ShowPage("TicketGacha");
		}

		public void ShowTicketExchange()
		{
			ShowPage("TicketExchange");
		}

		/// <summary>
		/// Shows the view with only the named page active.
		/// </summary>
		void ShowPage(string name)
		{
			foreach (var page in pages)
			{
				GameObject go = Find(page);
				if (go != null)
				{
					go.SetActive(page == name);
				}
			}
			Show();
		}
	}
}
