using System.Collections.Generic;
using HRBall.DataModel;
using HRBall.Popup;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// Removing a facility shows the refund its level brings back and sends its slot to the server.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class TFRemoveTests
	{
		[Fact]
		public void RemoveShowsTheLevelsRefundAndDeletesTheSlot ()
		{
			var seen = new List<string> ();
			var kept = CommonData.propertyData;
			using (TeamNameChangeTests.Serve (path => "{}", seen)) {
				try {
					var cost = new TeamFacilityBuildCostProperty { refundGold = 12345, refundPartsAAmount = 4, refundPartsEAmount = 9 };
					CommonData.propertyData = new PropertyData { facilityBuildCost = new Dictionary<TeamFacilityLevel, TeamFacilityBuildCostProperty> { [TeamFacilityLevel.LEVEL3] = cost } };
					var popup = UIManager.Instance.Popup<TFRemovePopup> ();
					var remove = TeamNameChangeTests.Add<UIButton> (popup, "RemoveBtn");
					var gold = TeamNameChangeTests.Add<UILabel> (popup, "Frame/Gold/Gold");
					foreach (var parts in new[] { "A", "B", "C", "D", "E" }) {
						TeamNameChangeTests.Add<UITexture> (popup, "Item/Parts" + parts + "/Texture");
						TeamNameChangeTests.Add<UILabel> (popup, "Item/Parts" + parts + "/Label");
					}
					var facility = new TeamFacility { type = TeamFacilityType.POWER, level = 3 };
					var inventory = new TeamFacilityInventory { powerTeamFacilityParts = new TeamFacilityParts () };

					popup.Open (TeamFacilitySlot.BATTER1, facility, inventory);
					Assert.EndsWith (" 12,345", gold.text);
					Assert.Equal ("4", popup.transform.Find ("Item/PartsA/Label").GetComponent<UILabel> ().text);
					Assert.Equal ("0", popup.transform.Find ("Item/PartsB/Label").GetComponent<UILabel> ().text);
					Assert.Equal ("9", popup.transform.Find ("Item/PartsE/Label").GetComponent<UILabel> ().text);

					EventDelegate.Execute (remove.onClick);
					DataSourceTests.RunUntil (() => !popup.gameObject.activeSelf);

					Assert.Equal (new[] { "DELETE /api/team-facilities {\"slot\":\"BATTER1\"}" }, seen);
					Assert.False (popup.gameObject.activeSelf);
				} finally {
					CommonData.propertyData = kept;
				}
			}
		}
	}
}
