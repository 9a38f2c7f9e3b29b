/*
 * Footer layer for the gacha view. ShowNotice draws the count badges on the ticket gacha and
 * exchange buttons. The two handlers switch the GachaView to its ticket gacha or ticket exchange
 * content.
 */
using Valvador.UI;
using UnityEngine;
using HRBall.DataModel;
using HRBall.Common;
using HRBall.View;

namespace HRBall.Layer
{
    public class GachaButtons : UILayer
    {
        //--Properties
        public override UILayerTypes LayerType
        {
            get { return UILayerTypes.Footer; }
        }

        //--Methodss
		public void ShowNotice(int ticketCount, int exchangeCount)
		{

			// A count of zero or less hides the badge. Counts from 1 to 99 are shown as numbers,
			// and anything higher, such as 150, is shown as "99+".
			if (ticketCount > 0)
			{
				Find("TicketGachaBtn/CountNotice").SetActive(true);
				if(ticketCount > 99)
				{
					Find<UILabel>("TicketGachaBtn/CountNotice/Label").text = "99+";
				}
				else
				{
					Find<UILabel>("TicketGachaBtn/CountNotice/Label").text = ticketCount.ToString();
				}
			}
			else
			{
				Find("TicketGachaBtn/CountNotice").SetActive(false);
			}


			// The exchange badge follows the same rule as the ticket badge.
			if (exchangeCount > 0)
			{
				Find("TicketGachaExchangeBtn/CountNotice").SetActive(true);
				if (exchangeCount > 99)
				{
					Find<UILabel>("TicketGachaExchangeBtn/CountNotice/Label").text = "99+";
				}
				else
				{
					Find<UILabel>("TicketGachaExchangeBtn/CountNotice/Label").text = exchangeCount.ToString();
				}
			}
			else
			{
				Find("TicketGachaExchangeBtn/CountNotice").SetActive(false);
			}



		}

		public void OnClickTicketGacha()
		{
			UIManager.Instance.View<GachaView>().ShowTicketGacha();
		}

		public void OnClickTicketChange()
		{
			UIManager.Instance.View<GachaView>().ShowTicketExchange();
		}
    }
}
