/*
 * Footer layer for the ranking screen that opens the lineup, inventory, standings and the ranking
 * coin shop, and hides the standing button while the ranking has not started.
 */
using Valvador;
using Valvador.UI;
using HRBall.Popup;
using HRBall.View;

namespace HRBall.Layer
{
    public class RankingButtons : UILayer
    {
        public override UILayerTypes LayerType
        {
            get { return UILayerTypes.Footer; }
        }

		public void SetButtonState(bool isNotStarted)
		{
			//If NotStarted
			Find("StandingBtn").SetActive(!isNotStarted);
		}

        public void OnClickLineup()
        {
            LineupView.ShowLineup();
        }
        
        public void OnClickInventory()
        {
            UIManager.Instance.View<InventoryView>().Show();
        }

		public void OnClickRCoin()
		{
			// The current view must be a RankingView. The shop opens only when that view reports
			// IsCoinshop; otherwise a localized message popup opens instead.
			if ((UIManager.Instance.CurrentView as RankingView).IsCoinshop)
				RankingCoinShopPopup.Open();
			else
				UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("rankMatch_RstorePopup_text06"), false);
		}

		public void OnClickStanding()
		{
			RankingStandingPopup.Open();
		}
    }
}
