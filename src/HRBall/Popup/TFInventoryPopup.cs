/*
 * Shows the team's facility parts inventory in a popup with batter and pitcher tabs, one row per
 * facility type. The static Open fetches the inventory from the server and passes it to the
 * instance Open, which also takes the lobby from the current view; both must be set before the
 * popup is shown. OnShow turns the lobby's built facilities and veteran players into two lists of
 * facility types, and each row's state label counts matches in those lists. Every tab switch
 * rebuilds both row lists from the inventory, and the shared row renderer draws each part type
 * with a count that is bright when above zero and dimmed otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using Valvador;
using Valvador.UI;
using DataModel = HRBall.DataModel;
using View = HRBall.View;
using Valvador.NGUI;
using Valvador.Http;

namespace HRBall.Popup
{
    public class TFInventoryPopup : NGUIPopup
    {
        /// <summary>
        /// The popup is opened inside the response callback, so it only appears once the inventory
        /// request has answered and passes that result on.
        /// </summary>
        public static void Open()
        {
            UIManager.Instance.WaitForResponse<DataModel.TeamFacilityInventory>(HttpApi.GetTeamFacilitiesInventory(), res =>
            {
                UIManager.Instance.Popup<TFInventoryPopup>().Open(res);
            });
        }

        /// <summary>
        /// Requires the current view to be a TeamFacilitiesMyView; otherwise the as-cast yields
        /// null and reading the lobby throws. Stores the lobby and inventory that OnShow and
        /// SetInventoryList read later.
        /// </summary>
        public PopupState Open(DataModel.TeamFacilityInventory teamFacilityInventory)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_TF");

            this.lobbyInfo = (UIManager.Instance.CurrentView as View.TeamFacilitiesMyView).GetTeamFacilityLobby();
            this.teamFacilityInventory = teamFacilityInventory;

            return ShowPopup();
        }

        /// <summary>
        /// Runs once: wires the guide button, makes each tab click select that tab and rebuild the
        /// lists, and gives both scroll panels the same row renderer, which tells batter and
        /// pitcher rows apart only by their facility type.
        /// </summary>
        protected override void OnFirstShow()
        {
            EventDelegate.Add(Find<UIButton>("Frame/GuideBtn").onClick, OnClickGuideBtn);
            LayerUtils.SetupTabs<Tabs>(this, (go, tab) => SetCurrentTab(tab));

            Find<DataScrollPanel>("Batter/Scroll/Data").RenderItem = OnDrawPartsList;
            Find<DataScrollPanel>("Pitcher/Scroll/Data").RenderItem = OnDrawPartsList;
        }

        protected override void OnShow()
        {
            // Both lists are cleared first so that reopening the popup with a new lobby does not
            // double the counts shown in the state labels.
            this.facilityTypeList.Clear();
            this.veteraFacilityTypeList.Clear();

            // One entry per built facility, so two built facilities of the same type count as 2 in
            // GeFacilityUseCount.
            foreach (var info in this.lobbyInfo.batterTeamFacilities)
            {
                this.facilityTypeList.Add(info.Value.type);
            }

            foreach (var info in this.lobbyInfo.pitcherTeamFacilities)
            {
                this.facilityTypeList.Add(info.Value.type);
            }

            // Veteran players are mapped from their growth type to the matching facility type; ids
            // with no player found, and growth types outside the five batter ones, add nothing.
            foreach (var index in this.lobbyInfo.veteranBatterIds)
            {
                var player = CommonData.FindPlayer(index);
                if (player != null)
                {
                    switch (player.growthType)
                    {
                        case DataModel.PlayerGrowthType.CONTACT:
                            this.veteraFacilityTypeList.Add(DataModel.TeamFacilityType.CONTACT);
                            break;
                        case DataModel.PlayerGrowthType.EYE:
                            this.veteraFacilityTypeList.Add(DataModel.TeamFacilityType.EYE);
                            break;
                        case DataModel.PlayerGrowthType.POWER:
                            this.veteraFacilityTypeList.Add(DataModel.TeamFacilityType.POWER);
                            break;
                        case DataModel.PlayerGrowthType.RUNNING:
                            this.veteraFacilityTypeList.Add(DataModel.TeamFacilityType.RUNNING);
                            break;
                        case DataModel.PlayerGrowthType.FIELDING:
                            this.veteraFacilityTypeList.Add(DataModel.TeamFacilityType.FIELDING);
                            break;
                    }
                }
            }

            // Same mapping for pitchers with the five pitcher growth types; a pitcher with a
            // batter growth type is skipped here.
            foreach (var index in this.lobbyInfo.veteranPitcherIds)
            {
                var player = CommonData.FindPlayer(index);
                if (player != null)
                {
                    switch (player.growthType)
                    {
                        case DataModel.PlayerGrowthType.MOVEMENT:
                            this.veteraFacilityTypeList.Add(DataModel.TeamFacilityType.MOVEMENT);
                            break;
                        case DataModel.PlayerGrowthType.OFFSPEED:
                            this.veteraFacilityTypeList.Add(DataModel.TeamFacilityType.OFFSPEED);
                            break;
                        case DataModel.PlayerGrowthType.CONTROL:
                            this.veteraFacilityTypeList.Add(DataModel.TeamFacilityType.CONTROL);
                            break;
                        case DataModel.PlayerGrowthType.STAMINA:
                            this.veteraFacilityTypeList.Add(DataModel.TeamFacilityType.STAMINA);
                            break;
                        case DataModel.PlayerGrowthType.MENTAL:
                            this.veteraFacilityTypeList.Add(DataModel.TeamFacilityType.MENTAL);
                            break;
                    }
                }
            }

            // Always starts on the batter tab, which also fills both row lists.
            SetCurrentTab(Tabs.Batter);
        }

        private void OnClickGuideBtn()
        {
            UIManager.Instance.Popup<TFConstructManagerGuidePopup>().Open();
        }

        /// <summary>
        /// Builds one FacilityPartsInfo per value of TeamFacilityType, in the enum's value order,
        /// and splits them into batter and pitcher lists; any type outside the ten listed cases is
        /// dropped. When info.parts is null, DrawPartInfo shows zero of each part.
        /// </summary>
        private void SetInventoryList()
        {
            List<FacilityPartsInfo> batterInfoList = new List<FacilityPartsInfo>();
            List<FacilityPartsInfo> pitcherInfoList = new List<FacilityPartsInfo>();

            foreach (DataModel.TeamFacilityType type in System.Enum.GetValues(typeof(DataModel.TeamFacilityType)))
            {
                FacilityPartsInfo info = new FacilityPartsInfo();
                info.type = type;
                info.parts = this.teamFacilityInventory.GetParts(type);

                switch (type)
                {
                    case DataModel.TeamFacilityType.CONTACT:
                    case DataModel.TeamFacilityType.EYE:
                    case DataModel.TeamFacilityType.POWER:
                    case DataModel.TeamFacilityType.RUNNING:
                    case DataModel.TeamFacilityType.FIELDING:
                        batterInfoList.Add(info);
                        break;
                    case DataModel.TeamFacilityType.MOVEMENT:
                    case DataModel.TeamFacilityType.OFFSPEED:
                    case DataModel.TeamFacilityType.CONTROL:
                    case DataModel.TeamFacilityType.STAMINA:
                    case DataModel.TeamFacilityType.MENTAL:
                        pitcherInfoList.Add(info);
                        break;
                }
            }

            // Both panels get fresh data on each call, so the tab that is not selected is
            // refreshed too.
            Find<Valvador.Data.DataHolder>("Batter/Scroll/Data").Data = batterInfoList;
            Find<Valvador.Data.DataHolder>("Pitcher/Scroll/Data").Data = pitcherInfoList;
        }

        /// <summary>
        /// Marks the tab selected and then rebuilds the inventory lists; the tab value itself does
        /// not change which data is built.
        /// </summary>
        private void SetCurrentTab(Tabs tab)
        {
            LayerUtils.SelectTab<Tabs>(this, tab);

            SetInventoryList();
        }

        /// <summary>
        /// Row renderer for both panels: value must be a FacilityPartsInfo, since the as-cast gives
        /// null otherwise and the first property read throws. Draws the ability name, the
        /// construction state label, then one item cell per TeamFacilityPartsType value.
        /// </summary>
        private void OnDrawPartsList(GameObject go, object value)
        {
            FacilityPartsInfo info = value as FacilityPartsInfo;

            UIUtils.Find<UILabel>(go, "Sprite/Type").text = I18nUtils.GetAbilityNameFromTeamFacilityType(info.type);
            DrawUseState(go, info);

            foreach (DataModel.TeamFacilityPartsType pt in System.Enum.GetValues(typeof(DataModel.TeamFacilityPartsType)))
            {
                DrawPartInfo(go, pt, info);
            }
        }

        /// <summary>
        /// True when the type appears at least once among built facilities or veteran-derived
        /// types; for example no built EYE facility but one veteran EYE batter still counts as in
        /// use.
        /// </summary>
        private bool IsConstructState(DataModel.TeamFacilityType type)
        {
            List<DataModel.TeamFacilityType> list = this.facilityTypeList.FindAll(p => p == type);
            List<DataModel.TeamFacilityType> veteran = this.veteraFacilityTypeList.FindAll(p => p == type);
            if(list.Count != 0 || veteran.Count != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Counts matches in the built-facility list only; returns 0 when there are none.
        /// </summary>
        private int GeFacilityUseCount(DataModel.TeamFacilityType type)
        {
            List<DataModel.TeamFacilityType> list = this.facilityTypeList.FindAll(p => p == type);
            return list.Count;
        }

        /// <summary>
        /// Counts matches in the veteran-derived list only.
        /// </summary>
        private int GeVeteranUseCount(DataModel.TeamFacilityType type)
        {
            List<DataModel.TeamFacilityType> list = this.veteraFacilityTypeList.FindAll(p => p == type);
            return list.Count;
        }

        private void DrawUseState(GameObject go, FacilityPartsInfo info)
        {
            if (IsConstructState(info.type))
            {
                SetEnableConstructState(go, info);
            }
            else
            {
                SetDisableConstructState(go);
            }
        }

        /// <summary>
        /// Cell paths are built from the part's name, such as Item/{name}/Texture, so the prefab
        /// needs one child named after each part type, and the caption drops the text Parts from
        /// that name. A positive count gets a green number, the on backgrounds and a full-alpha
        /// icon; zero, including a null parts object, gets a grey number, the off backgrounds and
        /// an icon at alpha 75 of 255.
        /// </summary>
        private void DrawPartInfo(GameObject go, DataModel.TeamFacilityPartsType pt, FacilityPartsInfo info)
        {
            int count = 0;

            if (info.parts != null)
            {
                count = info.parts.GetPartsCount(pt);
            }

            UIUtils.Find<UITexture>(go, "Item/{0}/Texture", DataModel.TeamFacilityPartsTypeUtils.GetPartsName(pt)).mainTexture = SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("item", DataModel.TeamFacilityTypeUtils.GetPartsIconName(info.type, pt));
            UIUtils.Find<UILabel>(go, "Item/{0}/Sprite/Label", DataModel.TeamFacilityPartsTypeUtils.GetPartsName(pt)).text = DataModel.TeamFacilityPartsTypeUtils.GetPartsName(pt).Replace("Parts", string.Empty);

            if (count > 0)
            {
                UIUtils.Find<UILabel>(go, "Item/{0}/Label", DataModel.TeamFacilityPartsTypeUtils.GetPartsName(pt)).Text(new Color32(0, 255, 0, 255), count.ToString());

                UIUtils.Find<UISprite>(go, "Item/{0}", DataModel.TeamFacilityPartsTypeUtils.GetPartsName(pt)).SpriteName("com_item_bg_01");
                UIUtils.Find<UISprite>(go, "Item/{0}/Sprite", DataModel.TeamFacilityPartsTypeUtils.GetPartsName(pt)).SpriteName("table_item_name_on");

                UIUtils.Find<UITexture>(go, "Item/{0}/Texture", DataModel.TeamFacilityPartsTypeUtils.GetPartsName(pt)).color = new Color32(255, 255, 255, 255);
                UIUtils.Find<UILabel>(go, "Item/{0}/Sprite/Label", DataModel.TeamFacilityPartsTypeUtils.GetPartsName(pt)).color = new Color32(0, 255, 255, 255);
            }
            else
            {
                UIUtils.Find<UILabel>(go, "Item/{0}/Label", DataModel.TeamFacilityPartsTypeUtils.GetPartsName(pt)).Text(new Color32(123, 123, 123, 255), count.ToString());

                UIUtils.Find<UISprite>(go, "Item/{0}", DataModel.TeamFacilityPartsTypeUtils.GetPartsName(pt)).SpriteName("com_item_bg_02");
                UIUtils.Find<UISprite>(go, "Item/{0}/Sprite", DataModel.TeamFacilityPartsTypeUtils.GetPartsName(pt)).SpriteName("table_item_name_off");

                UIUtils.Find<UITexture>(go, "Item/{0}/Texture", DataModel.TeamFacilityPartsTypeUtils.GetPartsName(pt)).color = new Color32(255, 255, 255, 75);
                UIUtils.Find<UILabel>(go, "Item/{0}/Sprite/Label", DataModel.TeamFacilityPartsTypeUtils.GetPartsName(pt)).color = new Color32(0, 60, 100, 255);
            }
        }

        /// <summary>
        /// With veterans, the veteran message formatted with its count comes first, followed by a
        /// comma and space; the facility message is always appended, even with a zero count. For
        /// example 2 veteran CONTACT batters and 1 built CONTACT facility give text04 with 2, then
        /// ", ", then text03 with 1.
        /// </summary>
        private void SetEnableConstructState(GameObject go, FacilityPartsInfo info)
        {
            string text = string.Empty;

            if (GeVeteranUseCount(info.type) > 0)
            {
                text = string.Format(Localization.Get("teamFacility_popup_combinationFacility_text04"), GeVeteranUseCount(info.type)) + ", ";
            }
            text += string.Format(Localization.Get("teamFacility_popup_combinationFacility_text03"), GeFacilityUseCount(info.type));

            UIUtils.Find<UILabel>(go, "Sprite/State").text = text;
            UIUtils.Find<UILabel>(go, "Sprite/State").color = new Color32(0, 255, 255, 255);
        }

        /// <summary>
        /// Used when neither list holds the type, with a grey label colour.
        /// </summary>
        private void SetDisableConstructState(GameObject go)
        {
            UIUtils.Find<UILabel>(go, "Sprite/State").text = Localization.Get("teamFacility_popup_combinationFacility_text05");
            UIUtils.Find<UILabel>(go, "Sprite/State").color = new Color32(180, 180, 180, 255);
        }
 
        /// <summary>
        /// Tab values handed to LayerUtils for setup and selection.
        /// </summary>
        private enum Tabs
        {
            Batter,
            Pitcher
        }

        [SerializeField]
        private DataScrollPanel batterDataScrollPanel;
        [SerializeField]
        private DataScrollPanel pitcherDataScrollPanel;

        private DataModel.TeamFacilityInventory teamFacilityInventory;
        private DataModel.TeamFacilityLobby lobbyInfo;
        /// <summary>
        /// Facility types of built batter and pitcher facilities, one entry each, filled in OnShow.
        /// </summary>
        private List<DataModel.TeamFacilityType> facilityTypeList = new List<DataModel.TeamFacilityType>();
        /// <summary>
        /// Facility types derived from veteran players' growth types, one entry per matched
        /// veteran, filled in OnShow.
        /// </summary>
        private List<DataModel.TeamFacilityType> veteraFacilityTypeList = new List<DataModel.TeamFacilityType>();
    }
}
