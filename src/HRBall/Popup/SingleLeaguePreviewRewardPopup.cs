/*
 * Shows single-league reward tables in a four-page NGUI popup. The reward data either comes from
 * the caller through Open(info) or is fetched by a POST request in a coroutine. Both paths store
 * it in the shared reward field and call SetInfo, which fills all four pages at once and then
 * shows the first page. The left and right buttons move pageNum between 0 and 3. Each move calls
 * ShowPageInfo, which activates one page and updates the buttons and the page-indicator spots.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HRBall.Popup
{
    public class SingleLeaguePreviewRewardPopup : NGUIPopup
    {

        /// <summary>
        /// Every SetInfoPage method reads this, so it must be assigned before SetInfo runs.
        /// </summary>
        private SingleLeagueRewardInfo singleLeagueRewardInfo;

        /// <summary>
        /// Index of the visible page, kept in 0..3 by the click handlers and reset to 0 by SetInfo.
        /// </summary>
        private int pageNum;

        public void Open()
        {
            // The coroutine runs on the UI manager's instance. The popup is shown only after the
            // request succeeds, so on an HTTP error it never opens.
            Valvador.UI.UIManager.Instance.StartCoroutine(GetSingleLeagueRewardInfo());
        }

        public PopupState Open(SingleLeagueRewardInfo singleLeagueRewardInfo)
        {
            // Must be stored first, because SetInfo reads this field rather than taking a
            // parameter.
            this.singleLeagueRewardInfo = singleLeagueRewardInfo;
            SetInfo();
            return ShowPopup();
        }

        protected override void OnFirstShow()
        {
            // Each button's onClick gets two delegates: the page change registered here, then the
            // click sound added below.
            EventDelegate.Add(Find<UIButton>("PageLeftBtn").onClick, new EventDelegate.Callback(OnClick_PageLeftBtn));
            EventDelegate.Add(Find<UIButton>("PageRightBtn").onClick, new EventDelegate.Callback(OnClick_PageRightBtn));

            EventDelegate.Add(Find<UIButton>("PageLeftBtn").onClick, () => { SoundManager.Instance.PlaySoundByKey("COMMON_RADIO_BTN"); });
            EventDelegate.Add(Find<UIButton>("PageRightBtn").onClick, () => { SoundManager.Instance.PlaySoundByKey("COMMON_RADIO_BTN"); });
        }

        private void SetInfo()
        {
            // Every load of data starts the reader on page 0, whatever page was open before.
            pageNum = 0;
            SetInfoPage_0();
            SetInfoPage_1();
            SetInfoPage_2();
            SetInfoPage_3();
            ShowPageInfo();
        }

        private void SetInfoPage_0()
        {
            GameObject roundFinishReward = Find("Page_0/Round");
            // There are always exactly three round labels. Rewards past the third are ignored and
            // missing ones are blanked, so with 2 rewards label 2 gets an empty string.
            for (int i = 0; i < 3; i++)
            {
                if (i < singleLeagueRewardInfo.roundFinishReward.Count)
                {
                    roundFinishReward.Find<UILabel>("RewardDesc_{0}", i).text = singleLeagueRewardInfo.roundFinishReward[i];
                }
                else
                {
                    roundFinishReward.Find<UILabel>("RewardDesc_{0}", i).text = string.Empty;
                }
            }

            GameObject regularSeason = Find("Page_0/RegularSeason/Desc");

            // Every difficulty value is looked up in regularRankReward. Label paths combine the
            // enum name with the row index, such as "<difficulty>/0/Rank/Label". Only rows 0 to
            // Count-1 are written.
            foreach (SingleLeagueDifficultyEnum difficult in System.Enum.GetValues(typeof(SingleLeagueDifficultyEnum)))
            {
                List<RankRewardInfo> reward = singleLeagueRewardInfo.regularRankReward[difficult];
                for (int i = 0; i < reward.Count; i++)
                {
                    regularSeason.Find<UILabel>("{0}/{1}/Rank/Label", difficult.ToString(), i).text = reward[i].rank.ToString();
                    regularSeason.Find<UILabel>("{0}/{1}/ItemName/Label", difficult.ToString(), i).text = reward[i].rewardItem.resourceInfo.itemNameJp;
                    regularSeason.Find<UILabel>("{0}/{1}/Count/Label", difficult.ToString(), i).text = reward[i].rewardItem.amount.ToString();
                }
            }
        }

        private void SetInfoPage_1()
        {
            GameObject regularSeasonFail = Find("Page_1/RegularSeasonPersonalTop/Fail");
            foreach (SingleLeagueDifficultyEnum difficult in System.Enum.GetValues(typeof(SingleLeagueDifficultyEnum)))
            {
                // One label per difficulty, named after the enum value, in the Fail group.
                regularSeasonFail.Find<UILabel>("{0}", difficult.ToString()).text = singleLeagueRewardInfo.regularTopPlayerRewar[difficult];
            }

            GameObject regularTopNormal = Find("Page_1/RegularSeasonPersonalTop/Success/Desc");
            int matchIndex = 0;
            // Caps the table at 12 rows. The collection's enumeration order decides which record
            // lands in which row.
            int allRecordCount = 12;
            foreach (var topPlayerRank in singleLeagueRewardInfo.regularTopPlayerRewardHardDifficulty)
            {
                if (matchIndex >= allRecordCount)
                {
                    break;
                }
                // The record name is a localization key taken from the entry's key and then
                // translated.
                regularTopNormal.Find<UILabel>("{0}/Record/Label", matchIndex).text = Localization.Get(topPlayerRank.Key.GetLocalization());
                regularTopNormal.Find<UILabel>("{0}/Value/Label", matchIndex).text = topPlayerRank.Value.value.ToString();
                regularTopNormal.Find<UILabel>("{0}/Skill/Label", matchIndex).text = topPlayerRank.Value.rewardName;
                matchIndex++;
            }
        }

        private void SetInfoPage_2()
        {
            GameObject postSeason = Find("Page_2/PostSeason/Desc");

            foreach (SingleLeagueDifficultyEnum difficult in System.Enum.GetValues(typeof(SingleLeagueDifficultyEnum)))
            {
                List<RankRewardInfo> reward = singleLeagueRewardInfo.postseasonRankReward[difficult];
                for (int i = 0; i < reward.Count; i++)
                {
                    postSeason.Find<UILabel>("{0}/{1}/Rank/Label", difficult.ToString(), i).text = reward[i].rank.ToString();
                    postSeason.Find<UILabel>("{0}/{1}/ItemName/Label", difficult.ToString(), i).text = reward[i].rewardItem.resourceInfo.itemNameJp;
                    postSeason.Find<UILabel>("{0}/{1}/Count/Label", difficult.ToString(), i).text = reward[i].rewardItem.amount.ToString();
                }
            }
        }

        private void SetInfoPage_3()
        {
            GameObject regularSeason = Find("Page_3/RegularSeason/Desc");
            foreach (SingleLeagueDifficultyEnum difficult in System.Enum.GetValues(typeof(SingleLeagueDifficultyEnum)))
            {
                List<int> reward = singleLeagueRewardInfo.teamfameReward[difficult];
                // Labels 0..5 take the first six entries of the list, so each difficulty's list
                // needs at least six entries.
                for (int i = 0; i <= 5; i++)
                {
                    regularSeason.Find<UILabel>("{0}/{1}/Label", difficult.ToString(), i).text = reward[i].ToString();
                }
            }

            GameObject postSeason = Find("Page_3/PostSeason/Desc");
            foreach (SingleLeagueDifficultyEnum difficult in System.Enum.GetValues(typeof(SingleLeagueDifficultyEnum)))
            {
                // This is the same teamfameReward list as the regular-season block; the
                // post-season values start at index 6.
                List<int> reward = singleLeagueRewardInfo.teamfameReward[difficult];
                // Writes only the labels 0 through Count-7, from the post-season entries 6 on; with
                // 13 entries that is 0..6, and with fewer than 7 entries nothing is written.
                for (int i = 0; i <= reward.Count - 7; i++)
                {
                    postSeason.Find<UILabel>("{0}/{1}/Label", difficult.ToString(), i).text = reward[i + 6].ToString();
                }
            }
        }

        private void ShowPageInfo()
        {
            // Exactly one page object is active, the one matching pageNum.
            Find("Page_0").SetActive(pageNum == 0);
            Find("Page_1").SetActive(pageNum == 1);
            Find("Page_2").SetActive(pageNum == 2);
            Find("Page_3").SetActive(pageNum == 3);
            SetPageButtonState();
            SetSpotImage();
        }

        private void SetPageButtonState()
        {
            // The left button is disabled on the first page and the right one on the last,
            // matching the clamps in the click handlers.
            Find<UIButton>("PageLeftBtn").isEnabled = pageNum != 0;
            Find<UIButton>("PageRightBtn").isEnabled = pageNum != 3;
        }

        private void SetSpotImage()
        {
            // The spot for the current page shows "page_on" and the other three show "page_off".
            Find<UISprite>("Spots/Spot_0").spriteName = pageNum == 0 ? "page_on" : "page_off";
            Find<UISprite>("Spots/Spot_1").spriteName = pageNum == 1 ? "page_on" : "page_off";
            Find<UISprite>("Spots/Spot_2").spriteName = pageNum == 2 ? "page_on" : "page_off";
            Find<UISprite>("Spots/Spot_3").spriteName = pageNum == 3 ? "page_on" : "page_off";
        }

        private IEnumerator GetSingleLeagueRewardInfo()
        {
            // The finally block below clears this flag on both the success path and the yield
            // break after an error.
            Loading = true;

            try
            {
                using (var req = HttpApi.Request("POST", "/get-singleleague-reward-info"))
                {
                    // Suspends the coroutine until the response arrives.
                    yield return req.Send();
                    if (req.IsError)
                    {
                        HRBall.Common.HRBallUIManager.HandleHttpError(req);
                        yield break;
                    }
                    // The reward info is read from the response's "data" entry before the pages
                    // are filled and the popup is shown.
                    singleLeagueRewardInfo = req.DictPrm<SingleLeagueRewardInfo>("data");
                    SetInfo();
                    ShowPopup();
                }
            }
            finally
            {
                Loading = false;
            }
        }

        private void OnClick_PageLeftBtn()
        {
            // The guard keeps pageNum at 0 or above. ShowPageInfo still runs even when the page
            // does not change.
            if (pageNum > 0)
            {
                pageNum--;
            }
            ShowPageInfo();
        }

        private void OnClick_PageRightBtn()
        {
            // Mirrors the left handler, with 3 as the upper bound for the four pages.
            if (pageNum < 3)
            {
                pageNum++;
            }
            ShowPageInfo();
        }
    }
}
