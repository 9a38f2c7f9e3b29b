/*
 * Shows a scrolling list of closed-beta players with team, position and name. Open shows the popup
 * and then assigns the players, and OnFirstShow installs the row drawer.
 */
using UnityEngine;
using System.Collections.Generic;
using Valvador.UI;
using Valvador.NGUI;
using HRBall.DataModel;
using Valvador.Data;
using Valvador;

namespace HRBall.Popup
{
	public class CloseBetaPlayerDataPopup : NGUIPopup
	{
		public PopupState Open(List<Player> players)
		{
			this.ShowPopup ();

			this.Find<DataHolder>("List/Scroll/Data").Data = players;

			return state;
		}

		protected override void OnFirstShow ()
		{
			this.Find<DataScrollPanel>("List/Scroll/Data").RenderItem = this.DrawPlayer;
		}

		private void DrawPlayer(GameObject go, object value)
		{
			Player player = value as Player;

			// Shading alternates by the parity of the last character's code in the row name. For
			// example, '1' gives table_blue_3 and '2' gives table_blue_2.
			string gradientName = go.name[go.name.Length - 1] % 2 != 0 ? "table_blue_3" : "table_blue_2";

			go.Find<UISprite> ("TeamName").spriteName = gradientName;
			go.Find<UISprite> ("Position").spriteName = gradientName;
            go.Find<UISprite> ("Name").spriteName = gradientName;

            // Team and position text come from the player's PlayerOrigin, while the name comes
            // from DisplayName.
            go.Find<UILabel> ("TeamName/Label").text = player.PlayerOrigin.teamOrigin.GetTeamName ();
			go.Find<UILabel> ("Position/Label").text = player.PlayerOrigin.mainPosition.ToLocalizedString ();
			go.Find<UILabel> ("Name/Label").text = player.DisplayName;
		}
	}
}
