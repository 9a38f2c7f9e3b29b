/*
 * Holds one player's per-game state on top of SimpleIngamePlayer: on-field status, entry history,
 * plate appearance status, defensive position, batting order and separate batter and pitcher
 * stats. The Playing setter links these together: entering sets Played permanently, and leaving
 * closes any open plate appearance. The origin and ownership lookups through CommonData run on
 * first access and are then cached.
 */
using System;

namespace HRBall.DataModel
{
    using Valvador.LitJson;

    [JsonAutoDetect(Property=false)]
    public class IngamePlayer : SimpleIngamePlayer
	{
        IngameBatterStat batterStat = new IngameBatterStat();
        IngamePitcherStat pitcherStat = new IngamePitcherStat();
        PlayerOrigin playerOrigin;

        /// <summary>
        /// Null means ownership has not been looked up yet.
        /// </summary>
        bool? myPlayer;
        bool playing;

        TriggeredSubSkills triggeredSubSkills;

        public bool Playing {
            get {
                return playing;
            }
            set {
                playing = value;
                if (value) {
                    // Played is never reset, so a player who leaves still counts as having played.
                    Played = true;
                }
                if (InPA && !value) {
                    // Leaving mid-appearance also clears any triggered sub-skill buffs.
                    EndPA();
                }
            }
        }

        public int BattingOrder {
            get; set;
        }

        public bool Played {
            get; private set;
        }

        public bool InPA {
            get; private set;
        }

        /// <summary>
        /// Position in defense.
        /// </summary>
        public IngamePosition Position {
            get; 
            set;
        }

        public IngameBatterStat BatterStat {
            get {
                return batterStat;
            }
        }
        
        public IngamePitcherStat PitcherStat {
            get {
                return pitcherStat;
            }
        }

        public PlayerOrigin PlayerOrigin {
            get {
                // Only a non-null lookup is cached; a missing origin is looked up again on each
                // access, and IsAnonymous and DisplayName would then throw.
                return playerOrigin ?? (playerOrigin = CommonData.FindPlayerOrigin(playerOriginId));
            }
        }

        public bool IsAnonymous {
            get {
                // The alias is shown only for players outside the owner's roster.
                return !string.IsNullOrEmpty(PlayerOrigin.alias) && !IsMyPlayer;
            }
        }

        public string DisplayName {
            get {
                return IsAnonymous ? PlayerOrigin.alias : PlayerOrigin.name;
            }
        }

        public bool IsBatter {
            get {
                return PositionUtils.IsBatter(mainPosition);
            }
        }

        /// <summary>
        /// Whether this player is (ex)owners player.
        /// </summary>
        public bool IsMyPlayer {
            get {
                if (!myPlayer.HasValue) {
                    // The result is cached whether true or false, so later roster changes are not
                    // seen.
                    myPlayer = (CommonData.FindPlayer(playerId) != null);
                }
                return myPlayer.Value;
            }
        }

        public PlayerAbility SubSkillAbility {
            get {
                if (triggeredSubSkills == null || triggeredSubSkills.buffedAbility == null) {
                    return null;
                }
                // Null when no plate appearance is in progress or no buff was triggered.
                return triggeredSubSkills.buffedAbility;
            }
        }

        public PlayerAbility FinalAbility {
            get {
                // Adds the sub-skill buff to currentAbility; the buff is null outside a plate
                // appearance.
                return PlayerAbility.Sum(currentAbility, SubSkillAbility);
            }
        }

        public bool IsSubSkillTriggered(int slot) {
            if (triggeredSubSkills == null) {
                return false;
            }
            if (triggeredSubSkills.slots == null) {
                return false;
            }
            return triggeredSubSkills.slots.Contains(slot);
        }

        public HitHand GetHitHand (PitchHand pitchHand) {
            if (hitHand == HitHand.SWITCH) {
                // A switch hitter bats on the side opposite the pitcher: a right-handed pitcher
                // gives LEFT, and any other pitch hand gives RIGHT.
                return (pitchHand == PitchHand.RIGHT ? HitHand.LEFT : HitHand.RIGHT);
            } else {
                return hitHand;
            }
        }

        public void BeginPA(TriggeredSubSkills triggeredSubSkills) {
            InPA = true;
            // The triggered skills stay stored until EndPA runs or Playing is set to false.
            this.triggeredSubSkills = triggeredSubSkills;
        }

        public void EndPA() {
            InPA = false;
            triggeredSubSkills = null;
        }
    }
}
