/*
 * Runs the popup in which one player card is limit-broken by spending a second card of the same
 * person as material. InitPopup and ResetUI draw the current state from the target's limitPassExp
 * and its grade's row in the material form table. OnClickPlayer fires when the material list's
 * selection changes; it previews the result and stores totalLevelUpCount, finishExp and
 * finishValue. The button starts LimitBreak, which sends the request and hands those stored values
 * to LimitAnimation, and ResetPopup redraws from the shared player list when the gauge stops.
 * While the PLAYER_LIMIT_PASS tutorial trigger is set, a fixed card list is offered, the button
 * posts the tutorial step instead of a break request, and FinishTutorial closes the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valvador;
using Valvador.UI;
using Valvador.NGUI;
using Valvador.Data;
using Valvador.Http;
using HRBall;
using HRBall.DataModel;
using HRBall.Components;

namespace HRBall.Popup {
    /// <summary>
    /// Coroutines in this class are started by name through StartCoroutine(string), which looks the
    /// method up by name at run time. Renaming LimitBreak, LimitAnimation, FinishTutorial or
    /// PostFinishLimitBreakTutorial therefore needs the matching string changed too.
    /// </summary>
    public class LimitBreakPopup : NGUIPopup {
        
        public AnimationCurve curve;
        
        [SerializeField]
        private PlayerCardList limitbreakMaterialList;
        
        /// <summary>
        /// Rows keyed by the target's grade, giving limitPoint (points used per step),
        /// maxLimitCount (the step cap) and materialPoint. InitPopup replaces this empty dictionary
        /// with the shared table. Every lookup uses the indexer, so a grade without a row throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<PlayerGrade, LimitBreakMaterialForm> limitbreakMaterialForm = new Dictionary<PlayerGrade, LimitBreakMaterialForm>();
        
        /// <summary>
        /// Card being limit-broken. LimitBreak swaps it for the server result and ResetPopup
        /// fetches it again from CommonData.players by id, so it is not always the object passed to
        /// Open.
        /// </summary>
        private Player limitBreakPlayer;
        
        /// <summary>
        /// Target as it was before the last request. LimitAnimation and
        /// PostFinishLimitBreakTutorial compare its limitPassCount with the current target's to
        /// decide whether LimitBreakConfirmPopup opens.
        /// </summary>
        private Player beforeLimitBreakPlayer;
        
        private string nextExp = string.Empty;
        
        /// <summary>
        /// Cards offered as material during the tutorial. Open(List, Player) stores the caller's
        /// list itself, not a copy.
        /// </summary>
        private List<Player> tutorialPlayers;
        /// <summary>
        /// Keeps the LimitAnimation loop running. LimitBreak sets it before starting the coroutine,
        /// and the final pass clears it.
        /// </summary>
        private bool isPlayGaugeAnimation;
        /// <summary>
        /// Seconds elapsed in the current gauge pass, reset to 0 after each pass.
        /// </summary>
        private float deltaTime;
        /// <summary>
        /// Whole steps the selected material adds. OnClickPlayer sets it and LimitAnimation reads
        /// it.
        /// </summary>
        private int totalLevelUpCount;
        /// <summary>
        /// The target's limitPassCount from before the request, kept so the animated count label
        /// can add levelUp to the old value.
        /// </summary>
        private int limitPassCount;
        /// <summary>
        /// Passes completed in the running animation; set back to 0 when the animation ends.
        /// </summary>
        private int levelUp;
        /// <summary>
        /// Points left over in the last, partly filled step, as computed by OnClickPlayer. It is
        /// turned into a gauge fraction each time a pass completes.
        /// </summary>
        private int finishExp;
        /// <summary>
        /// Gauge value a pass starts lerping from: the current fill for the first pass and 0 for
        /// every later one.
        /// </summary>
        private float startValue;
        /// <summary>
        /// Seconds one gauge pass takes to go from startValue to full.
        /// </summary>
        private float totalTime = 1f;
        /// <summary>
        /// Levels shown per gained step in the Lv preview, so 2 steps read (+20).
        /// </summary>
        private int limitBreakLevelUp = 10;
        /// <summary>
        /// Fill at which the current pass stops. A value of 1 means a full step; anything less is
        /// the final partial fill.
        /// </summary>
        private float finishValue = 1f;
        
        protected override void OnAwakeLayer() {
            base.OnAwakeLayer();
            // Each selection change reruns the preview in OnClickPlayer. An empty selection there
            // resets the display instead.
            this.limitbreakMaterialList.OnSelectionChange = this.OnClickPlayer;
        }
        
        /// <summary>
        /// Shows the popup for a target. ResetUI has to run after InitPopup, because it rewrites
        /// the gauge, Lv, TotalExp and NextExp from the same target. For a capped target, ResetUI
        /// is also the only place the Lv label gets set.
        /// </summary>
        public PopupState Open(Player player) {
            this.ShowLayer();
            this.InitPopup(player, false);
            this.ResetUI();
            this.SetTutorial();

            return this.state;
        }

        /// <summary>
        /// Tutorial entry. It removes the target from the given list so the target cannot be picked
        /// as its own material. Because the list is stored by reference, the caller's list loses
        /// that entry too.
        /// </summary>
        public PopupState Open(List<Player> players, Player player) {
            this.tutorialPlayers = players;
            this.tutorialPlayers.Remove(player);
            this.ShowLayer();
            this.InitPopup(player, false);
            this.ResetUI();
            this.SetTutorial();

            return this.state;
        }

        /// <summary>
        /// Queues the guide lines and a touch on the first material card. It does this only when
        /// the limit-pass trigger is set and the tutorial popup is already open; otherwise it does
        /// nothing.
        /// </summary>
        private void SetTutorial() {
            if (CommonData.user.tutorialTriggers != null) {
                if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.PLAYER_LIMIT_PASS)) {
                    if (TutorialPopup.IsActive) {
                        TutorialPopup tut = UIManager.Instance.Popup<TutorialPopup>();
                        tut.AddMent("navi_03", "tutorial_trigger_breakLimit03", false);
                        tut.AddMent("navi_03", "tutorial_trigger_breakLimit03_1", false);
                        tut.AddTouch(this.Find<BoxCollider>("PlayerList/Scroll/Data/PlayerSmallCard-0"));
                        tut.AddMent("navi_03", "tutorial_trigger_breakLimit03_2", false);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the fixed parts of the screen for a target. The variable value is progress inside
        /// the current step: with limitPassExp 2350 and limitPoint 1000 it is 350, so the gauge
        /// shows 0.35 and the need reads 650. limitPoint must be nonzero, since it is used with %
        /// here and as a divisor below. A capped target gets a full gauge, a zero need and a
        /// disabled button, and no material list is built.
        /// </summary>
        private void InitPopup(Player player, bool isResult) {
            this.Find<EffectManager>("Frame/LimitBreakBtn/Effect").Set(false);
            this.Find<EffectManager>("FrameData/Gauge/Effect").Set(false);
            this.Find<EffectManager>("FrameData/Player/Effect").Set(false);
            this.Find<EffectManager>("FrameData/Player/ExpEffect").Set(false);
            this.Find<EffectManager>("FrameData/Player/FinishEffect").Set(false);
            this.limitbreakMaterialForm = CommonData.propertyData.limitbreakMaterialForm;
            PlayerGrade grade = player.PlayerOrigin.grade;
            this.limitBreakPlayer = player;

            int value = this.limitBreakPlayer.limitPassExp % this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint;
            
            if (this.limitBreakPlayer.limitPassCount == this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].maxLimitCount) {
                // Open's following ResetUI overwrites this total. After ResetPopup, which runs
                // ResetUI before this method, it stays.
                this.Find<UILabel>("FrameData/TotalExp").text = string.Format("{0:#,##0}[00B0FFFF]/{1:#,##0}", this.limitbreakMaterialForm[player.PlayerOrigin.grade].materialPoint,
                                                                              this.limitbreakMaterialForm[player.PlayerOrigin.grade].materialPoint);
                this.Find<UILabel>("FrameData/NextExp").text = string.Format(Localization.Get("inventory_popup_breakLimit_text10"), "[FF4040FF]0");
                this.Find<UISlider>("FrameData/Gauge").value = 1f;
                this.Find<UIButton>("Frame/LimitBreakBtn").isEnabled = false;
                this.Find<UILabel>("Frame/LimitBreakBtn/Label").color = new Color32(123, 123, 123, 255);
                this.Find<UILabel>("Frame/LimitBreakBtn/Label").effectColor = new Color32(0, 0, 0, 128);
            }
            else {
                this.Find<PlayerCardSlot>("FrameData/Player").Card.LongPressAction = PlayerRenderer.LongPressActions.UnreleasableBigCard;
                this.Find<DataHolder>("FrameData/Player").Data = player;
                this.Find<PlayerCardSlot>("FrameData/Player").Card.LongPressAction = PlayerRenderer.LongPressActions.UnreleasableBigCard;
                this.Find<UILabel>("FrameData/LimitCount").text = string.Format(Localization.Get("inventory_popup_breakLimit_text07"), string.Format("[b]{0}[/b]", this.limitBreakPlayer.limitPassCount), 
                                                                                string.Format("[00B0FFFF]{0}[-]", this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].maxLimitCount));
                this.Find<UILabel>("FrameData/TotalExp").text = string.Format("{0:#,##0}[00B0FFFF]/{1:#,##0}", player.limitPassExp % this.limitbreakMaterialForm[grade].limitPoint, 
                                                                              this.limitbreakMaterialForm[player.PlayerOrigin.grade].materialPoint);
                
                // Candidates share the target's personCode, have a different id and are not
                // anonymous. While the trigger is set, this list is replaced by the fixed tutorial
                // list.
                List<Player> temList = CommonData.players.FindAll(p => p.PlayerOrigin.personCode == player.PlayerOrigin.personCode && p.id != player.id && !p.PlayerOrigin.IsAnonymous);
                
                if (CommonData.user.tutorialTriggers != null) {
                    if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.PLAYER_LIMIT_PASS)) {
                        temList = this.tutorialPlayers;
                    }
                }
                this.limitbreakMaterialList.Init(temList, PlayerFilterType.All, null, null, true, true);

                // Runs after Init so that the card objects Init creates already exist; each one
                // gets the limit-break sound key.
                foreach (CustomPlaySound sound in limitbreakMaterialList.GetComponentsInChildren<CustomPlaySound>()) {
                    // sound 경로 처리
                    sound.key = "CARD_LIMIT_BREAK_SOURCE";
                }

                // The button stays disabled until OnClickPlayer sees a releasable material that is
                // not anonymous.
                this.Find<UIButton>("Frame/LimitBreakBtn").isEnabled = false;
                this.Find<UILabel>("Frame/LimitBreakBtn/Label").color = new Color32(123, 123, 123, 255);
                this.Find<UILabel>("Frame/LimitBreakBtn/Label").effectColor = new Color32(0, 0, 0, 128);
                this.Find<UILabel>("Frame/LimitBreakBtn/Sprite/Gold").text = "0";
                SpriteStyles.SmallTeamLogo(Find<UISprite>("FrameData/Logo"), player.PlayerOrigin.teamOrigin);
                this.Find<UILabel>("FrameData/Name").text = player.DisplayName;
                this.Find<UISlider>("FrameData/Gauge").value = (float) value / Convert.ToSingle(this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint); 
                this.Find<UILabel>("FrameData/LevelUpCount").text = string.Empty;
                Find<UILabel>("FrameData/Lv").text = string.Format("[b]Lv.{0}[/b][00B0FFFF]/{1}", player.level, player.maxLevel);
                Find<UILabel>("FrameData/NextExp").text = string.Format(Localization.Get("inventory_popup_breakLimit_text10"),"[FF4040FF]" + 
                                                                        (this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint - value).ToString("#,##0"));
                // The first animation pass lerps from this fill. LimitAnimation sets startValue to
                // 0 after each pass.
                this.startValue = this.Find<UISlider>("FrameData/Gauge").value;
                // Builds a fresh array with the length of the renderer's current messages and sets
                // only the first entry, so the other slots are null.
                string[] messages = new string[this.Find("Selection/Info/PlayerInfo(Clone)").GetComponent<PlayerInfoRenderer>().DefaultMessages.Length];
                messages[0] = "inventory_popup_breakLimit_text06";
                this.Find("Selection/Info/PlayerInfo(Clone)").GetComponent<PlayerInfoRenderer>().DefaultMessages = messages;
            }
        }

        /// <summary>
        /// In the tutorial, the selected card is taken out of CommonData.players and
        /// PostFinishLimitBreakTutorial runs instead of a break request; otherwise LimitBreak runs.
        /// A null trigger list takes the normal path.
        /// </summary>
        public void OnClickLimitBreakBtn() {
            if (CommonData.user.tutorialTriggers != null) {
                if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.PLAYER_LIMIT_PASS)) {
                    // 종결 하면서 받은 선수 정보 제거
                    CommonData.players.Remove(this.limitbreakMaterialList.Selections[0]);
                    StartCoroutine("PostFinishLimitBreakTutorial");
                } else {
                    StartCoroutine("LimitBreak");
                }
            } else {
                StartCoroutine("LimitBreak");
            }
        }

        public void OnClickGuideBtn() {
            UIManager.Instance.Popup<GuidePopup>().Open("LimitBreakPopup");
        }
        
        /// <summary>
        /// Replays the preview stored by OnClickPlayer, not the server result. Each pass lerps the
        /// gauge from startValue toward 1 over totalTime and stops at finishValue, then either
        /// starts the next pass from empty or ends. Trace with limitPassCount 2, maxLimitCount 5,
        /// totalLevelUpCount 2, finishExp 150, limitPoint 1000 and finishValue 1: pass one ends
        /// with levelUp 1 and finishValue set back to 1. Pass two ends with levelUp 2 and
        /// finishValue 0.15. Pass three stops at 0.15, where levelUp 3 exceeds 2, so ResetPopup
        /// runs.
        /// </summary>
        private IEnumerator LimitAnimation() {
            // The tutorial popup is opened here even outside the tutorial. AddEnd, called before
            // the confirm popup or at the end of FinishTutorial, ends it.
            TutorialPopup tutorial = UIManager.Instance.Popup<TutorialPopup>();
            if(!TutorialPopup.IsActive) {
                tutorial.Open();
            }

            yield return new WaitForSeconds(0.1f);
            this.Find<CustomLoopSound>("FrameData/Gauge").enabled = true;
            // Mathf.Lerp clamps duration to 1, so value reaches exactly 1 and a pass whose
            // finishValue is 1 always ends.
            while(this.isPlayGaugeAnimation) {
                this.deltaTime += Time.deltaTime;
                float duration = this.deltaTime / this.totalTime;
                float value = Mathf.Lerp(startValue, 1f, duration);
                // The plain experience effect shows when no step is gained, and the level effect
                // shows when at least one is.
                this.Find<EffectManager>("FrameData/Player/ExpEffect").Set(this.totalLevelUpCount == 0);
                this.Find<EffectManager>("FrameData/Player/Effect").Set(this.totalLevelUpCount != 0);
                if(value < this.finishValue) {
                    this.Find<UISlider>("FrameData/Gauge").value = value;
                } else {
                    ++this.levelUp;
                    // Turns the leftover into a gauge fraction, e.g. 150 over 1000 gives 0.15.
                    this.finishValue = float.Parse(this.finishExp.ToString()) / float.Parse(this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint.ToString());
                    this.Find<UILabel>("FrameData/LimitCount").text = string.Format(Localization.Get("inventory_popup_breakLimit_text07"), 
                                                                                    string.Format("[b]{0}[/b]", this.limitPassCount + this.levelUp),
                                                                                    string.Format("[00B0FFFF]{0}[-]", this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].maxLimitCount));
                    // 마지막 한칸 개방
                    if (levelUp <= totalLevelUpCount && (finishValue != 0 || this.limitPassCount + this.totalLevelUpCount >= this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].maxLimitCount)) {
                        // Another pass follows only while steps remain and either a leftover
                        // exists or the cap is reached; the gauge restarts from empty. It aims for
                        // a full step while levelUp is below totalLevelUpCount, otherwise for the
                        // leftover. Once limitPassCount plus levelUp reaches maxLimitCount it aims
                        // for 0, so that pass ends at once.
                        this.isPlayGaugeAnimation = true;
                        this.Find<UISlider>("FrameData/Gauge").value = 0;
                        if (levelUp < totalLevelUpCount) {
                            this.finishValue = 1f;
                        }
                        if (this.limitPassCount + this.levelUp >= this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].maxLimitCount) {
                            this.finishValue = 0;
                        }
                    } else {
                        // ResetPopup runs before the finish effect and the final gauge value are
                        // set, because its ResetUI turns every effect off and redraws the gauge. A
                        // capped target then keeps a full gauge; any other target keeps the
                        // leftover fill.
                        this.ResetPopup();
                        this.Find<EffectManager>("FrameData/Player/FinishEffect").Set(true);
                        this.levelUp = 0;
                        this.isPlayGaugeAnimation = false;
                        if(this.limitBreakPlayer.limitPassCount == this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].maxLimitCount) {
                            this.Find<UISlider>("FrameData/Gauge").value = 1f;
                        } else {
                            this.Find<UISlider>("FrameData/Gauge").value = this.finishValue;
                        }
                    }
                    // Every later pass starts from an empty gauge and zero elapsed time.
                    this.deltaTime = 0f;
                    this.startValue = 0f;
                }
                yield return new WaitForFixedUpdate();
            }
            // Once the loop ends, the looping gauge sound is stopped and disabled, the success
            // sound plays, and the result follows a second later.
            this.Find<CustomLoopSound>("FrameData/Gauge").StopLoopSound();
            this.Find<CustomLoopSound>("FrameData/Gauge").enabled = false;
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("INVEN_LIMIT_BREAK_SUCCESS");
            yield return new WaitForSeconds(1f);
            // The confirm popup opens only when the current target's count differs from the count
            // before the request, and FinishTutorial starts when that popup closes. The tutorial
            // overlay is ended just before the confirm popup opens.
            if (this.beforeLimitBreakPlayer.limitPassCount != this.limitBreakPlayer.limitPassCount) {
                tutorial.AddEnd();
                PopupState popup = UIManager.Instance.Popup<LimitBreakConfirmPopup>().Open(this.limitBreakPlayer, this.beforeLimitBreakPlayer);
                popup.OnClose = p => {
                    StartCoroutine("FinishTutorial");
                };	
            } else {
                StartCoroutine("FinishTutorial");
            }
        }
        
        /**
         * @brief 종결 한번 성공하면 무조건 끝나야한다.
         * 실패했을 시에 대한 추가처리는 필요가 없다.
         * 성공했으니 뭔가 처리를 한다.
         */
        private IEnumerator FinishTutorial() {
            // In the tutorial, this removes the target from CommonData.players, queues the closing
            // lines, clears the trigger, waits for the tutorial popup to close and closes this
            // popup. Because of that wait, the IsActive check below is false on the tutorial path.
            // On the normal path, that check only ends the overlay LimitAnimation left open.
            TutorialPopup tutorial = UIManager.Instance.Popup<TutorialPopup>();
            if (CommonData.user.tutorialTriggers != null) {
                if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.PLAYER_LIMIT_PASS)) {
                    // 종결 하면서 받은 선수 정보 제거
                    CommonData.players.Remove(this.limitBreakPlayer);
                    if (!TutorialPopup.IsActive) {
                        tutorial.Open();
                    }
                    tutorial.AddMent("navi_08", "tutorial_trigger_breakLimit04", false);
                    tutorial.AddMent("navi_03", "tutorial_trigger_breakLimit04_1", false);
                    tutorial.AddMent("navi_03", "tutorial_trigger_breakLimit04_2", false);
                    tutorial.AddMent("navi_03", "tutorial_trigger_breakLimit05", false);
                    tutorial.AddMent("navi_02", "tutorial_trigger_breakLimit05_1", false);
                    tutorial.AddEnd();
                    // tutorial 조건 제거
                    CommonData.user.tutorialTriggers.Remove(TutorialTrigger.PLAYER_LIMIT_PASS);
                    // Polls once a frame until the tutorial popup closes, then closes this popup.
                    while(TutorialPopup.IsActive) {
                        yield return null;
                    }
                    this.Close();
                }
            }
            if(TutorialPopup.IsActive) {
                tutorial.AddEnd();
            }
            yield return null;
        }

        /**
         * @brief 재료 카드 선택 시 표시해줘야 되는 기본 데이터
         */ 
        private void OnClickPlayer() {
            // A capped target gets only the capped message and no gauge effect. Otherwise, for the
            // first selected card, temValue is progress in the current step, addvValue is the
            // points the card gives, and tempMax is their sum before capping. An empty selection
            // reaches the last branch, which resets the display.
            if (this.limitBreakPlayer.limitPassCount == this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].maxLimitCount) {
                string[] messages = new string[Find("Selection/Info/PlayerInfo(Clone)").GetComponent<PlayerInfoRenderer>().DefaultMessages.Length];
                messages[0] = "inventory_popup_breakLimit_text11";
                Find("Selection/Info/PlayerInfo(Clone)").GetComponent<PlayerInfoRenderer>().DefaultMessages = messages;
                this.Find<EffectManager>("FrameData/Gauge/Effect").Set(false);
            }
            else {
                if (this.limitbreakMaterialList.Selections.Count > 0) {
                    Player materialPlayer = this.limitbreakMaterialList.Selections[0];
                    this.Find<DataHolder>("Selection").Data = materialPlayer;
                    int temValue = this.limitBreakPlayer.limitPassExp % this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint;
                    // Points are looked up from the material's own grade and its own
                    // limitPassCount, not the target's.
                    int addvValue = CommonData.propertyData.GetLimitBreakPoint(materialPlayer.PlayerOrigin.grade, materialPlayer.limitPassCount);
                    // tempMax keeps the uncapped sum, so finishExp, the next-need figure and the
                    // gauges below use it even after addvValue is reduced.
                    int tempMax = addvValue + temValue;

                    // 총 경험치 갱신
                    this.Find<UILabel>("FrameData/TotalExp").text = string.Format("[FF4040FF]{0:#,##0}[-][00B0FFFF]/{1:#,##0}", addvValue + (this.limitBreakPlayer.limitPassExp - this.limitBreakPlayer.limitPassCount * 
                                                                                  this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].materialPoint),
                                                                                  this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].materialPoint);
                    //최대 경험치 일 경우 초과된 경험치는 계산해주지 않음
                    if (this.limitBreakPlayer.limitPassExp + addvValue > this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint * this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].maxLimitCount) {
                        // Cuts addvValue so the total lands exactly on limitPoint times
                        // maxLimitCount. With limitPoint 1000, maxLimitCount 5, limitPassExp 4600
                        // and addvValue 800, the sum 5400 is over 5000, so addvValue becomes 400.
                        addvValue = addvValue - (this.limitBreakPlayer.limitPassExp + addvValue - this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint * this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].maxLimitCount);
                    }
                    // Integer division discards any partial step. For example, (350 + 1800) / 1000
                    // gives 2.
                    this.totalLevelUpCount = Convert.ToInt32((temValue + addvValue) / this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].materialPoint);
                    // The leftover for the animation's last partial pass comes from the uncapped
                    // tempMax, e.g. 2150 % 1000 gives 150.
                    this.finishExp = Convert.ToInt32(tempMax % this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].materialPoint);

                    // 한칸 레벨업할 만큼 경험치가 찼을 경우
                    if (this.totalLevelUpCount > 0) {
                        // The need shown is the distance to the step after the ones gained. In the
                        // example, 1000 * 3 - 2150 gives 850.
                        this.Find<UILabel>("FrameData/NextExp").text = string.Format(Localization.Get("inventory_popup_breakLimit_text10"), "[FF4040FF]" + (this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint * 
                                                                                     (this.totalLevelUpCount + 1) - tempMax).ToString("#,##0"));
                        this.Find<EffectManager>("FrameData/Gauge/Effect").Set(true);
                    }
                    else {
                        // With no full step gained, the need is what remains of this step, e.g.
                        // 1000 - (350 + 400) gives 250.
                        this.Find<UILabel>("FrameData/NextExp").text = string.Format(Localization.Get("inventory_popup_breakLimit_text10"), "[FF4040FF]" + (this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint - (temValue + addvValue)).ToString("#,##0"));
                    }
                    // 최대 레벨업
                    if (addvValue + this.limitBreakPlayer.limitPassExp == this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].maxLimitCount * this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint) {
                        // When the capped total lands exactly on the cap, the need is 0 and the
                        // step count is forced to the steps left, e.g. maxLimitCount 5 minus
                        // limitPassCount 4 gives 1.
                        this.Find<UILabel>("FrameData/NextExp").text = string.Format(Localization.Get("inventory_popup_breakLimit_text10"), "[FF4040FF]0");
                        this.totalLevelUpCount = this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].maxLimitCount - this.limitBreakPlayer.limitPassCount;
                    }
                    // The count the break would reach is shown in red, e.g. a count of 2 with 2
                    // steps gained reads 4.
                    this.Find<UILabel>("FrameData/LimitCount").text = string.Format(Localization.Get("inventory_popup_breakLimit_text07"), string.Format("[FF4040FF]{0}[-]", this.limitBreakPlayer.limitPassCount + this.totalLevelUpCount), 
                                                                                    string.Format("[00B0FFFF]{0}[-]", this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].maxLimitCount));
                    this.Find<UILabel>("FrameData/Lv").text = string.Format("Lv.{0}[00B0FFFF]/{1}[-][FF4040FF](+{2})", this.limitBreakPlayer.level, this.limitBreakPlayer.maxLevel, this.totalLevelUpCount * this.limitBreakLevelUp);

                    // 선수 카드 선택 후 종결 버튼 활성화
                    if (!materialPlayer.IsReleasable || materialPlayer.PlayerOrigin.IsAnonymous) {
                        // Only a releasable card that is not anonymous enables the button.
                        this.Find<UIButton>("Frame/LimitBreakBtn").isEnabled = false;
                        this.Find<EffectManager>("Frame/LimitBreakBtn/Effect").Set(false);
                        this.Find<UILabel>("Frame/LimitBreakBtn/Label").color = new Color32(123, 123, 123, 255);
                        this.Find<UILabel>("Frame/LimitBreakBtn/Label").effectColor = new Color32(0, 0, 0, 128);
                    }
                    else {
                        this.Find<UIButton>("Frame/LimitBreakBtn").isEnabled = true;
                        this.Find<EffectManager>("Frame/LimitBreakBtn/Effect").Set(true);
                        this.Find<UILabel>("Frame/LimitBreakBtn/Label").color = new Color32(255, 255, 255, 255);
                        this.Find<UILabel>("Frame/LimitBreakBtn/Label").effectColor = new Color32(0, 174, 255, 255);
                    }
                    // PlayerExp shows the capped points, while the gold label below shows the
                    // uncapped figure fetched again.
                    this.Find<UILabel>("FrameData/PlayerExp").text = addvValue.ToString("#,##0");
                    this.Find<UILabel>("Frame/LimitBreakBtn/Sprite/Gold").text = CommonData.propertyData.GetLimitBreakPoint(materialPlayer.PlayerOrigin.grade, 
                                                                                                                            materialPlayer.limitPassCount).ToString("#,##0");
                    // finishValue is where the first animation pass stops: a full gauge if any
                    // step is gained, otherwise the new fill, e.g. 750 / 1000 gives 0.75.
                    if (tempMax >= this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint) {
                        this.finishValue = 1f;
                    }
                    else {
                        this.finishValue = Convert.ToSingle(temValue + addvValue) / Convert.ToSingle(this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint);
                    }
                    this.Find<UISlider>("FrameData/GaugeNext").value = this.finishValue;
                    
                    if (this.totalLevelUpCount > 0) {
                        // When steps are gained, the current gauge is emptied and GaugeNext shows
                        // the fill of the step after them. It is 1 at the cap and otherwise the
                        // remainder over materialPoint, e.g. (2150 - 2000) / 1000 gives 0.15. An
                        // exact multiple leaves GaugeNext at the 1 set above.
                        this.Find<UISlider>("FrameData/Gauge").value = 0f;
                        if (addvValue + this.limitBreakPlayer.limitPassExp == this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].maxLimitCount * this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint) {
                            this.Find<UISlider>("FrameData/GaugeNext").value = 1f;
                        }
                        else if (tempMax != this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint * this.totalLevelUpCount) {
                            this.Find<UISlider>("FrameData/GaugeNext").value = Convert.ToSingle(tempMax - this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint * this.totalLevelUpCount) / Convert.ToSingle(this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].materialPoint);
                        }
                    }
                    if (CommonData.user.tutorialTriggers != null) {
                        if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.PLAYER_LIMIT_PASS)) {
                            // In the tutorial the cost reads 0 and the guide moves on to a touch
                            // on the break button.
                            this.Find<UILabel>("Frame/LimitBreakBtn/Sprite/Gold").text = "0";
                            TutorialPopup tutorial = UIManager.Instance.Popup<TutorialPopup>();
                            if(!TutorialPopup.IsActive) {
                                tutorial.Open();
                            }
                            tutorial.AddTouch(this.Find<BoxCollider>("Frame/LimitBreakBtn"));
                        }
                    }
                }
                else {
                    // The current need text is kept in nextExp before ResetUI redraws it.
                    this.nextExp = this.Find<UILabel>("FrameData/NextExp").text;
                    this.ResetUI();
                }
            }
        }

        private IEnumerator LimitBreak() {
            // Nothing happens for a capped target or an empty selection.
            if(this.limitBreakPlayer.limitPassCount == this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].maxLimitCount) {
            } else {
                if(this.limitbreakMaterialList.Selections.Count > 0) {
                    // Loading is cleared in finally, so it is reset whether the request succeeds
                    // or fails.
                    Loading = true;

                    try {
                        using (HttpRequest request = HttpApi.ReqLimitBreak(CommonData.user.id, 
                                                                                     this.limitBreakPlayer.id,
                                                                                     this.limitbreakMaterialList.Selections[0].id)) {

                            yield return request.Send();

                            if(request.IsSuccess) {
                                var result = new { playerResult = request.DictPrm<Player>("playerResult") };
                                // Order matters here. The old count and the old player object are
                                // kept before the target is replaced, because LimitAnimation
                                // counts up from limitPassCount and compares the two objects at
                                // the end.
                                this.limitPassCount = this.limitBreakPlayer.limitPassCount;
                                this.beforeLimitBreakPlayer = this.limitBreakPlayer;
                                this.limitBreakPlayer = result.playerResult;
                                // The spent card is dropped from the shared list by id, with every
                                // match removed.
                                CommonData.players.RemoveAll(p => p.id == this.limitbreakMaterialList.Selections[0].id);
                                
                                // The material list is refreshed before the animation starts. The
                                // gauge values the animation replays come from the last
                                // OnClickPlayer preview.
                                this.OnSyncPlayers();
                                this.Find<PlayerCardList>("PlayerList").Players = CommonData.players;

                                // Set before the coroutine starts, because its loop only runs
                                // while this is true.
                                this.isPlayGaugeAnimation = true;
                                StartCoroutine("LimitAnimation");
                            } else {
                                HRBall.Common.HRBallUIManager.OpenHttpErrorMessage(request);
                                // In the tutorial, a failed request also refreshes the player list
                                // and clears the preview.
                                if (CommonData.user.tutorialTriggers != null) {
                                    if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.PLAYER_LIMIT_PASS)) {
                                        this.Find<PlayerCardList>("PlayerList").Players = CommonData.players;
                                        this.ResetUI();
                                    }
                                }
                            }
                        }
                    } finally {
                        Loading = false;
                    }
                }
            }
        }
        
        /**
         * @brief PlayerCardList init에 사용될 선수정보 재처리
         */
        private void OnSyncPlayers() {
            // Outside the tutorial, material candidates are other cards of the same person whose
            // status is NORMAL. In the tutorial the list is set to null. A null trigger list
            // counts as outside the tutorial.
            if (CommonData.user.tutorialTriggers != null) {
                if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.PLAYER_LIMIT_PASS)) {
                    this.limitbreakMaterialList.Players = null;
                }
                else {
                    this.limitbreakMaterialList.Players = CommonData.players.FindAll(p => 
                                                                                     p.PlayerOrigin.personCode == this.limitBreakPlayer.PlayerOrigin.personCode && 
                                                                                     p.id != this.limitBreakPlayer.id && p.status == PlayerStatus.NORMAL);
                }
            }
            else {
                this.limitbreakMaterialList.Players = CommonData.players.FindAll(p => 
                                                                                 p.PlayerOrigin.personCode == this.limitBreakPlayer.PlayerOrigin.personCode && 
                                                                                 p.id != this.limitBreakPlayer.id && p.status == PlayerStatus.NORMAL);
            }
        }

        /// <summary>
        /// Used in place of LimitBreak during the tutorial: it posts the finished tutorial step,
        /// shows the finish effect and hands off to FinishTutorial. A call made while Loading is
        /// set returns at once, so repeated taps send only one request.
        /// </summary>
        private IEnumerator PostFinishLimitBreakTutorial() {
            if(Loading) {
                yield break;
            }
            
            Loading = true;

            try {
                using (var request = HttpApi.PostTutorial(TutorialTrigger.PLAYER_LIMIT_PASS)) {
                    yield return request.Send();
                    if(request.IsSuccess) {
                        this.Find<EffectManager>("Frame/LimitBreakBtn/Effect").Set(false);
                        this.Find<EffectManager>("FrameData/Player/FinishEffect").Set(true);
                        yield return new WaitForSeconds(0.5f); // effect 보이도록
                        // No break request ran in the tutorial: the player before is the player now.
                        this.beforeLimitBreakPlayer = this.limitBreakPlayer;
                        if(this.beforeLimitBreakPlayer.limitPassCount != this.limitBreakPlayer.limitPassCount) {
                            PopupState popup = UIManager.Instance.Popup<LimitBreakConfirmPopup>().Open(this.limitBreakPlayer, this.beforeLimitBreakPlayer);
                            popup.OnClose = p => {
                                StartCoroutine("FinishTutorial");
                            };	
                        } else {
                            StartCoroutine("FinishTutorial");
                        }
                        // StartCoroutine runs FinishTutorial up to its first yield before
                        // returning, so this step update comes after FinishTutorial has begun.
                        CommonData.user.tutorialStep = request.ResponseJson<User>().tutorialStep;
                    } else {
                        HRBall.Common.HRBallUIManager.OpenHttpErrorMessage(request);
                    }
                }
            } finally {
                Loading = false;
            }
        }
        
        /// <summary>
        /// Redraws the idle state for the current target with no material chosen. TotalExp shows
        /// limitPassExp minus limitPassCount times materialPoint: with 2350, 2 and 1000 it reads
        /// 350 of 1000. The Selection holder's data is cleared.
        /// </summary>
        private void ResetUI() {
            this.Find<EffectManager>("Frame/LimitBreakBtn/Effect").Set(false);
            this.Find<EffectManager>("FrameData/Gauge/Effect").Set(false);
            this.Find<EffectManager>("FrameData/Player/Effect").Set(false);
            this.Find<EffectManager>("FrameData/Player/ExpEffect").Set(false);
            this.Find<EffectManager>("FrameData/Player/FinishEffect").Set(false);
            int value = this.limitBreakPlayer.limitPassExp % this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint;
            this.Find<UIButton>("Frame/LimitBreakBtn").isEnabled = false;
            LableStyles.ButtonGrayed3(this.Find<UILabel>("Frame/LimitBreakBtn/Label"), false);
            this.Find<UILabel>("Frame/LimitBreakBtn/Sprite/Gold").text = "0";
            this.Find<UISlider>("FrameData/GaugeNext").value = 0;
            this.Find<UILabel>("FrameData/PlayerExp").text = "0";
            this.Find<UISlider>("FrameData/Gauge").value = (float) value / Convert.ToSingle(this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint);
            this.Find<UILabel>("FrameData/Lv").text = string.Format("[b]Lv.{0}[/b][00B0FFFF]/{1}", this.limitBreakPlayer.level, this.limitBreakPlayer.maxLevel);
            this.Find<UILabel>("FrameData/TotalExp").text = string.Format("{0:#,##0}[00B0FFFF]/{1:#,##0}", this.limitBreakPlayer.limitPassExp - this.limitBreakPlayer.limitPassCount * 
                                                                          this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].materialPoint,
                                                                          this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].materialPoint);
            this.Find<UILabel>("FrameData/LimitCount").text = string.Format(Localization.Get("inventory_popup_breakLimit_text07"), string.Format("[b]{0}[/b]", this.limitBreakPlayer.limitPassCount), 
                                                                            string.Format("[00B0FFFF]{0}[-]", this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].maxLimitCount));
            this.Find<UILabel>("FrameData/NextExp").text = string.Format(Localization.Get("inventory_popup_breakLimit_text10"), "[FF4040FF]" + 
                                                                         (this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].limitPoint - value).ToString("#,##0"));
            this.Find<DataHolder>("Selection").Data = null;
        }
        
        /// <summary>
        /// Called when the animation ends. It clears the preview, reloads the target from
        /// CommonData.players by id and reruns InitPopup with it. In the tutorial it also empties
        /// the material list and its count label. The message key becomes text11 once the cap is
        /// reached, and text06 otherwise.
        /// </summary>
        private void ResetPopup() {
            this.ResetUI();
            // ResetUI runs before this reload, so it draws from the object held until now;
            // InitPopup then draws from the reloaded one.
            this.limitBreakPlayer = CommonData.players.Find(p => p.id == this.limitBreakPlayer.id);
            this.InitPopup(this.limitBreakPlayer, true);
            if (CommonData.user.tutorialTriggers != null) {
                if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.PLAYER_LIMIT_PASS)) {
                    this.limitbreakMaterialList.Init(null, PlayerFilterType.All, null, null, true, true);
                    this.Find<UILabel>("Frame/Count").text = "0";
                }
            }

            if(this.limitBreakPlayer.limitPassCount == this.limitbreakMaterialForm[this.limitBreakPlayer.PlayerOrigin.grade].maxLimitCount) {
                string[] messages = new string[Find("Selection/Info/PlayerInfo(Clone)").GetComponent<PlayerInfoRenderer>().DefaultMessages.Length];
                messages[0] = "inventory_popup_breakLimit_text11";
                Find("Selection/Info/PlayerInfo(Clone)").GetComponent<PlayerInfoRenderer>().DefaultMessages = messages;
            }
            else {
                string[] messages = new string[Find("Selection/Info/PlayerInfo(Clone)").GetComponent<PlayerInfoRenderer>().DefaultMessages.Length];
                messages[0] = "inventory_popup_breakLimit_text06";
                Find("Selection/Info/PlayerInfo(Clone)").GetComponent<PlayerInfoRenderer>().DefaultMessages = messages;
            }
        }
    }
}
