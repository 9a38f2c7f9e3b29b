/*
 * A JSON-read summary of one ranking game: each team's id, name, preferred team and score, plus
 * the away pitcher team power. It also holds the winning and losing pitchers' names and ids, the
 * game and streak bonus stars, and a flag for an abandoned game.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class RankingGameSummary
    {
        [JsonProperty("hid")] public long homeTeamId;
        [JsonProperty("htn")] public string homeTeamName;
        [JsonProperty("hpt")] public TeamOrigin homePreferedTeam;
        [JsonProperty("hsr")] public int homeScore;
        [JsonProperty("aid")] public long awayTeamId;
        [JsonProperty("atn")] public string awayTeamName;
        [JsonProperty("apt")] public TeamOrigin awayPreferedTeam;
        [JsonProperty("asr")] public int awayScore;
        [JsonProperty("app")] public int awayPitcherTeamPower;
        [JsonProperty("wpn")] public string winPitcherPlayerName;
        [JsonProperty("wpi")] public long winPitcherPlayerId;
        [JsonProperty("lpn")] public string losePitcherPlayerName;
        [JsonProperty("lpi")] public long losePitcherPlayerId;
        [JsonProperty("gms")] public int gameStar;
        [JsonProperty("sbs")] public int streakBonusStar;
        [JsonProperty("abg")] public bool abandonGame;
    }
}
