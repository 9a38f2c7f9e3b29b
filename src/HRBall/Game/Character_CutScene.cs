/*
 * Cut-scene character that runs the base customization and then, only when the type is BATTER,
 * sets the batter's hand flag; the other types take no extra step.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Game
{
    public class Character_CutScene : Character
    {
        public override void SetCustomize(PlayerOrigin origin, TeamOrigin preferedTeam, HomeAway homeAway, CustomizeCharacterType type, PitchHand? pitchHand = null)
        {
            base.SetCustomize(origin, preferedTeam, homeAway, type, pitchHand);
						
			switch (type)
			{
			case CustomizeCharacterType.BATTER :
				SetBatter (pitchHand);
				break;
			case CustomizeCharacterType.PITCHER :
				break;
			case CustomizeCharacterType.CATCHER :
				break;
			case CustomizeCharacterType.RUNNER :
				break;
			case CustomizeCharacterType.DEFENDER :
				break;
			}
        }

		private void SetBatter(PitchHand? pitchHand)
		{
			// Leaves LHand untouched until a controller has been assigned.
			if (animator.runtimeAnimatorController == null)
			{
				return;
			}
			
			switch (origin.hitHand)
			{
				case HitHand.LEFT:	
					animator.SetBool("LHand", true);	
					break;
				case HitHand.RIGHT:	
					animator.SetBool("LHand", false);	
					break;
				case HitHand.SWITCH: 
					// For a switch hitter, a left-handed or unknown pitcher gives LHand false and
					// a right-handed pitcher gives true.
					if(pitchHand != null)
					{
						if(pitchHand == PitchHand.LEFT)
						{
							animator.SetBool("LHand", false);
						}
						else 
						{	animator.SetBool("LHand", true);	}
					}
					else
					{	animator.SetBool("LHand", false);	}
					break;
			}
		}
    }
}
