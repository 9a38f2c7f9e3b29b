using System.Collections;
using UnityEngine;
using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.Components
{
	/// <summary>
	/// One side's card in the at-bat interrupt: the player, whether he bats, his ability and the
	/// sub-skill ability added to it.
	/// </summary>
	public class CurrentInterruptPlayerInfo : MonoBehaviour
	{
		private IngamePlayer player;
		private bool isBatter;

		public bool IsBatter { get { return isBatter; } }

		public void SetPlayerInfo(IngamePlayer player, bool isBatter)
		{
			this.player = player;
			this.isBatter = isBatter;
			UIUtils.Find<UILabel>(gameObject, "Name").text = player.DisplayName;
		}

		public IEnumerator ShowPlayerCard()
		{
			UIUtils.Find(gameObject, "Card").SetActive(true);
			yield return new WaitForSeconds(0.3f);
		}

		public IEnumerator ShowAbility()
		{
			TweenValue.Begin(UIUtils.Find(gameObject, "Ability"), 0.5f, "{0:#,##0}", player.currentAbility.Total);
			yield return new WaitForSeconds(0.5f);
		}

		/// <summary>
		/// Counts up the sub-skill ability; nothing when the player has none.
		/// </summary>
		public IEnumerator ShowAddAbility()
		{
			if (player.SubSkillAbility == null)
				yield break;
			TweenValue.Begin(UIUtils.Find(gameObject, "AddAbility"), 0.5f, "+{0:#,##0}", player.SubSkillAbility.Total);
			yield return new WaitForSeconds(0.5f);
		}

		public void Reset()
		{
			player = null;
			UIUtils.Find(gameObject, "Card").SetActive(false);
		}
	}
}
