/*
 * Plays the introduction shown before each plate appearance as one coroutine. It shows both
 * players' cards and abilities, then a VS animation, then a score and situation notice, then an
 * optional sub-skill screen, and pauses for the next button between stages. OnClickNextBtn sets
 * bNextClick, which each wait loop polls every frame. The tween finish callbacks set the tweenEnd
 * flags that ShowVS and SetNoticeInfo poll. SetStageMsg picks the notice text from the score,
 * inning, runners and batting side, with help from CheckTurnGameScore. After the last stage
 * isFinalNext makes the next click open the tactics view, and Reset hides the layer for the next
 * run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Valvador.UI;
using Valvador;
using HRBall.DataModel;
using HRBall.View;

namespace HRBall.Components
{
	public class CurrentBattleController : UILayer 
	{
		/// <summary>
		/// interrupt_My always shows the local team's player and interrupt_Other the opponent's;
		/// the second SetPlayerInfo argument tells each panel whether its player is batting.
		/// </summary>
		[SerializeField] protected CurrentInterruptPlayerInfo interrupt_My;
		[SerializeField] protected CurrentInterruptPlayerInfo interrupt_Other;
		[SerializeField] protected CurrentInterruptSubSkillControl interruptSubSkill;
		[SerializeField] protected TweenPosition tweenNotice;
		[SerializeField] protected TweenScale tweenVS;
		[SerializeField] protected UIButton nextBtn;
		[SerializeField] protected GameObject nextBtnLabel;

		protected SimpleIngame simpleIngame;
		protected IngameState ingameState;
		protected HomeAway myTeam;
		protected bool tweenEnd_My;
		protected bool tweenEnd_Other;
		/// <summary>
		/// tweenEnd_Notice and tweenEnd_VS are set by the tween finish callbacks registered in
		/// SetBattleInfo, and are polled by SetNoticeInfo and ShowVS.
		/// </summary>
		protected bool tweenEnd_Notice;
		protected bool tweenEnd_VS;
		
		/// <summary>
		/// Each wait stage clears this, enables the button and loops until OnClickNextBtn sets it
		/// back to true.
		/// </summary>
		protected bool bNextClick;
		
		/// <summary>
		/// True only during the last stage; the click that finds it true clears it and opens the
		/// tactics view, because no wait loop is left to resume.
		/// </summary>
		protected bool isFinalNext;
		
		public override UILayerTypes LayerType { get { return UILayerTypes.Default; } }
		
		#region UILayer
		protected override void OnAwakeLayer()
		{
			// Registered once when the layer wakes, so this single handler serves every stage of
			// every SetBattleInfo run.
			EventDelegate.Add(nextBtn.onClick, OnClickNextBtn);
		}
		#endregion	// UILayer

		/// <summary>
		/// Run it with StartCoroutine. The arguments are kept in fields because SetNoticeInfo,
		/// SetStageMsg and CheckTurnGameScore read them later. The coroutine returns with the
		/// button enabled instead of waiting, and OnClickNextBtn handles that final click.
		/// </summary>
		public virtual IEnumerator SetBattleInfo(SimpleIngame simpleIngame, IngameState ingameState, HomeAway myTeam)
		{
			this.simpleIngame = simpleIngame;
			this.ingameState = ingameState;
			this.myTeam = myTeam;
		///////////////////////////////////////////
			IngameCaster.Instance.OnBeginPA();
			
			this.gameObject.SetActive(true);
			// The button stays disabled until the first wait stage, so clicks during the card
			// animations do nothing.
			this.nextBtn.isEnabled = false;
			this.nextBtn.gameObject.SetActive(true);
			this.nextBtnLabel.SetActive(false);
			// The callbacks are registered again on every run; TweenEnd_VS also needs interrupt_My
			// to hold the current player before the VS tween ends.
			this.tweenVS.SetOnFinished(TweenEnd_VS);
			this.tweenNotice.SetOnFinished(TweenEnd_Notice);
			
			IngamePlayer batter, pitcher, awayPlayer, homePlayer;
			
			///// SetPlayerInfo
			if (ingameState.Offense == myTeam)
			{
				// In the other branch the local variable named batter holds my pitcher and pitcher
				// holds the opposing batter, so interrupt_My still shows my player. For example,
				// with myTeam AWAY on defense, awayPlayer becomes ingameState.Pitcher.
				batter = ingameState.Batter;
				pitcher = ingameState.Pitcher;
				interrupt_My.SetPlayerInfo(batter, true);
				interrupt_Other.SetPlayerInfo(pitcher, false);
				awayPlayer = myTeam == HomeAway.AWAY ? batter : pitcher;
				homePlayer = myTeam == HomeAway.AWAY ? pitcher : batter;
			}
			else 
			{
				batter = ingameState.Pitcher;
				pitcher = ingameState.Batter;
				interrupt_My.SetPlayerInfo(batter, false);
				interrupt_Other.SetPlayerInfo(pitcher, true);
				awayPlayer = myTeam == HomeAway.AWAY ? batter : pitcher;
				homePlayer = myTeam == HomeAway.AWAY ? pitcher : batter;
			}
			UIUtils.Find(this.nextBtn.gameObject, "Sprite").SetActive(true);
			this.Find("InterruptPlayer").SetActive(true);
			
			yield return new WaitForSeconds(0.5f);
			yield return new WaitForEndOfFrame();
			
		///////////////////////////////////////////
			StartCoroutine(interrupt_My.ShowPlayerCard());
			
			yield return new WaitForSeconds(0.2f);
			yield return new WaitForEndOfFrame();
			
		///////////////////////////////////////////
			yield return StartCoroutine(interrupt_Other.ShowPlayerCard());

			yield return new WaitForEndOfFrame();
			
		///////////////////////////////////////////
			StartCoroutine(ShowVS());
			
			yield return new WaitForSeconds(0.9f);
			yield return new WaitForEndOfFrame();
			
		///////////////////////////////////////////
			StartCoroutine(interrupt_Other.ShowAbility());
			
			yield return new WaitForSeconds(0.2f);
			yield return new WaitForEndOfFrame();
			
		///////////////////////////////////////////
			yield return StartCoroutine(interrupt_My.ShowAbility());

			yield return new WaitForEndOfFrame();
			
		///////////////////////////////////////////
			this.bNextClick = false;
			nextBtn.isEnabled = true;
			this.nextBtnLabel.SetActive(true);
			while(!bNextClick)
				yield return null;
			this.Find("InterruptPlayer").SetActive(false);
			
			nextBtn.isEnabled = false;
			this.nextBtnLabel.SetActive(false);
			
			this.Find("Notice").SetActive(true);
			UIUtils.Find(this.nextBtn.gameObject, "Sprite").SetActive(false);
			
			
			///////////////////////////////////////////
			yield return StartCoroutine(SetNoticeInfo());
			
			yield return new WaitForEndOfFrame();
			
			// The sub-skill screens run only when at least one of the two players has a
			// SubSkillAbility; otherwise the flow goes straight to the final stage.
			if (awayPlayer.SubSkillAbility != null || homePlayer.SubSkillAbility != null)
			{
				this.bNextClick = false;
				nextBtn.isEnabled = true;
				this.nextBtnLabel.SetActive(true);
				while(!bNextClick)
					yield return null;
					
					
				// The VS effects that TweenEnd_VS switched on are turned off before the sub-skill
				// screen covers them.
				UIUtils.Find<EffectManager>(tweenVS.gameObject, string.Empty).Set(false);
				UIUtils.Find<EffectManager>(tweenVS.gameObject, "Effect_B").Set(false);
				UIUtils.Find<EffectManager>(tweenVS.gameObject, "Effect_P").Set(false);
				
				this.Find("Notice").SetActive(false);
				UIUtils.Find(this.nextBtn.gameObject, "Sprite").SetActive(true);

				nextBtn.isEnabled = false;
				this.nextBtnLabel.SetActive(false);
					
				///////////////////////////////////////////
				this.Find("SubSkill").SetActive(true);
				
				yield return StartCoroutine(interruptSubSkill.SetSubSkill(simpleIngame, myTeam, awayPlayer, homePlayer));
				
				yield return new WaitForEndOfFrame();
			
				this.bNextClick = false;
				nextBtn.isEnabled = true;
				this.nextBtnLabel.SetActive(true);
				while(!bNextClick)
					yield return null;
					
				this.Find("SubSkill").SetActive(false);
				
				nextBtn.isEnabled = false;
				this.nextBtnLabel.SetActive(false);

				///////////////////////////////////////////
				this.Find("InterruptPlayer").SetActive(true);
				
				// After the sub-skill screen the card panel returns and each side's added ability
				// animates, opponent first.
				yield return StartCoroutine(interrupt_Other.ShowAddAbility());
				
				yield return new WaitForEndOfFrame();
				
				yield return StartCoroutine(interrupt_My.ShowAddAbility());
				
				yield return new WaitForEndOfFrame();
			}
			
			// Final stage: there is no wait loop here, so the next click is handled through
			// isFinalNext in OnClickNextBtn.
			this.isFinalNext = true;
			bNextClick = false;
			nextBtn.isEnabled = true;
			this.nextBtnLabel.SetActive(true);
		}
		
		#region private
		protected virtual IEnumerator ShowVS()
		{
			// The flag is cleared before the tween plays, so a true left over from an earlier run
			// cannot end the loop early.
			tweenEnd_VS = false;
			SoundManager.Instance.PlaySoundByKey("INGAME_VS");
			tweenVS.gameObject.SetActive(true);
			tweenVS.ResetToBeginning();
			tweenVS.Play(true);
			
			while(!tweenEnd_VS)
			{
				yield return new WaitForEndOfFrame();
			}
			
			yield return new WaitForSeconds(0.7f);
		}
		
		protected IEnumerator SetNoticeInfo()
		{
			// Fills the notice from the stored fields and then waits for tweenEnd_Notice. That
			// flag is cleared only in Reset, so Reset must run between introductions or this wait
			// ends at once.
			GameObject go = this.Find("Notice");
			
			go.Find("Away/MyTeam").SetActive(myTeam == HomeAway.AWAY);
			go.Find("Home/MyTeam").SetActive(myTeam == HomeAway.HOME);
			
			go.Find<UILabel>("Away/TeamName").text = simpleIngame.awayTeam.name;
			go.Find<UILabel>("Away/Score").text = ingameState.AwayLineScore.r.ToString();
			SpriteStyles.SmallTeamLogo(go.Find<UISprite>("Away/Logo"), simpleIngame.awayTeam.preferedTeam.Value);

			go.Find<UILabel>("Home/TeamName").text = simpleIngame.homeTeam.name;
			go.Find<UILabel>("Home/Score").text = ingameState.HomeLineScore.r.ToString();
			SpriteStyles.SmallTeamLogo(go.Find<UISprite>("Home/Logo"), simpleIngame.homeTeam.preferedTeam.Value);
			
			// The frame sprites and the inning colour depend only on whether my team is batting.
			SpriteStyles.TableCell(go.Find<UISprite>("Frame/Sprite"), ingameState.Offense == myTeam, false);
			
			SpriteStyles.TableCell2(go.Find<UISprite>("Frame/Sprite0"), ingameState.Offense == myTeam);
			SpriteStyles.TableCell2(go.Find<UISprite>("Frame/Sprite1"), ingameState.Offense == myTeam);
			SpriteStyles.TableCell2(go.Find<UISprite>("Frame/Sprite2"), ingameState.Offense == myTeam);
			
			go.Find<UILabel>("Inning").color = ingameState.Offense != myTeam ? new Color32(255, 220, 232, 255) : new Color32(192, 240, 255, 255);
			if (ingameState.Offense == HomeAway.AWAY)
				go.Find<UILabel>("Inning").text = string.Format(Localization.Get("common_topOfTheInning"), ingameState.Inning);
			else
				go.Find<UILabel>("Inning").text = string.Format(Localization.Get("common_bottomOfTheInning"), ingameState.Inning);
				
			// The State label shows the out count, with separate text for zero outs, followed by
			// the runners text.
			if (ingameState.Outs == 0)
				go.Find<UILabel>("State").text = Localization.Get("common_outCount_noOut") + I18nUtils.ToLocalizedString(ingameState.Runners);
			else
				go.Find<UILabel>("State").text = string.Format(Localization.Get("common_outCount"), ingameState.Outs) + I18nUtils.ToLocalizedString(ingameState.Runners);
				
			SetStageMsg();
			
			this.tweenNotice.Play(true);
			SoundManager.Instance.PlaySoundByKey("INGAME_INTRO");
			
			while(!tweenEnd_Notice)
				yield return new WaitForEndOfFrame();
		}
		
		/// <summary>
		/// Picks three localization keys in a fixed order of cases. The first case is both teams at
		/// GetR(inning) == 0, then the CheckTurnGameScore result, then trailing, leading, and
		/// finally tied. Some cases set nothing, and those fall back to a key chosen by inning
		/// band. The batting bands are below 4, 4 to 6, and 7 on. Pitching adds a separate band for
		/// 7 to 8 and uses another for 9 on.
		/// </summary>
		protected virtual void SetStageMsg()
		{
			string msg_Up = string.Empty;
			string msg_Down = string.Empty;
			string msg_Bottom = string.Empty;

			LineScore myTeamScore, otherTeamScore;
			if (myTeam == HomeAway.AWAY)
			{
				myTeamScore = ingameState.AwayLineScore;
				otherTeamScore = ingameState.HomeLineScore;
			}
			else
			{
				myTeamScore = ingameState.HomeLineScore;
				otherTeamScore = ingameState.AwayLineScore;
			}

			bool bTrunGameScore = CheckTurnGameScore(myTeamScore, otherTeamScore);
			
			if (ingameState.Offense == myTeam)
			{
				// batter
				if (myTeamScore.GetR(ingameState.Inning) == 0 && otherTeamScore.GetR(ingameState.Inning) == 0)
				{
					msg_Down = "ingame_now_batter07";
					msg_Up = "ingame_now_batter07_1";
					msg_Bottom = Localization.Get("ingame_nowDetails_text01");
				}
				else if (bTrunGameScore)
				{
					// Example: the other team leads 4 to 3 with 2 runners, so 1 < 2 and batter08
					// is chosen; with 1 runner nothing is set and the inning fallback applies.
					if (otherTeamScore.r - myTeamScore.r < RunnersUtils.GetRunnerCount(ingameState.Runners))
					{
						msg_Down = "ingame_now_batter08";
						msg_Up = "ingame_now_batter08_1";
						msg_Bottom = string.Format(Localization.Get("ingame_nowDetails_text02"));
					}
				}
				else if (myTeamScore.r < otherTeamScore.r)
				{
					// Example: trailing 2 to 5 with 3 runners gives 3 < 4 and selects batter06;
					// with 2 runners the RISP check decides.
					if (otherTeamScore.r - myTeamScore.r < RunnersUtils.GetRunnerCount(ingameState.Runners) + 1)
					{
						msg_Down = "ingame_now_batter06";
						msg_Up = "ingame_now_batter06_1";
						msg_Bottom = string.Format(Localization.Get("ingame_nowDetails_text03"));
					}
					else if (otherTeamScore.r - myTeamScore.r < RunnersUtils.GetRunnerCount(ingameState.Runners))
					{
						msg_Down = "ingame_now_batter01";
						msg_Up = "ingame_now_batter01_1";
						msg_Bottom = string.Format(Localization.Get("ingame_nowDetails_text04"));
					}
					else if (RunnersUtils.IsRisp(ingameState.Runners))
					{
						msg_Down = "ingame_now_batter04";
						msg_Up = "ingame_now_batter04_1";
						msg_Bottom = string.Format(Localization.Get("ingame_nowDetails_text06"));
					}
				}
				else if (myTeamScore.r > otherTeamScore.r)
				{
					if (RunnersUtils.IsRisp(ingameState.Runners))
					{
						msg_Down = "ingame_now_batter03";
						msg_Up = "ingame_now_batter03_1";
						msg_Bottom = string.Format(Localization.Get("ingame_nowDetails_text05"));
					}
				}
				else
				{
					msg_Down = "ingame_now_batter02";
					msg_Up = "ingame_now_batter02_1";
					msg_Bottom = Localization.Get("ingame_nowDetails_text07");
				}
				
				// Every branch that matched no sub-case leaves the strings empty, and those are
				// filled here by inning.
				if (msg_Down == string.Empty || msg_Up == string.Empty || msg_Bottom == string.Empty)
				{
					if(ingameState.Inning < 4)
					{
						msg_Down = "ingame_now_batter05";
						msg_Up = "ingame_now_batter05_1";
						msg_Bottom = Localization.Get("ingame_nowDetails_text08");
					}
					else if(ingameState.Inning >= 4 && ingameState.Inning < 7)
					{
						msg_Down = "ingame_now_batter09";
						msg_Up = "ingame_now_batter09_1";
						msg_Bottom = Localization.Get("ingame_nowDetails_text09");
					}
					else
					{
						msg_Down = "ingame_now_batter10";
						msg_Up = "ingame_now_batter10_1";
						msg_Bottom = Localization.Get("ingame_nowDetails_text10");
					}
				}
			}
			else
			{
				// pitcher
				if (myTeamScore.GetR(ingameState.Inning) == 0 && otherTeamScore.GetR(ingameState.Inning) == 0)
				{
					msg_Down = "ingame_now_pitcher06";
					msg_Up = "ingame_now_pitcher06_1";
					msg_Bottom = Localization.Get("ingame_nowDetails_text11");
				}
				else if (bTrunGameScore)
				{
					if (myTeamScore.r - otherTeamScore.r < RunnersUtils.GetRunnerCount(ingameState.Runners))
					{
						msg_Down = "ingame_now_pitcher07";
						msg_Up = "ingame_now_pitcher07_1";
						msg_Bottom = string.Format(Localization.Get("ingame_nowDetails_text12"));
					}
				}
				else if (myTeamScore.r > otherTeamScore.r)
				{
					if (myTeamScore.r - otherTeamScore.r < RunnersUtils.GetRunnerCount(ingameState.Runners))
					{
						msg_Down = "ingame_now_pitcher01";
						msg_Up = "ingame_now_pitcher01_1";
						msg_Bottom = string.Format(Localization.Get("ingame_nowDetails_text13"));
					}
					else if (RunnersUtils.IsRisp(ingameState.Runners))
					{
						msg_Down = "ingame_now_pitcher03";
						msg_Up = "ingame_now_pitcher03_1";
						msg_Bottom = string.Format(Localization.Get("ingame_nowDetails_text14"));
					}
				}
				else if (myTeamScore.r < otherTeamScore.r)
				{
					if (RunnersUtils.IsRisp(ingameState.Runners))
					{
						msg_Down = "ingame_now_pitcher04";
						msg_Up = "ingame_now_pitcher04_1";
						msg_Bottom = string.Format(Localization.Get("ingame_nowDetails_text15"));
					}
				}
				else
				{
					msg_Down = "ingame_now_pitcher02";
					msg_Up = "ingame_now_pitcher02_1";
					msg_Bottom = Localization.Get("ingame_nowDetails_text16");
				}
				
				if (msg_Down == string.Empty || msg_Up == string.Empty || msg_Bottom == string.Empty)
				{
					if(ingameState.Inning < 4)
					{
						msg_Down = "ingame_now_pitcher05";
						msg_Up = "ingame_now_pitcher05_1";
						msg_Bottom = Localization.Get("ingame_nowDetails_text08");
					}
					else if(ingameState.Inning >= 4 && ingameState.Inning < 7)
					{
						msg_Down = "ingame_now_pitcher08";
						msg_Up = "ingame_now_pitcher08_1";
						msg_Bottom = Localization.Get("ingame_nowDetails_text09");
					}
					else if(ingameState.Inning >= 7 && ingameState.Inning < 9)
					{
						msg_Down = "ingame_now_pitcher09";
						msg_Up = "ingame_now_pitcher09_1";
						msg_Bottom = Localization.Get("ingame_nowDetails_text10");
					}
					else
					{
						msg_Down = "ingame_now_pitcher10";
						msg_Up = "ingame_now_pitcher10_1";
						msg_Bottom = Localization.Get("ingame_nowDetails_text17");
					}
				}
			}
			
			// msg_Down and msg_Up are still keys and are localized here, while msg_Bottom already
			// holds localized text.
			this.Find<UILabel>("Notice/Msg_Up").text = Localization.Get(msg_Down);
			this.Find<UILabel>("Notice/Msg_Down").text = Localization.Get(msg_Up);
			this.Find<UILabel>("Notice/MsgState").text = msg_Bottom;
		}
		
		/// <summary>
		/// The parameter values are replaced at once by the line scores that match myTeam. The
		/// result compares per-inning GetR values of the previous innings. Example: away team
		/// batting in inning 3 with my GetR(2)=3, other GetR(1)=2 and other GetR(2)=4 gives 3 &gt;
		/// 2 and 3 &lt; 4, so it returns true. A home team that is not batting always gets false.
		/// </summary>
		protected bool CheckTurnGameScore(LineScore myTeamScore, LineScore otherTeamScore)
		{
			//////////////////////////////////////////////////
			if (this.myTeam == HomeAway.AWAY)
			{
				myTeamScore = ingameState.AwayLineScore;
				otherTeamScore = ingameState.HomeLineScore;
				if (ingameState.Offense == myTeam)
				{
					if (ingameState.Inning > 1)
					{
						// In inning 2 with a nonzero GetR(1), only the comparison of inning 1
						// against inning 1 decides.
						if (ingameState.Inning == 2 && myTeamScore.GetR(ingameState.Inning - 1) > 0)
						{
							if (myTeamScore.GetR(ingameState.Inning - 1) < otherTeamScore.GetR(ingameState.Inning - 1))
								return true;
						}
						else if (myTeamScore.GetR(ingameState.Inning - 1) > otherTeamScore.GetR(ingameState.Inning - 2)
							&& myTeamScore.GetR(ingameState.Inning - 1) < otherTeamScore.GetR(ingameState.Inning - 1))
							return true;
					}
				}
				else
				{
					if (ingameState.Inning > 2)
					{
						if (myTeamScore.GetR(ingameState.Inning - 1) > otherTeamScore.GetR(ingameState.Inning - 2)
							&& myTeamScore.GetR(ingameState.Inning - 1) < otherTeamScore.GetR(ingameState.Inning - 1))
							return true;
					}
				}
			}
			else
			{
				myTeamScore = ingameState.HomeLineScore;
				otherTeamScore = ingameState.AwayLineScore;
				if (ingameState.Offense == myTeam)
				{
					if (ingameState.Inning >= 2)
					{
						if (myTeamScore.GetR(ingameState.Inning - 1) > otherTeamScore.GetR(ingameState.Inning - 1)
							&& myTeamScore.GetR(ingameState.Inning - 1) < otherTeamScore.GetR(ingameState.Inning))
							return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Hides the layer and returns the button, the flags, the VS lines and effects, and the
		/// child panels to their starting state. tweenEnd_VS is not cleared here because ShowVS
		/// clears it itself.
		/// </summary>
		public virtual void Reset()
		{
			tweenNotice.ResetToBeginning();
			nextBtn.isEnabled = false;
			this.nextBtnLabel.SetActive(false);
			this.tweenEnd_Other = false;
			this.tweenEnd_Notice = false;
			
			this.gameObject.SetActive(false);

			UIUtils.Find<EffectManager>(tweenVS.gameObject, "Effect_B").Set(false);
			UIUtils.Find<EffectManager>(tweenVS.gameObject, "Effect_P").Set(false);
			interrupt_My.Reset();
			interrupt_Other.Reset();
			Find("InterruptPlayer/vsLine_Batter").SetActive(false);
			Find("InterruptPlayer/vsLine_Pitcher").SetActive(false);
			tweenVS.gameObject.SetActive(false);
			interruptSubSkill.Reset();
		}

		#endregion	// private
		
		/// <summary>
		/// Always resumes a waiting stage; only when isFinalNext is set does it also switch the
		/// current GamePlayView to its tactics view.
		/// </summary>
		private void OnClickNextBtn()
		{
			bNextClick = true;
			if (isFinalNext == true)
			{
				isFinalNext = false;
				(UIManager.Instance.CurrentView as GamePlayView).ShowTacticsPlayView();
			}
		}
		
		protected void TweenEnd_MyPlayerInfo()
		{
			this.tweenEnd_My = true;
		}
		
		protected void TweenEnd_OtherPlayerInfo()
		{
			this.tweenEnd_Other = true;
		}
		
		protected void TweenEnd_Notice()
		{
			this.tweenEnd_Notice = true;
		}
		
		/// <summary>
		/// Once the VS tween ends, the vs line and the effect that match my player's role are
		/// shown: batter versions when interrupt_My is batting, pitcher versions otherwise.
		/// </summary>
		protected void TweenEnd_VS()
		{
			this.tweenEnd_VS = true;
			Find("InterruptPlayer/vsLine_Batter").SetActive(interrupt_My.IsBatter);
			Find("InterruptPlayer/vsLine_Pitcher").SetActive(!interrupt_My.IsBatter);
			tweenVS.gameObject.GetComponent<EffectManager>().Set(true);
			UIUtils.Find<EffectManager>(tweenVS.gameObject, "Effect_B").Set(interrupt_My.IsBatter);
			UIUtils.Find<EffectManager>(tweenVS.gameObject, "Effect_P").Set(!interrupt_My.IsBatter);
		}
	}
}
