/*
 * Lets the user pick one trade volume, BIG, MIDDLE or SMALL, or none, and returns it as the popup
 * result. Open takes the current volume, draws the buttons and returns a typed state. Each button
 * toggles the choice through OnClickVolum, which redraws. OnResult copies the choice into that
 * state only when the result is OK.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class TradeVolumePopup : NGUIPopup
    {
        /// <summary>
        /// Nullable so that "no volume chosen" can be stored and returned.
        /// </summary>
        private TradeVolume? volume;

        public PopupState<TradeVolume?> Open(TradeVolume? volume = null)
        {
            this.volume = volume;
            DrawButton();
            return ShowPopup<TradeVolume?>();
        }

        protected override void OnFirstShow()
        {
            // Each button gets two handlers, one that toggles the volume and one that plays the
            // click sound.
            EventDelegate.Add(Find<UIButton>("BIG").onClick,    () => OnClickVolum(TradeVolume.BIG));
            EventDelegate.Add(Find<UIButton>("MIDDLE").onClick, () => OnClickVolum(TradeVolume.MIDDLE));
            EventDelegate.Add(Find<UIButton>("SMALL").onClick,  () => OnClickVolum(TradeVolume.SMALL));

            EventDelegate.Add(Find<UIButton>("BIG").onClick    , () => { SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_01"); });
            EventDelegate.Add(Find<UIButton>("MIDDLE").onClick , () => { SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_01"); });
            EventDelegate.Add(Find<UIButton>("SMALL").onClick  , () => { SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_01"); });
        }

        protected override void OnResult(PopupResults result)
        {
            // Only an OK result publishes the chosen volume; other results leave ResultParam as it
            // is.
            if (result == PopupResults.OK)
                state.ResultParam = volume;
            base.OnResult(result);
        }

        private void OnClickVolum(TradeVolume selectVolume)
        {
            // Clicking the selected button clears the choice to null; clicking another one
            // replaces it. For example, BIG then BIG leaves none, and BIG then SMALL leaves SMALL.
            if (volume == selectVolume)
                volume = null;
            else
                volume = selectVolume;

            DrawButton();
        }

        private void DrawButton()
        {
            // At most one button gets the on sprite; with volume null all three show off.
            Find<UIButton>("BIG").normalSprite      = volume == TradeVolume.BIG ? "btn_com_on" : "btn_com_off";
            Find<UIButton>("MIDDLE").normalSprite   = volume == TradeVolume.MIDDLE ? "btn_com_on" : "btn_com_off";
            Find<UIButton>("SMALL").normalSprite    = volume == TradeVolume.SMALL ? "btn_com_on" : "btn_com_off";

            // The selected button's label is white and the others use the unselected colour, the
            // reverse test of the sprite lines above.
            Find<UILabel>("BIG/Label").color        = volume != TradeVolume.BIG ? new Color32(0x01, 0xA7, 0xF5, 0xFF) : new Color32(0xFF,   0xFF,   0xFF,   0xFF);
            Find<UILabel>("MIDDLE/Label").color     = volume != TradeVolume.MIDDLE ? new Color32(0x01, 0xA7, 0xF5, 0xFF) : new Color32(0xFF,   0xFF,   0xFF,   0xFF);
            Find<UILabel>("SMALL/Label").color      = volume != TradeVolume.SMALL ? new Color32(0x01, 0xA7, 0xF5, 0xFF) : new Color32(0xFF,   0xFF,   0xFF,   0xFF);
        }
    }
}
