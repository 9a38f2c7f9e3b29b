/*
 * Timing bar for pitching. While Show is true, Update moves the slider and wraps it back to zero
 * at 1. Init stores the stage's AI batter and the player's pitcher, then sizes the zones and picks
 * the speed from their ability gap for PitchType, so PitchType should be set before Init.
 * CheckResult maps the slider position onto the zones and then resizes the perfect zone based on
 * the result.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.MiniGame
{
	public class PitchingControlBar : MonoBehaviour
	{
		/// <summary>
		/// Widths act as right edges measured from the bar's start: [0] ends normal, [1] ends good,
		/// [2] ends perfect, and [3] is the full bar.
		/// </summary>
		public UISprite[] zones;
		public UISlider controlBar;
		/// <summary>
		/// InitZoneWidth indexes this with 0, 2 or 3, so it needs at least four entries.
		/// </summary>
		public float[] speeds;
		bool bShow = false;
		int normalZoneWidth;
		int goodZoneWidth;
		int perfectZoneWidth;
		int badZoneWidth;
		MiniGameSelectLobbyData stageData;
		Player batterPlayer;
		Player pitcherPlayer;
		PitchType pitchType;
		public bool Show 
		{ 
			set 
			{ bShow = value; }
		}
		public PitchType PitchType 
		{
			get { return pitchType; }
			set { pitchType = value; }
		}

		float speed;
		/// <summary>
		/// While positive, each result outside the zones becomes NORMAL and uses up one charm.
		/// </summary>
		int luckyCharm;

		void Update () 
		{
			if (bShow)
			{
				// Speed is in slider units per second: at speed 0.5 the bar fills in 2 seconds and
				// then restarts from 0.
				controlBar.value += speed * Time.deltaTime;
				if (controlBar.value >= 1f)
				{
					controlBar.value = 0f;
				}
						
			}
		}
		
		public void Init(MiniGameSelectLobbyData stageData)
		{
			if (stageData != null)
			{
				this.stageData = stageData;
				// The stage must be a HomerunDerbyGameStage, because the batter is its AI player.
				this.batterPlayer = (stageData.stage as HomerunDerbyGameStage).aiPlayer;
				this.pitcherPlayer = stageData.myPlayer;

				if(stageData.useItems.Count > 0)
				{
				}
			}

			InitZoneWidth();

		}

		void InitZoneWidth()
		{
			// Without stage data, both totals stay 0, which gives correction 0 and speed index 0.
			int batterAbilityTotal = 0;
			int pitcherAbilityTotal = 0;
			PlayerAbility pitcherAbility;
			if (stageData != null)
			{
				pitcherAbility = pitcherPlayer.currentAbility;
				if(stageData.useItems.Count > 0)
				{
				}

				// Only FASTBALL and CURVEBALL set the totals; any other pitch type leaves both at
				// 0.
				switch (pitchType) 
				{
				case PitchType.FASTBALL:
					batterAbilityTotal = (batterPlayer.currentAbility.power + batterPlayer.currentAbility.eye);
					pitcherAbilityTotal = (pitcherAbility.offspeed) + (pitcherAbility.control);
					break;
				case PitchType.CURVEBALL:
					batterAbilityTotal = (batterPlayer.currentAbility.contact + batterPlayer.currentAbility.eye);
					pitcherAbilityTotal = (pitcherAbility.movement) + (pitcherAbility.control);
					break;
				}

			}


						
			float correction = 0;
			int tempSpeed = 0;

			// Example: pitcher offspeed 150 plus control 150 gives 300, and batter power 300 plus
			// eye 250 gives 550. The difference is -250, so correction is -0.1 and the speed index
			// is 2.
			int temp = pitcherAbilityTotal - batterAbilityTotal;


			//투수 타자 능력치 차이에 따른 존넓이 조정계수
			if (temp < -400)
			{
				correction = -0.2f;
				tempSpeed = 3;
			}
			else if(temp < -300 && temp >= -400)
			{
				correction = -0.15f;
				tempSpeed = 3;
			}
			else if(temp < -200 && temp >= -300)
			{
				correction = -0.1f;
				tempSpeed = 2;
			}
			else if(temp < -100 && temp >= -200)
			{
				correction = -0.05f;
				tempSpeed = 2;
			}



			else if(temp <= 100 && temp >= -100)
			{
				correction = 0;
			}


			else if(temp > 100 && temp <= 200)
			{
				correction = 0.05f;
			}
			else if(temp > 200 && temp <= 300)
			{
				correction = 0.1f;
			}
			else if(temp > 300 && temp <= 400)
			{
				correction = 0.15f;
			}


			else if(temp > 400)
			{
				correction = 0.2f;
			}

			// The prefab's zones[2] width is not read; the perfect edge is rebuilt below from the
			// good and normal edges.
			normalZoneWidth = (int)(zones[0].width);
			goodZoneWidth = (int)(zones[1].width);
			badZoneWidth = (int)(zones[3].width);

			// The good edge moves by correction times the good band. Example: normal 100, good 200
			// and correction -0.1 give 200 + (int)(100 * -0.1) = 190.
			goodZoneWidth = goodZoneWidth + (int)((goodZoneWidth - normalZoneWidth) * correction);

			float itemCorrection = 0;
			if (stageData != null && stageData.useItems.Count > 0)
			{
			}

			int tempPerfect = goodZoneWidth - normalZoneWidth;

			// itemCorrection stays 0 here, so perfect = good + 20% of the good band: 190 + 90 *
			// 0.2 = 208.
			perfectZoneWidth = (int)(goodZoneWidth + (tempPerfect) * (0.2f + itemCorrection));

			// Clamp the perfect edge between the good and bad edges, so the band is never negative
			// and never runs past the bar.
			if (perfectZoneWidth <= goodZoneWidth)
			{
				perfectZoneWidth = goodZoneWidth;
			}
			else if(perfectZoneWidth >= badZoneWidth)
			{
				perfectZoneWidth = badZoneWidth;
			}
		

			speed = speeds[tempSpeed];
			
			SetZoneWidth();
		}

		void SetZoneWidth()
		{
			zones[0].width = normalZoneWidth;
			zones[1].width = goodZoneWidth;
			zones[2].width = perfectZoneWidth;
			zones[3].width = badZoneWidth;
		}

		void CalculateZone(MiniGameDecision result)
		{
			switch (result)
			{
			case MiniGameDecision.NORMAL:
				// NORMAL widens the perfect band by 20%, GOOD narrows it by 20% and PERFECT
				// narrows it by 30%. With perfect 208 and good 190, NORMAL gives 212 and PERFECT
				// gives 203. Other results leave the width unchanged but are still clamped.
				perfectZoneWidth = perfectZoneWidth + (int)Mathf.Round((perfectZoneWidth - goodZoneWidth) * 0.2f);
				break;
			case MiniGameDecision.GOOD:
				perfectZoneWidth = perfectZoneWidth - (int)Mathf.Round((perfectZoneWidth - goodZoneWidth) * 0.2f);
				break;
			case MiniGameDecision.PERFECT:
				perfectZoneWidth = perfectZoneWidth - (int)Mathf.Round((perfectZoneWidth - goodZoneWidth) * 0.3f);
				break;
			}

			if (perfectZoneWidth <= goodZoneWidth)
			{
				perfectZoneWidth = goodZoneWidth;
			}
			else if(perfectZoneWidth >= badZoneWidth)
			{
				perfectZoneWidth = badZoneWidth;
			}

			SetZoneWidth();
		}

		public MiniGameDecision CheckResult()
		{
			MiniGameDecision result = MiniGameDecision.MISS;


			// The slider's 0 to 1 value is scaled to the full bar and truncated: a value of 0.5
			// with bad width 400 gives 200.
			int controlBarWidth = (int)(controlBar.value * (badZoneWidth));

			// Upper edges are inclusive. Every branch assigns a result, so the method returns
			// NORMAL, GOOD, PERFECT or BAD.
			if(controlBarWidth >= 0 && controlBarWidth <= normalZoneWidth)
			{
				result = MiniGameDecision.NORMAL;
			
			}

			else if(controlBarWidth > normalZoneWidth && controlBarWidth <= goodZoneWidth)
			{
				result = MiniGameDecision.GOOD; 
			}
			else if(controlBarWidth > goodZoneWidth && controlBarWidth <= perfectZoneWidth)
			{
				result = MiniGameDecision.PERFECT;
			}
			else
			{
				// A result saved by a charm still counts as NORMAL in CalculateZone, so it widens
				// the perfect band.
				if(luckyCharm > 0)
				{
					result = MiniGameDecision.NORMAL;
					luckyCharm--;
				}
				else
				{
					result = MiniGameDecision.BAD;
				}
			}

						
			CalculateZone(result);
			return result;
		}

		/// <summary>
		/// The bar stops and returns to zero; zone widths and speed are kept.
		/// </summary>
		public void Reset()
		{
			bShow = false;
			controlBar.value = 0;
		}
		
	}
}
