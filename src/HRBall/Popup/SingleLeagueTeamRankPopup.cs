/*
 * Shows the league standings table and a character comment about the user's team. Open first runs
 * SetRateNRank, which writes games behind, team name and rank into each entry of
 * schedule.teamStats in place. RenderPopup then copies those entries into numbered rows, and
 * RenderMent picks a character image and a localized line from the user's team rank and the
 * MentType. Both render steps read the rank and gb that SetRateNRank writes, so it must run first.
 * The comment is either set at once or typed out by a coroutine.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.Http;
using Valvador.Resource;
using Valvador.UI;
using HRBall.View;
using Valvador.Data;
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;
using Valvador.NGUI;

namespace HRBall.Popup
{
    public class SingleLeagueTeamRankPopup : NGUIPopup
    {

        #region Open

        /// <summary>
        /// The order matters: ranks and games behind are computed into the schedule before the
        /// table or the comment reads them.
        /// </summary>
        public PopupState Open(SingleLeagueView view, SingleLeagueSchedule schedule, MentType type, bool isAnimation = false)
        {
            SetRateNRank(schedule);
            RenderPopup(view, schedule.teamStats);
            ShowLayer();

            RenderMent(schedule.teamStats, type, isAnimation);

            return state;
        }

        private void RenderMent(List<SingleLeagueTeamStats> teamStats, MentType type, bool isAnimation)
        {
            // Reads the rank that SetRateNRank just assigned to the entry whose teamId is the
            // user's id.
            var ranking = teamStats.Find(p => p.teamId == CommonData.user.id).rank;
            var characterNum = 0;
            var ment = string.Empty;

            // PostSeason ignores the ranking and always uses the chara09 line with the second mini
            // character image.
            if (type == MentType.PostSeason)
            {
                ment = Localization.Get("singleLeague_teamRecord_chara09");
                Find<UITexture>("Comment/Char").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("2dmodel", "charac_mini_02");
            }
            else
            {
                switch (ranking)
                {
                    case 1:
                        characterNum = 1;
                        Find<UITexture>("Comment/Char").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("2dmodel", "charac_mini_01");
                        break;
                    case 2:
                        characterNum = 2;
                        Find<UITexture>("Comment/Char").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("2dmodel", "charac_mini_02");
                        break;
                    case 3:
                        characterNum = 3;
                        Find<UITexture>("Comment/Char").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("2dmodel", "charac_mini_03");
                        break;
                    default:
                        characterNum = 4;
                        Find<UITexture>("Comment/Char").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("2dmodel", "charac_mini_04");
                        break;
                }
                // Builds the key from the rank slot plus 4 for Regular. For example, rank 2 in
                // Regular gives 2+4=6, so "singleLeague_teamRecord_chara06", and RegularFinish
                // gives chara02. Every rank below 3 shares slot 4, so chara08 or chara04.
                ment = Localization.Get("singleLeague_teamRecord_chara0" + (characterNum + (type == MentType.Regular ? 4 : 0)));
            }

            if (isAnimation)
            {
                StartCoroutine(PlayAnimation(ment));                
            }
            else
            {
                Find<UILabel>("Comment/TextBox/Label").text = ment;
            }
        }

        /// <summary>
        /// Types the comment out one character every 0.03 s, so a 40-character line takes about 1.2
        /// s to finish. An empty comment leaves the label blank.
        /// </summary>
        private IEnumerator PlayAnimation(string ment)
        {
            var mentCount = ment.Length;

            Find<UILabel>("Comment/TextBox/Label").text = string.Empty;
            for (var i = 0; i < mentCount; i++)
            {
                yield return new WaitForSeconds(0.03f);
                Find<UILabel>("Comment/TextBox/Label").text = ment.Substring(0, i + 1);
            }
        }

        #endregion

        #region RenderPopup

        private void RenderPopup(SingleLeagueView view, List<SingleLeagueTeamStats> teamStats)
        {
            // Rows in the hierarchy are 1-based: entry i fills "Team/{i+1}", so the prefab needs
            // at least as many rows as there are teamStats entries.
            for (var i = 0; i < teamStats.Count; i++)
            {
                Find<UILabel>("Team/{0}/Ranking/Label", i + 1).text = teamStats[i].rank.ToString();
                SpriteStyles.MediumTeamLogo(Find<UISprite>("Team/{0}/TeamName/Sprite", i + 1), view.GetGameTeamDic()[teamStats[i].teamId].team.preferedTeam.Value);
                Find<UILabel>("Team/{0}/Game/Label", i + 1).text = teamStats[i].g.ToString();
                Find<UILabel>("Team/{0}/Win/Label", i + 1).text = teamStats[i].w.ToString();
                Find<UILabel>("Team/{0}/Lose/Label", i + 1).text = teamStats[i].l.ToString();
                Find<UILabel>("Team/{0}/Draw/Label", i + 1).text = teamStats[i].d.ToString();
                // The format has no digit placeholder before the point, so a rate below 1 prints
                // with no leading zero.
                Find<UILabel>("Team/{0}/WinRate/Label", i + 1).text = string.Format("{0:.##0}", teamStats[i].wr);
                Find<UILabel>("Team/{0}/GB/Label", i + 1).text = teamStats[i].gb.ToString();
                Find("Team/{0}/My", i + 1).SetActive(teamStats[i].teamId == CommonData.team.userId);
            }
        }

        #endregion

        #region SetRateNRank Func

        /// <summary>
        /// Treats the first entry as the leader, so teamStats must already be sorted best first.
        /// </summary>
        private void SetRateNRank(SingleLeagueSchedule schedule)
        {
            var rate = 1;
            double gb;

            for (var count = 0; count < schedule.teamStats.Count; count++)
            {
                // Games behind the leader is half the win gap plus the loss gap. For example, a
                // 10-4 leader and a 7-6 team give (3 + 2) / 2 = 2.5, and the leader itself gets 0.
                gb = (schedule.teamStats[0].w - schedule.teamStats[count].w + (schedule.teamStats[count].l - schedule.teamStats[0].l)) / 2.0;
                schedule.teamStats[count].gb = gb;
                schedule.teamStats[count].teamName = schedule.gameTeams.Find(p => p.team.userId == schedule.teamStats[count].teamId).team.name;

                if (count != 0)
                {
                    // Teams with exactly equal win rates share a rank, and the next different rate
                    // takes its position number. For example, rates .600, .550, .550, .500 give
                    // ranks 1, 2, 2, 4.
                    if (!Equals(schedule.teamStats[count].wr, schedule.teamStats[count - 1].wr))
                    {
                        rate = count + 1;
                    }
                }
                
                schedule.teamStats[count].rank = rate;
            }
        }

        #endregion        

        /// <summary>
        /// Selects the comment: PostSeason uses a fixed line, Regular adds 4 to the rank slot, and
        /// RegularFinish uses the slot as is.
        /// </summary>
        public enum MentType
        {
            Regular,
            PostSeason,
            RegularFinish
        }
    }
}
