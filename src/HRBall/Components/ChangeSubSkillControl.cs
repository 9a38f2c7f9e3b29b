using System.Collections;
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Components
{
	/// <summary>
	/// The support-skill step after a player change in the tactics view: shows the sub skills of the
	/// away and the home player: the batter for the side on offense, the pitcher for the other.
	/// </summary>
	public class ChangeSubSkillControl : MonoBehaviour
	{
		[SerializeField] private CurrentPlayerSubSkillController awaySubSkill;
		[SerializeField] private CurrentPlayerSubSkillController homeSubSkill;

		public IEnumerator SetSubSkill(HomeAway myTeam, IngamePlayer awayPlayer, IngamePlayer homePlayer)
		{
			if (awayPlayer.SubSkillAbility != null)
			{
				awaySubSkill.SetSubSkillInfos(awayPlayer, myTeam, myTeam, myTeam == HomeAway.AWAY);
				yield return new WaitForSeconds(0.5f);
			}
			if (homePlayer.SubSkillAbility != null)
			{
				homeSubSkill.SetSubSkillInfos(homePlayer, myTeam, myTeam, myTeam == HomeAway.HOME);
				yield return new WaitForSeconds(0.5f);
			}
		}
	}
}
