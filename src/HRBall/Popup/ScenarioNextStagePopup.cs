/*
 * Announces the next stage with a slide-in banner. Open stores the map, shows the popup and slides
 * Move from x -720 to the centre. OnShow disables the confirm button and fills the title and text
 * from the map's stage and clear point. The button is enabled again only when the slide-in
 * finishes, and confirming slides the banner out to the right and closes it.
 */
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Popup
{
    public class ScenarioNextStagePopup : NGUIPopup
    {
        [SerializeField]
        private AnimationCurve curve;
        private ScenarioMap scenarioMap;

        public PopupState Open(ScenarioMap scenarioMap)
        {
            this.scenarioMap = scenarioMap;
            ShowPopup();
            TweenMove();
            return state;
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Add(Find<UIButton>("Move/ConfirmBtn").onClick, OnClickConfirmBtn);
        }

        protected override void OnShow()
        {
            Find<UIButton>("Move/ConfirmBtn").isEnabled = false;
            Find<UILabel>("Move/Title/Label").text = string.Format(Localization.Get("scenario_nextLevel_title01"), scenarioMap.stage);
            Find<UILabel>("Move/Label").text = string.Format("{0}\n{1}\n{2}", string.Format(Localization.Get("scenario_nextLevel_text01"), scenarioMap.stageClearPoint), Localization.Get("scenario_nextLevel_text02"), Localization.Get("scenario_nextLevel_text03"));
        }

        private void TweenMove()
        {
            Find<Transform>("Move").localPosition = new Vector3(-720, 0);
            TweenPosition tween = TweenPosition.Begin(Find("Move"), 0.75f, new Vector3(0, 0));
            tween.animationCurve = curve;
            tween.eventReceiver = gameObject;
            tween.delay = 0.1f;
            // SetButton is called by name through the tween's event receiver, so renaming it
            // leaves the confirm button disabled for good.
            tween.callWhenFinished = "SetButton";
        }

        private void SetButton() {
            Find<UIButton>("Move/ConfirmBtn").isEnabled = true;
        }

        private void OnClickConfirmBtn() {
            // The banner snaps to the centre first because TweenPosition.Begin starts from the
            // current position.
            Find<Transform>("Move").localPosition = new Vector3(0, 0);
            TweenPosition tween = TweenPosition.Begin(Find("Move"), 0.5f, new Vector3(720, 0));
            tween.animationCurve = curve;
            tween.eventReceiver = gameObject;
            tween.delay = 0.1f;
            tween.callWhenFinished = "Close";
            tween.ResetToBeginning();
        }
    }
}
