/*
 * Shows the season's rank-reward table as a scrolling list, one row per rank range with its reward
 * items. The row whose range contains the player's current rank is marked by enabling its root
 * sprite. The overview passed to Open supplies both the table and that rank, and it is read again
 * on every show and for every row drawn.
 */
namespace HRBall.Popup
{
    using DataModel;
    using Valvador.Data;
    using Valvador.NGUI;
    using Valvador.Resource;
    using Valvador.UI;
    using UnityEngine;

    public class RankingRewardPopup : NGUIPopup
    {
        /// <summary>
        /// Read by OnShow for the table and by DrawItem for the player's rank.
        /// </summary>
        private RankingOverview rankingOverview;

        public PopupState Open(RankingOverview rankingOverview)
        {
            this.rankingOverview = rankingOverview;
            this.ShowPopup();
            return this.state;
        }

        /// <summary>
        /// The row callback is bound once, on the first show only.
        /// </summary>
        protected override void OnFirstShow()
        {
            this.Find<DataScrollPanel>("List/Scroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.DrawItem);
        }

        protected override void OnShow()
        {
            // Runs on each show, so the list always receives the table of the overview passed to
            // the latest Open.
            this.Find<DataHolder>("List/Scroll/Data").Data = this.rankingOverview.rankingRankRewardTable;
        }

        private void DrawItem(GameObject go, object value)
        {
            RankingRankReward rankingRankReward = value as RankingRankReward;
            // Rows alternate by the character code of the last letter in the row's name: a name
            // ending in '3' (code 51, odd) gets table_blue_3, and one ending in '2' (code 50,
            // even) gets table_blue_2.
            UIUtils.Find<UISprite>(go, "Grade").spriteName = go.name[go.name.Length - 1] % 2 != 0
                ? "table_blue_3"
                : "table_blue_2";
            UIUtils.Find<UISprite>(go, "Item").spriteName = go.name[go.name.Length - 1] % 2 != 0
                ? "table_blue_3"
                : "table_blue_2";
            // A single-rank row uses format text03, while a range such as 4 to 10 uses text04 with
            // both ends.
            UIUtils.Find<UILabel>(go, "Grade/Label").text = rankingRankReward.fromRank != rankingRankReward.toRank
                ? string.Format(Localization.Get("rankMatch_rankReward_text04"), rankingRankReward.fromRank,
                    rankingRankReward.toRank)
                : string.Format(Localization.Get("rankMatch_rankReward_text03"), rankingRankReward.fromRank);
            // A toRank of -1 marks an open-ended last range, so the label becomes the start rank
            // followed by a line with "~".
            if (rankingRankReward.toRank == -1)
            {
                UIUtils.Find<UILabel>(go, "Grade/Label").text =
                    string.Format(Localization.Get("rankMatch_rankReward_text03"), rankingRankReward.fromRank) + "\n~";
            }
            // The row's root sprite is enabled only for the range that contains the player's rank.
            UIUtils.Find<UISprite>(go, string.Empty).Enabled(GetRewardTable(rankingRankReward.fromRank, rankingRankReward.toRank,
                this.rankingOverview.rankingTeam.rank));
            // Every item child is hidden first, so a reused row does not keep items from a longer
            // reward list.
            for (int i = 0; i < UIUtils.Find(go, "Item").transform.childCount; i++)
            {
                UIUtils.Find(go, "Item").transform.GetChild(i).gameObject.SetActive(false);
            }
            for (int j = 0; j < rankingRankReward.rankRewards.Count; j++)
            {
                UIUtils.Find<UITexture>(go, "Item/{0}/Icon", j).mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item",
                    rankingRankReward.rankRewards[j].resourceInfo.imageSmallFileName);
                string empty = rankingRankReward.rankRewards[j].itemType == "ASSET" ? " " : " x ";
                UIUtils.Find<UILabel>(go, "Item/{0}/Label", j).text = string.Format("{0}{1}{2}",
                    rankingRankReward.rankRewards[j].resourceInfo.itemNameJp, empty, rankingRankReward.rankRewards[j].amount);
                // The items stack vertically around the row centre at y = h·(n−1−2j)/2. With 3
                // items and icon height 40 they sit at 40, 0 and -40; children "Item/0" through
                // "Item/n-1" must exist.
                UIUtils.Find<Transform>(go, "Item/{0}", j).localPosition = new Vector2(-70f,
                    UIUtils.Find<UITexture>(go, "Item/{0}/Icon", j).localSize.y * (rankingRankReward.rankRewards.Count - 1 - 2 * j) / 2f);
                UIUtils.Find(go, "Item/{0}", j).SetActive(true);
            }
        }

        /// <summary>
        /// Ranges are inclusive at both ends, and a toRank of -1 has no upper bound: fromRank 101
        /// with toRank -1 matches rank 250.
        /// </summary>
        private bool GetRewardTable(int fromRank, int toRank, int rank)
        {
            if (toRank == -1)
            {
                return rank >= fromRank;
            }
            return fromRank <= rank && toRank >= rank;
        }
    }
}
