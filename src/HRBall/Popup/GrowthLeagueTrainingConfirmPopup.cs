/*
 * Asks the player to confirm a chosen training. Open stores the entry and shows the popup. OnShow
 * fills the title, description and confirmation text from the entry's training type each time it
 * is shown. Callers attach their OK handler to the returned state.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class GrowthLeagueTrainingConfirmPopup : NGUIPopup
    {
        private GrowthLeagueTrainings growthLeagueTrainings;

        public PopupState Open(GrowthLeagueTrainings growthLeagueTrainings)
        {
            this.growthLeagueTrainings = growthLeagueTrainings;
            return ShowPopup();
        }

        protected override void OnShow()
        {
            Find<UILabel>("Frame/Title/Label").text = GrowthLeagueTrainings.GetName(this.growthLeagueTrainings.growthLeagueTraining);
            Find<UILabel>("Frame/Des").text = GrowthLeagueTrainings.GetDescriptionNewline(this.growthLeagueTrainings.growthLeagueTraining);
            Find<UILabel>("Frame/Label").text = GrowthLeagueTrainings.GetConfirm(this.growthLeagueTrainings.growthLeagueTraining);
        }
    }
}
