using System.Collections;
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Components
{
	/// <summary>
	/// The support-skill step of the at-bat interrupt: shows the sub skills of the away and the home
	/// player, each on its own controller.
	/// </summary>
	public class CurrentInterruptSubSkillControl : MonoBehaviour
	{
		[SerializeField] private CurrentPlayerSubSkillController awaySubSkill;
		[SerializeField] private CurrentPlayerSubSkillController homeSubSkill;

		public IEnumerator SetSubSkill(SimpleIngame simpleIngame, HomeAway myTeam, IngamePlayer awayPlayer, IngamePlayer homePlayer)
		{
			HomeAway offense = simpleIngame.paState.offense;
			if (awayPlayer.SubSkillAbility != null)
			{
				awaySubSkill.gameObject.SetActive(true);
				awaySubSkill.SetSubSkillInfos(awayPlayer, offense, myTeam, myTeam == HomeAway.AWAY);
				yield return new WaitForSeconds(0.5f);
			}
			if (homePlayer.SubSkillAbility != null)
			{
				homeSubSkill.gameObject.SetActive(true);
				homeSubSkill.SetSubSkillInfos(homePlayer, offense, myTeam, myTeam == HomeAway.HOME);
				yield return new WaitForSeconds(0.5f);
			}
		}

		public void Reset()
		{
			awaySubSkill.gameObject.SetActive(false);
			homeSubSkill.gameObject.SetActive(false);
		}
	}
}
