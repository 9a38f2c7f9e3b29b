/*
 * Plays the intro for a growth league stage. Open sets the data, shows the layer, resets positions
 * and starts RenderStageData. That slides the panel in and fills the stage, round, difficulty and
 * condition labels. When the slide ends, TypeWritting types the coach message one character at a
 * time. After a pause, MoveMessage slides the message out and fades the Close sprite, which then
 * closes the popup.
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
    public class GrowthLeagueStageStartPopup : NGUIPopup
    {
        private GrowthLeagueTrainings growthLeagueTrainings;
        private GrowthLeagueStageStartData data;

        public AnimationCurve curve;

        public PopupState Open(GrowthLeagueStageStartData data)
        {
            this.data = data;

            ShowLayer();

            // Must run before RenderStageData: TweenPosition.Begin starts from the current
            // position, so this puts the panel at x = -720 for the slide to zero.
            Reset();

            RenderStageData();

            return state;
        }

        private void RenderStageData()
        {
            TweenPosition tweenPosition = TweenPosition.Begin(Find("Move"), 0.25f, Vector3.zero);
            tweenPosition.animationCurve = curve;
            tweenPosition.eventReceiver = this.gameObject;
            // NGUI invokes this method name on the receiver when the tween ends, so renaming
            // TypeWritting breaks the typing step.
            tweenPosition.callWhenFinished = "TypeWritting";
            tweenPosition.ResetToBeginning();

            Find<UILabel>("Move/TitleData/Stage").text = string.Format(Localization.Get("instructiveLeague_start_stage01"), data.stage);
            Find<UILabel>("Move/TitleData/Round").text = string.Format(Localization.Get("instructiveLeague_start_round01"), data.round);

            Find<UILabel>("Move/TitleData/Difficulty/Value").Text(data.difficulty.GetLocalizationName());
            Find<UILabel>("Move/Message/Condition").Text(Localization.Get("instructiveLeague_playball_text06"), data.nextStageCondition);
            Find<UITexture>("Move/Message/Texture").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "img_coach_normal");
        }

        private void TypeWritting()
        {
            StartCoroutine("WriteMessage");
        }

        private IEnumerator WriteMessage()
        {
            string message = I18nUtils.GetManagerMsg(data.coachMessageCode);
            string output = string.Empty;

            // Adds one character every 0.05 seconds, so a 20-character message takes about one
            // second. An empty message skips the loop.
            for (int i = 0; output.Length < message.Length; i++)
            {
                output += message[i];
                Find<UILabel>("Move/Message/Label").text = output;

                yield return new WaitForSeconds(0.05f);
            }

            // Sets the full text again and holds it for one second before the message slides out.
            Find<UILabel>("Move/Message/Label").text = I18nUtils.GetManagerMsg(data.coachMessageCode);

            yield return new WaitForSeconds(1.0f);

            MoveMessage();
        }

        public void MoveMessage()
        {
            // Moves the message from (0, 98) to x = 720 while the Close sprite fades to zero
            // alpha. The fade's finish calls "Close" by name.
            TweenPosition tweenPosition = TweenPosition.Begin(Find("Move/Message"), 0.25f, new Vector3(720.0f, 98.0f, 0.0f));
            tweenPosition.animationCurve = AnimationCurve.Linear(0,0,1,1);
            tweenPosition.eventReceiver = this.gameObject;
            tweenPosition.ResetToBeginning();

            TweenColor tween = TweenColor.Begin(Find("Close"), 0.25f, new Color32(255, 255, 255, 0));
            tween.animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
            tween.eventReceiver = this.gameObject;
            tween.callWhenFinished = "Close";
            tween.ResetToBeginning();
        }

        private void Reset()
        {
            Find<Transform>("Move").localPosition = new Vector3(-720.0f, 0.0f, 0.0f);
            Find<Transform>("Move/Message").localPosition = new Vector3(0.0f, 98.0f, 0.0f);
            Find<UISprite>("Close").color = new Color32(255, 255, 255, 255);
            // Clears leftover text from an earlier showing before the typing starts again.
            Find<UILabel>("Move/Message/Label").text = string.Empty;
        }

        public void OnClickInfoBtn()
        {
            UIManager.Instance.Popup<GuidePopup>().Open("GrowthLeague");
        }
    }
}
