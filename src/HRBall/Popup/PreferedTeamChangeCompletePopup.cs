/*
 * Opens a confirmation popup showing the user's team name and the large logo of the newly chosen
 * favourite team, with a purchase sound.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.Popup
{
    public class PreferedTeamChangeCompletePopup : NGUIPopup
    {
        public PreferedTeamChangeCompletePopup()
      : base()
    {
    }

        public Valvador.UI.PopupState Open(TeamOrigin preferedTeam)
        {
            Find<UILabel>("PlayerName").text = CommonData.team.name;
            SpriteStyles.LargeTeamLogo(Find<UISprite>("Logo"), preferedTeam);

            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOP_BUY_CONFIRM_BTN");

            return ShowPopup();
        }
    }
}
