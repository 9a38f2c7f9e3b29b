/*
 * Plays a short rival-match banner: the "Title" node slides from x=720 to the centre along the
 * inspector-set curve while a sound plays, and the popup closes itself one second after the slide
 * ends.
 */
namespace HRBall.Popup
{
    using System.Collections;
    using Valvador.NGUI;
    using Valvador.UI;
    using UnityEngine;

    public class RankingRivalMatchPopup : NGUIPopup
    {
        public AnimationCurve curve;

        public PopupState Open()
        {
            // Moves the title back to x=720 so every open replays the full slide.
            this.Reset();
            TweenPosition tweenPosition = TweenPosition.Begin(this.Find("Title"), 1f, new Vector3(0f, 0f, 0f));
            tweenPosition.animationCurve = this.curve;
            tweenPosition.eventReceiver = base.gameObject;
            // The tween calls FinishAnimation by name on this popup's object when it ends.
            tweenPosition.callWhenFinished = "FinishAnimation";
            SoundManager.Instance.PlaySoundByKey("RANK_RIVAL_MATCH_TXT");
            return this.ShowPopup();
        }

        private void FinishAnimation()
        {
            this.StartCoroutine("ClosePopup");
        }

        private IEnumerator ClosePopup()
        {
            yield return new WaitForSeconds(1f);
            // Closes the popup on its own, with no player input needed.
            this.OnResult(PopupResults.Close);
        }

        private void Reset()
        {
            this.Find<Transform>("Title").localPosition = new Vector3(720f, 0f, 0f);
        }
    }
}
