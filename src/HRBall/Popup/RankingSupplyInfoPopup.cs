/*
 * Shows the challenge supply cost table: for each entry after the first, a range of paid-game
 * counts and its diamond cost.
 */
namespace HRBall.Popup
{
    using DataModel;
    using Valvador.Data;
    using Valvador.NGUI;
    using Valvador.UI;
    using UnityEngine;

    public class RankingSupplyInfoPopup : NGUIPopup
    {
        public PopupState Open(RankingOverview overview)
        {
            this.ShowPopup();
            this.RenderPopup(overview);
            return this.state;
        }

        protected override void OnFirstShow()
        {
        }

        private void RenderPopup(RankingOverview overview)
        {
            // Index 0 is skipped. Row i shows num-4 to num, with num = count − freeGameCount, so
            // count 15 with 5 free games gives "6~10".
            for (int i = 1; i < overview.rankingChallengeCostTable.Count; i++)
            {
                int num = overview.rankingChallengeCostTable[i].count - overview.freeGameCount;
                this.Find<UILabel>("Data/Supply{0}", i).Text("{0}~{1}", num - 4, num);
                this.Find<UILabel>("Data/Diamond{0}", i).Text("{0}", overview.rankingChallengeCostTable[i].cost);
            }
        }
    }
}
