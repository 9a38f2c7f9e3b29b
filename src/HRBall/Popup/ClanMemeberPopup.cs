/*
 * Lists clan members in a scroll panel and reorders them on request. Open stores the caller's list
 * and a default sorting of position, descending. OnShow binds the list to the panel's DataHolder,
 * whose RenderItem callback fills each row. The sort button opens ClanMemeberSortPopup with the
 * current sorting. On OK the chosen sorting is stored, and ClanMemberSortList reorders the same
 * list in place and binds it again. The detail button on a row reads that row's member from its
 * DataHolder and opens TeamInfoPopup.
 */
using HRBall.DataModel;
using Valvador.UI;
using System.Collections.Generic;
using System;
using UnityEngine;
using Valvador.NGUI;

namespace HRBall.Popup
{
    public class ClanMemeberPopup : NGUIPopup
    {
        private List<ClanMember> members;
        private ClanMemberSorting clanMemberSorting;

        public PopupState Open(List<ClanMember> members)
        {
            // The list is kept by reference, so a later in-place Sort also reorders the caller's
            // List.
            this.members = members;

            this.clanMemberSorting = new ClanMemberSorting() {
                clanMemberSort = ClanMemberSort.POSITION,
                clanSortOrder = ClanSortOrder.DESC,
            };

            return ShowPopup();
        }

        protected override void OnFirstShow()
        {
            // OnCreateItem wires a row's button when the row object is created. RenderItem fills
            // the row for each bound member.
            Find<DataScrollPanel>("List/Scroll/Data").OnCreateItem = OnCreateAttendanceList;
            Find<DataScrollPanel>("List/Scroll/Data").RenderItem = DrawAttendanceList;
            
            EventDelegate.Add(Find<UIButton>("Frame/SortBtn").onClick, OnClickSortBtn);
        }

        protected override void OnShow()
        {
            Find<UILabel>("Frame/Bar/Count").text = this.members.Count.ToString();
            Find<Valvador.Data.DataHolder>("List/Scroll/Data").Data = this.members;
        }

        //정렬 선택 팝업
        void OnClickSortBtn() {
            PopupState<ClanMemberSorting> state = UIManager.Instance.Popup<ClanMemeberSortPopup>().Open(this.clanMemberSorting);
            // The result is read from the captured state's ResultParam, not from the callback
            // argument.
            state.OnOK = p => {
                this.clanMemberSorting = state.ResultParam;
                ClanMemberSortList(clanMemberSorting);
            };
        }

        void OnCreateAttendanceList(GameObject go) {
            // The handler captures the row object, not a member. A click reads whichever member
            // the row's DataHolder holds at that moment.
            EventDelegate.Add(UIUtils.Find<UIButton>(go, "TeamInfoBtn").onClick, () => OnClickDetailBtn(go));
        }

        void DrawAttendanceList(GameObject go, object value) {
            ClanMember m = value as ClanMember;

            DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // joinedDtm is epoch milliseconds moved forward by a fixed nine hours, the same
            // conversion the sanction popup uses for its end time.
            DateTime dateTime = origin.AddMilliseconds(m.joinedDtm).AddHours(9);

            SpriteStyles.SmallTeamLogo(UIUtils.Find<UISprite>(go, "Logo"), m.preferedTeam);
            UIUtils.Find<UILabel>(go, "Level").text = string.Format("Lv.{0}", m.teamLevel);
            UIUtils.Find<UILabel>(go, "Id").text = m.name;

            UIUtils.Find<UILabel>(go, "Position").text = ClanPositionUtils.GetClanPositionName(m.clanPosition);
            // The format groups thousands, so 1234567 shows as "1,234,567".
            UIUtils.Find<UILabel>(go, "TP/Label").text = string.Format("{0:#,##0}", m.teamPower);

            UIUtils.Find<UILabel>(go, "Since/Date").text = string.Format("{0:yy/MM/dd}", dateTime);
            UIUtils.Find<UILabel>(go, "Date/Date").text = m.totalAttendance.ToString();
        }

        void OnClickDetailBtn(GameObject go) {
            var m = go.GetComponent<Valvador.Data.DataHolder>().Data as ClanMember;
            TeamInfoPopup.Open(m.userId, null);
        }

        /// <summary>
        /// Reorders members with several successive full sorts, and the last Sort call sets the
        /// final key. List.Sort is not a stable sort, so the order among equal keys from earlier
        /// passes is not guaranteed to carry over.
        /// </summary>
        void ClanMemberSortList(ClanMemberSorting clanMemberSorting) { // 참고: 기준, 순서
            if (clanMemberSorting.clanSortOrder == ClanSortOrder.ASC) { //오름차순
                members.Sort((x, y) => x.teamPower.CompareTo(y.teamPower));
                members.Sort((x, y) => x.joinedDtm.CompareTo(y.joinedDtm));
                // Position is the last of the common passes. POSITION has no branch below, so it
                // ends up ordered by clanPosition.
                members.Sort((x, y) => x.clanPosition.CompareTo(y.clanPosition));

                if (clanMemberSorting.clanMemberSort == ClanMemberSort.JOIN_DATE) {
                    members.Sort((x, y) => x.joinedDtm.CompareTo(y.joinedDtm));
                } else if (clanMemberSorting.clanMemberSort == ClanMemberSort.TP) {
                    members.Sort((x, y) => x.teamPower.CompareTo(y.teamPower));
                } else if(clanMemberSorting.clanMemberSort == ClanMemberSort.TOTAL_ATTENDANCE) {
                    members.Sort((x, y) => x.totalAttendance.CompareTo(y.totalAttendance));
                }
            } 
            else
            { //내림차순
                // Naming the parameters (y, x) reverses every comparison, which gives descending
                // order. For example, with teamPower values 5 and 9 the call compares 9 with 5, so
                // 9 comes first.
                members.Sort((y, x) => x.teamPower.CompareTo(y.teamPower));
                members.Sort((y, x) => x.joinedDtm.CompareTo(y.joinedDtm));
                members.Sort((y, x) => x.clanPosition.CompareTo(y.clanPosition));

                if (clanMemberSorting.clanMemberSort == ClanMemberSort.JOIN_DATE) {
                    members.Sort((y, x) => x.joinedDtm.CompareTo(y.joinedDtm));
                } else if (clanMemberSorting.clanMemberSort == ClanMemberSort.TP) {
                    members.Sort((y, x) => x.teamPower.CompareTo(y.teamPower));
                } else if (clanMemberSorting.clanMemberSort == ClanMemberSort.TOTAL_ATTENDANCE) {
                    members.Sort((y, x) => x.totalAttendance.CompareTo(y.totalAttendance));
                }
            }

            // The scroll goes back to its start position before the reordered list is bound again.
            Find<DataScrollPanel>("List/Scroll/Data").ResetPosition();
            Find<Valvador.Data.DataHolder>("List/Scroll/Data").Data = this.members;
        }

    }
}
