using HRBall.Components;
using HRBall.DataModel;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    /// <summary>
    /// Picks the player a scenario game is played with, from the team's players; OK gives the
    /// selected one as the result.
    /// </summary>
    public class SelectScenarioPlayerPopup : NGUIPopup
    {
        [SerializeField]
        private PlayerCardList inventoryList;

        public PopupState<Player> Open(int scenarioOriginId, ScenarioDifficulty difficulty)
        {
            inventoryList.Init(CommonData.players, PlayerFilterType.All, null, null);
            return ShowPopup<Player>();
        }

        protected override void OnResult(PopupResults result)
        {
            // OK without a selected player counts as Cancel, so OK always carries a player.
            if (result == PopupResults.OK && inventoryList.Selections.Count > 0)
            {
                state.ResultParam = inventoryList.Selections[0];
            }
            base.OnResult(result == PopupResults.OK && inventoryList.Selections.Count == 0 ? PopupResults.Cancel : result);
        }
    }
}
