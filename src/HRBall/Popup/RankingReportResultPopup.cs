/*
 * Fills a ranking report popup from a RankingReport and plays the report sound. Win, draw and loss
 * counts, star totals, remaining games, grade bonus, final stars and coins are written into
 * labels. The localized templates are passed to NGUIUtils.Text together with their values.
 */
using UnityEngine;
using HRBall.DataModel;
using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.Popup
{
    public class RankingReportResultPopup : NGUIPopup
    {
        public RankingReportResultPopup() : base()
        {
        }

        public PopupState Open(RankingReport report)
        {
            RenderPopup(report);

            return ShowPopup();
        }

        private void RenderPopup(RankingReport report)
        {
            NGUIUtils.Text(Find<UILabel>("Frame/Win"), Localization.Get("rankMatch_report_text02"), report.w);
            // Draws and losses are shown together as one count.
            NGUIUtils.Text(Find<UILabel>("Frame/DrawLose"), Localization.Get("rankMatch_report_text03"), report.d + report.l);
            Find<UILabel>("Frame/Total").text = Localization.Get("rankMatch_report_text05");

            Find<UILabel>("Frame/WinStar").text = report.wStar.ToString();
            Find<UILabel>("Frame/DrawLoseStar").text = report.dlStar.ToString();
            // The total star count is the sum of the win stars and the draw/loss stars. For
            // example, 12 and 3 show as 15.
            Find<UILabel>("Frame/TotalStar").text = (report.wStar + report.dlStar).ToString();

            NGUIUtils.Text(Find<UILabel>("Frame/RemainCount"), Localization.Get("rankMatch_report_text04"), report.remainGame);

            // A minus sign is added only for a nonzero value, so 0 shows as "0" and 3 shows as
            // "-3".
            if (report.remainGameStar == 0)
            {
                NGUIUtils.Text(Find<UILabel>("Frame/RemainCountStar"), "{0}", report.remainGameStar);
            }
            else
            {
                NGUIUtils.Text(Find<UILabel>("Frame/RemainCountStar"), "-{0}", report.remainGameStar);
            }

            Find<UILabel>("Frame/GradeStar").text = report.gradeBonusStar.ToString();

            Find<UILabel>("Frame/BonusData/FinalStar").text = report.resultStar.ToString();
            Find<UILabel>("Frame/BonusData/Coin").text = report.resultRankingCoin.ToString();

            NGUIUtils.Text(Find<UILabel>("Frame/TopLabel"), "{0}, {1}", report.reportedDate, Localization.Get("rankMatch_report_text09"));
            // The bottom label inserts the reported grade into its localized template before
            // combining it with the date.
            NGUIUtils.Text(Find<UILabel>("Frame/BottomLabel"), "{0}, {1}", report.reportedDate, string.Format(Localization.Get("rankMatch_report_text10"), report.reportedGrade));

            SoundManager.Instance.PlaySoundByKey("SHOW_RANK_REPORT");
        }
    }
}
