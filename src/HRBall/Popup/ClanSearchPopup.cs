/*
 * Edits the team and name filters for a clan search. It works on clanSearch.Copy(), or on a new
 * ClanSearch when null is passed. Each TeamOrigin value has a button under Team named by
 * GetShortName, and that button's normal sprite is its only selection state. Clicks toggle the
 * sprite between on and off. On OK, the teams whose button shows the on sprite become selectTeam,
 * and the text box value becomes searchTeamName.
 */
using HRBall.DataModel;
using Valvador.NGUI;
using Valvador.UI;
using System;
using System.Collections.Generic;

namespace HRBall.Popup
{
    public class ClanSearchPopup : NGUIPopup
    {
        ClanSearch clanSearch;

        public PopupState<ClanSearch> Open(ClanSearch clanSearch)
        {
            this.clanSearch = clanSearch != null ? clanSearch.Copy() : new ClanSearch();
            return this.ShowPopup<ClanSearch>();
        }

        protected override void OnFirstShow()
        {
            foreach (TeamOrigin team in Enum.GetValues(typeof(TeamOrigin))) {
                // The team is copied into a local so that each click handler captures its own
                // value.
                TeamOrigin curr = team;
                EventDelegate.Add(Find<UIButton>("Team/{0}", curr.GetShortName()).onClick, () => { OnClickTeam(curr); });
            }
        }

        protected override void OnShow()
        {
            foreach (TeamOrigin team in Enum.GetValues(typeof(TeamOrigin))) {
                TeamOrigin curr = team;

                // A null selectTeam shows every button off. After an OK it is always a list, which
                // may be empty.
                if (clanSearch.selectTeam == null) {
                    //최초 진입 시 모두 선택이 되있기 때문에 선택이 안되도록 지정
                    Find<UIButton>("Team/{0}", curr.GetShortName()).normalSprite = "MissionPannel_off";
                }
                else {
                    Find<UIButton>("Team/{0}", curr.GetShortName()).normalSprite = clanSearch.selectTeam.Contains(curr) ? "MissionPannel_on" : "MissionPannel_off";
                }
            }

            // The name box is cleared on every show, so a previous searchTeamName is not shown
            // again.
            Find<UIInput>("Name/TextBox").value = string.Empty;
        }

        protected override void OnResult(PopupResults result)
        {
            if (result == PopupResults.OK) {
                // selectTeam is rebuilt from the sprite states alone. Teams switched off are
                // dropped, and if none are on the result is an empty list rather than null.
                clanSearch.selectTeam = new List<TeamOrigin>();

                foreach (TeamOrigin team in Enum.GetValues(typeof(TeamOrigin))) {
                    TeamOrigin curr = team;

                    if (Find<UIButton>("Team/{0}", curr.GetShortName()).normalSprite == "MissionPannel_on") {
                        clanSearch.selectTeam.Add(curr);
                    }
                }

                clanSearch.searchTeamName = Find<UIInput>("Name/TextBox").value;
                
                state.ResultParam = clanSearch;
            }

            base.OnResult(result);
        }

        void OnClickTeam(TeamOrigin curr)
        {
            // Any sprite name other than the off name becomes off. Only the off sprite turns on.
            Find<UIButton>("Team/{0}", curr.GetShortName()).normalSprite = Find<UIButton>("Team/{0}", curr.GetShortName()).normalSprite == "MissionPannel_off" ? "MissionPannel_on" : "MissionPannel_off";
        }
    }
}
