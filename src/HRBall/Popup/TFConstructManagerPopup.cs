/*
 * Shows a popup for choosing which facility type to build in a team-facility slot, and then sends
 * the build request. Open stores the slot, facility and inventory, and collects the types already
 * taken by existing facilities and veteran players. OnShow fills the scroll list with one row per
 * facility type. Each row is enabled only when its type is under the per-type cap and all five
 * part kinds are in stock. Selecting a row fills the bottom panel with cost, time and description,
 * and Construct posts the build. During the build tutorial the inventory is overwritten and the
 * build is skipped.
 */
using UnityEngine;
using System.Collections;
using HRBall.DataModel;
using HRBall.View;
using Valvador;
using Valvador.Http;
using System.Collections.Generic;
using System;
using Valvador.Data;
using Valvador.Resource;
using HRBall;
using Valvador.UI;
using HRBall.Components;
using Valvador.NGUI;

namespace HRBall.Popup
{
	public class TFConstructManagerPopup: Valvador.NGUI.NGUIPopup
	{
		[SerializeField] private DataScrollPanel dataScrollPanel;
		private TeamFacilitySlot slot = default(TeamFacilitySlot);
		private TeamFacility facility = null;
		private TeamFacilityInventory teamFacilityInventory = null;
		private FacilityPartsInfo selectedInfo = null;
		private List<TeamFacilityType> facilityTypeList = new List<TeamFacilityType>();
		/// <summary>
		/// Cap on how many times one facility type may appear in facilityTypeList, counting both
		/// built facilities and veteran players; with 3 and two CONTACT entries, one more CONTACT
		/// is allowed.
		/// </summary>
		private int maxConstructCount = 3;
		
		/// <summary>
		/// Sends the inventory request through UIManager and passes the parsed
		/// TeamFacilityInventory to onResponse, so callers can fetch the inventory before calling
		/// Open.
		/// </summary>
		public static void GetTeamFacilitiesInventory(Action<TeamFacilityInventory> onResponse )
		{
			var request = HttpApi.GetTeamFacilitiesInventory();
			
			UIManager.Instance.WaitForResponse<TeamFacilityInventory>(request, onResponse);
		}
		
		/// <summary>
		/// The fields are assigned before SetFacilityTypeList and ShowLayer because
		/// SetFacilityTypeList reads slot, and OnShow reads the inventory and facility.
		/// </summary>
		public PopupState Open(TeamFacilitySlot slot, TeamFacility facility, TeamFacilityInventory teamFacilityInventory)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey( "SHOW_TF");
			this.slot = slot;
			this.facility = facility;
			this.teamFacilityInventory = teamFacilityInventory;
			SetFacilityTypeList();
			ShowLayer();
			return state;
		}
		
		/// <summary>
		/// Wires the buttons and list callbacks once. The effect camera is added only when the Info
		/// object lacks one, so showing the popup again does not stack components.
		/// </summary>
		protected override void OnFirstShow()
		{
			base.OnFirstShow();
			EventDelegate.Add(Find<UIButton>("ConstructBtn").onClick, OnClickConstruct);
			EventDelegate.Add(Find<UIButton>("Frame/GuideBtn").onClick, OnClickGuideBtn);
			Find<DataScrollPanel>("Info/Scroll/Data").OnCreateItem			= OnCreateItem;
			Find<DataScrollPanel>("Info/Scroll/Data").RenderItem			= OnDrawPartsList;
			
			if(Find("Info").GetComponent<ScrollViewEffectCamera>() == null)
			{	
				Find("Info").AddComponent<ScrollViewEffectCamera>().ResetCamera();
			}
		}
		
		/// <summary>
		/// Runs on every show: it clears any earlier selection, then rebuilds the bottom panel and
		/// the list from the current inventory.
		/// </summary>
		protected override void OnShow()
		{
			// In the build tutorial this writes into the inventory object passed to Open: every
			// CONTACT part is set to 1 and every POWER, EYE, RUNNING and FIELDING part to 0. As a
			// result, only the CONTACT row can pass IsConstructState, provided its type count is
			// under the cap.
			if( CommonData.user.tutorialTriggers != null && CommonData.user.tutorialTriggers.Contains( TutorialTrigger.BUILD_TEAM_FACILITY ) )
			{
				teamFacilityInventory.contactTeamFacilityParts.typeA = 1;
				teamFacilityInventory.contactTeamFacilityParts.typeB = 1;
				teamFacilityInventory.contactTeamFacilityParts.typeC = 1;
				teamFacilityInventory.contactTeamFacilityParts.typeD = 1;
				teamFacilityInventory.contactTeamFacilityParts.typeE = 1;
				teamFacilityInventory.powerTeamFacilityParts.typeA = 0;
				teamFacilityInventory.powerTeamFacilityParts.typeB = 0;
				teamFacilityInventory.powerTeamFacilityParts.typeC = 0;
				teamFacilityInventory.powerTeamFacilityParts.typeD = 0;
				teamFacilityInventory.powerTeamFacilityParts.typeE = 0;
				teamFacilityInventory.eyeTeamFacilityParts.typeA = 0;
				teamFacilityInventory.eyeTeamFacilityParts.typeB = 0;
				teamFacilityInventory.eyeTeamFacilityParts.typeC = 0;
				teamFacilityInventory.eyeTeamFacilityParts.typeD = 0;
				teamFacilityInventory.eyeTeamFacilityParts.typeE = 0;
				teamFacilityInventory.runningTeamFacilityParts.typeA = 0;
				teamFacilityInventory.runningTeamFacilityParts.typeB = 0;
				teamFacilityInventory.runningTeamFacilityParts.typeC = 0;
				teamFacilityInventory.runningTeamFacilityParts.typeD = 0;
				teamFacilityInventory.runningTeamFacilityParts.typeE = 0;
				teamFacilityInventory.fieldingTeamFacilityParts.typeA = 0;
				teamFacilityInventory.fieldingTeamFacilityParts.typeB = 0;
				teamFacilityInventory.fieldingTeamFacilityParts.typeC = 0;
				teamFacilityInventory.fieldingTeamFacilityParts.typeD = 0;
				teamFacilityInventory.fieldingTeamFacilityParts.typeE = 0;
			}

			selectedInfo = null;
			SetSelectInfo();
			SetInventoryList();
			
			// Queues two tutorial messages and points the touch guide at the first list row's
			// select button. The popup is opened only if it is not already active, so messages
			// append to a running tutorial.
			if( CommonData.user.tutorialTriggers != null && CommonData.user.tutorialTriggers.Contains( TutorialTrigger.BUILD_TEAM_FACILITY ) )
			{
				TutorialPopup tu = UIManager.Instance.Popup<TutorialPopup>();
				if(TutorialPopup.IsActive == false)
				{
					tu.Open();
				}
				tu.AddMent("navi_03","tutorial_trigger_teamFacility05", false);
				tu.AddMent("navi_02","tutorial_trigger_teamFacility05_1", false);
				tu.AddTouch(Find<BoxCollider>("Info/Scroll/Data/PartsListItem-0/SelectBtn"));
			}
		}
		
		/// <summary>
		/// Builds one FacilityPartsInfo per type, in enum order. A batter slot gets CONTACT through
		/// FIELDING, and any other slot gets MOVEMENT through MENTAL. Both loops depend on each
		/// group being a contiguous run in the TeamFacilityType enum.
		/// </summary>
		private void SetInventoryList()
		{
			List<FacilityPartsInfo> infoList = new List<FacilityPartsInfo>();
			
			if(TeamFacilitySlotUtils.IsBatter(slot) == true)
			{
				for(TeamFacilityType type = TeamFacilityType.CONTACT; type <= TeamFacilityType.FIELDING; type++)
				{
					var info 					= new FacilityPartsInfo();
					info.type					= type;
					info.parts					= teamFacilityInventory.GetParts( type );
					
					infoList.Add(info);
				}
			}
			else
			{
				for(TeamFacilityType type = TeamFacilityType.MOVEMENT; type <= TeamFacilityType.MENTAL; type++)
				{
					var info 					= new FacilityPartsInfo();
					info.type					= type;
					info.parts					= teamFacilityInventory.GetParts( type );
					
					infoList.Add(info);
				}
			}
			
			// Assigning Data to the holder hands the list to the scroll panel, which draws the
			// rows through OnDrawPartsList.
			Find<DataHolder>("Info/Scroll/Data").Data = infoList;
		}
		
		/// <summary>
		/// The closure captures the row object, so a click reads whatever FacilityPartsInfo that
		/// row's DataHolder holds at click time, not at creation.
		/// </summary>
		private void OnCreateItem(GameObject go)
		{
			EventDelegate.Add(UIUtils.Find<UIButton>(go, "SelectBtn").onClick, delegate(){
				OnClickSelect(go.GetComponent<DataHolder>());
			});
		}
		
		/// <summary>
		/// Draws one row. The Select marker and every part effect are turned off here, and
		/// OnClickSelect turns them back on for the chosen row.
		/// </summary>
		private void OnDrawPartsList(GameObject go, object value)
		{
			var info = value as FacilityPartsInfo;
			UIUtils.Find<UILabel>(go, "Sprite/Type").text						= I18nUtils.GetAbilityNameFromTeamFacilityType(info.type);
			
			DrawConstructState(go, info);
			
			foreach(TeamFacilityPartsType pt in Enum.GetValues(typeof(TeamFacilityPartsType)))
			{
				DrawPartInfo(go, pt, info);
				UIUtils.Find<EffectManager>(go, "Item/{0}", TeamFacilityPartsTypeUtils.GetPartsName(pt)).Set(false);
			}
		}
		
		/// <summary>
		/// Returns true only when the type appears fewer than maxConstructCount times, the
		/// inventory has an entry for it, and typeA through typeE are each above zero. For example,
		/// a count of 2 with parts 1,1,0,1,1 gives false.
		/// </summary>
		private bool IsConstructState(TeamFacilityType type)
		{
			var count = facilityTypeList.FindAll(p => p == type).Count;
			if(count < maxConstructCount)
			{
				var parts = teamFacilityInventory.GetParts( type );
				if(parts != null)
				{
					if(parts.typeA > 0 && parts.typeB > 0 && parts.typeC > 0 && parts.typeD > 0 && parts.typeE > 0)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}
		
		/// <summary>
		/// Rebuilds facilityTypeList from the lobby of the current TeamFacilitiesMyView. It adds
		/// one entry per built facility in the slot's batter or pitcher group, plus one per veteran
		/// player whose growth type maps to a facility type. When the lobby is null, the list keeps
		/// whatever it held before.
		/// </summary>
		private void SetFacilityTypeList()
		{
			var lobby = UIManager.Instance.CurrentView as TeamFacilitiesMyView;
			var teamFacilityLobby = lobby.GetTeamFacilityLobby();
			if(teamFacilityLobby != null)
			{
				facilityTypeList.Clear();
				
				Dictionary<TeamFacilitySlot, TeamFacility> teamFacilities = null;
				long[] veteranPlayerIds = null;
				
				if(TeamFacilitySlotUtils.IsBatter(slot) == true)
				{
					teamFacilities = teamFacilityLobby.batterTeamFacilities;
					veteranPlayerIds = teamFacilityLobby.veteranBatterIds;
				}
				else
				{
					teamFacilities = teamFacilityLobby.pitcherTeamFacilities;
					veteranPlayerIds = teamFacilityLobby.veteranPitcherIds;
				}
				
				foreach(var pair in teamFacilities)
				{
					facilityTypeList.Add(pair.Value.type);
				}
				
				// Veteran ids with no matching player, or with a growth type outside these ten
				// cases, add nothing.
				foreach(var id in veteranPlayerIds)
				{	
					var player = CommonData.FindPlayer(id);
					if( player != null )
					{
						switch( player.growthType )
						{
						case PlayerGrowthType.CONTACT:
							facilityTypeList.Add(TeamFacilityType.CONTACT);
							break;
						case PlayerGrowthType.EYE:
							facilityTypeList.Add(TeamFacilityType.EYE);
							break;
						case PlayerGrowthType.POWER:
							facilityTypeList.Add(TeamFacilityType.POWER);
							break;
						case PlayerGrowthType.RUNNING:
							facilityTypeList.Add(TeamFacilityType.RUNNING);
							break;
						case PlayerGrowthType.FIELDING:
							facilityTypeList.Add(TeamFacilityType.FIELDING);
							break;

						case PlayerGrowthType.MOVEMENT:
							facilityTypeList.Add(TeamFacilityType.MOVEMENT);
							break;
						case PlayerGrowthType.OFFSPEED:
							facilityTypeList.Add(TeamFacilityType.OFFSPEED);
							break;
						case PlayerGrowthType.CONTROL:
							facilityTypeList.Add(TeamFacilityType.CONTROL);
							break;
						case PlayerGrowthType.STAMINA:
							facilityTypeList.Add(TeamFacilityType.STAMINA);
							break;
						case PlayerGrowthType.MENTAL:
							facilityTypeList.Add(TeamFacilityType.MENTAL);
							break;
						}
					}
				}
			}	
		}
		
		/// <summary>
		/// The row's select button follows IsConstructState. The state label only reflects the type
		/// cap, so a row can show remaining slots yet stay disabled for lack of parts.
		/// </summary>
		private void DrawConstructState(GameObject go, FacilityPartsInfo info)
		{
			if(IsConstructState(info.type) == true)
			{
				SetEnableConstructState(go, info);
			}
			else
			{
				SetDisableConstructState(go);	
			}
			
			var typeCount = facilityTypeList.FindAll(p => p == info.type).Count;
			// The label shows the remaining count; with a cap of 3 and one existing entry, it
			// formats 3 - 1 = 2.
			if(typeCount < maxConstructCount)
			{
				UIUtils.Find<UILabel>(go, "Sprite/State").text						= string.Format(Localization.Get("teamFacility_popup_constructionFacility_text02"), maxConstructCount - typeCount);
				UIUtils.Find<UILabel>(go, "Sprite/State").color						= new Color32(192, 240, 255, 255);
			}
			else
			{
				UIUtils.Find<UILabel>(go, "Sprite/State").text						= Localization.Get("teamFacility_popup_constructionFacility_text01");
				UIUtils.Find<UILabel>(go, "Sprite/State").color						= new Color32(180, 180, 180, 255);
			}
		}
		
		/// <summary>
		/// A null parts entry is treated as a count of 0, so the part is drawn in the dimmed style.
		/// </summary>
		private void DrawPartInfo(GameObject go, TeamFacilityPartsType pt, FacilityPartsInfo info)
		{
			int partsCount = 0;
			if(info.parts != null)
			{
				partsCount = info.parts.GetPartsCount( pt );
			}
			
			UIUtils.Find<UITexture>(go, "Item/{0}/Texture", TeamFacilityPartsTypeUtils.GetPartsName(pt)).mainTexture	= SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", TeamFacilityTypeUtils.GetPartsIconName(info.type,pt));
			// The part's caption is its parts name with the substring "Parts" removed.
			UIUtils.Find<UILabel>(go, "Item/{0}/Sprite/Label", TeamFacilityPartsTypeUtils.GetPartsName(pt)).text			= TeamFacilityPartsTypeUtils.GetPartsName(pt).Replace("Parts", string.Empty);
			
			UIUtils.Find(go, "Select").SetActive(false);

			// A positive count gets the bright background, name frame and full-opacity icon; zero
			// gets the off sprites and a mostly transparent icon.
			if(partsCount > 0)
			{
				NGUIUtils.Text(UIUtils.Find<UILabel>(go, "Item/{0}/Label", TeamFacilityPartsTypeUtils.GetPartsName(pt)), new Color32(0, 255, 0, 255), partsCount.ToString());
				NGUIUtils.SpriteName(UIUtils.Find<UISprite>(go, "Item/{0}", TeamFacilityPartsTypeUtils.GetPartsName(pt)), "com_item_bg_01");
				NGUIUtils.SpriteName(UIUtils.Find<UISprite>(go, "Item/{0}/Sprite", TeamFacilityPartsTypeUtils.GetPartsName(pt)), "table_item_name_on");
				UIUtils.Find<UITexture>(go, "Item/{0}/Texture", TeamFacilityPartsTypeUtils.GetPartsName(pt)).color		= new Color32(255, 255, 255, 255);
				UIUtils.Find<UILabel>(go, "Item/{0}/Sprite/Label", TeamFacilityPartsTypeUtils.GetPartsName(pt)).color		= new Color32(0, 255, 255, 255);
			}	
			else
			{
				NGUIUtils.Text(UIUtils.Find<UILabel>(go, "Item/{0}/Label", TeamFacilityPartsTypeUtils.GetPartsName(pt)), new Color32(123, 123, 123, 255), partsCount.ToString());
				NGUIUtils.SpriteName(UIUtils.Find<UISprite>(go, "Item/{0}", TeamFacilityPartsTypeUtils.GetPartsName(pt)), "com_item_bg_02");
				NGUIUtils.SpriteName(UIUtils.Find<UISprite>(go, "Item/{0}/Sprite", TeamFacilityPartsTypeUtils.GetPartsName(pt)), "table_item_name_off");
				UIUtils.Find<UITexture>(go, "Item/{0}/Texture", TeamFacilityPartsTypeUtils.GetPartsName(pt)).color		= new Color32(255, 255, 255, 75);
				UIUtils.Find<UILabel>(go, "Item/{0}/Sprite/Label", TeamFacilityPartsTypeUtils.GetPartsName(pt)).color		= new Color32(0, 60, 100, 255);
			}
		}
		
		/// <summary>
		/// The cost row is looked up for one level above the facility's current level, so facility
		/// must be non-null whenever a row is selected. With nothing selected, the Construct button
		/// is disabled and shows a gold cost of 0.
		/// </summary>
		private void SetSelectInfo()
		{
			if(selectedInfo != null)
			{
				Find("BottomInfo/Select").SetActive(true);
				Find("BottomInfo/NoSelect").SetActive(false);
				
				TeamFacilityLevel level 	= (TeamFacilityLevel)(facility.level + 1);
				int cHour 					= 0;
				int cMin					= 0;
				// buildTimeMin is split into hours and minutes for the D2:D2 display; for example,
				// 135 minutes gives 02:15.
				cHour						= CommonData.propertyData.facilityBuildCost[level].buildTimeMin / 60;
				cMin						= CommonData.propertyData.facilityBuildCost[level].buildTimeMin % 60;
				string abilityName			= I18nUtils.GetAbilityNameFromTeamFacilityType(selectedInfo.type);
				TeamFacilityAddAbility addAbilityType = TeamFacilityAddAbility.FIELDER_LEVEL1;
				// Batter types use FIELDER_LEVEL1 and the others PITCHER_LEVEL1. The enum value
				// modulo 1000 is shown as the level and passed to GetDescription.
				if(IsBatterTeamFacilityType(selectedInfo.type) == true)
				{
					addAbilityType			= TeamFacilityAddAbility.FIELDER_LEVEL1;
				}
				else
				{
					addAbilityType			= TeamFacilityAddAbility.PITCHER_LEVEL1;
				}
				
				Find<UILabel>("BottomInfo/Select/Enable/Name").text				= abilityName + "Lv." + (((int)addAbilityType) % 1000).ToString();
				Find<UILabel>("BottomInfo/Select/Description").text					= GetDescription(selectedInfo.type, ((int)addAbilityType) % 1000);
				Find<UILabel>("ConstructBtn/Sprite/Gold").text						= CommonData.propertyData.facilityBuildCost[level].buildGoldCost.ToString("N0");
				Find<UILabel>("BottomInfo/Select/Sprite/ConstructTime").text			= string.Format("{0:D2}:{1:D2}", cHour, cMin);
				Find<UISprite>("BottomInfo/Select/Enable/icon").spriteName			= TeamFacilityTypeUtils.GetSpriteName(selectedInfo.type);
				// Gold equal to the cost is enough. The button, label style, frame sprite, gold
				// colour and effect all repeat the same comparison, so they stay in step.
				Find<UIButton>("ConstructBtn").isEnabled							= (CommonData.propertyData.facilityBuildCost[level].buildGoldCost <= CommonData.user.gold ? true : false);
				LableStyles.ButtonGrayed3(Find<UILabel>("ConstructBtn/Label"), (CommonData.propertyData.facilityBuildCost[level].buildGoldCost <= CommonData.user.gold ? true : false));
				Find<UISprite>("ConstructBtn/Sprite").spriteName					= CommonData.propertyData.facilityBuildCost[level].buildGoldCost <= CommonData.user.gold ? "com_TextFrame_00_on" : "com_TextFrame_00_off";
				Find<UILabel>("ConstructBtn/Sprite/Gold").color						= CommonData.propertyData.facilityBuildCost[level].buildGoldCost <= CommonData.user.gold ? new Color32(192, 240, 255, 255) : new Color32(180, 180, 180, 255);
				Find<EffectManager>("ConstructBtn").Set(CommonData.propertyData.facilityBuildCost[level].buildGoldCost <= CommonData.user.gold ? true : false);
			}
			else
			{
				Find("BottomInfo/Select").SetActive(false);
				Find("BottomInfo/NoSelect").SetActive(true);
				Find<UILabel>("BottomInfo/NoSelect").text								= string.Format("{0}\n{1}", Localization.Get("teamFacility_popup_constructionFacility_text05"),
					Localization.Get("teamFacility_popup_constructionFacility_text06"));
				Find<UIButton>("ConstructBtn").isEnabled							= false;
				LableStyles.ButtonGrayed3(Find<UILabel>("ConstructBtn/Label"), false);
				Find<UISprite>("ConstructBtn/Sprite").spriteName					= "com_TextFrame_00_off";
				Find<UILabel>("ConstructBtn/Sprite/Gold").text						= "0";
				Find<UILabel>("ConstructBtn/Sprite/Gold").color						= new Color32(180, 180, 180, 255);
				Find<EffectManager>("ConstructBtn").Set(false);
			}	
		}
		
		/// <summary>
		/// Picks one of three localized formats. Seconds alone are used when under a minute,
		/// minutes alone when under an hour, and hours with minutes otherwise; for example, 3725
		/// gives hour 1 and min 2. A value of zero or less leaves the label empty.
		/// </summary>
		private void SetRemainSecond(UILabel label, long remainSecond)
		{
			var remainingTime = string.Empty;
			if(remainSecond > 0)
			{
				var hour = remainSecond / 3600;
				var min = (remainSecond % 3600) / 60;
				var sec = (remainSecond % 3600) % 60;
				
				if(hour == 0 && min == 0)
				{
					remainingTime	= string.Format(Localization.Get("teamFacility_friend_common_training_text07"), sec);
				}
				else if(hour == 0 && min != 0)
				{
					remainingTime	= string.Format(Localization.Get("teamFacility_friend_common_training_text08"), min);
				}	
				else
				{
					remainingTime	= string.Format(Localization.Get("teamFacility_friend_common_training_text09"), hour, min);
				}
			}
			
			label.text = remainingTime;
		}
		
		/// <summary>
		/// Rebuilds the ability key as 1001 + (level - 1), so level 1 reads key 1001, and formats
		/// the bonus value into the description. The batter or pitcher wording follows the slot,
		/// not the type. The NGUI colour tags appended after the ability name change the colour of
		/// the text that follows it.
		/// </summary>
		private string GetDescription(TeamFacilityType type, int level)
		{
			int abilityValue = CommonData.propertyData.facilityAddAbility[(TeamFacilityAddAbility)(1001 + (level - 1))];
			string text				= string.Empty;
			string additional		= string.Empty;
			additional = I18nUtils.GetAbilityNameFromTeamFacilityType(type);
			if(TeamFacilitySlotUtils.IsBatter(slot))
			{
				text = Localization.Get("lineup_info_combinationSkill_text02");
			}
			else
			{
				text = Localization.Get("lineup_info_combinationSkill_text03");
			}
			return string.Format("{0}", string.Format(Localization.Get("teamFacility_popup_construction_text12"), text, additional+"[-][FF4040FF]", abilityValue.ToString()));
		}
		private void SetEnableConstructState(GameObject go, FacilityPartsInfo info)
		{
			NGUIUtils.IsEnabled(UIUtils.Find<UIButton>(go, "SelectBtn"), true);
			UIUtils.Find<UILabel>(go, "SelectBtn/Label").color					= new Color32(192, 240, 255, 255);
		}
		
		private void SetDisableConstructState(GameObject go)
		{
			NGUIUtils.IsEnabled(UIUtils.Find<UIButton>(go, "SelectBtn"), false);
			UIUtils.Find<UILabel>(go, "SelectBtn/Label").color					= new Color32(123, 123, 123, 255);
		}
		
		/// <summary>
		/// Relies on every batter type sorting at or before FIELDING in the enum, the same ordering
		/// SetInventoryList uses.
		/// </summary>
		private bool IsBatterTeamFacilityType(TeamFacilityType type)
		{
			if(type <= TeamFacilityType.FIELDING)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		/// <summary>
		/// Uses the selectedInfo chosen by the player. The Loading flag covers the request and the
		/// facility reload, and the popup then closes with OK.
		/// </summary>
		private IEnumerator PostTeamFacilitiesBuild()
		{
			using(var request = HttpApi.PostTeamFacilitiesBuild( slot, selectedInfo.type ))
			{
				Loading = true;
				yield return UIManager.Instance.StartCoroutine( CommonData.LoadTeamFacilities(request) );
				Loading = false;
				OnResult(PopupResults.OK);
			}
		}
		
		/// <summary>
		/// The button's enabled state only follows IsConstructState. A disabled row therefore never
		/// reaches this handler through a click.
		/// </summary>
		private void OnClickSelect(DataHolder dataHolder)
		{
			selectedInfo = dataHolder.Data as FacilityPartsInfo;
			SetSelectInfo();
			dataScrollPanel.Redraw();
			
			UIUtils.Find(dataHolder.gameObject, "Select").SetActive(true);
			foreach(TeamFacilityPartsType pt in Enum.GetValues(typeof(TeamFacilityPartsType)))
			{
				UIUtils.Find<EffectManager>(dataHolder.gameObject, "Item/{0}", TeamFacilityPartsTypeUtils.GetPartsName(pt)).Set(true);
			}
			
			// In the tutorial, the bottom panel is overridden so the build looks free and enabled:
			// gold reads 0, the time is formatted from 5 seconds, and the level name uses
			// FIELDER_LEVEL1. The touch guide then moves to the Construct button.
			if( CommonData.user.tutorialTriggers != null && CommonData.user.tutorialTriggers.Contains( TutorialTrigger.BUILD_TEAM_FACILITY ) )
			{
				string abilityName			= I18nUtils.GetAbilityNameFromTeamFacilityType(selectedInfo.type);
				TeamFacilityAddAbility addAbilityType = TeamFacilityAddAbility.FIELDER_LEVEL1;
				
				Find<UIButton>("ConstructBtn").isEnabled							= true;
				LableStyles.ButtonGrayed3(Find<UILabel>("ConstructBtn/Label"), true);
				Find<UISprite>("ConstructBtn/Sprite").spriteName					= "com_TextFrame_00_on";
				Find<UILabel>("ConstructBtn/Sprite/Gold").text						= "0";
				SetRemainSecond(Find<UILabel>("BottomInfo/Select/Sprite/ConstructTime"),	5);
				Find<UILabel>("BottomInfo/Select/Enable/Name").text					= abilityName + "Lv." + (((int)addAbilityType) % 1000).ToString();
				Find<UILabel>("ConstructBtn/Sprite/Gold").color						= new Color32(192, 240, 255, 255);
				Find<EffectManager>("ConstructBtn").Set(true);
				
				TutorialPopup tu = UIManager.Instance.Popup<TutorialPopup>();
				if(TutorialPopup.IsActive == false)
				{
					tu.Open();
				}
				tu.AddTouch(Find<BoxCollider>("ConstructBtn"));
			}
		}
		
		/// <summary>
		/// While the build tutorial trigger is present, Construct closes with OK and sends no
		/// request; otherwise it starts the build coroutine by name.
		/// </summary>
		private void OnClickConstruct()
		{
			if( CommonData.user.tutorialTriggers != null )
			{
				if( CommonData.user.tutorialTriggers.Contains( TutorialTrigger.BUILD_TEAM_FACILITY ) )
				{
					OnResult(PopupResults.OK);
				}
				else
				{
					StartCoroutine("PostTeamFacilitiesBuild");
				}
			}
			else
			{
				StartCoroutine("PostTeamFacilitiesBuild");
			}
			
		}
		
		private void OnClickGuideBtn()
		{
			UIManager.Instance.Popup<TFConstructManagerGuidePopup>().Open();
		}
	}
}
