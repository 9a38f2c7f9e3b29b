/*
 * Fills the caution text from two flags and shows the popup: isStage picks text01 over text02, and
 * isAnonymous picks text04 over text03 for the warning.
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
    public class GrowthLeagueStopPopup : NGUIPopup
    {
        public PopupState Open(bool isAnonymous, bool isStage)
        {
            Find<UILabel>("Label").text = isStage ?  Localization.Get("instructiveLeague_cautionPopup_text01") : Localization.Get("instructiveLeague_cautionPopup_text02");
            Find<UILabel>("Warning").text = isAnonymous ? Localization.Get("instructiveLeague_cautionPopup_text04") : Localization.Get("instructiveLeague_cautionPopup_text03");
            return ShowPopup();
        }
    }
}
