/*
 * Shows the star rewards passed to Open in a grid whose visible area holds up to three rows.
 * OnShow sizes the list frame from the grid's cell size, binds the rewards, recentres the data and
 * resets the scroll. It also shows the star count against its maximum, taken from the first
 * reward. DrawReward fills each cell's icon, name and description.
 */
using UnityEngine;
using System.Collections.Generic;
using HRBall;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.Resource;
using Valvador.UI;
using Valvador.NGUI;
using Valvador.Http;

namespace HRBall.Popup
{
    public class ScenarioStarRewardPopup : NGUIPopup
    {
        private List<ScenarioStarReward> scenarioStarRewards;

        #region Custom Functions

        public PopupState Open( List<ScenarioStarReward> scenarioStarRewards ) {
            this.scenarioStarRewards = scenarioStarRewards;

            return ShowPopup();
        }

        #endregion

        #region Base Popup Functions

        protected override void OnFirstShow() {
            Find<DataGridPanel>( "List/Scroll/Data" ).RenderItem = DrawReward;
        }

        protected override void OnShow() {
            Vector2 cellSize = new Vector2( Find<DataGridPanel>( "List/Scroll/Data" ).Grid.cellWidth, Find<DataGridPanel>( "List/Scroll/Data" ).Grid.cellHeight );
            // Caps the visible rows at three. For example, with a cell height of 100 and 5
            // rewards, cnt is 3 and the frame is 296 high.
            int cnt = scenarioStarRewards.Count <= 3 ? scenarioStarRewards.Count : 3;
            Find<UIWidget>( "List" ).Width( (int) cellSize.x );
            Find<UIWidget>( "List" ).Height( (int) ( cellSize.y * cnt - 4 ) );

            Find<DataHolder>( "List/Scroll/Data" ).Data = scenarioStarRewards;
            // Moves the data up by half the height of the rows after the first. For example, 3
            // rows of height 100 give an offset of 100, and a single row stays at 0.
            Find<Transform>( "List/Scroll/Data" ).localPosition = new Vector2( 0, ( cnt - 1 ) * cellSize.y / 2 );
            // Resets the clip offset so a scroll left from an earlier show does not carry over.
            Find<UIPanel>( "List/Scroll" ).clipOffset = Vector2.zero;
            // Reads star and maxStar from the first reward, so the list must not be empty. NGUI
            // colour tags give the star count and the "/max" part different colours.
            Find<UILabel>("Info/StarPoint").text = string.Format( "[ffc864]{0}[-][00b0ff]/{1}[-]", scenarioStarRewards[0].star, scenarioStarRewards[0].maxStar );
        }

        #endregion

        #region Event Handlers

        private void DrawReward( GameObject go, object value ) {
            ScenarioStarReward reward = value as ScenarioStarReward;

            go.Find<UITexture>("Icon").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>( "item", reward.resourceInfo.imageSmallFileName );
            go.Find<UILabel>("Name").text = reward.resourceInfo.itemNameJp;
            go.Find<UILabel>("Desc").text = reward.resourceInfo.description;
        }

        #endregion
    }
}
