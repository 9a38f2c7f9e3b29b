/*
 * Shows the end-of-stage result of a growth league round and animates it in. Open stores the round
 * result, shows the layer and fills every label through DrawData; OnShow picks a success layout
 * when only stageResult is set and a failure layout when only leagueResult is set, and it also
 * sets growthPlayer, which DrawData reads, so OnShow must have run before DrawData. The entrance
 * is a chain of tweens, each naming the next through callWhenFinished: stage banner, player panel,
 * then either the grade stamp and its wave or the buttons directly. Next leads to training, or to
 * rewards and a closing tutorial, and Stop asks before abandoning the league.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;
using HRBall.Popup;
using HRBall.DataModel;
using HRBall.View;

namespace HRBall.Popup
{
    public class GrowthLeagueStageEndPopup : NGUIPopup
    {
        /// <summary>
        /// Easing curve set in the inspector and shared by the banner, player, grade and label
        /// slide-ins.
        /// </summary>
        [SerializeField]
        private AnimationCurve curve;
        /// <summary>
        /// Exactly one of stageResult and leagueResult is expected to be set; FinishTraining later
        /// rewrites a success round into the failure shape.
        /// </summary>
        private GrowthLeagueRoundResult growthLeagueRoundResult;
        /// <summary>
        /// Taken from the stage or league result when that has its own growthPlayer, otherwise from
        /// the round itself.
        /// </summary>
        private GrowthPlayer growthPlayer;
        /// <summary>
        /// Score and Value base positions are captured once in OnFirstShow so each DrawData offsets
        /// from the layout's original spot instead of adding to the previous shift.
        /// </summary>
        private Vector3 scorePosition;
        private Vector3 valuePosition;
        /// <summary>
        /// Gap between neighbouring widgets in the level row, used by the centring in DrawData.
        /// </summary>
        private float spaceX = 10.0f;
        public GrowthLeagueStageEndPopup()
        {
        }

        /// <summary>
        /// Returns the popup state at once; the labels are filled before any animation starts.
        /// </summary>
        public PopupState Open(GrowthLeagueRoundResult growthLeagueRoundResult)
        {
            this.growthLeagueRoundResult = growthLeagueRoundResult;
            ShowLayer();
            DrawData();
            return state;
        }
        protected override void OnFirstShow()
        {
            // Button handlers are added only on the first show, so reopening the popup does not
            // register them twice.
            EventDelegate.Add(Find<UIButton>("Frame/Next").onClick, OnClickNextButton);
            EventDelegate.Add(Find<UIButton>("Frame/Stop").onClick, OnClickStopButton);
            scorePosition = Find<Transform>("Player/Total/Score").localPosition;
            valuePosition = Find<Transform>("Player/Total/Value").localPosition;
        }
        
        /// <summary>
        /// Grade and its label are hidden here and shown only by TweenGrade, so the success path
        /// never shows a stale grade. When both results or neither are set, no branch runs and
        /// growthPlayer keeps its earlier value.
        /// </summary>
        protected override void OnShow()
        {
            Find("Frame/Grade").SetActive(false);
            Find("Frame/Label").SetActive(false);
            
            if (growthLeagueRoundResult.stageResult != null && growthLeagueRoundResult.leagueResult == null)
            {
                SuccessStage(growthLeagueRoundResult.stageResult);
                growthPlayer = (growthLeagueRoundResult.stageResult.growthPlayer != null) ? growthLeagueRoundResult.stageResult.growthPlayer : growthLeagueRoundResult.growthPlayer;
            }
            else if (growthLeagueRoundResult.stageResult == null && growthLeagueRoundResult.leagueResult != null)
            {
                FailStage(growthLeagueRoundResult.leagueResult);
                growthPlayer = (growthLeagueRoundResult.leagueResult.growthPlayer != null) ? growthLeagueRoundResult.leagueResult.growthPlayer : growthLeagueRoundResult.growthPlayer;
            }
        }

        protected override void OnResult(PopupResults result)
        {
            (UIManager.Instance.CurrentView as GrowthLeagueView).RefreshSchedule();
            base.OnResult(result);
        }
        
        /// <summary>
        /// Fills the success layout: title with the stage number, rank, win rate, record, team
        /// logo, and a banner whose text and Stop button depend on whether this was the last stage.
        /// </summary>
        private void SuccessStage(GrowthLeagueStageResult growthLeagueStageResult)
        {
            Find<UILabel>("Frame/Title").text = string.Format(Localization.Get("instructiveLeague_stageEnd_title02"), growthLeagueStageResult.stage);

            Find<UILabel>("Rank/Rank").text = growthLeagueStageResult.rank.ToString();
            // The rate counts wins over wins plus losses, ignoring draws; 6 wins and 4 losses give
            // 0.6, which ".##0" prints as ".600", so the label reads "(.600)". With no wins or
            // losses the float division is 0/0 and gives NaN.
            Find<UILabel>("Rank/Rate").text = string.Format("({0:.##0}", ((float)growthLeagueStageResult.win / (growthLeagueStageResult.win + growthLeagueStageResult.lose)))+ ")";
            string wins = string.Format("{0}{1}", growthLeagueStageResult.win, Localization.Get("common_record_team_win"));
            string loses = string.Format("{0}{1}", growthLeagueStageResult.lose, Localization.Get("common_record_team_lose"));
            string draw = string.Format("{0}{1}", growthLeagueStageResult.draw, Localization.Get("common_record_team_draw"));
            Find<UILabel>("TeamScore/Score").text = string.Format("{0} {1} {2}", wins, loses, draw);
            
            // Uses the same fallback as growthPlayer in OnShow, since OnShow calls this before
            // that field is assigned.
            SpriteStyles.LargeTeamLogo(Find<UISprite>("Frame/Logo"), ((growthLeagueStageResult.growthPlayer != null) ? growthLeagueStageResult.growthPlayer : growthLeagueRoundResult.growthPlayer).userAiTeamOrigin);
            // On the last stage the banner shows text05 and Stop is disabled and greyed, because
            // there is no later stage to stop before; otherwise text03 shows and Stop stays
            // usable.
            Find<UILabel>("StageEnd").text = (growthLeagueStageResult.lastStage) ? Localization.Get("instructiveLeague_stageEnd_text05") : Localization.Get("instructiveLeague_stageEnd_text03");
            Find<UIButton>("Frame/Stop").isEnabled = !growthLeagueStageResult.lastStage;
            LableStyles.ButtonGrayed3(Find<UILabel>("Frame/Stop/Label"), !growthLeagueStageResult.lastStage);
            Find<UILabel>("StageEnd").color = Color.cyan;

            SoundManager.Instance.PlaySoundByKey("GROWTH_NEXT_STAGE");
        }

        /// <summary>
        /// Failure layout: Stop is always disabled, the banner is grey and blank on the last stage,
        /// and the grade letter is written here but stays hidden until TweenGrade.
        /// </summary>
        private void FailStage(GrowthLeagueResult growthLeagueResult)
        {
            Find<UILabel>("Frame/Title").text = string.Format(Localization.Get("instructiveLeague_stageEnd_title02"), growthLeagueResult.stage);
            Find<UIButton>("Frame/Stop").isEnabled = false;
            LableStyles.ButtonGrayed3(Find<UILabel>("Frame/Stop/Label"), false);
            Find<UILabel>("Rank/Rank").text = growthLeagueResult.rank.ToString();
            // Same rate formula as the success layout, so the same 0/0 case applies.
            Find<UILabel>("Rank/Rate").text = string.Format("({0:.##0}", ((float)growthLeagueResult.win / (growthLeagueResult.win + growthLeagueResult.lose))) + ")";
            string wins = string.Format("{0}{1}", growthLeagueResult.win, Localization.Get("common_record_team_win"));
            string loses = string.Format("{0}{1}", growthLeagueResult.lose, Localization.Get("common_record_team_lose"));
            string draw = string.Format("{0}{1}", growthLeagueResult.draw, Localization.Get("common_record_team_draw"));
            Find<UILabel>("TeamScore/Score").text = string.Format("{0} {1} {2}", wins, loses, draw);

            Find<UILabel>("StageEnd").text = (!growthLeagueResult.lastStage) ? Localization.Get("instructiveLeague_stageEnd_text04") : string.Empty;
            Find<UILabel>("StageEnd").color = Color.gray;
            Find<UILabel>("Frame/Grade/Label").text = growthLeagueResult.evaluationGrade.ToString();
            
            SoundManager.Instance.PlaySoundByKey("GROWTH_STAMP_EFFECT");
        }

        /// <summary>
        /// Fills the five ability rows, whose children are named "1" to "5", with the first five
        /// abilities for the player's main position; the ability array needs at least five entries.
        /// </summary>
        private void UpdateAbility(DataModel.Player player, GrowthPlayer growthPlayer)
        {
            GameObject ability = Find("Player/PlayerInfo/Ability");
            PlayerAbilityType[] abilities = PlayerAbilityTypeUtils.AllAbilities(player.PlayerOrigin.mainPosition);
            
            for (int k = 1; k <= 5; k++)
            {
                PlayerAbilityType type = abilities[k - 1];
                int value1 = PlayerAbilityTypeUtils.GetValue(type, player.currentAbility);
                // The growth-league bonus for the same ability; its "(+n)" label is hidden when
                // the bonus is zero or less, though its text is still written.
                int value2 = PlayerAbilityTypeUtils.GetValue(type, growthPlayer.addedAbilityByGrowthLeague);

                SpriteStyles.TableCell(ability.Find<UISprite>(string.Format("{0}", k)), player.IsBatter, false);
                SpriteStyles.TableCell2(ability.Find<UISprite>(string.Format("{0}/Sprite", k)), player.IsBatter);

                ability.Find<UILabel>(string.Format("{0}/Label", k)).text = I18nUtils.ToLocalizedString(type);
                ability.Find<UILabel>(string.Format("{0}/Value", k)).text = value1.ToString();
                ability.Find(string.Format("{0}/Increment", k)).SetActive(value2 > 0);
                ability.Find<UILabel>(string.Format("{0}/Increment", k)).text = string.Format("(+{0})", value2);
            }
        }

        /// <summary>
        /// Writes player info, experience, level change, evaluation points and batter or pitcher
        /// stats, centres the score and level rows, then starts the tween chain.
        /// </summary>
        private void DrawData()
        {
            DataModel.Player player = new DataModel.Player();
            player = CommonData.FindPlayer(growthPlayer.playerId);

            Find<Valvador.Data.DataHolder>("Player/PlayerInfo").Data = player;
            Find<UILabel>("Player/PlayerInfo/GrowthType").text = player.growthType.ToLocalizedString();
            Find<UILabel>("Player/PlayerInfo/Name").text = player.DisplayName;
            Find<UILabel>("Player/PlayerInfo/Level").text = string.Format("Lv.{0}", player.level);
            UpdateAbility(player, growthPlayer);
            
            // Difficulty comes from the schedule of the current GrowthLeagueView, not from the
            // round result.
            Find<UILabel>("Difficulty").text = (UIManager.Instance.CurrentView as GrowthLeagueView).GrowthLeagueSchedule().difficulty.GetLocalizationName();
            Find<UILabel>("Player/Total/Value").text = string.Format("{0:#,##0}", growthPlayer.exp);
            
            Find<UILabel>("Player/Total/Level/Before").text = "Lv." + growthPlayer.beginLevel.ToString();
            Find<UILabel>("Player/Total/Level/After").text = "Lv." + player.level.ToString();
            // The "(+n)" label is written only when the level rose. Otherwise it is cleared,
            // which the layout below checks for emptiness.
            if (player.level - growthPlayer.beginLevel > 0)
            {
                Find<UILabel>("Player/Total/Level/Plus").text = string.Format("(+{0})", player.level - growthPlayer.beginLevel);
            }
            else
            {
                Find<UILabel>("Player/Total/Level/Plus").text = string.Empty;
            }
            
            float differentPosition;
            Vector2 size;

            // ADJUST POSITION - A
            size = Find<UIWidget>("Player/Total/Score").localSize;
            // Both labels are shifted by half the width difference; a 200 wide Score and a 120
            // wide Value give (200 - 120) / 2 = 40, so each moves 40 right of its stored base
            // position.
            differentPosition = (size.x - Find<UILabel>("Player/Total/Value").localSize.x) / 2;
            Find<Transform>("Player/Total/Score").localPosition = new Vector3(scorePosition.x + differentPosition, scorePosition.y);
            Find<Transform>("Player/Total/Value").localPosition = new Vector3(valuePosition.x + differentPosition, valuePosition.y);

            // ADJUST POSITION - B
            float pivot = -spaceX;
            // pivot starts at -spaceX so n widgets give their widths plus n - 1 gaps; Before 60,
            // Sprite 20 and After 60 with Plus empty give -10 + 70 + 30 + 70 = 160, which is
            // skipped when empty so it adds no width.
            foreach(UIWidget widget in Find<Transform>("Player/Total/Level").GetComponentsInChildren<UIWidget>())
            {
                if (widget.name == "Plus" && widget.GetComponent<UILabel>().text == string.Empty) continue;
                pivot += widget.localSize.x + spaceX;
            }
            // Before's x is set to -pivot / 2, the left end of the row's total width.
            Find<Transform>("Player/Total/Level/Before").localPosition = new Vector3(-pivot / 2, 0);
            // Without a plus label, Plus is parked at the origin and After takes the right end, so
            // with pivot 160 Before sits at -80, the arrow at -5 and After at 80.
            if (Find<UILabel>("Player/Total/Level/Plus").text == string.Empty)
            {
                Find<Transform>("Player/Total/Level/Plus").localPosition = new Vector3(0, 0);
                Find<Transform>("Player/Total/Level/Sprite").localPosition = new Vector3(-spaceX / 2, 0);
                Find<Transform>("Player/Total/Level/After").localPosition = new Vector3(pivot / 2, 0);
            }
            else
            {
                // With a plus label, Plus takes the right end, After sits one Plus width and a gap
                // to its left, and the arrow sits one Before width and a gap right of Before.
                Find<Transform>("Player/Total/Level/Plus").localPosition = new Vector3(pivot / 2, 0);
                Find<Transform>("Player/Total/Level/Sprite").localPosition = new Vector3(-pivot / 2 + Find<UIWidget>("Player/Total/Level/Before").localSize.x + spaceX, 0);
                Find<Transform>("Player/Total/Level/After").localPosition = new Vector3(pivot / 2 - Find<UIWidget>("Player/Total/Level/Plus").localSize.x - spaceX, 0);
            }
            
            Find<UILabel>("Player/Rate/Data1/Label").text = Localization.Get("instructiveLeague_playball_text07");
            Find<UILabel>("Player/Rate/Data1/Value").text = string.Format("{0:#,##0}", growthPlayer.evaluationPoint);

            // Every child of Record is expected to be named Data1, Data2 and so on; each cell is
            // styled for a batter or a pitcher from the lineup position.
            for (int i = 0; i < Find<Transform>("Player/Record").childCount; i++)
            {
                SpriteStyles.TableCell(Find<UISprite>("Player/Record/Data{0}", i + 1), growthPlayer.lineupPosition.IsBatter(), false);
                SpriteStyles.TableCell2(Find<UISprite>("Player/Record/Data{0}/Sprite", i + 1), growthPlayer.lineupPosition.IsBatter());
            }
            if (growthPlayer.lineupPosition.IsBatter())
            {
                DrawBatter(player);
            }
            else
            {
                DrawPitcher(player);
            }
            
            TweenStageEnd();
        }

        /// <summary>
        /// The banner slides from x -720 to 0 over 0.5 s after a 0.1 s delay and then calls
        /// TweenPlayer; its alpha pulses between 0.25 and 1 in ping-pong style.
        /// </summary>
        private void TweenStageEnd()
        {
            Find<Transform>("StageEnd").localPosition = new Vector3(-720, 498);
            TweenPosition tween = TweenPosition.Begin(Find("StageEnd"), 0.5f, new Vector3(0, 498));
            tween.animationCurve = curve;
            tween.eventReceiver = gameObject;
            tween.delay = 0.1f;
            tween.callWhenFinished = "TweenPlayer";
            tween.ResetToBeginning();
            TweenAlpha alphe = UITweener.Begin<TweenAlpha>(Find("StageEnd"), 0.75f);
            alphe.from = 0.25f;
            alphe.to = 1.0f;
            alphe.delay = 0.5f;
            alphe.style = UITweener.Style.PingPong;
            alphe.eventReceiver = gameObject;
            alphe.ResetToBeginning();
        }

        /// <summary>
        /// The player panel slides in the same way and then calls TweenResult.
        /// </summary>
        private void TweenPlayer()
        {
            Find<Transform>("Player").localPosition = new Vector3(-720, 256);
            TweenPosition tween = TweenPosition.Begin(Find("Player"), 0.5f, new Vector3(0, 256));
            tween.animationCurve = curve;
            tween.eventReceiver = gameObject;
            tween.delay = 0.1f;
            tween.callWhenFinished = "TweenResult";
            tween.ResetToBeginning();
        }

        /// <summary>
        /// A null stageResult marks the failure shape, which gets the grade stamp; the success
        /// shape shows the max-level notice when the player is at max level or anonymous, then
        /// moves the buttons.
        /// </summary>
        private void TweenResult()
        {
            if (growthLeagueRoundResult.stageResult == null)
            {
                TweenGrade();
            }
            else
            {
                DataModel.Player player = CommonData.FindPlayer(growthPlayer.playerId);
                Find("MaxLevel").SetActive(player.level >= player.maxLevel || player.PlayerOrigin.IsAnonymous);
                // The notice text separates the anonymous case from the plain max-level case; the
                // Next handler uses the same condition to decide on the stop popup.
                Find<UILabel>("MaxLevel/Title").text = (!player.PlayerOrigin.IsAnonymous) ? Localization.Get("instructiveLeague_caution_lvmax01") : Localization.Get("instructiveLeague_caution_silhouette01");
                TweenButton();
            }
        }

        /// <summary>
        /// The grade drops from four times its size to normal in 0.1 s after a 0.3 s delay and then
        /// starts the wave, while its label slides from x -720 to -247.
        /// </summary>
        private void TweenGrade()
        {
            Find("MaxLevel").SetActive(false);
            
            Find("Frame/Grade").SetActive(true);
            Find("Frame/Label").SetActive(true);
            
            // Scale is set before Begin so ResetToBeginning replays from 4 on every reopen.
            Find<Transform>("Frame/Grade").localScale = new Vector3(4.0f, 4.0f);
            TweenScale scale = TweenScale.Begin(Find("Frame/Grade"), 0.1f, new Vector3(1.0f, 1.0f));
            scale.animationCurve = curve;
            scale.eventReceiver = gameObject;
            scale.delay = 0.3f;
            scale.callWhenFinished = "WaveTween";
            scale.ResetToBeginning();

            Find<Transform>("Frame/Label").localPosition = new Vector3(-720, -422);
            TweenPosition position = TweenPosition.Begin(Find("Frame/Label"), 0.4f, new Vector3(-247, -422));
            position.animationCurve = curve;
            position.eventReceiver = gameObject;
            position.ResetToBeginning();
        }

        private void WaveTween()
        {
            StartCoroutine("Wave");
        }

        /// <summary>
        /// The grade is pushed up by 4 and scaled to 0.98, and both loop back every 0.1 s; after
        /// 0.3 s they switch to Once so they end after the current cycle, letting the scale tween's
        /// TweenButton callback run.
        /// </summary>
        private IEnumerator Wave()
        {
            Vector3 position = Find<Transform>("Frame/Grade").localPosition;
            Find<Transform>("Frame/Grade").localPosition = position + new Vector3(0, 4.0f);
            TweenPosition moveBegin = TweenPosition.Begin(Find("Frame/Grade"), 0.1f, position);
            moveBegin.eventReceiver = gameObject;
            moveBegin.style = UITweener.Style.Loop;
            moveBegin.ResetToBeginning();

            Find<Transform>("Frame/Grade").localScale = new Vector3(0.98f, 0.98f);
            TweenScale scaleBegin = TweenScale.Begin(Find("Frame/Grade"), 0.1f, new Vector3(1.0f, 1.0f));
            scaleBegin.eventReceiver = gameObject;
            scaleBegin.style = UITweener.Style.Loop;
            scaleBegin.callWhenFinished = "TweenButton";
            scaleBegin.ResetToBeginning();

            yield return new WaitForSeconds(0.3f);
            moveBegin.style = UITweener.Style.Once;
            scaleBegin.style = UITweener.Style.Once;

            yield return null;
        }

        /// <summary>
        /// MaxLevel, Next and Stop each slide to fixed targets over 0.5 s from wherever the layout
        /// left them.
        /// </summary>
        private void TweenButton()
        {
            TweenPosition move1 = TweenPosition.Begin(Find("MaxLevel"), 0.5f, new Vector3(0, -370));
            move1.eventReceiver = gameObject;
            move1.style = UITweener.Style.Once;
            move1.ResetToBeginning();

            TweenPosition move2 = TweenPosition.Begin(Find("Frame/Next"), 0.5f, new Vector3(227, -574));
            move2.eventReceiver = gameObject;
            move2.style = UITweener.Style.Once;
            move2.ResetToBeginning();

            TweenPosition move3 = TweenPosition.Begin(Find("Frame/Stop"), 0.5f, new Vector3(-227, -574));
            move3.eventReceiver = gameObject;
            move3.style = UITweener.Style.Once;
            move3.ResetToBeginning();
        }

        /// <summary>
        /// Shows batting order and eight batting stats; the order is the lineupOrder name with
        /// every non-digit removed, so a name ending in 4 gives "4".
        /// </summary>
        private void DrawBatter(DataModel.Player player)
        {
            string lineupOrder = Regex.Replace(growthPlayer.lineupOrder.ToString(), @"\D", string.Empty);
            Find<UILabel>("Player/Rate/Data2/Label").text = Localization.Get("common_record_battingOrder");
            Find<UILabel>("Player/Rate/Data2/Value").text = string.Format(Localization.Get("common_postion_battingLineup"), lineupOrder);
     
            Find<UILabel>("Player/Record/Data1/Label").text = Localization.Get("common_record_batter_game");
            Find<UILabel>("Player/Record/Data2/Label").text = Localization.Get("common_record_batter_avg");
            Find<UILabel>("Player/Record/Data3/Label").text = Localization.Get("common_record_batter_h");
            Find<UILabel>("Player/Record/Data4/Label").text = Localization.Get("common_record_batter_hr");
            Find<UILabel>("Player/Record/Data5/Label").text = Localization.Get("common_record_batter_rbi");
            Find<UILabel>("Player/Record/Data6/Label").text = Localization.Get("common_record_batter_sb");
            Find<UILabel>("Player/Record/Data7/Label").text = Localization.Get("common_record_batter_obp");
            Find<UILabel>("Player/Record/Data8/Label").text = Localization.Get("common_record_batter_slg");
            Find<UILabel>("Player/Record/Data1/Sprite/Label").text = growthPlayer.playerStats.g.ToString();
            // Average, on-base and slugging use ".##0", so 0.3125 is shown as ".313".
            Find<UILabel>("Player/Record/Data2/Sprite/Label").text = string.Format("{0:.##0}", growthPlayer.playerStats.bs.ba);
            Find<UILabel>("Player/Record/Data3/Sprite/Label").text = growthPlayer.playerStats.bs.h.ToString();
            Find<UILabel>("Player/Record/Data4/Sprite/Label").text = growthPlayer.playerStats.bs.hr.ToString();
            Find<UILabel>("Player/Record/Data5/Sprite/Label").text = growthPlayer.playerStats.bs.rbi.ToString();
            Find<UILabel>("Player/Record/Data6/Sprite/Label").text = growthPlayer.playerStats.rs.sb.ToString();
            Find<UILabel>("Player/Record/Data7/Sprite/Label").text = string.Format("{0:.##0}", growthPlayer.playerStats.bs.obp);
            Find<UILabel>("Player/Record/Data8/Sprite/Label").text = string.Format("{0:.##0}", growthPlayer.playerStats.bs.slg);
        }

        /// <summary>
        /// Shows pitching role and eight pitching stats; the lineupOrder name is tested by
        /// substring in this order, and when none matches the role label keeps its previous text.
        /// </summary>
        private void DrawPitcher(DataModel.Player player)
        {
            Find<UILabel>("Player/Rate/Data2/Label").text = Localization.Get("common_record_pitcher_pitchingOrder");
            if (growthPlayer.lineupOrder.ToString().Contains("START"))
            {
                string lineupOrder = Regex.Replace(growthPlayer.lineupOrder.ToString(), @"\D", string.Empty);
                Find<UILabel>("Player/Rate/Data2/Value").text = string.Format(Localization.Get("common_position_pitcher_startingOrder"), lineupOrder);
            }
            else if (growthPlayer.lineupOrder.ToString().Contains("RELIEF_3"))
            {
                Find<UILabel>("Player/Rate/Data2/Value").text = Localization.Get("common_position_pitcher_reliever01");
            }
            else if (growthPlayer.lineupOrder.ToString().Contains("RELIEF_2"))
            {
                Find<UILabel>("Player/Rate/Data2/Value").text = Localization.Get("common_position_pitcher_reliever02");
            }
            else if (growthPlayer.lineupOrder.ToString().Contains("RELIEF_1"))
            {
                Find<UILabel>("Player/Rate/Data2/Value").text = Localization.Get("common_position_pitcher_reliever03");
            }
            else if (growthPlayer.lineupOrder.ToString().Contains("SU"))
            {
                Find<UILabel>("Player/Rate/Data2/Value").text = Localization.Get("common_position_pitcher_setup");
            }
            else if (growthPlayer.lineupOrder.ToString().Contains("CL"))
            {
                Find<UILabel>("Player/Rate/Data2/Value").text = Localization.Get("common_position_pitcher_closing");
            }

            Find<UILabel>("Player/Record/Data1/Label").text = Localization.Get("common_record_pitcher_game");
            Find<UILabel>("Player/Record/Data2/Label").text = Localization.Get("common_record_pitcher_era");
            Find<UILabel>("Player/Record/Data3/Label").text = Localization.Get("common_record_pitcher_ip");
            Find<UILabel>("Player/Record/Data4/Label").text = Localization.Get("common_record_pitcher_w");
            Find<UILabel>("Player/Record/Data5/Label").text = Localization.Get("common_record_pitcher_l");
            Find<UILabel>("Player/Record/Data6/Label").text = Localization.Get("common_record_pitcher_hp");
            Find<UILabel>("Player/Record/Data7/Label").text = Localization.Get("common_record_pitcher_sv");
            Find<UILabel>("Player/Record/Data8/Label").text = Localization.Get("common_record_pitcher_so");
            Find<UILabel>("Player/Record/Data1/Sprite/Label").text = growthPlayer.playerStats.g.ToString();
            // ERA always shows two decimals, so 3.5 is shown as "3.50".
            Find<UILabel>("Player/Record/Data2/Sprite/Label").text = string.Format("{0:F2}", growthPlayer.playerStats.ps.era);

            // Innings use the digit after the point as thirds: 5.2 gives fraction 0.2, divided by
            // 0.1 and rounded to 2, shown as "5" over "2/3"; rounding absorbs float error such as
            // 1.9999. A whole number is shown alone.
            if (growthPlayer.playerStats.ps.ip - (int)growthPlayer.playerStats.ps.ip > 0)
            {
                Find<UILabel>("Player/Record/Data3/Sprite/Label").text = string.Format("{0}\n{1}/3", (int)growthPlayer.playerStats.ps.ip, (int)Math.Round((growthPlayer.playerStats.ps.ip - (int)growthPlayer.playerStats.ps.ip) / 0.1));
            }
            else
            {
                Find<UILabel>("Player/Record/Data3/Sprite/Label").text = string.Format("{0}", (int)growthPlayer.playerStats.ps.ip);
            }
            Find<UILabel>("Player/Record/Data4/Sprite/Label").text = growthPlayer.playerStats.ps.w.ToString();
            Find<UILabel>("Player/Record/Data5/Sprite/Label").text = growthPlayer.playerStats.ps.l.ToString();
            Find<UILabel>("Player/Record/Data6/Sprite/Label").text = growthPlayer.playerStats.ps.hldp.ToString();
            Find<UILabel>("Player/Record/Data7/Sprite/Label").text = growthPlayer.playerStats.ps.sv.ToString();
            Find<UILabel>("Player/Record/Data8/Sprite/Label").text = growthPlayer.playerStats.ps.k.ToString();
        }

        /// <summary>
        /// Success shape: if the player is at max level or anonymous, a stop popup appears first
        /// and training runs only after OK; otherwise training opens directly. Failure shape:
        /// rewards are shown first when there are any, and the closing tutorial runs after that
        /// popup closes.
        /// </summary>
        private void OnClickNextButton()
        {
            if (growthLeagueRoundResult.stageResult != null && growthLeagueRoundResult.leagueResult == null)
            {
                DataModel.Player player = CommonData.FindPlayer(growthPlayer.playerId);
                if (player.level >= player.maxLevel || player.PlayerOrigin.IsAnonymous)
                {
                    PopupState state = UIManager.Instance.Popup<GrowthLeagueStopPopup>().Open(player.PlayerOrigin.IsAnonymous, true);
                    state.OnOK = p => CheckTraining();
                }
                else
                {
                    CheckTraining();
                }
            }
            else if (growthLeagueRoundResult.stageResult == null && growthLeagueRoundResult.leagueResult != null)
            {
                if (growthLeagueRoundResult.leagueResult.rewardPlayerOriginIds != null)
                {
                    PopupState state = UIManager.Instance.Popup<GrowthLeagueRewardPopup>().Open(growthLeagueRoundResult.leagueResult.rewardPlayerOriginIds);
                    state.OnClose = p => StartCoroutine(GrowthLeagueEnd());
                }
                else
                {
                    StartCoroutine(GrowthLeagueEnd());
                }
            }
        }

        /// <summary>
        /// Abandoning needs confirmation; OK starts the request coroutine by name.
        /// </summary>
        private void OnClickStopButton()
        {
            PopupState state = UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("instructiveLeague_endPopup_text03"), PopupResults.OK | PopupResults.Cancel);
            state.OnOK = p => StartCoroutine("PostGrowthLeagueAbandon");
        }

        /// <summary>
        /// The training popup returns a GrowthLeagueResult, stored into leagueResult on close
        /// before FinishTraining.
        /// </summary>
        private void CheckTraining()
        {
            PopupState<GrowthLeagueResult> state = UIManager.Instance.Popup<GrowthLeagueTrainingPopup>().Open(growthLeagueRoundResult.stageResult.trainings, growthLeagueRoundResult.stageResult.stage, growthLeagueRoundResult.growthPlayer);
            state.OnClose = p => { growthLeagueRoundResult.leagueResult = state.ResultParam; FinishTraining(growthLeagueRoundResult.leagueResult); };
        }

        /// <summary>
        /// Opens the tutorial only if none is active, queues two lines and an end, polls once per
        /// frame until it closes, then closes this popup.
        /// </summary>
        private IEnumerator GrowthLeagueEnd()
        {
            TutorialPopup tutorial = UIManager.Instance.Popup<TutorialPopup>();
            if (!TutorialPopup.IsActive)
            {
                tutorial.Open();
            }
            tutorial.AddMent("navi_08", "instructiveLeague_end_text01", false);
            tutorial.AddMent("navi_07", "instructiveLeague_end_text02", false);
            tutorial.AddEnd();
            while (TutorialPopup.IsActive)
            {
                yield return null;
            }
            Close();
        }

        /// <summary>
        /// Loading covers the request; the finally resets it when the iterator finishes or is
        /// disposed, and the using disposes the request when the send ends.
        /// </summary>
        private IEnumerator PostGrowthLeagueAbandon()
        {
            Loading = true;
            try
            {
                using (HttpRequest request = HttpApi.Call("GrowthLeagueAbandon"))
                {
                    yield return StartCoroutine(request.Send());
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// A null training result closes the popup. Otherwise the round is turned into the failure
        /// shape, so a later Next press takes the league-end branch; the failure layout is drawn
        /// with a cyan text05 banner in place of its grey one, and the grade stamp plays.
        /// </summary>
        private void FinishTraining(GrowthLeagueResult growthLeagueResult)
        {
            if (growthLeagueResult == null)
            {
                Close();
                return;
            }

            growthLeagueRoundResult.stageResult = null;
            growthLeagueRoundResult.leagueResult = growthLeagueResult;

            FailStage(growthLeagueResult);
            Find<UILabel>("StageEnd").text = Localization.Get("instructiveLeague_stageEnd_text05");
            Find<UILabel>("StageEnd").color = Color.cyan;

            TweenGrade();
        }
    }
}
