/*
 * Plays a one-shot map-clear banner. Open shows the popup and slides its Move object from x -720
 * to x 720 over 1.5 seconds, after which the tween calls Close by name on this object.
 */
using Valvador.UI;
using UnityEngine;
using Valvador.NGUI;

namespace HRBall.Popup
{
    public class ScenarioMapClearPopup : NGUIPopup
    {

        [SerializeField]
        private AnimationCurve curve;

        public PopupState Open()
        {
            ShowPopup();
            TweenMove();
            return state;
        }

        private void TweenMove()
        {
            Find<Transform>("Move").localPosition = new Vector3(-720, 0);
            TweenPosition tween = TweenPosition.Begin(Find("Move"), 1.5f, new Vector3(720, 0));
            tween.animationCurve = curve;
            tween.eventReceiver = gameObject;
            tween.delay = 0.1f;
            tween.callWhenFinished = "Close";
            tween.ResetToBeginning();
        }
    }
}
