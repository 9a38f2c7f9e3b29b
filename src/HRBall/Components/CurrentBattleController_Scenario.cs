/*
 * Plays the same card, VS and ability introduction for scenario games, using ScenarioGameData
 * instead of SimpleIngame. It does not use the score notice or SetStageMsg. A goal message notice
 * is filled in before the cards appear. SelectPlayer exposes the local team's player for the
 * current plate appearance. isFinalNext is never set here, so the inherited click handler only
 * resumes waits. Without sub-skills the coroutine ends right after the first click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HRBall.DataModel;
using Valvador.UI;
using Valvador;

namespace HRBall.Components
{
	public class CurrentBattleController_Scenario : CurrentBattleController 
	{
		ScenarioGameData scenarioGameData;
		
		IngamePlayer selectPlayer;
		public IngamePlayer SelectPlayer	{	get{	return selectPlayer;	}	}
		
		/// <summary>
		/// This takes different parameters from the base method, so it is an overload and not an
		/// override; callers choose it by passing ScenarioGameData.
		/// </summary>
		public IEnumerator SetBattleInfo(ScenarioGameData scenarioGameData, IngameState ingameState)
		{
			this.ingameState = ingameState;
			this.myTeam = scenarioGameData.myTeam;
			this.scenarioGameData = scenarioGameData;
		///////////////////////////////////////////
			IngameCaster.Instance.OnBeginPA();
			
			this.gameObject.SetActive(true);
			this.nextBtn.isEnabled = false;
			this.nextBtn.gameObject.SetActive(true);
			this.nextBtnLabel.SetActive(false);
			this.tweenVS.SetOnFinished(TweenEnd_VS);
			this.tweenNotice.SetOnFinished(TweenEnd_Notice);
			
			IngamePlayer batter, pitcher, awayPlayer, homePlayer;
			
			///// SetPlayerInfo
			if (ingameState.Offense == myTeam)
			{
				// Unlike the base method, batter and pitcher keep their real roles here, and
				// selectPlayer always takes my side's player.
				selectPlayer = batter = ingameState.Batter;
				pitcher = ingameState.Pitcher;
				interrupt_My.SetPlayerInfo(batter, true);
				interrupt_Other.SetPlayerInfo(pitcher, false);
				awayPlayer = myTeam == HomeAway.AWAY ? batter : pitcher;
				homePlayer = myTeam == HomeAway.AWAY ? pitcher : batter;
			}
			else 
			{
				selectPlayer = pitcher = ingameState.Pitcher;
				batter = ingameState.Batter;
				interrupt_My.SetPlayerInfo(pitcher, false);
				interrupt_Other.SetPlayerInfo(batter, true);
				awayPlayer = myTeam == HomeAway.AWAY ? pitcher : batter;
				homePlayer = myTeam == HomeAway.AWAY ? batter : pitcher;
			}
			// The notice is filled and activated before the cards animate.
			SetNoticeMsgInfo();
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
			
			// The gap before the ability animations is 0.3 s here, shorter than the base sequence.
			yield return new WaitForSeconds(0.3f);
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
				yield return new WaitForEndOfFrame();
				
			this.Find("InterruptPlayer").SetActive(false);
			///////////////////////////////////////////
			if (awayPlayer.SubSkillAbility != null || homePlayer.SubSkillAbility != null)
			{
				UIUtils.Find(this.nextBtn.gameObject, "Sprite").SetActive(true);

				nextBtn.isEnabled = false;
				this.nextBtnLabel.SetActive(false);
					
				
				this.Find("SubSkill").SetActive(true);
				
				yield return StartCoroutine(interruptSubSkill.SetSubSkill(simpleIngame, myTeam, awayPlayer, homePlayer));
				
				yield return new WaitForEndOfFrame();
			
				this.bNextClick = false;
				nextBtn.isEnabled = true;
				this.nextBtnLabel.SetActive(true);
				while(!bNextClick)
					yield return new WaitForEndOfFrame();
					
				this.Find("SubSkill").SetActive(false);
				
				nextBtn.isEnabled = false;
				this.nextBtnLabel.SetActive(false);

				///////////////////////////////////////////
				this.Find("InterruptPlayer").SetActive(true);
				
				yield return StartCoroutine(interrupt_Other.ShowAddAbility());
				yield return new WaitForEndOfFrame();
				yield return StartCoroutine(interrupt_My.ShowAddAbility());
				
				yield return new WaitForEndOfFrame();
				
				this.bNextClick = false;
				nextBtn.isEnabled = true;
				this.nextBtnLabel.SetActive(true);
				while(!bNextClick)
					yield return new WaitForEndOfFrame();
			}
		}
		
		private void SetNoticeMsgInfo()
		{
			// The goal message is taken from scenarioPaOrigins at the index given by the number of
			// recorded plate appearances, or from index 0 when AllPA is null. For example, after 2
			// plate appearances entry 2 is used, so the list needs more entries than AllPA.Count.
			GameObject go = this.Find("Notice");
			
			string msg = string.Empty;
			
			if (ingameState.AllPA == null)
				msg = scenarioGameData.scenarioPaOrigins[0].goalMsg;
			else
				msg = scenarioGameData.scenarioPaOrigins[ingameState.AllPA.Count].goalMsg;

			this.Find<UILabel>("Notice/Msg").text = msg;
			
			if (ingameState.Offense == HomeAway.AWAY)
				go.Find<UILabel>("Inning").text = string.Format(Localization.Get("common_topOfTheInning"), ingameState.Inning);
			else
				go.Find<UILabel>("Inning").text = string.Format(Localization.Get("common_bottomOfTheInning"), ingameState.Inning);	
				
			if (ingameState.Outs == 0)
				go.Find<UILabel>("State").text = Localization.Get("common_outCount_noOut") + I18nUtils.ToLocalizedString(ingameState.Runners);
			else
				go.Find<UILabel>("State").text = string.Format(Localization.Get("common_outCount"), ingameState.Outs) + I18nUtils.ToLocalizedString(ingameState.Runners);

			go.SetActive(true);
			
		}
		
		/// <summary>
		/// Unlike the base Reset, this does not rewind tweenNotice, since the scenario flow never
		/// plays it.
		/// </summary>
		public override void Reset() 
		{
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
			
			this.gameObject.SetActive(false);
		}
	}
}
