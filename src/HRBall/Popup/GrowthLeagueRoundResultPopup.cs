/*
 * Shows the result of one growth league round for the trained player and lets the user continue or
 * abandon. Open stores the schedule and round result, shows the popup and starts a chained
 * slide-in: the title, then the player panel, then the max-level notice and the two buttons.
 * DrawData fills the player info, abilities, win/lose/draw score, experience and level change,
 * lineup slot and a batter or pitcher stat table, and centres the score and level rows by
 * measuring widget widths. Next returns OK, after a stop notice when the player is at max level or
 * anonymous. Stop asks for confirmation, posts the abandon request, shows the stage-end summary
 * and goes home once that summary closes.
 */
namespace HRBall.Popup
{
    using Valvador.Http;
	using UnityEngine;
	using System.Collections;
	using Valvador.UI;
	using Valvador.Data;
    using HRBall.DataModel;
	using Valvador.NGUI;
	using System;
    using HRBall.Components;
	using Valvador.Resource;
	using System.Text.RegularExpressions;

	
	public class GrowthLeagueRoundResultPopup : NGUIPopup
    {
		/// <summary>
		/// Easing curve set in the inspector; only the title and player slide-ins use it.
		/// </summary>
		[SerializeField]
		private AnimationCurve curve;
		
		private GrowthLeagueSchedule scheduleData;
		
		private GrowthLeagueRoundResult growthLeagueRoundResult;
		
        /// <summary>
        /// Original local positions of the score and value labels, captured once in OnFirstShow so
        /// each DrawData offsets from them instead of compounding earlier offsets.
        /// </summary>
        Vector3 scorePosition = Vector3.zero;
        Vector3 valuePosition = Vector3.zero;
        /// <summary>
        /// Horizontal gap, in local units, placed between adjacent widgets in the level row.
        /// </summary>
        float spaceX = 10f;
		
		/// <summary>
		/// Both values are stored before ShowPopup, because DrawData reads them when the popup is
		/// shown.
		/// </summary>
		public PopupState Open(GrowthLeagueSchedule scheduleData, GrowthLeagueRoundResult growthLeagueRoundResult)
        {
			SoundManager.Instance.PlaySoundByKey("GROWTH_CHANGE_PHASE");
			
			this.scheduleData = scheduleData;
			this.growthLeagueRoundResult = growthLeagueRoundResult;
			
			ShowPopup();
            TweenTitle();
			return state;
        }
        
        protected override void OnFirstShow()
        {
			// Buttons are wired only on the first show, so handlers are not added twice when the
			// popup is reopened.
			EventDelegate.Add(Find<UIButton>("Frame/Next").onClick, new EventDelegate.Callback(OnClickNextButton));       
            EventDelegate.Add(Find<UIButton>("Frame/Stop").onClick, new EventDelegate.Callback(OnClickStopButton)); 

            scorePosition = Find<Transform>("Player/Total/Score").localPosition;
            valuePosition = Find<Transform>("Player/Total/Value").localPosition;
        }
        
        protected override void OnShow()
        {
            DrawData();			
        }

		void OnClickNextButton()
		{
            // The player is looked up through the schedule's growth player, whereas DrawData goes
            // through the round result's.
            Player player = CommonData.FindPlayer(scheduleData.growthPlayer.playerId);
			// Same condition DrawData uses to show the max-level notice and enable Stop.
			if(player.level >= player.maxLevel || player.PlayerOrigin.IsAnonymous)
			{
				// OK on the stop notice passes OK through as this popup's own result.
				PopupState state = UIManager.Instance.Popup<GrowthLeagueStopPopup>().Open(player.PlayerOrigin.IsAnonymous, false);
				state.OnOK = delegate(PopupState p) 
				{
					OnResult(PopupResults.OK);	
				};
			}
			else
			{
				OnResult(PopupResults.OK);
			}
		}

        void OnClickStopButton()
        {
			// Abandoning starts only if the user confirms with OK; Cancel just closes the message.
			PopupState state = UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("instructiveLeague_endPopup_text03"), PopupResults.OK | PopupResults.Cancel);
			state.OnOK = delegate(PopupState p) { StartCoroutine("PostGrowthLeagueAbandon"); };
		}		

		IEnumerator PostGrowthLeagueAbandon()
        {
            try
            {
                using (var api = HttpApi.Call("PostGrowthLeagueAbandon"))
                {
                    yield return api.Send();
			
                    // The summary is read with the same type as a round result and passed straight
                    // to the stage-end popup.
                    var growthLeagueSummaryResult = api.DictPrm<GrowthLeagueRoundResult>("growthLeagueSummaryResult");
                    PopupState p = UIManager.Instance.Popup<GrowthLeagueStageEndPopup>().Open(growthLeagueSummaryResult);
                    // Returning home waits for the stage-end popup to close, while this popup
                    // closes immediately below.
                    p.OnClosed = delegate(PopupState state) 
                    { 
                        HRBall.Common.HRBallUIManager.Instance.GoToHome(); 			
                    };
                    Close();
                }
            }
            finally
            {
                Loading = false;
            }
        }		



        #region tween

		/// <summary>
		/// Each tween sets its start position first, because TweenPosition.Begin takes the object's
		/// current position as the tween's start; the title slides from x = -720 to 0 at y = 508
		/// over 0.5 s after a 0.1 s delay.
		/// </summary>
		void TweenTitle()
		{
			Find<Transform>("Frame/Round").localPosition = new Vector3 {x = -720f, y = 508f};			
			TweenPosition title = TweenPosition.Begin(Find("Frame/Round"), 0.5f, new Vector3 { x = 0f, y = 508f });
			title.animationCurve = curve;
			title.eventReceiver = gameObject;
			title.delay = 0.1f;
			// When the title finishes, NGUI sends "TweenPlayer" to this object, chaining the next
			// slide.
			title.callWhenFinished = "TweenPlayer";
			title.ResetToBeginning();
		}

		void TweenPlayer()
		{
			// Same pattern for the player panel at y = 254, which then triggers TweenButton.
			Find<Transform>("Player").localPosition = new Vector3 {x = -720f, y = 254f};			
			TweenPosition player = TweenPosition.Begin(Find("Player"), 0.5f, new Vector3 { x = 0f, y = 254f });
			player.animationCurve = curve;
			player.eventReceiver = gameObject;
			player.delay = 0.1f;
			player.callWhenFinished = "TweenButton";
			player.ResetToBeginning();
		}

		void TweenButton()
		{
			// These three tweens run together with no curve and no delay, and each starts from
			// wherever its object currently sits.
			TweenPosition maxLevel = TweenPosition.Begin(Find("MaxLevel"), 0.5f, new Vector3 { x = 0f, y = -370f });
			maxLevel.eventReceiver = gameObject;
			maxLevel.style = UITweener.Style.Once;
			maxLevel.ResetToBeginning();	

			TweenPosition next = TweenPosition.Begin(Find("Frame/Next"), 0.5f, new Vector3 { x = 227f, y = -574f });
			next.eventReceiver = gameObject;
			next.style = UITweener.Style.Once;
			next.ResetToBeginning();	

			TweenPosition stop = TweenPosition.Begin(Find("Frame/Stop"), 0.5f, new Vector3 { x = -227f, y = -574f });
			stop.eventReceiver = gameObject;
			stop.style = UITweener.Style.Once;
			stop.ResetToBeginning();
		}      		

        #endregion

        /// <summary>
        /// Fills ability rows 1 to 5 from the first five abilities for the player's main position,
        /// so that list must have at least five entries.
        /// </summary>
        void UpdateAbility(Player player, GrowthPlayer growthPlayer)
        {
            GameObject ability = Find("Player/PlayerInfo/Ability");

            PlayerAbilityType[] types = PlayerAbilityTypeUtils.AllAbilities(player.PlayerOrigin.mainPosition);
            for (int i = 1; i <= 5; i++)
            {
                PlayerAbilityType type = types[i - 1];

                // v is the current value and inc the amount gained in the growth league; for
                // example v = 62 and inc = 3 shows 62 with "(+3)".
                int v = PlayerAbilityTypeUtils.GetValue(type, player.currentAbility);
                int inc = PlayerAbilityTypeUtils.GetValue(type, growthPlayer.addedAbilityByGrowthLeague);

                SpriteStyles.TableCell(ability.Find<UISprite>("{0}", i), player.IsBatter, false);

                SpriteStyles.TableCell2(ability.Find<UISprite>("{0}/Sprite", i), player.IsBatter);
                ability.Find<UILabel>("{0}/Label", i).text = type.ToLocalizedString();
                ability.Find<UILabel>("{0}/Value", i).text = v.ToString();
                // The increment label is hidden when the gain is zero or negative, but its text is
                // still written.
                ability.Find("{0}/Increment", i).SetActive(inc > 0);
                ability.Find<UILabel>("{0}/Increment", i).text = string.Format("(+{0})", inc);
            }
        }


        void DrawData()
        {
			GrowthPlayer growthPlayer = growthLeagueRoundResult.growthPlayer;
			Player player = CommonData.FindPlayer(growthPlayer.playerId);
			
            Find<DataHolder>("Player/PlayerInfo").Data = player; 
			// The notice appears for a max-level or anonymous player, and its title text differs
			// between those two cases.
			Find("MaxLevel").SetActive(player.level >= player.maxLevel || player.PlayerOrigin.IsAnonymous);
			Find<UILabel>("MaxLevel/Title").text = !player.PlayerOrigin.IsAnonymous ? Localization.Get("instructiveLeague_caution_lvmax01") : Localization.Get("instructiveLeague_caution_silhouette01");
			
			// Stop is enabled only in the same case that shows the notice.
			NGUIUtils.IsEnabled(Find<UIButton>("Frame/Stop"), player.level >= player.maxLevel || player.PlayerOrigin.IsAnonymous);
			LableStyles.ButtonGrayed3(Find<UILabel>("Frame/Stop/Label"), player.level >= player.maxLevel || player.PlayerOrigin.IsAnonymous);
			
            Find<UILabel>("Player/PlayerInfo/GrowthType").text = player.growthType.ToLocalizedString();
            Find<UILabel>("Player/PlayerInfo/Name").text = player.DisplayName;
            Find<UILabel>("Player/PlayerInfo/Level").text = string.Format("Lv.{0}", player.level);
            UpdateAbility(player, growthPlayer);

            Find<UILabel>("Frame/Title").text = Localization.Get("instructiveLeague_popup_StageReward02") + scheduleData.stage.ToString();
            Find<UILabel>("Frame/Round").text = string.Format(Localization.Get("instructiveLeague_popup_RoundResult01"), scheduleData.round);
            

            // Each count is prefixed to its localized suffix, and the three are joined with
            // spaces.
            string win = string.Format("{0}{1}", growthLeagueRoundResult.win, Localization.Get("common_record_team_win"));
            string lose = string.Format("{0}{1}", growthLeagueRoundResult.lose, Localization.Get("common_record_team_lose"));
            string draw = string.Format("{0}{1}", growthLeagueRoundResult.draw, Localization.Get("common_record_team_draw"));
            Find<UILabel>("Team/Score").text = string.Format("{0} {1} {2}", win, lose, draw); 

			SpriteStyles.LargeTeamLogo(Find<UISprite>("Frame/Logo"), growthLeagueRoundResult.growthPlayer.userAiTeamOrigin);

			Find<UILabel>("Player/Rate/Data1/Label").text = Localization.Get("instructiveLeague_playball_text07");
            // "#,##0" adds thousands separators, so 12345 shows as "12,345".
            Find<UILabel>("Player/Rate/Data1/Value").text = string.Format("{0:#,##0}", growthPlayer.evaluationPoint);
            Find<UILabel>("Player/Total/Value").text = string.Format("{0:#,##0}", growthPlayer.exp);
            Find<UILabel>("Player/Total/Level/Before").text = "Lv." + growthPlayer.beginLevel;
            Find<UILabel>("Player/Total/Level/After").text = "Lv." + player.level;

            // The "(+n)" text appears only when the level rose during the round; it is empty
            // otherwise, and the layout below relies on that emptiness.
            if (player.level - growthPlayer.beginLevel > 0)
                Find<UILabel>("Player/Total/Level/Plus").text = string.Format("(+{0})", player.level - growthPlayer.beginLevel);
            else
                Find<UILabel>("Player/Total/Level/Plus").text = string.Empty;

            // 위치 잡기
            // 점수
            float diff = (Find<UIWidget>("Player/Total/Score").localSize.x - Find<UILabel>("Player/Total/Value").localSize.x) / 2;

            // diff is half the width difference between the score and value widgets; with widths
            // 200 and 120, diff = 40 and both move 40 right of their cached positions.
            Find<Transform>("Player/Total/Score").localPosition = new Vector3(scorePosition.x + diff, scorePosition.y);
            Find<Transform>("Player/Total/Value").localPosition = new Vector3(valuePosition.x + diff, valuePosition.y);

            // 레벨
            float sum = -spaceX;
            // sum starts at -spaceX and adds width + spaceX per widget, giving the total width
            // plus one gap between each neighbour; an empty Plus is skipped.
            foreach (UIWidget w in Find<Transform>("Player/Total/Level").GetComponentsInChildren<UIWidget>())
            {
                if (w.name == "Plus" && w.GetComponent<UILabel>().text == string.Empty)
                    continue;

                sum += w.localSize.x + spaceX;
            }

            // Before is placed at -sum/2 so the row is centred on 0; with Before 60, Sprite 20,
            // After 60 and Plus empty, sum = 160 and Before sits at -80.
            Find<Transform>("Player/Total/Level/Before").localPosition = new Vector3(-sum / 2, 0f);

            if (Find<UILabel>("Player/Total/Level/Plus").text == string.Empty)
            {
                // With no Plus text, Sprite goes to -5 and After to 80 in the example above.
                Find<Transform>("Player/Total/Level/Plus").localPosition = new Vector3(0f, 0f);
                Find<Transform>("Player/Total/Level/Sprite").localPosition = new Vector3(-spaceX / 2, 0f);
                Find<Transform>("Player/Total/Level/After").localPosition = new Vector3(sum / 2, 0f);
            }
            else
            {
                // With Plus 40 wide in the same example, sum = 210, so Before is at -105, Plus at
                // 105, Sprite at -35 and After at 55.
                Find<Transform>("Player/Total/Level/Plus").localPosition = new Vector3(sum / 2, 0f);
                Find<Transform>("Player/Total/Level/Sprite").localPosition
                    = new Vector3(-sum / 2 + Find<UIWidget>("Player/Total/Level/Before").localSize.x + spaceX, 0f);
                Find<Transform>("Player/Total/Level/After").localPosition
                    = new Vector3(sum / 2 - Find<UIWidget>("Player/Total/Level/Plus").localSize.x - spaceX, 0f);
            }

		    if (LineupPositionUtils.IsBatter(growthPlayer.lineupPosition))
            {
                // Every non-digit is stripped from the lineup order's name, so a value such as
                // "START_2" yields "2" for the format.
                var data = Regex.Replace(growthPlayer.lineupOrder.ToString(), @"\D", string.Empty);
				Find<UILabel>("Player/Rate/Data2/Label").text = Localization.Get("common_record_battingOrder");
				Find<UILabel>("Player/Rate/Data2/Value").text = String.Format( Localization.Get("common_postion_battingLineup"),data);
            }
            else
            {
				var data = Regex.Replace(growthPlayer.lineupOrder.ToString(), @"\D", string.Empty);
				Find<UILabel>("Player/Rate/Data2/Label").text = Localization.Get("common_record_pitcher_pitchingOrder");
				// The substring checks run in this order; if none matches, the value label keeps
				// its previous text.
				if(growthPlayer.lineupOrder.ToString().Contains("START"))
					Find<UILabel>("Player/Rate/Data2/Value").text = String.Format( Localization.Get("common_position_pitcher_startingOrder"),data);
				else if(growthPlayer.lineupOrder.ToString().Contains("RELIEF_3"))
					Find<UILabel>("Player/Rate/Data2/Value").text = Localization.Get("common_position_pitcher_reliever01");
				else if(growthPlayer.lineupOrder.ToString().Contains("RELIEF_2"))
					Find<UILabel>("Player/Rate/Data2/Value").text = Localization.Get("common_position_pitcher_reliever02");
				else if(growthPlayer.lineupOrder.ToString().Contains("RELIEF_1"))
					Find<UILabel>("Player/Rate/Data2/Value").text = Localization.Get("common_position_pitcher_reliever03");
				else if(growthPlayer.lineupOrder.ToString().Contains("SU"))
					Find<UILabel>("Player/Rate/Data2/Value").text = Localization.Get("common_position_pitcher_setup");
				else if(growthPlayer.lineupOrder.ToString().Contains("CL"))
					Find<UILabel>("Player/Rate/Data2/Value").text = Localization.Get("common_position_pitcher_closing");
            }
			           
            // Every child of Player/Record is styled as Data1..DataN, so the children are expected
            // to follow that naming.
            for(int i = 0; i < Find<Transform>("Player/Record").childCount; i++)
            {
                SpriteStyles.TableCell(Find<UISprite>("Player/Record/Data{0}", i + 1), LineupPositionUtils.IsBatter(growthPlayer.lineupPosition), false);
                SpriteStyles.TableCell2(Find<UISprite>("Player/Record/Data{0}/Sprite", i + 1), LineupPositionUtils.IsBatter(growthPlayer.lineupPosition));
            }
			
            // DrawBatter and DrawPitcher both rewrite the lineup label and value, then fill the
            // eight record cells.
            if (LineupPositionUtils.IsBatter(growthPlayer.lineupPosition))
            {
                DrawBatter(player);
            }
            else
            {
                DrawPitcher(player);
            }
        }

        void DrawBatter(Player player)
        {
			GrowthPlayer growthPlayer = growthLeagueRoundResult.growthPlayer;
			var data = Regex.Replace(growthPlayer.lineupOrder.ToString(), @"\D", string.Empty);
			Find<UILabel>("Player/Rate/Data2/Label").text = Localization.Get("common_record_battingOrder");
			Find<UILabel>("Player/Rate/Data2/Value").text = String.Format( Localization.Get("common_postion_battingLineup"),data);
			Find<UILabel>("Player/Record/Data1/Label").text = Localization.Get("common_record_batter_game");
			Find<UILabel>("Player/Record/Data2/Label").text = Localization.Get("common_record_batter_avg");
			Find<UILabel>("Player/Record/Data3/Label").text = Localization.Get("common_record_batter_h");
			Find<UILabel>("Player/Record/Data4/Label").text = Localization.Get("common_record_batter_hr");
			Find<UILabel>("Player/Record/Data5/Label").text = Localization.Get("common_record_batter_rbi");
			Find<UILabel>("Player/Record/Data6/Label").text = Localization.Get("common_record_batter_sb");
			Find<UILabel>("Player/Record/Data7/Label").text = Localization.Get("common_record_batter_obp");
			Find<UILabel>("Player/Record/Data8/Label").text = Localization.Get("common_record_batter_slg");

			Find<UILabel>("Player/Record/Data1/Sprite/Label").text = growthPlayer.playerStats.g.ToString();
			// ".##0" always shows three decimals and drops a zero integer part, so 0.3 shows as
			// ".300".
			Find<UILabel>("Player/Record/Data2/Sprite/Label").text = string.Format("{0:.##0}", growthPlayer.playerStats.bs.ba);
			Find<UILabel>("Player/Record/Data3/Sprite/Label").text = growthPlayer.playerStats.bs.h.ToString();
			Find<UILabel>("Player/Record/Data4/Sprite/Label").text = growthPlayer.playerStats.bs.hr.ToString();
			Find<UILabel>("Player/Record/Data5/Sprite/Label").text = growthPlayer.playerStats.bs.rbi.ToString();
			Find<UILabel>("Player/Record/Data6/Sprite/Label").text = growthPlayer.playerStats.rs.sb.ToString();
			Find<UILabel>("Player/Record/Data7/Sprite/Label").text = string.Format("{0:.##0}", growthPlayer.playerStats.bs.obp);
			Find<UILabel>("Player/Record/Data8/Sprite/Label").text = string.Format("{0:.##0}", growthPlayer.playerStats.bs.slg);
        }

        void DrawPitcher(Player player)
        {
			GrowthPlayer growthPlayer = growthLeagueRoundResult.growthPlayer;
		    Find<UILabel>("Player/Rate/Data2/Label").text = Localization.Get("common_record_pitcher_pitchingOrder");
			if(growthPlayer.lineupOrder.ToString().Contains("START"))
			{
				var data = Regex.Replace(growthPlayer.lineupOrder.ToString(), @"\D", string.Empty);
				Find<UILabel>("Player/Rate/Data2/Value").text = String.Format( Localization.Get("common_position_pitcher_startingOrder"),data);
			}				
			else if(growthPlayer.lineupOrder.ToString().Contains("RELIEF_3"))
				Find<UILabel>("Player/Rate/Data2/Value").text = Localization.Get("common_position_pitcher_reliever01");
			else if(growthPlayer.lineupOrder.ToString().Contains("RELIEF_2"))
				Find<UILabel>("Player/Rate/Data2/Value").text = Localization.Get("common_position_pitcher_reliever02");
			else if(growthPlayer.lineupOrder.ToString().Contains("RELIEF_1"))
				Find<UILabel>("Player/Rate/Data2/Value").text = Localization.Get("common_position_pitcher_reliever03");
			else if(growthPlayer.lineupOrder.ToString().Contains("SU"))
				Find<UILabel>("Player/Rate/Data2/Value").text = Localization.Get("common_position_pitcher_setup");
			else if(growthPlayer.lineupOrder.ToString().Contains("CL"))
				Find<UILabel>("Player/Rate/Data2/Value").text = Localization.Get("common_position_pitcher_closing");

		    Find<UILabel>("Player/Record/Data1/Label").text = Localization.Get("common_record_pitcher_game");
			Find<UILabel>("Player/Record/Data2/Label").text = Localization.Get("common_record_pitcher_era");
			Find<UILabel>("Player/Record/Data3/Label").text = Localization.Get("common_record_pitcher_ip");
			Find<UILabel>("Player/Record/Data4/Label").text = Localization.Get("common_record_pitcher_w");
			Find<UILabel>("Player/Record/Data5/Label").text = Localization.Get("common_record_pitcher_l");
			Find<UILabel>("Player/Record/Data6/Label").text = Localization.Get("common_record_pitcher_hp");
			Find<UILabel>("Player/Record/Data7/Label").text = Localization.Get("common_record_pitcher_sv");
			Find<UILabel>("Player/Record/Data8/Label").text = Localization.Get("common_record_pitcher_so");

			Find<UILabel>("Player/Record/Data1/Sprite/Label").text = growthPlayer.playerStats.g.ToString();
			// "F2" rounds to two decimals, so 3.456 shows as "3.46".
			Find<UILabel>("Player/Record/Data2/Sprite/Label").text = string.Format("{0:F2}", growthPlayer.playerStats.ps.era);
			// The fractional tenths are shown as thirds on a second line: ip = 5.2 gives 5 and
			// round(0.2 / 0.1) = 2, so "5\n2/3", while ip = 6.0 shows "6"; the rounding absorbs
			// float error such as 0.19999.
			Find<UILabel>("Player/Record/Data3/Sprite/Label").text = ((growthPlayer.playerStats.ps.ip - (int)growthPlayer.playerStats.ps.ip) > 0 ) ? 
				string.Format("{0}\n{1}/3", (int)growthPlayer.playerStats.ps.ip, (int)Math.Round((growthPlayer.playerStats.ps.ip - (int)growthPlayer.playerStats.ps.ip) / 0.1)) : 
				string.Format("{0}", (int)growthPlayer.playerStats.ps.ip);
			Find<UILabel>("Player/Record/Data4/Sprite/Label").text = growthPlayer.playerStats.ps.w.ToString();
			Find<UILabel>("Player/Record/Data5/Sprite/Label").text = growthPlayer.playerStats.ps.l.ToString();
			Find<UILabel>("Player/Record/Data6/Sprite/Label").text = growthPlayer.playerStats.ps.hldp.ToString();
			Find<UILabel>("Player/Record/Data7/Sprite/Label").text = growthPlayer.playerStats.ps.sv.ToString();
			Find<UILabel>("Player/Record/Data8/Sprite/Label").text = growthPlayer.playerStats.ps.k.ToString();
        }
    }	
}
