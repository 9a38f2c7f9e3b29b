/*
 * Shows the large card for the chosen scenario player, which is looked up by playerId from
 * CommonData.
 */
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.Popup
{
    public class ScenarioSelectPlayerPopup : NGUIPopup
    {
        public PopupState Open(ScenarioPlayer selectedPlayer)
        {
            TextureStyles.LargePlayerCard(Find<UITexture>("Card"), CommonData.FindPlayer(selectedPlayer.playerId));
            return ShowPopup();
        }
    }
}
