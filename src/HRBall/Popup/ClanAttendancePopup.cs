/*
 * Lists clan members with their attendance, fills the reward markers from the clan's daily
 * attendance, and re-sorts the list after a choice is made in a separate sort popup. Open stores
 * the members and the clan and resets the sort choice. OnFirstShow connects the row creation, row
 * drawing and sort button handlers once. OnShow updates the clan's attendance counters and pushes
 * the member list into the scroll panel. Sorting reorders the same member list in place and
 * assigns it to the panel again.
 */
using Valvador.Data;
using Valvador.UI;
using Valvador.NGUI;
using HRBall.DataModel;
using UnityEngine;
using System.Collections.Generic;
using Valvador.Http;
using Valvador;

namespace HRBall.Popup
{
	public class ClanAttendancePopup : NGUIPopup
	{
		//Params
		private List<ClanMember> members;
		/// <summary>
		/// The same Clan object the caller passed in; OnShow changes its attendance counters
		/// directly.
		/// </summary>
		private Clan myClan;
		
		//Methods
		
		public PopupState Open(List<ClanMember> members, Clan myClan)
		{
			this.members = members;
			this.myClan = myClan;
			// Only the choice handed to the sort popup is reset here; the members keep the order
			// they arrived in until a sort is applied.
			this.clanMemberSorting = new ClanMemberSorting { clanMemberSort = ClanMemberSort.POSITION, clanSortOrder = ClanSortOrder.DESC };
			return this.ShowPopup ();
		}
		
		protected override void OnFirstShow ()
		{
			this.Find<DataScrollPanel> ("List/Scroll/Data").OnCreateItem = this.OnCreateAttendanceList;
			this.Find<DataScrollPanel>("List/Scroll/Data").RenderItem = this.DrawAttendanceList;
			EventDelegate.Add(this.Find<UIButton>("Frame/SortBtn").onClick, this.OnClickSortBtn);
		}
		
		protected override void OnShow ()
		{
			this.Find<UILabel> ("Frame/Bar/Count").text = this.members.Count.ToString();

			if (myClan.dailyAttendance != members.Count) {
				// This runs on every OnShow and changes the shared Clan. Example: if daily
				// attendance is 3 and there are 5 members, weekly attendance goes up by 2, and
				// daily attendance becomes 5.
				myClan.weeklyAttendance += members.Count - myClan.dailyAttendance;
				myClan.dailyAttendance = members.Count;
			}
			
			this.Find<DataHolder> ("List/Scroll/Data").Data = this.members;
			
			// Every child of Reward except "Sprite" must have an integer name, because it is
			// parsed as an attendance threshold.
			foreach (Transform item in this.Find ("Reward").transform) 
			{
				if (item.name != "Sprite") {
					this.Find<UILabel> ("Reward/{0}/Count", item.name).text = string.Format (Localization.Get ("clan_present_text08"), item.name);
					// The gift shows as on only when daily attendance is strictly greater than the
					// threshold. For example, child "5" with 5 attendees stays off, and with 6
					// attendees it turns on.
					this.Find<UISprite> ("Reward/{0}/Gift", item.name).spriteName = myClan.dailyAttendance <= int.Parse (item.name) ? "icon_clanpresent_off" : "icon_clanpresent_on";
				}
			}
		}
		
		private void OnCreateAttendanceList(GameObject go)
		{
			// The handler captures the row object, not the member, so the member is looked up only
			// when the button is clicked.
			EventDelegate.Add(go.Find<UIButton>("TeamInfoBtn").onClick, () => { this.OnClickTeamInfoBtn(go); });
		}
		
		private void DrawAttendanceList(GameObject go, object value)
		{
			var member = value as ClanMember;
			var grid = go.Find<UITable>("Bg");
			
			System.DateTime joinedDate = new System.DateTime (1970, 1, 1);
			// joinedDtm is counted in milliseconds from 1970-01-01 and then moved nine hours
			// later. For example, 0 becomes 1970-01-01 09:00, which shows as "70/01/01".
			joinedDate = joinedDate.AddMilliseconds(member.joinedDtm).AddHours(9);
			
			SpriteStyles.SmallTeamLogo(go.Find<UISprite>("Logo"), member.preferedTeam);
			go.Find<UILabel> ("Level").text = string.Format ("Lv.{0}", member.teamLevel);
			go.Find<UILabel> ("Id").text = member.name;
			go.Find<UILabel> ("Position").text = ClanPositionUtils.GetClanPositionName (member.clanPosition);
			go.Find<UILabel> ("TP/Label").text = string.Format("{0:#,##0}", member.teamPower);
			go.Find<UILabel> ("Since/Date").text = string.Format ("{0:yy/MM/dd}", joinedDate);
			go.Find<UILabel> ("Date/Date").text = member.totalAttendance.ToString ();

			// A member who has left and is not the master has the Since and Date parts hidden, and
			// the Leave part is shown in their place.
			bool isActiveMember = member.leaveDtm == 0L || member.clanPosition == ClanPosition.MASTER;
			go.Find ("Since").SetActive (isActiveMember);
			go.Find ("Date").SetActive (isActiveMember);
			go.Find ("Leave").SetActive (!isActiveMember);
		}
		
		//Listener
		
		private void OnClickTeamInfoBtn(GameObject go)
		{
			// Reads the member from the row's own DataHolder.
			TeamInfoPopup.Open ((go.GetComponent<DataHolder> ().Data as ClanMember).userId);
		}
		
		private ClanMemberSorting clanMemberSorting;
		
		private void OnClickSortBtn()
		{
			var popup = UIManager.Instance.Popup<ClanMemeberSortPopup>().Open(this.clanMemberSorting);
			
			popup.OnOK = p =>
			{
				// The chosen sort is stored, so the next time the sort popup opens it starts from
				// this choice.
				this.clanMemberSorting = popup.ResultParam;
				this.ClanMemberSortList(this.clanMemberSorting);
			};
		}
		
		
		/// <summary>
		/// Each Sort reorders the whole list by a single key, so the last call sets the main order.
		/// POSITION runs no extra sort and ends ordered by clanPosition.
		/// </summary>
		private void ClanMemberSortList(ClanMemberSorting clanMemberSorting)
		{
			if (clanMemberSorting.clanSortOrder == ClanSortOrder.ASC) {
				members.Sort((x, y) => x.teamPower.CompareTo(y.teamPower));
				members.Sort((x, y) => x.joinedDtm.CompareTo(y.joinedDtm));
				members.Sort((x, y) => x.clanPosition.CompareTo(y.clanPosition));
				if (clanMemberSorting.clanMemberSort == ClanMemberSort.JOIN_DATE) {
					members.Sort((x, y) => x.joinedDtm.CompareTo(y.joinedDtm));
				} else if (clanMemberSorting.clanMemberSort == ClanMemberSort.TP) {
					members.Sort((x, y) => x.teamPower.CompareTo(y.teamPower));
				} else if(clanMemberSorting.clanMemberSort == ClanMemberSort.TOTAL_ATTENDANCE) {
					members.Sort((x, y) => x.totalAttendance.CompareTo(y.totalAttendance));
				}
			} else {
				// In this branch the lambda's parameters are named in swapped order, so each
				// comparison is reversed and the list comes out descending. For example, with team
				// powers 100 and 200, the comparison returns 200.CompareTo(100) = 1, which puts
				// 200 first.
				members.Sort((y, x) => x.teamPower.CompareTo(y.teamPower));
				members.Sort((y, x) => x.joinedDtm.CompareTo(y.joinedDtm));
				members.Sort((y, x) => x.clanPosition.CompareTo(y.clanPosition));
				if (clanMemberSorting.clanMemberSort == ClanMemberSort.JOIN_DATE) {
					members.Sort((y, x) => x.joinedDtm.CompareTo(y.joinedDtm));
				} else if (clanMemberSorting.clanMemberSort == ClanMemberSort.TP) {
					members.Sort((y, x) => x.teamPower.CompareTo(y.teamPower));
				} else if(clanMemberSorting.clanMemberSort == ClanMemberSort.TOTAL_ATTENDANCE) {
					members.Sort((y, x) => x.totalAttendance.CompareTo(y.totalAttendance));
				}
			}
			
			this.Find<DataScrollPanel> ("List/Scroll/Data").ResetPosition();
			// The list is the same object reordered in place; assigning it again hands the new
			// order to the panel.
			this.Find<DataHolder>("List/Scroll/Data").Data = this.members;
		}

	}
}
