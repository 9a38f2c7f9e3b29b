using UnityEngine;
using Valvador.UI;

namespace HRBall.View
{
	/// <summary>
	/// The gacha screen. Its pages ("Gacha", "TicketGacha", "TicketExchange" in the prefab) are shown one
	/// at a time; the footer's GachaButtons switch to the ticket pages.
	/// </summary>
	public partial class GachaView : UIView
	{
		static readonly string[] pages = { "Gacha", "TicketGacha", "TicketExchange" };

		public void Show()
		{
			SoundManager.Instance.PlayBgm(BgmKey);
			ShowLayer();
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
