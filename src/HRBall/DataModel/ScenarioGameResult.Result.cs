using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    /// <summary>
    /// The parts of the scenario game's result that GameResultScenarioView reads beside the ones in
    /// Scenario.cs; they bind by their plain field names.
    /// </summary>
    public partial class ScenarioGameResult
    {
        /// <summary>
        /// Set when the result is among the ten best of the scenario.
        /// </summary>
        public bool top10;
        /// <summary>
        /// The star mission: stars gathered so far (star) out of those it needs (maxStar).
        /// </summary>
        public ScenarioStarReward missionProgress;
        public List<PlayerExpDataAfterGame> playerExpDataAfterGames;

        /// <summary>
        /// Sent with the result call: the plate appearances of the game just played and the
        /// cooltime reset item the game was started with.
        /// </summary>
        [JsonProperty("pas")]
        public List<PlateAppearance> plateAppearances;
        [JsonProperty("pcr")]
        public ScenarioItem pcrItem;

        public ScenarioGameResult()
        {
        }

        public ScenarioGameResult(IngameState ingameState, ScenarioItem pcrItem)
        {
            plateAppearances = ingameState.AllPA;
            this.pcrItem = pcrItem;
        }

        /// <summary>
        /// Gives the team's players their experience and level after this game, until the next sync.
        /// </summary>
        public void ApplyExp()
        {
            if (playerExpDataAfterGames == null) return;
            foreach (var data in playerExpDataAfterGames)
            {
                Player player = CommonData.FindPlayer(data.playerId);
                if (player == null) continue;
                // beforeExp is within the level; each level's need (playerLevelExp) moves it up.
                player.currentExp = data.beforeExp + data.TotalAcquireExp();
                while (player.level < player.maxLevel && player.currentExp >= CommonData.propertyData.playerLevelExp[player.level])
                {
                    player.currentExp -= CommonData.propertyData.playerLevelExp[player.level++];
                }
            }
        }
    }
}
