/*
 * Runs the lobby for two mini games: a batter (home run derby) mode and a pitcher (strike derby)
 * mode. The static ShowLobby asks the server which modes exist, builds a MiniGameLobbyParam and
 * calls Show. Show then either fetches the stage list for the chosen mode at once or shows the
 * mode picker. Fetched stage data is kept in miniGameData, and SetStageInfo binds it to one of two
 * scroll panels whose per-item draw callbacks set the card, reward, lock and select parts. Picking
 * a stage opens the player selection popup, while the back, reset and escape inputs loop through
 * the same fetch and show methods.
 */
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using Valvador.Data;
using UnityEngine;
using HRBall.DataModel;
using HRBall.Popup;
using HRBall.Common;
using HRBall.Components;
using Valvador;
using System.Collections;
using System.Collections.Generic;
using Valvador.Resource;

namespace HRBall.View
{
    /// <summary>
    /// State that lives across calls: param holds the modes and the current mode, miniGameData the
    /// last stage data fetched for that mode, selectStage the stage picked from the list, popup
    /// whether a held reward item's info popup is open, and bShowSelectMode which of the two
    /// screens is up.
    /// </summary>
    public class MiniGameLobbyView : UIView
    {
        // enter param
        MiniGameLobbyParam param;

        // Mini Game data
        MiniGameData miniGameData;

        // select stage data
        MiniGameStage selectStage;

        // select player
        MiniGameSelectLobbyData selectData;

        // popup flag
        bool popup;

        // show mode or stage flag
        bool bShowSelectMode = true;


        // show lobby
        static public void ShowLobby ()
        {
            // A static method has no view instance to host a coroutine, so the UIManager instance
            // runs it.
            UIManager.Instance.StartCoroutine (GetMiniGameMode ());
        }


        /// <summary>
        /// Fetches which mini game modes are available and opens the lobby with them, or shows an
        /// error popup and leaves the lobby closed.
        /// </summary>
        static IEnumerator GetMiniGameMode ()
        {
            // The finally block also runs when the coroutine exits through yield break. It clears
            // Loading on whatever view is current when the coroutine ends, not when it started.
            try
            {
                // The request is disposed when the using block is left, both on the error exit and
                // after Show.
                using (var req = HttpApi.Call ("GetMiniGame"))
                {                
                    yield return req.Send ();

                    // On failure no lobby is shown; the player only sees the generic error popup.
                    if (req.IsError)
                    {
                        Debug.Log ("Show MiniGame error] " + req.StatusCode + " " + req.ResponseText);

                        UIManager.Instance.Popup<GoodsMessagePopup> ().Open (
                            Localization.Get ("mini_errorMsg01"),
                            Localization.Get ("mini_errorMsg02"),
                            GoodsMessagePopup.MessagePopupSoundType.NEGATIVE,
                            true);

                        yield break;
                    }

                    MiniGameModes data = req.ResponseJson<MiniGameModes> ();

                    // bIntoLobby set to true makes SetViewState skip the mode picker and load the
                    // stage list of selectMode straight away.
                    MiniGameLobbyParam param = new MiniGameLobbyParam() {
                        modes = new List<MiniGameMode>(),
                        bIntoLobby = true
                    };

                    // Worked cases: both modes present gives modes [BATTER, PITCHER] and
                    // selectMode BATTER. Only strikeout gives [PITCHER] and PITCHER. If neither is
                    // present, modes is empty and selectMode is still PITCHER, so the pitcher
                    // stage fetch runs anyway.
                    if (data.homerun != null)
                    {
                        param.modes.Add(MiniGameMode.BATTER);

                        param.selectMode = MiniGameMode.BATTER;
                    }
                    else
                    {
                        param.selectMode = MiniGameMode.PITCHER;
                    }

                    if (data.strikeout != null)
                    {
                        param.modes.Add(MiniGameMode.PITCHER);
                    }

                    // Show is called on the shared view instance that UIManager hands out, not on
                    // a new object.
                    UIManager.Instance.View<MiniGameLobbyView>().Show(param);
                    
                    yield break;
                }
            }
            finally
            {
                UIManager.Instance.CurrentView.Loading = false;
            }
        }



        #region ## OVERRIDE

        // show mini game lobby
        public void Show (MiniGameLobbyParam param)
        {
            // play lobby bgm
            SoundManager.Instance.PlayBgm (BgmKey);

            // Replaces any earlier param, so the modes and selected player come from this call
            // only.
            this.param     = param;

            // Clears the stage picked on an earlier visit so it cannot be handed to the player
            // popup before a new stage is clicked.
            this.selectStage = null;

            ShowLayer ();

            // Runs after ShowLayer so the view is up before a fetch or the mode picker changes its
            // children.
            SetViewState();
        }


        #endregion



        #region ## FIRST



        // setup first
        protected override void OnFirstShow ()
        {
            // Runs once for the view. Handlers added here are not removed, so they must not also
            // be added in Show or they would fire twice.
            base.OnFirstShow ();

            // Both mode buttons set param.selectMode and then fetch that mode's stages.
            EventDelegate.Add(Find<UIButton>("SelectMode/HomerunBtn").onClick, OnClickHomeRunDerby);
            EventDelegate.Add(Find<UIButton>("SelectMode/StrikeBtn").onClick, OnClickStrikeDerby);

            // Stage screen buttons: reward info popup, back to the mode picker, and stage reset.
            EventDelegate.Add(Find<UIButton>("Stage/RewardInfoBtn").onClick, OnClickReawrdInfo);
            EventDelegate.Add(Find<UIButton>("Stage/BackBtn").onClick, OnClickBackBtn);
            EventDelegate.Add(Find<UIButton>("Stage/StageResetBtn").onClick, OnClickStageRestBtn);

            //Image
            Find<UITexture>("SelectMode/HomerunBtn").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "btn_hiting");
            // Textures load by folder and file name through the shared ResourceLoader.
            Find<UITexture>("SelectMode/StrikeBtn").mainTexture  = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "btn_pitching");
            Find<UITexture>("BG").mainTexture                    = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("background", "com_bg_001");

            // load stages
            Find<DataScrollPanel>("Stage/StageList/Scroll/Data_B").OnCreateItem = OnCreateStageItem;
            // Both panels share one create callback, which hooks the select button and reward
            // presses. Drawing differs per mode, so each panel gets its own renderer.
            Find<DataScrollPanel>("Stage/StageList/Scroll/Data_P").OnCreateItem = OnCreateStageItem;

            Find<DataScrollPanel> ("Stage/StageList/Scroll/Data_B").RenderItem = OnDrawStageItem_Batter;
            Find<DataScrollPanel> ("Stage/StageList/Scroll/Data_P").RenderItem = OnDrawStageItem_Pitcher;

            // close effect
            Find<EffectManager>("SelectMode/HomerunBtn/Effect").Set(false);
            // Effects start off. ShowSelectMode turns each one on only if its mode is available.
            Find<EffectManager>("SelectMode/StrikeBtn/Effect").Set(false);

            // The reset button starts hidden at first show.
            Find("Stage/StageResetBtn").SetActive(false);
        }


        // show select mode
        void ShowSelectMode ()
        {
            // OnEscapePressed reads this flag to choose between going home and going back to this
            // picker.
            bShowSelectMode = true;

            Find("SelectMode").SetActive(true);
            Find("Stage").SetActive(false);

            // A mode button is clickable and shows its effect only when that mode came back from
            // the server. With an empty modes list, both buttons are disabled.
            if (param.modes.Contains(MiniGameMode.BATTER))
            {
                Find<UIButton>("SelectMode/HomerunBtn").isEnabled = true;
                Find<EffectManager>("SelectMode/HomerunBtn/Effect").Set(true);
            }
            else
            {
                Find<UIButton>("SelectMode/HomerunBtn").isEnabled = false;
                Find<EffectManager>("SelectMode/HomerunBtn/Effect").Set(false);
            }

            if (param.modes.Contains(MiniGameMode.PITCHER))
            {
                Find<UIButton>("SelectMode/StrikeBtn").isEnabled = true;
                Find<EffectManager>("SelectMode/StrikeBtn/Effect").Set(true);
            }
            else
            {
                Find<UIButton>("SelectMode/StrikeBtn").isEnabled = false;
                Find<EffectManager>("SelectMode/StrikeBtn/Effect").Set(false);
            }
        }


        // show stage list
        void ShowStageList ()
        {
            // Cleared so escape on the stage screen returns to the picker instead of going home.
            bShowSelectMode = false;

            Find("SelectMode").SetActive(false);
            // SetStageInfo needs miniGameData for the current mode, so this is only called after a
            // successful fetch.
            Find("Stage").SetActive(true);

            // stage info
            SetStageInfo ();
        }


        // show select player popup
        void ShowSelectPlayer ()
        {
            // A fresh object is built on each open, so the popup sees the current mode, player and
            // stage.
            selectData                  = new MiniGameSelectLobbyData ();
            selectData.modes            = param.modes;
            selectData.mode             = param.selectMode;
            // This may be null, either after CancelSelectedPlayerParam or if no player was ever
            // set in param.
            selectData.myPlayer         = param.selectedPlayer;
            selectData.stage            = selectStage;
            
            // miniGameData passed here is whichever mode's data was fetched last.
            UIManager.Instance.Popup<MiniGameSelectPlayerPopup>().Open(selectData, miniGameData);
        }
        

        // re-setup select player
        public void CancelSelectedPlayerParam ()
        {
            // Lets the next open of the select player popup start without a preselected player.
            param.selectedPlayer = null;
        }
        
        
        #endregion



        #region ## SET OF DATA



        // set view state
        void SetViewState ()
        {
            // Both fetch coroutines call ShowStageList on success. On failure they only show an
            // error, so the screen stays as it was.
            if (param.bIntoLobby)
            {
                if (param.selectMode == MiniGameMode.BATTER)
                {
                    StartCoroutine(GetMiniGameBatterStageInfo());
                }
                else
                {
                    StartCoroutine(GetMiniGamePitcherStageInfo());
                }
            }
            else
            {
                ShowSelectMode();
            }
        }


        // set data stage info
        void SetStageInfo ()
        {
            // Children of the Stage node are looked up relative to this object.
            GameObject go = Find("Stage");

            int stageNum = 0;

            // Worked numbers: maxCount 10 and progressStageNumber 3 give stageNum 10 + 1 - 3 = 8,
            // shown as "8/10". When progressStageNumber is 0, stageNum stays 0 and the tutorial
            // below opens.
            if (miniGameData.progressStageNumber > 0)
            {
                stageNum = miniGameData.maxCount + 1 - miniGameData.progressStageNumber;
            }

            Find<UILabel>(go, "Title/Label").text = param.selectMode == MiniGameMode.BATTER ? Localization.Get("mini_playerSelect_title01") : Localization.Get("mini_playerSelect_title02");
            // The [00C5FE] ... [-] tags are NGUI color markup, so only the "/max" part is tinted.
            Find<UILabel>(go, "Count").text       = string.Format("{0}[00C5FE]/{1}[-]", stageNum, miniGameData.maxCount);



            // Only one panel holds data at a time. The other is set to null so stages from the
            // previous mode are not left in it.
            if (param.selectMode == MiniGameMode.BATTER)
            {
                Find<DataHolder>(go, "StageList/Scroll/Data_P").Data = null;
                // The cast matches because the batter fetch stores HomerunDerbyGameData. If
                // miniGameData were of the other type, the cast would give null and reading stages
                // would throw.
                Find<DataHolder> (go, "StageList/Scroll/Data_B").Data = (miniGameData as HomerunDerbyGameData).stages;

                if (miniGameData.progressStageNumber > 0)
                {
                    // Scrolls to index progressStageNumber - 1, e.g. index 2 for stage 3. With no
                    // progress it scrolls to index maxCount instead, e.g. 10 when maxCount is 10.
                    Find<DataScrollPanel> ("Stage/StageList/Scroll/Data_B").EnsureItemVisible (miniGameData.progressStageNumber - 1);
                }
                else
                {
                    Find<DataScrollPanel> ("Stage/StageList/Scroll/Data_B").EnsureItemVisible (miniGameData.maxCount);
                }
            }
            else
            {
                Find<DataHolder>(go, "StageList/Scroll/Data_B").Data = null;
                Find<DataHolder> (go, "StageList/Scroll/Data_P").Data = (miniGameData as StrikeDerbyGameData).stages;

                if (miniGameData.progressStageNumber > 0)
                {
                    Find<DataScrollPanel> ("Stage/StageList/Scroll/Data_P").EnsureItemVisible (miniGameData.progressStageNumber - 1);
                }
                else
                {
                    Find<DataScrollPanel> ("Stage/StageList/Scroll/Data_P").EnsureItemVisible (miniGameData.maxCount);
                }
            }


            // Covers the zero-progress case from above. The tutorial shows two lines whose text
            // keys depend on the mode, then AddEnd closes the sequence.
            if (stageNum <= 0)
            {
                // show tutorial popup
                var popup = UIManager.Instance.Popup<TutorialPopup>();

                popup.Open();

                string key1 = param.selectMode == MiniGameMode.BATTER ? "mini_homerunEnd_chara01" : "mini_strikeEnd_chara01";
                string key2 = param.selectMode == MiniGameMode.BATTER ? "mini_homerunEnd_chara02" : "mini_strikeEnd_chara02";

                popup.AddMent("navi_08", key1, false);
                popup.AddMent("navi_07", key2, false);
                popup.AddEnd();
            }
        }



        #endregion



        #region ## ON EVENT OF ACTION



        // on create item
        private void OnCreateStageItem (GameObject go)
        {
            // The lambda captures the item object and reads its bound data only at click time, so
            // it selects whatever stage was last drawn into that item.
            EventDelegate.Add(Find<UIButton>(go, "SelectBtn").onClick, () => OnClickStageSelect(go));


            // add rerward event
            for (int i = 0; i < 3; i++)
            {
                // Hooks the three normal reward slots Item_0 to Item_2 to the press handler. A new
                // DataEvents object is made for each slot.
                var dataEvent       = Find<DataHolder> (go, "RewardItems/Normal/Item_{0}", i).OnEvent;

                DataEvents temEvent = new DataEvents ();

                temEvent.OnPress    = OnPressRewardItem;

                dataEvent.Add (temEvent);
            }

            // The bonus layout has a single slot, hooked the same way.
            var dataEvent2 = Find<DataHolder> (go, "RewardItems/Bonus/Item_0").OnEvent;

            DataEvents aEvent = new DataEvents ();
            
            aEvent.OnPress    = OnPressRewardItem;
            
            dataEvent2.Add (aEvent);
        }



        // draw reward item info
        void DrawRewardItem (GameObject go, MiniGameStage info)
        {
            // Exactly one of the normal or bonus reward groups is visible, depending on whether
            // the stage is a bonus stage.
            Find (go, "RewardItems/Normal").SetActive (info.difficulty != MiniGameDifficultyEnum.BONUS);
            Find (go, "RewardItems/Bonus").SetActive (info.difficulty == MiniGameDifficultyEnum.BONUS);

            // The mode picks the stage subtype, which must match the data that was fetched.
            List<MinigameReward> rewards = param.selectMode == MiniGameMode.BATTER ? (info as HomerunDerbyGameStage).minigameRewards : (info as StrikeDerbyGameStage).minigameRewards;

            // Rewards fill slots in list order, so the first reward goes to Item_0, the second to
            // Item_1, and so on.
            if (info.difficulty != MiniGameDifficultyEnum.BONUS)
            {
                int twIdx = 0;

                foreach (MinigameReward r in rewards)
                {
                    Find<UITexture>(go, "RewardItems/Normal/Item_{0}/Icon", twIdx).mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", r.item.resourceInfo.imageSmallFileName);
                    // Icons of a played stage are dimmed to 0.3 alpha. Unplayed stages show at
                    // full alpha.
                    Find<UITexture> (go, "RewardItems/Normal/Item_{0}/Icon", twIdx).alpha      = !info.played ? 1 : 0.3f;
                    // The Get marker follows each reward's received flag, independent of whether
                    // the stage was played.
                    Find (go, "RewardItems/Normal/Item_{0}/Get", twIdx).SetActive (r.received);

                    twIdx++;
                }
            }
            else
            {
                // A bonus stage shows only its first reward.
                Find<UITexture>(go, "RewardItems/Bonus/Item_0/Icon").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", rewards[0].item.resourceInfo.imageSmallFileName);
                Find<UITexture> (go, "RewardItems/Bonus/Item_0/Icon").alpha      = !info.played ? 1 : 0.3f;
                Find (go, "RewardItems/Bonus/Item_0/Get").SetActive (rewards [0].received);
            }


        }



        // draw batter stage item
        void OnDrawStageItem_Batter (GameObject go, object value)
        {
            // value is the stage bound to this list item by the batter panel.
            MiniGameStage stage     = value as MiniGameStage;

            Player aiPlayer         = (stage as HomerunDerbyGameStage).aiPlayer;


            // Each part is switched off first and then on for the case at hand, so the result does
            // not depend on what the item showed before.
            Find(go, "Stage").SetActive(false);
            Find(go, "Diff").SetActive(false);
            Find (go, "Bonus").SetActive (false);

            if (stage.difficulty != MiniGameDifficultyEnum.BONUS)
            {
                Find(go, "Stage").SetActive(true);
                Find(go, "Diff").SetActive(true);
                Find<UILabel>(go, "Stage/Label").text = stage.stageNumber.ToString();
                Find<UILabel>(go, "Diff").text        = stage.difficulty.ToLocalizedString();
            }
            else
            {
                Find(go, "Bonus").SetActive(true);
            }
            
            // The card shows the stage's AI player and is grayed once the stage is played.
            Find<DataHolder> (go, "Card").Data    = aiPlayer;
            Find<PlayerCardSlot> (go, "Card").Grayed    = stage.played;

            // Name and power come from the AI player. Power is its total ability formatted with
            // thousands separators ("N0").
            Find<UILabel> (go, "Playing/Name").text    = aiPlayer.PlayerOrigin.teamOrigin.GetTeamName();
            Find<UILabel> (go, "Playing/Power").text   = aiPlayer.currentAbility.Total.ToString("N0");


            // rerward
            Find (go, "RewardItems").SetActive(false);
            Find(go, "SelectBtn").SetActive(false);

            Find(go, "Lock").SetActive(false);
            // The Challenge marker appears only on the stage whose number equals
            // progressStageNumber.
            Find (go, "Challenge").SetActive (stage.stageNumber == miniGameData.progressStageNumber);
            
            // Each reward is wrapped together with the stage difficulty into a
            // MiniGameSelectedReward. OnPressRewardItem reads this wrapper to open the item info
            // popup.
            if (stage.difficulty != MiniGameDifficultyEnum.BONUS)
            {
                int twIdx = 0;

                foreach (MinigameReward r in (stage as HomerunDerbyGameStage).minigameRewards)
                {
                    MiniGameSelectedReward temData = new MiniGameSelectedReward();

                    temData.reward = r;
                    temData.diff   = stage.difficulty;

                    Find<DataHolder> (go, "RewardItems/Normal/Item_{0}", twIdx).Data = temData;

                    twIdx++;
                }
            }
            else
            {
                MiniGameSelectedReward temData = new MiniGameSelectedReward();

                temData.reward = (stage as HomerunDerbyGameStage).minigameRewards[0];
                temData.diff   = stage.difficulty;
                Find<DataHolder> (go, "RewardItems/Bonus/Item_0").Data = temData;
            }


            Find(go, "Playing").SetActive(false);
            Find(go, "Played").SetActive(false);
            
            // A played stage shows either its score (normal) or its bonus amount, plus dimmed
            // rewards, and it never shows the select button.
            if (stage.played)
            {
                Find(go, "Played").SetActive(true);
                Find(go, "Played/Normal").SetActive(stage.difficulty != MiniGameDifficultyEnum.BONUS);
                Find(go, "Played/Bonus").SetActive(stage.difficulty == MiniGameDifficultyEnum.BONUS);

                if (stage.difficulty != MiniGameDifficultyEnum.BONUS)
                {
                    Find<UILabel>(go, "Played/Normal/Score").text = stage.score.ToString("N0");
                }
                else
                {
                    // The bonus text is formatted with the amount of the first reward item.
                    Find<UILabel>(go, "Played/Bonus").text = string.Format(Localization.Get("mini_reward_text15"), (stage as HomerunDerbyGameStage).minigameRewards[0].item.amount);
                } 

                Find(go, "RewardItems").SetActive(true);
                Find(go, "SelectBtn").SetActive(false);

                DrawRewardItem(go, stage);
            }
            else
            {
                Find(go, "Playing").SetActive(true);

                // An unplayed bonus stage is selectable only when it is opened and is also the
                // current progress stage. While locked, it hides its rewards and shows achieved
                // and required counts, e.g. 2 and 5.
                if (stage.difficulty == MiniGameDifficultyEnum.BONUS)
                {
                    Find(go, "SelectBtn").SetActive((stage.opened) && (stage.stageNumber == miniGameData.progressStageNumber));
                    Find(go, "RewardItems").SetActive(stage.opened);

                    if (stage.opened)
                    {
                        DrawRewardItem(go, stage);
                    }
                    else
                    {
                        Find(go, "Lock").SetActive(true);
                        Find<UILabel>(go, "Lock").text = string.Format(Localization.Get("mini_stage_text08"), stage.opendConditionAchievedCount, stage.opendConditionCount);
                    }
                }
                else
                {
                    // An unplayed normal stage always shows its rewards, but only the current
                    // progress stage can be selected.
                    Find(go, "SelectBtn").SetActive(stage.stageNumber == miniGameData.progressStageNumber);
                    Find(go, "RewardItems").SetActive(true);
                
                    DrawRewardItem(go, stage);
                }
            }
        }




        // draw pitcher stage item
        void OnDrawStageItem_Pitcher (GameObject go, object value)
        {
            // Follows the same steps as the batter renderer, but draws an AI team's logo, name and
            // power instead of a player card.
            MiniGameStage stage     = value as MiniGameStage;

            Team aiTeam             = (stage as StrikeDerbyGameStage).aiTeam;
            
            
            Find(go, "Stage").SetActive(false);
            Find(go, "Diff").SetActive(false);
            Find (go, "Bonus").SetActive (false);
            
            if (stage.difficulty != MiniGameDifficultyEnum.BONUS)
            {
                Find(go, "Stage").SetActive(true);
                Find(go, "Diff").SetActive(true);
                Find<UILabel>(go, "Stage/Label").text = stage.stageNumber.ToString();
                Find<UILabel>(go, "Diff").text        = stage.difficulty.ToLocalizedString();
            }
            else
            {
                Find(go, "Bonus").SetActive(true);
            }
            

            // The logo comes from the team's preferedTeam value. The logo is dimmed for played
            // stages, like the reward icons.
            SpriteStyles.LargeTeamLogo(Find<UISprite>(go, "TeamLogo"), aiTeam.preferedTeam.Value);
            Find<UISprite>(go, "TeamLogo").alpha      = !stage.played ? 1 : 0.3f;

            Find<UILabel> (go, "Playing/Name").text    = aiTeam.name;
            Find<UILabel> (go, "Playing/Power").text   = aiTeam.power.ToString("N0");


            // rerward
            Find (go, "RewardItems").SetActive(false);
            Find(go, "SelectBtn").SetActive(false);
            
            Find(go, "Lock").SetActive(false);
            // Same rule as for batters: only the stage equal to progressStageNumber shows
            // Challenge.
            Find (go, "Challenge").SetActive (stage.stageNumber == miniGameData.progressStageNumber);
            
            if (stage.difficulty != MiniGameDifficultyEnum.BONUS)
            {
                int twIdx = 0;

                foreach (MinigameReward r in (stage as StrikeDerbyGameStage).minigameRewards)
                {
                    MiniGameSelectedReward temData = new MiniGameSelectedReward();

                    temData.reward = r;
                    temData.diff   = stage.difficulty;

                    Find<DataHolder>(go, "RewardItems/Normal/Item_{0}", twIdx).Data = temData;

                    twIdx++;
                }
            }
            else
            {
                MiniGameSelectedReward temData = new MiniGameSelectedReward();

                // A bonus stage wraps only its first reward for the press popup.
                temData.reward = (stage as StrikeDerbyGameStage).minigameRewards[0];
                temData.diff   = stage.difficulty;
                Find<DataHolder> (go, "RewardItems/Bonus/Item_0").Data = temData;
            }
            

            Find(go, "Playing").SetActive(false);
            Find(go, "Played").SetActive(false);
            
            if (stage.played)
            {
                Find(go, "Played").SetActive(true);
                Find(go, "Played/Normal").SetActive(stage.difficulty != MiniGameDifficultyEnum.BONUS);
                Find(go, "Played/Bonus").SetActive(stage.difficulty == MiniGameDifficultyEnum.BONUS);

                if (stage.difficulty != MiniGameDifficultyEnum.BONUS)
                {
                    Find<UILabel>(go, "Played/Normal/Score").text = stage.score.ToString("N0");
                }
                else
                {
                    // Uses the strike derby's own text key for the bonus amount.
                    Find<UILabel>(go, "Played/Bonus").text = string.Format(Localization.Get("mini_reward_text19"), (stage as StrikeDerbyGameStage).minigameRewards[0].item.amount);
                }         

                Find(go, "RewardItems").SetActive(true);
                Find(go, "SelectBtn").SetActive(false);
                
                DrawRewardItem(go, stage);
            }
            else
            {
                Find(go, "Playing").SetActive(true);

                if (stage.difficulty == MiniGameDifficultyEnum.BONUS)
                {
                    // Same unlock rule as batter bonus stages: the stage must be both opened and
                    // current.
                    Find(go, "SelectBtn").SetActive((stage.opened) && (stage.stageNumber == miniGameData.progressStageNumber));
                    Find(go, "RewardItems").SetActive(stage.opened);
                    
                    if (stage.opened)
                    {
                        DrawRewardItem(go, stage);
                    }
                    else
                    {
                        Find(go, "Lock").SetActive(true);
                        Find<UILabel>(go, "Lock").text = string.Format(Localization.Get("mini_stage_text08"), stage.opendConditionAchievedCount, stage.opendConditionCount);
                    }
                }
                else
                {
                    Find(go, "SelectBtn").SetActive(stage.stageNumber == miniGameData.progressStageNumber);
                    Find(go, "RewardItems").SetActive(true);
                    
                    DrawRewardItem(go, stage);
                }
            }
        }


        #endregion



        #region ## SET OF SERVER


        // set batter stage info
        IEnumerator GetMiniGameBatterStageInfo ()
        {
            // Loads batter stage data, stores it in miniGameData and switches to the stage list.
            // Any failure leaves the previous data and screen in place.
            try
            {
                using (var req = HttpApi.Call ("GetHomeRunDerby"))
                {
                    yield return req.Send ();
                    
                    // With ?. a null error result gives a null code, which is not equal to 305, so
                    // the generic message is used.
                    if (req.IsError)
                    {
                        // stage chk error
                        UIManager.Instance.Popup<GoodsMessagePopup>().Open(
                            Localization.Get("mini_errorMsg01"),
                            Localization.Get(HttpApiUtils.GetErrorResult(req)?.code == 305 ? "mini_errorMsg04" : "mini_errorMsg02"),
                            GoodsMessagePopup.MessagePopupSoundType.NEGATIVE,
                            true);
                        yield break;
                    }

                    // This overwrites data from either mode. SetStageInfo then casts according to
                    // param.selectMode, which the callers set before starting this fetch.
                    miniGameData = req.ResponseJson<HomerunDerbyGameData> ();

                    ShowStageList();
                }
            }
            finally
            {
                // Clears this view's Loading flag whether the fetch succeeded or failed.
                Loading = false;
            }
        }
        
        
        // set pitcher stage info
        IEnumerator GetMiniGamePitcherStageInfo ()
        {
            // Same flow as the batter fetch, but for the strike derby. Error code 305 maps to the
            // same message key.
            try
            {
                using (var req = HttpApi.Call ("GetStrikeDerby"))
                {
                    yield return req.Send ();
                    
                    if (req.IsError)
                    {
                        // stage chk error
                        UIManager.Instance.Popup<GoodsMessagePopup>().Open(
                            Localization.Get("mini_errorMsg01"),
                            Localization.Get(HttpApiUtils.GetErrorResult(req)?.code == 305 ? "mini_errorMsg04" : "mini_errorMsg02"),
                            GoodsMessagePopup.MessagePopupSoundType.NEGATIVE,
                            true);
                        yield break;
                    }

                    // Stored as StrikeDerbyGameData to match the pitcher cast in SetStageInfo and
                    // the draw code.
                    miniGameData = req.ResponseJson<StrikeDerbyGameData> ();
                    
                    ShowStageList();
                }
            }
            finally
            {
                Loading = false;
            }
        }


        /// <summary>
        /// Asks the server to reset batter progress. On success it refetches the stage list so the
        /// panel is redrawn from fresh data.
        /// </summary>
        IEnumerator PostMiniGameBatterStageReset ()
        {
            try
            {
                using (var req = HttpApi.Call ("PostHomeRunDerbyReset"))
                {
                    yield return req.Send ();
                    
                    // Error code 303 gets its own message. Every other error, or a missing error
                    // result, gets the generic one.
                    if (req.IsError)
                    {
                        // stage reset error
                        UIManager.Instance.Popup<GoodsMessagePopup>().Open(
                            Localization.Get("mini_errorMsg01"),
                            Localization.Get(HttpApiUtils.GetErrorResult(req)?.code == 303 ? "mini_errorMsg06" : "mini_errorMsg02"),
                            GoodsMessagePopup.MessagePopupSoundType.NEGATIVE,
                            true);
                        yield break;
                    }
                    else
                    {
                        // The refetch runs as its own coroutine. This one then finishes, and its
                        // finally clears Loading before that fetch completes; the fetch clears it
                        // again when it ends.
                        StartCoroutine(GetMiniGameBatterStageInfo());
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }


        /// <summary>
        /// Pitcher counterpart of the batter reset. Here error code 331 selects the dedicated
        /// message.
        /// </summary>
        IEnumerator PostMiniGamePitcherStageReset ()
        {
            try
            {
                using (var req = HttpApi.Call ("PostStrikeDerbyReset"))
                {
                    yield return req.Send ();
                    
                    if (req.IsError)
                    {
                        // stage reset error
                        UIManager.Instance.Popup<GoodsMessagePopup>().Open(
                            Localization.Get("mini_errorMsg01"),
                            Localization.Get(HttpApiUtils.GetErrorResult(req)?.code == 331 ? "mini_errorMsg06" : "mini_errorMsg02"),
                            GoodsMessagePopup.MessagePopupSoundType.NEGATIVE,
                            true);
                        yield break;
                    }
                    else
                    {
                        // Refetches pitcher stages so the list shows the reset state.
                        StartCoroutine(GetMiniGamePitcherStageInfo());
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }




        #endregion



        #region ## BUTTON EVENT




        // select batter mode
        void OnClickHomeRunDerby ()
        {
            // The mode must be set before the fetch, because SetStageInfo and the draw code choose
            // titles, panels and casts from it.
            param.selectMode = MiniGameMode.BATTER;

            StartCoroutine(GetMiniGameBatterStageInfo());
        }


        // select pitcher mode
        void OnClickStrikeDerby ()
        {
            // Same order as the batter button: set the mode first, then fetch.
            param.selectMode = MiniGameMode.PITCHER;

            StartCoroutine(GetMiniGamePitcherStageInfo());
        }


        // click reward info
        void OnClickReawrdInfo ()
        {
            // The popup gets the current mode together with the last fetched data.
            UIManager.Instance.Popup<MiniGameRewardPopup>().Open(param.selectMode, miniGameData);
        }


        // click stage
        void OnClickStageSelect (GameObject go)
        {
            // Reads the stage bound to the clicked list item, then opens the player popup for it.
            selectStage = go.GetComponent<DataHolder>().Data as MiniGameStage;

            ShowSelectPlayer();
        }


        // click prev
        void OnClickPrev ()
        {
            ShowStageList();
        }


        // click bakc
        void OnClickBackBtn ()
        {
            // Only switches panels. The stage data stays in miniGameData until the next fetch.
            ShowSelectMode ();
        }


        // click stage reset
        void OnClickStageRestBtn ()
        {
            // Resets whichever mode is currently shown.
            if (param.selectMode == MiniGameMode.BATTER)
            {
                StartCoroutine(PostMiniGameBatterStageReset());
            }
            else
            {
                StartCoroutine(PostMiniGamePitcherStageReset());
            }
        }


        // press item event
        protected void OnPressRewardItem (DataEventSource dataBinder, bool pressed)
        {
            // Press opens an info popup anchored to the item's widget, and release closes it. The
            // popup flag ensures that one press opens at most one popup and a release only closes
            // a popup this handler opened.
            DataHolder bind             = dataBinder as DataHolder;

            MiniGameSelectedReward data = bind.Data as MiniGameSelectedReward;

            // hold press
            if (pressed && (popup == false))
            {
                // Slots without a MiniGameSelectedReward open nothing and leave the flag false, so
                // their release does nothing.
                if (data != null)
                {
                    // open popup
                    UIManager.Instance.Popup<ItemInfoPopup>().Open(param.selectMode, data, bind.GetComponent<UIWidget>());

                    popup = true;
                }
            }

            // release press
            else if ((pressed == false) && popup)
            {
                // close popup
                UIManager.Instance.Popup<ItemInfoPopup>().Close();

                popup = false;
            }
        }



        #endregion


        internal override void OnEscapePressed ()
        {
            // On the mode picker, escape leaves to home. On the stage list, it acts like the back
            // button.
            if (bShowSelectMode)
            {
                HRBallUIManager.Instance.GoToHome ();
            }
            else
            {
                OnClickBackBtn ();
            }
        }
    }
}
