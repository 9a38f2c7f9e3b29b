/*
 * Confirmation popup shown before a league starts with a chosen player. Open first fills the slot
 * with the player and the large logo for the team origin, keeping both in fields, and only then
 * shows the popup; the returned state carries a GrowthLeagueStageStartData result.
 */
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.Popup
{
    public class GrowthLeagueSelectConfirmPopup : NGUIPopup
    {
        private TeamOrigin origin;
        private DataModel.Player player;
        public GrowthLeagueSelectConfirmPopup()
        {
        }
        public PopupState<GrowthLeagueStageStartData> Open(DataModel.Player player, TeamOrigin origin)
        {
            RenderPopup(player, origin);
            return ShowPopup<GrowthLeagueStageStartData>();
        }
        private void RenderPopup(DataModel.Player player, TeamOrigin origin)
        {
            Find<Valvador.Data.DataHolder>("Frame/Slot").Data = player;
            this.player = player;
            SpriteStyles.LargeTeamLogo(Find<UISprite>("Frame/Logo"), origin);
            this.origin = origin;
        }
        public void OnClickCreateLeagueBtn()
        {
            // The coroutine is started by name, so a method called CreateLeague on this component
            // is looked up at run time; renaming it breaks the button without a compile error.
            StartCoroutine("CreateLeague");
        }
    }
}
