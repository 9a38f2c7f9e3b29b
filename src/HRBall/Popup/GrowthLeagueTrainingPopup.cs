/*
 * Lists the growth league trainings, runs the one the player confirms and returns a
 * GrowthLeagueResult through the popup state. Open turns the id-to-stage dictionary into rows,
 * unlocking those whose required stage has been reached. Clicking a row opens a confirmation, and
 * OK starts a POST to "/growth-league-training". A reward then starts PullGauege, which fills that
 * row's gauge, disables every row and opens the result or experience popup. This popup closes when
 * that one closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class GrowthLeagueTrainingPopup : NGUIPopup
    {
        private List<GrowthLeagueTrainings> growthLeagueTrainings;
        /// <summary>
        /// Level from CommonData at Open, before any training. It becomes beforeLevel in the
        /// experience details.
        /// </summary>
        private int beforeTrainingPlayerLevel;
        private GrowthPlayer growthPlayer;
        /// <summary>
        /// Built up in two steps: OnClickTrainingOK sets beforeLevel, and an EXTRA_EXP reward adds
        /// data and player.
        /// </summary>
        private ExpDeailInfo expDeailInfo;

        [SerializeField]
        private AnimationCurve curve;

        /// <summary>
        /// Returns its argument unchanged; an int is passed by value, so the result is simply a
        /// copy.
        /// </summary>
        private int DeepCopy(int level)
        {
            int newLevel = 0;
            newLevel = level;

            return newLevel;
        }

        public PopupState<GrowthLeagueResult> Open(Dictionary<int, GrowthLeagueTraining> growthLeagueTraining, int stage, GrowthPlayer growthPlayer)
        {
            this.growthLeagueTrainings = new List<GrowthLeagueTrainings>();
            this.expDeailInfo = new ExpDeailInfo();

            this.growthPlayer = growthPlayer;
            this.beforeTrainingPlayerLevel = DeepCopy(CommonData.FindPlayer(this.growthPlayer.playerId).level);

            foreach (var training in growthLeagueTraining)
            {
                // A row unlocks once the current stage is at least its key: key 3 at stage 2 stays
                // locked and shows the stage-3 requirement text.
                var isTraining = stage >= training.Key ? true : false;
                growthLeagueTrainings.Add(new GrowthLeagueTrainings { growthLeagueTraining = training.Value, stage = training.Key, isTraining = isTraining });
            }

            // The loop sound stays off until a gauge starts filling.
            Find("LoopSound").SetActive(false);
            return ShowPopup<GrowthLeagueResult>();
        }

        protected override void OnFirstShow()
        {
            Find<DataScrollPanel>("Training/Scroll/Data").RenderItem = DrawTraining;
            Find<DataScrollPanel>("Training/Scroll/Data").AddChildEventListener(new DataEvents
            {
                OnClick = this.OnClickTraining
            });
        }

        protected override void OnShow()
        {
            // The list given here is rebuilt on every Open. The panel then slides to (0, -8) over
            // 0.5 seconds after a 0.3-second delay.
            Find<DataHolder>("Training/Scroll/Data").Data = this.growthLeagueTrainings;

            TweenPosition tweenPosition = TweenPosition.Begin(Find("Training"), 0.5f, new Vector3(0.0f, -8.0f));
            tweenPosition.animationCurve = this.curve;
            tweenPosition.eventReceiver = this.gameObject;
            tweenPosition.delay = 0.3f;
            tweenPosition.callWhenFinished = "FinishTween";
            tweenPosition.ResetToBeginning();
        }

        private void DrawTraining(GameObject go, object obj)
        {
            GrowthLeagueTrainings trainings = obj as GrowthLeagueTrainings;

            // The row's name is the training value's text. Every later path
            // "Training/Scroll/Data/{0}" finds the row by it.
            go.name = trainings.growthLeagueTraining.ToString();

            // Rows are reused, so each draw resets the gauge, hides its frame and turns its
            // effects off.
            go.Find<UISlider>("GaugeFrame/Gauege").value = 0.0f;
            go.Find("GaugeFrame").SetActive(false);
            go.Find<EffectManager>("GaugeFrame").Set(false);
            go.Find<EffectManager>("GaugeFrame/Gauege").Set(false);
            go.Find<UIButton>(string.Empty).IsEnabled(true);

            go.GetComponent<UITexture>().mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", GrowthLeagueTrainings.GetSpriteName(trainings.growthLeagueTraining));

            if (trainings.isTraining)
            {
                go.GetComponent<UIButton>().IsEnabled(true);
                go.Find("On").SetActive(true);
                go.Find("Off").SetActive(false);
                go.Find<EffectManager>(string.Empty).Set(true);
                go.Find<UILabel>("Info").color = new Color32(255, 255, 255, 255);

                go.Find<UILabel>("Info").text = GrowthLeagueTrainings.GetDescription(trainings.growthLeagueTraining);
            }
            else
            {
                go.GetComponent<UIButton>().IsEnabled(false);
                go.Find("On").SetActive(false);
                go.Find("Off").SetActive(true);
                go.Find<EffectManager>(string.Empty).Set(false);
                // Locked rows are greyed and say which stage unlocks them.
                go.Find<UILabel>("Info").color = new Color32(180, 180, 180, 255);

                go.Find<UILabel>("Info").text = string.Format(Localization.Get("instructiveLeague_practice_text03"), trainings.stage);
            }
        }

        private void OnClickTraining(DataEventSource source)
        {
            GrowthLeagueTrainings training = (GrowthLeagueTrainings)(source as DataHolder).Data;

            // Personal training first checks the player: an anonymous player, or one at or above
            // max level, gets a message instead of the confirmation. Every other training goes
            // straight to confirmation with the same OK handler.
            if (training.growthLeagueTraining == GrowthLeagueTraining.PERSONAL_TRAINING)
            {
                Player player = CommonData.FindPlayer(this.growthPlayer.playerId);

                string popupString = Localization.Get("instructiveLeague_practice_caution01");

                if (player.IsAnonymous)
                {
                    UIManager.Instance.Popup<MessagePopup>().Open(string.Format("{0}\n\n{1}", popupString, Localization.Get("instructiveLeague_practice_silhouette01")), false);
                }
                else
                {
                    if (player.level >= player.maxLevel)
                    {
                        UIManager.Instance.Popup<MessagePopup>().Open(string.Format("{0}\n\n{1}", popupString, Localization.Get("instructiveLeague_practice_lvmax01")), false);
                    }
                    else
                    {
                        UIManager.Instance.Popup<GrowthLeagueTrainingConfirmPopup>().Open(training).OnOK = (p) =>
                        {
                            OnClickTrainingOK(training.growthLeagueTraining);
                        };
                    }
                }
            }
            else
            {
                UIManager.Instance.Popup<GrowthLeagueTrainingConfirmPopup>().Open(training).OnOK = (p) =>
                {
                    OnClickTrainingOK(training.growthLeagueTraining);
                };
            }
        }

        private void OnClickTrainingOK(GrowthLeagueTraining growthLeagueTraining)
        {
            // Shows the chosen row's gauge frame while the request runs.
            Find(string.Format("Training/Scroll/Data/{0}/GaugeFrame", growthLeagueTraining)).SetActive(true);
            this.expDeailInfo.beforeLevel = this.beforeTrainingPlayerLevel;

            StartCoroutine(PostGrowthLeagueTraining(growthLeagueTraining));
        }

        private IEnumerator PostGrowthLeagueTraining(GrowthLeagueTraining growthLeagueTraining)
        {
            // Set back to false in finally whether the request fails, returns no reward or
            // succeeds. It covers only the request: the gauge runs in a separate coroutine.
            Loading = true;

            try
            {
                using (HttpRequest request = HttpApi.Request("POST", "/growth-league-training", growthLeagueTraining))
                {
                    yield return request.Send();

                    if (request.Error != null)
                    {
                        // On error, nothing further runs, so no gauge animation or result popup
                        // follows.
                        request.ProcessError();
                        yield break;
                    }

                    var result = request.GetResult<GrowthLeagueTrainingResult>();

                    // A response without a reward ends here with no animation and no result popup.
                    if (result.growthLeagueTrainingReward == null)
                    {
                        yield break;
                    }

                    var growthLeagueTrainingReward = result.growthLeagueTrainingReward;

                    // Only EXTRA_EXP fills the exp details. Only the listed next-stage and
                    // evaluation rewards go into the popup's result at once; other rewards change neither.
                    if (growthLeagueTrainingReward.growthLegaueTrainingReward == GrowthLeagueTrainingRewardEnum.EXTRA_EXP)
                    {
                        this.expDeailInfo.data = growthLeagueTrainingReward.playerExpData;
                        this.expDeailInfo.player = CommonData.FindPlayer(growthLeagueTrainingReward.player.id);
                    }
                    else if (result.growthLeagueTrainingReward.growthLegaueTrainingReward == GrowthLeagueTrainingRewardEnum.EXTRA_EVALUATION_POINT ||
                        result.growthLeagueTrainingReward.growthLegaueTrainingReward == GrowthLeagueTrainingRewardEnum.NEXT_STAGE_EXTRA_EXP ||
                        result.growthLeagueTrainingReward.growthLegaueTrainingReward == GrowthLeagueTrainingRewardEnum.NEXT_STAGE_PLAYER_ALL_ABILITY_UP)
                    {
                        this.state.ResultParam = result.growthLeagueTrainingReward.growthLeagueResult;
                    }

                    StartCoroutine(PullGauege(growthLeagueTraining, growthLeagueTrainingReward));
                }
            }
            finally
            {
                Loading = false;
            }
        }

        private IEnumerator PullGauege(GrowthLeagueTraining growthLeagueTraining, GrowthLeagueTrainingReward growthLeagueTrainingReward)
        {
            float gauege = 0.0f;
            float speed = 0.0f;

            // Before filling, every training value's row is disabled and only the chosen row shows
            // "On". This assumes a row exists for each value of the enum.
            Find<EffectManager>(string.Format("Training/Scroll/Data/{0}/GaugeFrame", growthLeagueTraining)).Set(true);

            foreach (GrowthLeagueTraining gt in Enum.GetValues(typeof(GrowthLeagueTraining)))
            {
                Find<UIButton>(string.Format("Training/Scroll/Data/{0}", gt)).IsEnabled(false);
                Find(string.Format("Training/Scroll/Data/{0}/On", gt)).SetActive(gt == growthLeagueTraining);
                Find(string.Format("Training/Scroll/Data/{0}/Off", gt)).SetActive(!(gt == growthLeagueTraining));
            }

            Find("LoopSound").SetActive(true);

            // The gauge accelerates: speed starts at 0 and grows each fixed step, slowly up to
            // 0.25, then twenty times faster. If deltaTime were 0.02, speed would rise by 0.0001
            // per step, so reaching 0.25 takes about 71 steps.
            while (gauege < 0.25f)
            {
                Find<UISlider>(string.Format("Training/Scroll/Data/{0}/GaugeFrame/Gauege", growthLeagueTraining)).value = gauege;
                gauege += speed;

                speed += 0.005f * Time.deltaTime;

                yield return new WaitForFixedUpdate();
            }

            while (gauege < 1.0f)
            {
                Find<UISlider>(string.Format("Training/Scroll/Data/{0}/GaugeFrame/Gauege", growthLeagueTraining)).value = gauege;
                gauege += speed;

                speed += 0.1f * Time.deltaTime;

                yield return new WaitForFixedUpdate();
            }

            Find("LoopSound").SetActive(false);
            SoundManager.Instance.PlaySoundByKey("PROGRESS_END");
            // The last step can pass 1, so the value is pinned to exactly 1 before the finish
            // effect.
            Find<UISlider>(string.Format("Training/Scroll/Data/{0}/GaugeFrame/Gauege", growthLeagueTraining)).value = 1.0f;
            Find<EffectManager>(string.Format("Training/Scroll/Data/{0}/GaugeFrame/Gauege", growthLeagueTraining)).Set(true);
            Find<UIButton>(string.Format("Training/Scroll/Data/{0}", growthLeagueTraining)).IsEnabled(false);

            yield return new WaitForSeconds(1.0f);

            TrainingResultPopup(growthLeagueTraining, growthLeagueTrainingReward);
        }

        private void TrainingResultPopup(GrowthLeagueTraining growthLeagueTraining, GrowthLeagueTrainingReward growthLeagueTrainingReward)
        {
            // Overwrites any value set during the request with this reward's result. It is what
            // callers get once this popup closes.
            this.state.ResultParam = growthLeagueTrainingReward.growthLeagueResult;

            // EXTRA_EXP shows the experience details built in expDeailInfo. Every other reward
            // shows the training result popup. Closing either one closes this popup.
            if (growthLeagueTrainingReward.growthLegaueTrainingReward == GrowthLeagueTrainingRewardEnum.EXTRA_EXP)
            {
                UIManager.Instance.Popup<InGameExpDetailPopup>().Open(this.expDeailInfo).OnClose = (p) =>
                {
                    Close();
                };
            }
            else
            {
                UIManager.Instance.Popup<GrowthLeagueTrainingResultPopup>().Open(growthLeagueTraining, growthLeagueTrainingReward).OnClose = (p) =>
                {
                    Close();
                };
            }
        }
    }
}
