/*
 * Shows a popup that compares a team's rank and grade before and after, one page at a time. Open
 * stores the overview, and SetStatus compares the old and new values into rankStatus and
 * gradeStatus. RenderPopup then fills the Rank and Grade pages, queues the pages worth showing and
 * starts the first one. Each background tap calls OnClickBackground, which shows the next queued
 * page or closes the popup once the queue is empty. When no page is queued, Open returns the
 * current state and the popup is never shown.
 */
using UnityEngine;
using System.Collections;
using Valvador.NGUI;
using HRBall.DataModel;
using System.Collections.Generic;
using Valvador.Resource;
using Valvador.Http;

namespace HRBall.Popup
{
    public class RankingRankNGradeDiffPopup : NGUIPopup
    {
        /// <summary>
        /// Direction of the rank change as SetStatus decides it. Plus means the rank number went
        /// down, or there was no previous rank.
        /// </summary>
        public enum RankStatus
        {
            Minus,
            None,
            Plus,
        }

        /// <summary>
        /// Direction of the grade change. Plus means the grade number went up.
        /// </summary>
        public enum GradeStatus
        {
            Minus,
            None,
            Plus,
        }

        RankingOverview overview;

        RankStatus rankStatus = RankStatus.None;
        GradeStatus gradeStatus = GradeStatus.None;

        /// <summary>
        /// Holds the page names "Rank" and "Grade" that still wait to be shown. RenderPopup
        /// enqueues them in that order, and StartAnimation shows one page per dequeue.
        /// </summary>
        Queue<string> renderTypeQueue = new Queue<string>();

        public RankingRankNGradeDiffPopup()
        {
        }

        public Valvador.UI.PopupState Open(RankingOverview overview)
        {
            this.overview = overview;

            SetStatus();
            // RenderPopup reads the statuses, so SetStatus must run first. A false result means no
            // page was queued, and the popup stays hidden.
            if (RenderPopup(overview))
            {
                return ShowPopup();
            }

            return state;
        }

        /// <summary>
        /// Assigns the textures once. MakePixelPerfect then sizes each widget to its texture, so it
        /// must come after the assignments.
        /// </summary>
        protected override void OnFirstShow()
        {
            // 背景を設定する
            Find<UITexture>("Background").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("background", "com_bg_009");
            Find<UITexture>("Grade/GradeUp").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("game", "txt_grade_up");
            Find<UITexture>("Grade/GradeDown").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("game", "txt_grade_down");
            Find<UITexture>("Rank/RankUp").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("game", "txt_ranking_up");

            Find<UITexture>("Grade/GradeUp").MakePixelPerfect();
            Find<UITexture>("Grade/GradeDown").MakePixelPerfect();
            Find<UITexture>("Rank/RankUp").MakePixelPerfect();
        }

        /// <summary>
        /// Sets both statuses from the overview. Exactly one of Minus, None or Plus is chosen for
        /// each, so values left from an earlier Open are overwritten.
        /// </summary>
        private void SetStatus()
        {
            if (this.overview.rankingTeam.grade > this.overview.beforeGrade)
            {
                gradeStatus = GradeStatus.Plus;
            }
            else if (this.overview.rankingTeam.grade < this.overview.beforeGrade)
            {
                gradeStatus = GradeStatus.Minus;
            }
            else
            {
                gradeStatus = GradeStatus.None;
            }

            // A smaller rank number counts as a rise. For example, before 12 and now 5 gives Plus;
            // before 5 and now 12 gives Minus.
            if (this.overview.rankingTeam.rank < this.overview.beforeRank)
            {
                rankStatus = RankStatus.Plus;
            }
            else if (this.overview.rankingTeam.rank > this.overview.beforeRank)
            {
                // A before rank of 0 counts as no earlier rank, so a move from 0 to 30 is shown as
                // a rise rather than a fall.
                if (this.overview.beforeRank == 0)
                {
                    rankStatus = RankStatus.Plus;
                }
                else
                {
                    rankStatus = RankStatus.Minus;
                }
            }
            else
            {
                rankStatus = RankStatus.None;
            }
        }

        private bool RenderPopup(RankingOverview overview)
        {
            // Only a rank rise gets a page. A rank that fell or stayed the same adds nothing to
            // the queue.
            if (this.rankStatus == RankStatus.Plus)
            {
                // キューに入れる
                renderTypeQueue.Enqueue("Rank");
                Find<UILabel>("Rank/Center/Before").text = overview.beforeRank.ToString();
                Find<UILabel>("Rank/Center/After").text = overview.rankingTeam.rank.ToString();

                Find("Rank/RankUp").SetActive(true);
                // Tweens the rank-up stamp to unit scale over 0.5 seconds. The reset restarts the
                // tween, and its events go to this popup's GameObject.
                TweenScale t = TweenScale.Begin(Find("Rank/RankUp"), 0.5f, new Vector3(1, 1, 1));
                t.ResetToBeginning();
                t.eventReceiver = this.gameObject;
                Find < EffectManager > ("Rank/Center/UpEffect").Set(true);
            }
            // Unlike rank, a grade change in either direction queues the Grade page.
            if (this.gradeStatus == GradeStatus.Plus || this.gradeStatus == GradeStatus.Minus)
            {
                renderTypeQueue.Enqueue("Grade");
                Find<UILabel>("Grade/Center/Before/Value").text = overview.beforeGrade.ToString();
                Find<UILabel>("Grade/Center/After/Value").text = overview.rankingTeam.grade.ToString();

                // A previous grade of 0 hides the numeric Before value and shows the Before label
                // in its place.
                Find("Grade/Center/Before/Value").SetActive(overview.beforeGrade == 0 ? false : true);
                Find("Grade/Center/Before/Label").SetActive(overview.beforeGrade == 0 ? true : false);

                if (this.gradeStatus == GradeStatus.Plus)
                {
                    Find("Grade/GradeUp").SetActive(true);
                    TweenScale t = TweenScale.Begin(Find("Grade/GradeUp"), 0.5f, new Vector3(1, 1, 1));
                    t.ResetToBeginning();
                    t.eventReceiver = this.gameObject;
                    Find < EffectManager > ("Grade/Center/UpEffect").Set(true);
                }
                else
                {
                    Find("Grade/GradeDown").SetActive(true);
                    TweenScale t = TweenScale.Begin(Find("Grade/GradeDown"), 0.5f, new Vector3(1, 1, 1));
                    t.ResetToBeginning();
                    t.eventReceiver = this.gameObject;
                    Find < EffectManager > ("Grade/Center/UpEffect").Set(true);
                }
            }

            // Only the first queued page starts now; the remaining pages wait for background taps.
            if (renderTypeQueue.Count > 0)
            {
                StartAnimation(renderTypeQueue.Dequeue());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets all three stamp textures to a scale of 1000 on x and y, and hides both pages. Only
        /// the requested page is active after this. Its Center then fades to alpha 1 over one
        /// second.
        /// </summary>
        private void StartAnimation(string renderType)
        {
            Find<Transform>("Rank/RankUp").localScale = new Vector3(1000, 1000, 1);
            Find<Transform>("Grade/GradeUp").localScale = new Vector3(1000, 1000, 1);
            Find<Transform>("Grade/GradeDown").localScale = new Vector3(1000, 1000, 1);

            Find("Rank").SetActive(false);
            Find("Grade").SetActive(false);

            if (renderType == "Rank")
            {
                Find("Rank").SetActive(true);
                TweenAlpha t = TweenAlpha.Begin(Find("Rank/Center"), 1.0f, 1.0f);
                t.eventReceiver = this.gameObject;
                t.ResetToBeginning();
            }
            else
            {
                Find("Grade").SetActive(true);
                TweenAlpha t = TweenAlpha.Begin(Find("Grade/Center"), 1.0f, 1.0f);
                t.eventReceiver = this.gameObject;
                t.ResetToBeginning();
            }
        }

        /// <summary>
        /// Each tap shows the next queued page. With one rank page and one grade page queued, the
        /// first tap shows Grade and the second tap closes the popup.
        /// </summary>
        public void OnClickBackground(GameObject sender)
        {
            if (renderTypeQueue.Count > 0)
            {
                StartAnimation(renderTypeQueue.Dequeue());
            }
            else
            {
                Close();
            }
        }
    }
}
