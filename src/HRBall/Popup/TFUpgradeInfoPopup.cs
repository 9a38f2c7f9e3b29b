/*
 * A popup shows one built team facility with its level, bonus description and the parts needed for
 * its next level, and leads on to the remove or upgrade popups. The static Open fetches the
 * facilities inventory first and opens the popup only with that response. The instance Open stores
 * the slot, facility and inventory, fills the view through SetInfo, and shows the popup. SetInfo
 * clears each part cell, fills the header and description, and asks SetPartsInfo whether stock
 * covers the next level; that answer and the level cap decide the upgrade button.
 */
using Valvador;
using Valvador.NGUI;
using Valvador.UI;
using Valvador.Resource;
using HRBall.DataModel;
using System;

namespace HRBall.Popup
{
	public class TFUpgradeInfoPopup : NGUIPopup
	{
		private TeamFacilitySlot slot;

		private TeamFacility teamFacility;

		private TeamFacilityInventory teamFacilityInventory;

		/// <summary>
		/// At or above this level, the parts grid is hidden, MaxLevel is shown and upgrading is
		/// disabled.
		/// </summary>
		private int maxTeamFacilityLevel = 5;

		public static void Open (TeamFacilitySlot slot, TeamFacility teamFacility)
		{
			// The popup is only created inside the response callback, so it always opens with
			// fetched inventory data.
			UIManager.Instance.WaitForResponse (HttpApi.GetTeamFacilitiesInventory (), (TeamFacilityInventory res) => {
				UIManager.Instance.Popup<TFUpgradeInfoPopup> ().Open (slot, teamFacility, res);
			});
		}

		public PopupState Open (TeamFacilitySlot slot, TeamFacility teamFacility, TeamFacilityInventory teamFacilityInventory)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey ("SHOW_TF");
			this.slot = slot;
			this.teamFacility = teamFacility;
			this.teamFacilityInventory = teamFacilityInventory;
			SetInfo ();
			return ShowPopup ();
		}

		protected override void OnFirstShow ()
		{
			EventDelegate.Add (Find<UIButton> ("RemoveBtn").onClick, OnClickRemove);
			EventDelegate.Add (Find<UIButton> ("UpgradeBtn").onClick, OnClickUpgrade);
		}

		private void SetInfo ()
		{
			// Every part cell is blanked first, so cells that SetPartsInfo skips do not show an
			// earlier facility.
			foreach (TeamFacilityPartsType partsType in Enum.GetValues(typeof(TeamFacilityPartsType))) {
				Find<UITexture> ("Item/{0}/Texture", TeamFacilityPartsTypeUtils.GetPartsName (partsType)).mainTexture = null;
				Find<UILabel> ("Item/{0}/Label", TeamFacilityPartsTypeUtils.GetPartsName (partsType)).text = null;
			}

			Find<UILabel> ("Frame/Title/Label").text = GetTitle ();
			Find<UISprite> ("Info/Enable/icon").spriteName = TeamFacilityTypeUtils.GetSpriteName (teamFacility.type);
			// The localized facility name is a format string that takes the level.
			Find<UILabel> ("Info/Enable/Name").text = string.Format (Localization.Get (TeamFacilityTypeUtils.GetFacilitiesName (teamFacility.type)), teamFacility.level);
			Find<UILabel> ("Info/Label").text = GetDescription ();

			bool isEnableUpgradeBtn = SetPartsInfo (teamFacility.type);
			// The button is enabled only below level 5 with every part in stock; at level 3 with
			// one part short, it stays disabled.
			Find<UIButton> ("UpgradeBtn").isEnabled = teamFacility.level >= maxTeamFacilityLevel || !isEnableUpgradeBtn ? false : true;
			Find<UILabel> ("UpgradeBtn/Label").color = teamFacility.level >= maxTeamFacilityLevel || !isEnableUpgradeBtn ? new UnityEngine.Color32 (123, 123, 123, 255) : new UnityEngine.Color32 (192, 240, 255, 255);
			Find<UILabel> ("Frame/Sprite/Label").text = teamFacility.level >= maxTeamFacilityLevel ? Localization.Get ("teamFacility_popup_construction_lvmax02") : Localization.Get ("teamFacility_popup_construction_text16");
			Find ("Item").SetActive (teamFacility.level < maxTeamFacilityLevel);
			Find ("MaxLevel").SetActive (teamFacility.level >= maxTeamFacilityLevel);
		}

		private string GetTitle ()
		{
			string adword = string.Empty;
			if (TeamFacilitySlotUtils.IsBatter (slot)) {
				adword = "teamFacility_batter_empty";
			} else {
				adword = "teamFacility_pitcher_empty";
			}

			// The slot's enum value modulo 1000 is the number shown in the title; a value of 1002
			// would display 2.
			int adnumber = (int)slot % 1000;
			return string.Format (Localization.Get (adword), adnumber);
		}

		private string GetDescription ()
		{
			// Bonus table is indexed from FIELDER_LEVEL1 by level minus one, so level 1 reads
			// FIELDER_LEVEL1 and level 5 reads FIELDER_LEVEL1 + 4; a level of 0 would step before
			// FIELDER_LEVEL1.
			int value = CommonData.propertyData.facilityAddAbility [(TeamFacilityAddAbility)((int)TeamFacilityAddAbility.FIELDER_LEVEL1 + (teamFacility.level - 1))];

			string batterOrPitcherType = string.Empty;
			string teamFacilityName = string.Empty;
			teamFacilityName = I18nUtils.GetAbilityNameFromTeamFacilityType (teamFacility.type);

			if (TeamFacilitySlotUtils.IsBatter (slot)) {
				batterOrPitcherType = Localization.Get ("lineup_info_combinationSkill_text02");
			} else {
				batterOrPitcherType = Localization.Get ("lineup_info_combinationSkill_text03"); 
			}
			
			// The placeholders take the role label, the ability name and the bonus value, in that
			// order.
			return string.Format (string.Format (Localization.Get ("teamFacility_popup_construction_text02"), batterOrPitcherType, teamFacilityName, value.ToString ()));
		}

		/// <summary>
		/// Sets the parts info.
		/// </summary>
		/// <returns><c>true</c>, if all parts are enough, <c>false</c> otherwise.</returns>
		/// <param name="type">Type.</param>
		private bool SetPartsInfo (TeamFacilityType type)
		{
			// Default setting. If parts are not enough, false.
			bool teamFacilityPartsEnough = true; 

			// With no parts entry for this type the loop is skipped and the method returns true,
			// so only the level cap decides the button.
			TeamFacilityParts teamFacilityParts = teamFacilityInventory.GetParts (type);

			if (teamFacilityParts != null) {
				foreach (TeamFacilityPartsType partsType in Enum.GetValues(typeof(TeamFacilityPartsType))) {
					int amount = 0;
					bool enough = false;
					TeamFacilityLevel level = TeamFacilityLevel.LEVEL1;
					// The cost is read for the next level: a level-2 facility casts 3 to
					// TeamFacilityLevel. At max level it falls back to LEVEL1, which is only
					// displayed grayed.
					if (this.teamFacility.level < maxTeamFacilityLevel) {
						level = (TeamFacilityLevel)(1 + this.teamFacility.level);
					} 

					switch (partsType) {
					case TeamFacilityPartsType.A:
						amount = CommonData.propertyData.facilityBuildCost [level].partsAAmount;
						break;
					case TeamFacilityPartsType.B:
						amount = CommonData.propertyData.facilityBuildCost [level].partsBAmount;
						break;
					case TeamFacilityPartsType.C:
						amount = CommonData.propertyData.facilityBuildCost [level].partsCAmount;
						break;
					case TeamFacilityPartsType.D:
						amount = CommonData.propertyData.facilityBuildCost [level].partsDAmount;
						break;
					case TeamFacilityPartsType.E:
						amount = CommonData.propertyData.facilityBuildCost [level].partsEAmount;
						break;
					default:
						break;
					}

					string partsNum = string.Empty;
					// Counts that cover the cost get a green color tag. Any short part makes the
					// whole result false, though the loop still fills the remaining cells.
					if (teamFacilityParts.GetPartsCount (partsType) >= amount) {
						partsNum = "[00FF00FF]" + teamFacilityParts.GetPartsCount (partsType) + "[-]";
						enough = true;
					} else {
						teamFacilityPartsEnough = false;
						partsNum = teamFacilityParts.GetPartsCount (partsType).ToString ();
					}

					Find<UITexture> ("Item/{0}/Texture", TeamFacilityPartsTypeUtils.GetPartsName (partsType)).mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<UnityEngine.Texture> ("item", TeamFacilityTypeUtils.GetPartsIconName (type, partsType));
					// Cells are dimmed to alpha 51 with the second background when the facility is
					// at max level or the part is short.
					Find<UITexture> ("Item/{0}/Texture", TeamFacilityPartsTypeUtils.GetPartsName (partsType)).color = teamFacility.level >= maxTeamFacilityLevel || !enough ? new UnityEngine.Color32 (255, 255, 255, 51) : new UnityEngine.Color32 (255, 255, 255, 255);
					Find<UISprite> ("Item/{0}", TeamFacilityPartsTypeUtils.GetPartsName (partsType)).spriteName = teamFacility.level >= maxTeamFacilityLevel || !enough ? "com_item_bg_02" : "com_item_bg_01";
					// The label reads owned/needed, with the needed amount in a blue tag.
					Find<UILabel> ("Item/{0}/Label", TeamFacilityPartsTypeUtils.GetPartsName (partsType)).text = string.Format ("{0}[00B0FFFF]/{1}[-]", partsNum, amount);
					Find<EffectManager> ("Item/{0}/Texture", TeamFacilityPartsTypeUtils.GetPartsName (partsType)).Set (teamFacility.level >= maxTeamFacilityLevel ? false : enough);
				}
			}

			return teamFacilityPartsEnough;
		}

		private void OnClickRemove ()
		{
			// The next popup gets the same slot, facility and inventory, so it needs no new fetch;
			// this popup closes afterwards.
			UIManager.Instance.Popup<TFRemovePopup> ().Open (slot, teamFacility, teamFacilityInventory);
			Close ();
		}

		private void OnClickUpgrade ()
		{
			UIManager.Instance.Popup<TFUpgradePopup> ().Open (slot, teamFacility, teamFacilityInventory);
			Close ();
		}
	}
}
