using UnityEngine;
using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.Components
{
	/// <summary>
	/// The lineup panel's card of the current batter or pitcher.
	/// </summary>
	public class CurrentPlayerInfo : MonoBehaviour
	{
		private IngamePlayer player;

		public void SetPlayerInfo(IngamePlayer player)
		{
			this.player = player;
			UIUtils.Find<UILabel>(gameObject, "Name").text = player.DisplayName;
		}

		/// <summary>
		/// Plays the card's in tween.
		/// </summary>
		public void PlayAni_IN()
		{
			TweenScale tween = GetComponent<TweenScale>();
			if (tween != null)
				tween.PlayForward();
		}

		/// <summary>
		/// Plays the card's out tween backwards from where it stands.
		/// </summary>
		public void PlayAni_Out()
		{
			TweenScale tween = GetComponent<TweenScale>();
			if (tween != null)
				tween.PlayReverse();
		}
	}
}
