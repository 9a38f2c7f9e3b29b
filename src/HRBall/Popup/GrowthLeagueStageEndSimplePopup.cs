/*
 * Slides the stage-end title across the screen and then hands over to the full stage-end popup.
 * Open puts the title off to the right and tweens it over two seconds. Through FinishAnimation it
 * starts a coroutine that opens GrowthLeagueStageEndPopup, waits one second and closes this popup.
 */
using System.Collections;
using System.Collections.Generic;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class GrowthLeagueStageEndSimplePopup : NGUIPopup
    {
        public AnimationCurve curve;

        private GrowthLeagueRoundResult result;

        public PopupState Open(GrowthLeagueSchedule schedule, GrowthLeagueRoundResult result)
        {
            Reset();

            this.result = result;

            // The localized title pattern takes the stage number.
            Find<UILabel>("Title").Text(Localization.Get("instructiveLeague_stageEnd_title01"), schedule.stage);

            // Moves the title from x = 720, where Reset put it, to x = -720. NGUI calls
            // "FinishAnimation" by name when the tween ends.
            TweenPosition tweenPosition = TweenPosition.Begin(Find("Title"), 2.0f, new Vector3(-720.0f, 0.0f, 0.0f));
            tweenPosition.animationCurve = curve;
            tweenPosition.eventReceiver = this.gameObject;
            tweenPosition.callWhenFinished = "FinishAnimation";

            return ShowPopup();
        }

        private void FinishAnimation()
        {
            StartCoroutine("ClosePopup");
        }

        private IEnumerator ClosePopup()
		{
            // The next popup opens first. Both are up for the one-second wait before this one
            // reports Close.
            Valvador.UI.UIManager.Instance.Popup<GrowthLeagueStageEndPopup>().Open(this.result);

            yield return new WaitForSeconds(1.0f);

            OnResult(PopupResults.Close);
		}

        private void Reset()
        {
            Find<Transform>("Title").localPosition = new Vector3(720.0f, 0.0f, 0.0f);
        }
    }
}
