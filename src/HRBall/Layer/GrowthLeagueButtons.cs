/*
 * Footer layer for the growth league view. SetButtonState enables or disables the order, player
 * and standing buttons together. The popup handlers read the schedule from the current view, which
 * must be a GrowthLeagueView, and open the player info or ranking popup.
 */
using HRBall.Common;
using HRBall.DataModel;
using HRBall.Popup;
using HRBall.View;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Layer
{
    public class GrowthLeagueButtons : UILayer
    {
        public override UILayerTypes LayerType
        {
            get { return UILayerTypes.Footer; }
        }

        public void SetButtonState(bool isSelectedPage)
        {
            // When isSelectedPage is false, all three buttons are disabled and their Col children
            // shown. When it is true, the reverse applies.
            Find("OrderButton/Col").SetActive(!isSelectedPage);
            Find("PlayerButton/Col").SetActive(!isSelectedPage);
            Find("StandingButton/Col").SetActive(!isSelectedPage);
            Find<UIButton>("OrderButton").isEnabled = isSelectedPage;
            Find<UIButton>("PlayerButton").isEnabled = isSelectedPage;
            Find<UIButton>("StandingButton").isEnabled = isSelectedPage;
        }

        public void GrowthLeagueOrderPopup()
        {
            // The order handler opens the player info popup with the schedule's growth player.
            GrowthLeagueSchedule  schedule = (UIManager.Instance.CurrentView as GrowthLeagueView).GrowthLeagueSchedule();

            UIManager.Instance.Popup<GrowthLeaguePlayerInfo>().Open(schedule.growthPlayer);
        }

        public void GrowthLeaguePlayerInfoPopup()
        {
            GrowthLeaguePlayerInfo.Open();
        }

        public void GrowthLeagueRankingPopup()
        {
            GrowthLeagueSchedule schedule = (UIManager.Instance.CurrentView as GrowthLeagueView).GrowthLeagueSchedule();

            // 시즌 1회차 1라운드가 아직 시작되지 않았으면 팝업 막음
            bool isCheckSeasonRoundStart = !(schedule.stage == 1 && schedule.round == 1 && schedule.roundStarted == false);

            // The ranking opens for every schedule except stage 1, round 1 before it has started.
            // Stage 1 round 2, or stage 1 round 1 once started, both pass.
            if (isCheckSeasonRoundStart)
            {
                // The player comes from the schedule page's schedule, not from the
                // GrowthLeagueSchedule() result used for the check above.
                GrowthPlayer growthPlayer = (UIManager.Instance.CurrentView as GrowthLeagueView).schedulePage.GetSchedule().growthPlayer;
                // The ranking popup opens on the BA stat.
                HRBall.Popup.GrowthLeagueRankingPopup.Open(PlayerStatType.BA, growthPlayer);
            }
            else
            {
                // Otherwise a localized error message is shown instead of the ranking.
                UIManager.Instance.Popup<HRBall.Popup.MessagePopup>().Open(Localization.Get("info_popup_ranking_error01"), false);
            }
        }
    }
}
