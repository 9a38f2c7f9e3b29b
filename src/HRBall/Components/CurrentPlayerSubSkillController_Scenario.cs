/*
 * Fixes the slide-in side, ignoring home/away and offense: the player's own skill card enters from
 * the left tween, the opponent's from the right.
 */
using UnityEngine;
using Valvador;

namespace HRBall.Components
{
	public class CurrentPlayerSubSkillController_Scenario : CurrentPlayerSubSkillController
	{
		/// <summary>
		/// 	스킬 종류에 따라 플레이할 트윈 셋팅.
		/// </summary>
		protected override void SetTweenState (bool isMySkill)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("INGAME_CARD");
			if (isMySkill)
				tween_LeftStart.Play (true);
			else
				tween_RightStart.Play (true);
		}
	}
}
