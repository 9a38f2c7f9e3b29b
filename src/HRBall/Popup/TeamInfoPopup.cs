/*
 * Team profile popup for the player's own team, a friend's team or another team. The static Open
 * requests team info from the server, opens the popup with the response, and then calls onOpen if
 * one was given; the instance Open stores the id and data before showing. OnShow picks which
 * buttons appear from the info type, and Refresh writes the labels, logo, main player and title
 * from teamInfo. OnSyncPlayers and OnSyncTeam copy fresh values from CommonData into teamInfo for
 * the own team and then redraw.
 */
using UnityEngine;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;
using Valvador.Resource;

namespace HRBall.Popup
{
    public class TeamInfoPopup : NGUIPopup
    {

        TeamInfo teamInfo;
        long teamId;

        public static void Open()
        {
            // Shows the signed-in team by passing CommonData.team.userId as the team id.
            Open(CommonData.team.userId);
        }

        public static void Open(long teamId, System.Action onOpen = null)
        {
            // The popup opens only inside the response callback, once the data has arrived.
            UIManager.Instance.WaitForResponse<TeamInfo>(
                HttpApi.GetTeamInfo(teamId),
                (TeamInfo res) =>
                {
                    UIManager.Instance.Popup<TeamInfoPopup>().Open(teamId, res);

                    if (onOpen != null)
                    {
                        // Called after the instance Open, so onOpen runs with the popup already
                        // shown.
                        onOpen();
                    }
                }
            );
        }

        public PopupState Open(long teamId, TeamInfo teamInfo)
        {
            this.teamId = teamId;
            this.teamInfo = teamInfo;
            return ShowPopup();
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Add(Find<UIButton>("Order").onClick, OnClickOrder);
            EventDelegate.Add(Find<UIButton>("Content/RequestFriend").onClick, OnClickRequestFriend);
            EventDelegate.Add(Find<UIButton>("Content/Visit").onClick, OnClickVisit);
            EventDelegate.Add(Find<UIButton>("Content/ChangeMainPlayer").onClick, OnClickChangeMainPlayer);
            EventDelegate.Add(Find<UIButton>("Content/Record/Detail").onClick, OnClickRecordBtn);
            EventDelegate.Add(Find<UIButton>("Content/Achieve/Detail").onClick, OnClickAchieveBtn);
            EventDelegate.Add(Find<UIButton>("Content/Item").onClick, OnClickItemBtn);
        }

        protected override void OnShow()
        {
            // Visit appears only for friends and RequestFriend only for other teams;
            // ChangeMainPlayer, the achievement detail and the item button appear only for the own
            // team.
            Find("Content/Visit").SetActive(teamInfo.type == TeamInfoType.FRIEND);
            Find("Content/RequestFriend").SetActive(teamInfo.type == TeamInfoType.OTHER);
            Find("Content/ChangeMainPlayer").SetActive(teamInfo.type == TeamInfoType.MY);
            Find("Content/Achieve/Detail").SetActive(teamInfo.type == TeamInfoType.MY);
            Find("Content/Achieve/Detail/New").SetActive(teamInfo.newTitle);
            Find("Content/Item").SetActive(teamInfo.type == TeamInfoType.MY);
            // Refresh below sets this object's visibility again from teamInfo.title, so that value
            // is the one that stays visible.
            Find("Content/Achieve/Texture").SetActive(CommonData.team.title != null);

            Refresh();
        }

        void OnSyncPlayers()
        {
            // Only the own team is refreshed from CommonData; other teams are left unchanged.
            if (teamInfo.type != TeamInfoType.MY)
            {
                return;
            }
            // The main player becomes the entry in CommonData.players flagged as mainPlayer.
            teamInfo.mainPlayer = CommonData.players.Find(p => p.mainPlayer);
            teamInfo.power = CommonData.TeamPower;
            Refresh();
        }

        void OnSyncTeam()
        {
            // Refresh runs for every type, but only the own team's title is copied.
            if (teamInfo.type == TeamInfoType.MY)
            {
                teamInfo.title = CommonData.team.title;
            }
            Refresh();
        }

        void Refresh()
        {
            // title04 is used for the own team and title03 for other teams.
            Find<UILabel>("Title/Label").text = teamInfo.type != TeamInfoType.MY ? Localization.Get("singleLeague_teamInfo_title03") : Localization.Get("singleLeague_teamInfo_title04");
            
            // preferedTeam is read with .Value, so it must hold a value here.
            SpriteStyles.LargeTeamLogo(
                Find<UISprite>("Content/Logo"),
                teamInfo.preferedTeam.Value
            );
            
            // "{0:#,##0}" groups thousands with no decimals, e.g. 1234567 shows as 1,234,567 under
            // a culture that uses comma separators.
            Find<UILabel>("Content/TP/Value").Text("{0:#,##0}", teamInfo.power);
            Find<UILabel>("Content/TeamName/Value/Label").text = teamInfo.name;
            Find<UILabel>("Content/TeamLevel/Value/Label").Text("Lv.{0}", teamInfo.level);
            Find<UILabel>("Content/TeamFame/Value/Label").Text("{0:#,##0}", teamInfo.fame);
            Find<UILabel>("Content/RankingGrade/Value/Label").Text("Lv.{0}", teamInfo.rankingGrade);
            Find<UILabel>("Content/RankingRank/Value/Label").Text("{0:#,##0}", teamInfo.rankingRank);

            Find<Valvador.Data.DataHolder>("Content/MainPlayer").Data = teamInfo.mainPlayer;

            Find("Content/Achieve/Texture").SetActive(teamInfo.title != null);
            Find("Content/Achieve/Detail/New").SetActive(teamInfo.newTitle);

            if (teamInfo.title != null)
            {
                // The frame texture is chosen by the title level padded to two digits, e.g. level
                // 3 loads "spacial_title_frame_03" from "common".
                Find <UITexture> ("Content/Achieve/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("common", string.Format("spacial_title_frame_{0:D2}", teamInfo.title.level));
                Find<UILabel> ("Content/Achieve/Texture/Header").text = teamInfo.title.header;
                Find<UILabel> ("Content/Achieve/Texture/Title").text = teamInfo.title.title;
            }

            // AI teams get the achievement detail, record detail and friend request buttons
            // disabled.
            Find<UIButton>("Content/Achieve/Detail").isEnabled = !teamInfo.aiTeam;

            Find<UIButton>("Content/Record/Detail").isEnabled = !teamInfo.aiTeam;
            Find<UIButton>("Content/RequestFriend").isEnabled = !teamInfo.aiTeam;
        }

        void OnClickRequestFriend()
        {
            FriendPopup.Open(teamId);
        }

        void OnClickVisit()
        {
            View.TeamFacilitiesFriendView.ShowFriendView(teamId);
            // Closes after switching to the friend's facilities view.
            Close();
        }

        void OnClickChangeMainPlayer()
        {
            UIManager.Instance.Popup<ChangeMainPlayerPopup>().Open();
        }

        void OnClickOrder()
        {
            // The own team opens the lineup without an id; other teams pass teamId.
            if (teamInfo.type == TeamInfoType.MY)
            {
                UIManager.Instance.Popup<LineupPopup>().Open();
            }
            else
            {
                UIManager.Instance.Popup<LineupPopup>().Open(teamId);
            }
        }

        void OnClickRecordBtn()
        {
            TeamInfoRecordPopup.Open(teamId);
        }

        void OnClickAchieveBtn()
        {
            // If the lobby view is active, SetEmblemBadge is called on the current view cast to
            // LobbyView before the title popup opens; the cast assumes the current view is that
            // lobby.
            if (UIManager.Instance.View<View.LobbyView>().isActiveAndEnabled)
            {
                (UIManager.Instance.CurrentView as View.LobbyView).SetEmblemBadge();
            }
            UIManager.Instance.Popup<TeamInfoTitlePopup>().Open();
            // Hides the New marker locally only; teamInfo.newTitle is unchanged, so a later
            // Refresh shows it again.
            Find("Content/Achieve/Detail/New").SetActive(false);
        }

        void OnClickItemBtn()
        {
            UIManager.Instance.Popup<TeamInfoIngameItemPopup>().Open();
        }
    }
}
