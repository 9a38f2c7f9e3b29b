/*
 * Carries one player's in-game data under short JSON keys: identity, level, positions, pitching
 * and hitting hands, skills, health, ability and lineup slot. SetPlayer fills the player-level
 * fields and then calls SetPlayerOrigin for the origin-level ones, so both sources must be
 * non-null. Health, lineupPosition, lineupOrder and testAbilities are left for the caller to set.
 */
using Valvador.LitJson;
using System.Collections.Generic;

namespace HRBall.DataModel
{
    [JsonAutoDetect(Property = false)]
    public class SimpleIngamePlayer
    {
        [JsonProperty("pid")]
        public long playerId;

        [JsonProperty("poi")]
        public long playerOriginId;

        [JsonProperty("lvl")]
        public int level;

        [JsonProperty("mps")]
        public Position mainPosition;

        [JsonProperty("sps")]
        public Position? subPosition;

        [JsonProperty("pcf")]
        public PitchForm pitchForm;

        [JsonProperty("pch")]
        public PitchHand pitchHand;

        [JsonProperty("hth")]
        public HitHand hitHand;

        [JsonProperty("frn")]
        public bool foreigner;

        [JsonProperty("gtp")]
        public PlayerGrowthType growthType;

        [JsonProperty("ssk")]
        public List<SubSkill> subSkills;

        [JsonProperty("hlt")]
        public double health;

        [JsonProperty("cat")]
        public PlayerAbility currentAbility;

        [JsonProperty("pab")]
        public List<PitchingAbility> pitchingAbilities;

        [JsonProperty("lps")]
        public LineupPosition lineupPosition;

        [JsonProperty("lod")]
        public LineupOrder lineupOrder;

        [JsonProperty("testAbilities")]
        public List<string> testAbilities;

        public void SetPlayerOrigin(PlayerOrigin playerOrigin)
        {
            playerOriginId = playerOrigin.playerOriginId;
            mainPosition = playerOrigin.mainPosition;
            subPosition = playerOrigin.subPosition;
            // A missing pitch form on the origin becomes OVER.
            pitchForm = ((!playerOrigin.pitchForm.HasValue) ? PitchForm.OVER : playerOrigin.pitchForm.Value);
            pitchHand = playerOrigin.pitchHand;
            hitHand = playerOrigin.hitHand;
            foreigner = playerOrigin.foreigner;
            // The list is assigned, not copied, so this object and the origin share one
            // pitchingAbilities list; subSkills is shared with the player in the same way.
            pitchingAbilities = playerOrigin.pitchingAbilities;
        }

        public void SetPlayer(Player player)
        {
            playerId = player.id;
            level = player.level;
            growthType = player.growthType;
            subSkills = player.subSkillTypes;
            currentAbility = player.currentAbility;
            // player.PlayerOrigin must not be null, since SetPlayerOrigin reads its fields
            // directly.
            SetPlayerOrigin(player.PlayerOrigin);
        }
    }
}
