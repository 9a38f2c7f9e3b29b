/*
 * Shows the reward for clearing a scenario map stage. It displays the stage number in the title,
 * the points needed for the next clear, and the reward item's icon, name and description. All
 * content is filled before ShowLayer, so OnFirstShow has nothing to do.
 */
using UnityEngine;
using HRBall;
using HRBall.DataModel;
using Valvador;
using Valvador.Resource;
using Valvador.UI;
using Valvador.NGUI;

namespace HRBall.Popup
{
    public class ScenarioMapClearRewardPopup : NGUIPopup
    {
        #region Custom Functions

        public PopupState Open( ScenarioItem scenarioItem, int stage, int nextClearPoint ) {
            SetInfo( scenarioItem, stage, nextClearPoint );

            ShowLayer();

            return state;
        }

        #endregion

        #region Base Popup Functions

        protected override void OnFirstShow() {
        }

        #endregion

        #region Event Handlers

        private void SetInfo( ScenarioItem scenarioItem, int stage, int nextClearPoint ) {
            Find<UILabel>( "Info/Title" ).text = string.Format( Localization.Get( "scenario_mapClear_title01" ), stage );
            Find<UILabel>( "Info/NextPT" ).text = string.Format( Localization.Get( "scenario_mapClear_text01" ), nextClearPoint );

            // Loads the icon from the item resources using the small image file name in the item's
            // resource info.
            Find<UITexture>("Info/Item/Icon").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>( "item", scenarioItem.resourceInfo.imageSmallFileName );
            // The name and description come straight from the item's resource info.
            Find<UILabel>("Info/Item/Name").text = scenarioItem.resourceInfo.itemNameJp;
            Find<UILabel>("Info/Item/Desc").text = scenarioItem.resourceInfo.description;
        }

        #endregion
    }
}
