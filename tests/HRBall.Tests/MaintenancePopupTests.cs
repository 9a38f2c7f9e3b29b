/*
 * Tests MaintenancePopup by opening it on an ErrorResult parsed from a maintenance reply and
 * reading its labels. Open resets the player loop, makes a new UIManager, and adds the label
 * children the popup writes to, after which the tests compare the label texts.
 */
using HRBall.DataModel;
using HRBall.Popup;
using UnityEngine;
using Valvador.LitJson;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// The maintenance gate: the server's maintenance error (code 90000) shown in MaintenancePopup.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class MaintenancePopupTests
	{
		/// <summary>
		/// The five paths share the prefix Info/Scroll/Table, and four of them also share Dtm.
		/// </summary>
		static readonly string[] Labels = {
			"Info/Scroll/Table/Message", "Info/Scroll/Table/Dtm/StartDtm", "Info/Scroll/Table/Dtm/StartTime",
			"Info/Scroll/Table/Dtm/EndDtm", "Info/Scroll/Table/Dtm/EndTime",
		};

		/// <summary>
		/// Opens the popup, with the labels its prefab holds, on a maintenance reply.
		/// </summary>
		static MaintenancePopup Open (string reply)
		{
			PlayerLoop.Reset ();
			new GameObject ("UI Root").AddComponent<UIManager> ();
			var popup = UIManager.Instance.Popup<MaintenancePopup> ();
			foreach (var path in Labels) {
				Transform parent = popup.transform;
				foreach (var name in path.Split ('/')) {
					var child = parent.Find (name);
					// An existing child is reused, so the shared segments are built only once and
					// each path's last node gets its own UILabel.
					if (child == null) {
						child = new GameObject (name).transform;
						child.parent = parent;
					}
					parent = child;
				}
				parent.gameObject.AddComponent<UILabel> ();
			}
			// JsonMapper fills ErrorResult from the short keys cod, msg, sdt and edt.
			popup.Open (JsonMapper.ToObject<ErrorResult> (reply));
			return popup;
		}

		static string Text (UILayer popup, string path)
		{
			return popup.Find<UILabel> (path).text;
		}

		[Fact]
		public void ShowsTheMessageAndTheWindowInJapanTime ()
		{
			// 2026-12-13 01:00 UTC to 03:30 UTC, in milliseconds.
			var popup = Open ("{\"cod\":90000,\"msg\":\"down for maintenance\",\"sdt\":1797123600000,\"edt\":1797132600000}");

			Assert.Equal ("down for maintenance", Text (popup, "Info/Scroll/Table/Message"));
			Assert.Equal ("2026.12.13", Text (popup, "Info/Scroll/Table/Dtm/StartDtm"));
			// The start, 01:00 UTC, appears nine hours later as 10:00, and the end, 03:30 UTC, as
			// 12:30.
			Assert.Equal ("(10:00)", Text (popup, "Info/Scroll/Table/Dtm/StartTime"));
			Assert.Equal ("(12:30)", Text (popup, "Info/Scroll/Table/Dtm/EndTime"));
			Assert.Contains (popup, UIManager.Instance.CurrentPopups);
		}

		[Fact]
		public void AnOpenEndedWindowShowsNoEndTime ()
		{
			// The end in the year 3000.
			var popup = Open ("{\"cod\":90000,\"msg\":\"m\",\"sdt\":0,\"edt\":32503680000000}");

			// An end this far away shows the unknown text in place of a date and leaves the time
			// empty.
			Assert.Equal ("maintenance_popup_unknown", Text (popup, "Info/Scroll/Table/Dtm/EndDtm"));
			Assert.Equal ("", Text (popup, "Info/Scroll/Table/Dtm/EndTime"));
		}
	}
}
