using System.Collections.Generic;
using HRBall.DataModel;
using HRBall.Popup;
using UnityEngine;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using Xunit;
using static HRBall.Tests.TeamNameChangeTests;

namespace HRBall.Tests
{
	/// <summary>
	/// The clan member list sorts by the key and order chosen in its sort popup.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class ClanMemberSortTests
	{
		static void Click (Component popup, string path)
		{
			EventDelegate.Execute (popup.transform.Find (path).GetComponent<UIButton> ().onClick);
		}

		[Fact]
		public void TeamPowerAscendingOrdersTheMembersByTeamPower ()
		{
			PlayerLoop.Reset ();
			new GameObject ("UI Root").AddComponent<UIManager> ();
			var list = UIManager.Instance.Popup<ClanMemeberPopup> ();
			Add<UIPanel> (list, "List/Scroll/Data");
			Add<UIScrollView> (list, "List/Scroll/Data");
			Add<DataHolder> (list, "List/Scroll/Data");
			Add<DataScrollPanel> (list, "List/Scroll/Data");
			Add<UIButton> (list, "Frame/SortBtn");
			Add<UILabel> (list, "Frame/Bar/Count");
			var sort = UIManager.Instance.Popup<ClanMemeberSortPopup> ();
			foreach (var button in new[] { "Order/Ascending", "Order/Descending", "SortBy/Position", "SortBy/Date", "SortBy/TP", "SortBy/Total" }) {
				Add<UIButton> (sort, button);
				Add<UILabel> (sort, button + "/Label");
			}
			Add<UIButton> (sort, "OK");
			var members = new List<ClanMember> {
				new ClanMember { name = "b", teamPower = 300, clanPosition = ClanPosition.MEMBER, preferedTeam = TeamOrigin.YOMIURI_GIANTS },
				new ClanMember { name = "a", teamPower = 100, clanPosition = ClanPosition.MASTER, preferedTeam = TeamOrigin.YOMIURI_GIANTS },
				new ClanMember { name = "c", teamPower = 200, clanPosition = ClanPosition.MEMBER, preferedTeam = TeamOrigin.YOMIURI_GIANTS },
			};

			list.Open (members);
			Click (list, "Frame/SortBtn");
			Click (sort, "SortBy/TP");
			Click (sort, "Order/Ascending");
			Click (sort, "OK");

			Assert.Equal (new[] { "a", "c", "b" }, members.ConvertAll (m => m.name));
		}
	}
}
