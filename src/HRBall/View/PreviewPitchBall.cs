/*
 * Shows which pitch directions a player has. It dims every direction sprite, then fully lights
 * those the player's pitching abilities map to, with left and right mirrored.
 */
using UnityEngine;
using Valvador;
using System;
using HRBall.DataModel;
using Valvador.UI;

namespace HRBall.View
{
	public class PreviewPitchBall : UILayer
	{
		public override UILayerTypes LayerType
		{
			get { return UILayerTypes.Default; }
		}

		private PlayerOrigin origin;

		public void SetInfo(PlayerOrigin origin)
		{
			this.origin = origin;
			SetArrowState();
		}

		private void SetArrowState()
		{
			foreach (PitchTypeDirection direction in Enum.GetValues(typeof(PitchTypeDirection)))
			{
				// Sprites are looked up by enum name, so each PitchTypeDirection needs a child of
				// that name.
				Find<UISprite>(direction.ToString()).alpha = 0.3f;
			}

			foreach (PitchingAbility ability in origin.pitchingAbilities)
			{
				PitchTypeDirection direction = PitchTypeUtils.GetDirection(ability.type, origin.pitchHand);
				// Swaps LEFT with RIGHT and LEFT_DOWN with RIGHT_DOWN; any other direction is lit
				// as returned.
				switch (direction)
				{
				    case PitchTypeDirection.LEFT:
                        direction = PitchTypeDirection.RIGHT;
				        break;
				    case PitchTypeDirection.RIGHT:
				        direction = PitchTypeDirection.LEFT;
				        break;
                    case PitchTypeDirection.LEFT_DOWN:
                        direction = PitchTypeDirection.RIGHT_DOWN;
                        break;
                    case PitchTypeDirection.RIGHT_DOWN:
                        direction = PitchTypeDirection.LEFT_DOWN;
                        break;
				}
				Find<UISprite>(direction.ToString()).alpha = 1.0f;
			}
		}
	}
}
