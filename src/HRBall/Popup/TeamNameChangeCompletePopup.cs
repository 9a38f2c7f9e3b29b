/*
 * Shows the new team name on the completion popup, plays its sound and opens it, returning the
 * popup state.
 */
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class TeamNameChangeCompletePopup : NGUIPopup
    {
        public TeamNameChangeCompletePopup()
        {
        }

        public PopupState Open(string name)
        {
            Find<UILabel> ("Name").text = name;

            SoundManager.Instance.PlaySoundByKey ("SHOW_TEAM_NAME_CHANGE");

            return ShowPopup ();
        }
    }
}
