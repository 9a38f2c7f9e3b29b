/*
 * Holds a simple in-game state: hit and pitch timing, the interruption type, both lineups and
 * teams, the match type, past plate appearances and the current plate-appearance state.
 * CreateTutorial builds a fixed instance locally. Both of its lineups are drawn from
 * CommonData.players by CreateTutorialLineup, and its state comes from CreateTutorialPaState. The
 * user's team is the home side, while the away side gets only a copy of its name and preferred
 * team.
 */
using Valvador.LitJson;
using System.Collections.Generic;

namespace HRBall.DataModel
{
    [JsonAutoDetect(Property = false)]
    public class SimpleIngame
    {
        [JsonProperty("hit")]
        public HitTiming hitTiming;

        [JsonProperty("pit")]
        public PitchTiming pitchTiming;

        [JsonProperty("int")]
        public PaInterruptionType interruptionType;

        [JsonProperty("alu")]
        public SimpleIngameLineup awayLineup;

        [JsonProperty("hlu")]
        public SimpleIngameLineup homeLineup;

        [JsonProperty("atm")]
        public Team awayTeam;

        [JsonProperty("htm")]
        public Team homeTeam;

        [JsonProperty("mtp")]
        public MatchType? matchType;

        [JsonProperty("pas")]
        public List<PlateAppearance> plateAppearances;

        [JsonProperty("pst")]
        public PaState paState;

        /// <summary>
        /// Tutorial players start at full health (1.0). On the non-user side the id is negated, so
        /// the two lineups, which are built from the same players, do not share ids.
        /// </summary>
        private static IngamePlayer CreateTutorialPlayer(Player player, LineupPosition lineupPosition, LineupOrder lineupOrder, bool isUser)
        {
            IngamePlayer ingamePlayer = new IngamePlayer();
            ingamePlayer.SetPlayer(player);
            ingamePlayer.health = 1.0;
            ingamePlayer.lineupPosition = lineupPosition;
            ingamePlayer.lineupOrder = lineupOrder;
            if (!isUser)
            {
                ingamePlayer.playerId = -player.id;
            }
            return ingamePlayer;
        }

        private static SimpleIngameLineup CreateTutorialLineup(bool isUser)
        {
            // pool holds the players not yet used, so no player appears twice in one lineup.
            // freePositions holds the batter positions other than BP, for orders that have no
            // fixed position.
            List<IngamePlayer> ingamePlayers = new List<IngamePlayer>();
            List<Player> pool = new List<Player>();
            List<LineupPosition> freePositions = new List<LineupPosition>();
            pool.AddRange(CommonData.players);
            freePositions.AddRange(LineupPositionUtils.Batters);
            freePositions.Remove(LineupPosition.BP);
            LineupOrder[] values = (LineupOrder[])System.Enum.GetValues(typeof(LineupOrder));
            foreach (LineupOrder lineupOrder in values)
            {
                Player player = null;
                // Orders with a fixed position use it; the others take the next free position in
                // Batters order, and each one taken is removed from the list.
                LineupPosition? lineupPosition = lineupOrder.GetLineupPosition();
                if (lineupPosition == null)
                {
                    lineupPosition = freePositions[0];
                    freePositions.RemoveAt(0);
                }
                // Picks the first pooled player who can play the position; failing that, it takes
                // the first batter for a batter order or the first non-batter otherwise, whatever
                // that player's position.
                using (List<Player>.Enumerator enumerator = pool.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        Player current = enumerator.Current;
                        if (lineupPosition.Value.IsFit(current))
                        {
                            player = current;
                            break;
                        }
                    }
                }
                if (player == null)
                {
                    player = (lineupOrder.IsBatter() ? pool.Find((Player p) => p.IsBatter) : pool.Find((Player p) => !p.IsBatter));
                }
                ingamePlayers.Add(CreateTutorialPlayer(player, lineupPosition.Value, lineupOrder, isUser));
                // Removing the chosen player keeps later orders from reusing them.
                pool.Remove(player);
            }
            // CL is the fallback starting pitcher when no player passes the check below.
            SimpleIngameLineup result = new SimpleIngameLineup
            {
                players = ingamePlayers,
                startingPitcher = LineupOrder.CL
            };
            // Scans from the last slot back, so the latest-listed player whose main position is a
            // pitcher position and who has OVER form and RIGHT hand becomes the starter.
            for (int i = ingamePlayers.Count - 1; 0 <= i; i--)
            {
                IngamePlayer ingamePlayer = ingamePlayers[i];
                if (ingamePlayer.mainPosition.IsPitcher() && PitchForm.OVER == ingamePlayer.pitchForm && PitchHand.RIGHT == ingamePlayer.pitchHand)
                {
                    result.startingPitcher = ingamePlayer.lineupOrder;
                    break;
                }
            }
            // Index 3 holds the fourth LineupOrder value in enum order. If that player does not
            // hit RIGHT, the first RIGHT hitter among indexes 0 to 8 swaps list places with them.
            // The two also swap orders: the newcomer takes BATTER_4 and the displaced player takes
            // the newcomer's old order. If there is no such hitter, nothing changes.
            if (HitHand.RIGHT != ingamePlayers[3].hitHand)
            {
                for (int j = 0; j < 9; j++)
                {
                    if (HitHand.RIGHT == ingamePlayers[j].hitHand)
                    {
                        IngamePlayer fourth = ingamePlayers[3];
                        IngamePlayer rightHander = ingamePlayers[j];
                        ingamePlayers[3] = rightHander;
                        ingamePlayers[j] = fourth;
                        fourth.lineupOrder = rightHander.lineupOrder;
                        rightHander.lineupOrder = LineupOrder.BATTER_4;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a fixed situation: inning 9, home team on offense, 2 outs, 3 balls and 2 strikes,
        /// with fixed runners, batters and scores arrays.
        /// </summary>
        private static PaState CreateTutorialPaState()
        {
            PaState paState = new PaState();
            PaInterruption paInterruption = new PaInterruption();
            Dictionary<BallCount, Pitch> pitches = new Dictionary<BallCount, Pitch>();
            paState.inning = 9;
            paState.offense = HomeAway.HOME;
            paState.inningPaNum = 6;
            paState.outs = 2;
            paState.balls = 3;
            paState.strikes = 2;
            paState.runners = new int[3]
            {
                3,
                2,
                1
            };
            paState.batters = new int[2]
            {
                4,
                4
            };
            paState.scores = new int[2]
            {
                5,
                2
            };
            paState.interruption = paInterruption;
            paInterruption.pitches = pitches;
            // Every BallCount value gets its own identical fastball entry, so a pitch exists for
            // whichever count is looked up.
            BallCount[] values = (BallCount[])System.Enum.GetValues(typeof(BallCount));
            foreach (BallCount key in values)
            {
                Pitch pitch = new Pitch();
                pitches[key] = pitch;
                pitch.pitchType = PitchType.FASTBALL;
                pitch.eye = 10;
                pitch.location = PitchLocation.S4;
                pitch.velocity = 143;
            }
            return paState;
        }

        public static SimpleIngame CreateTutorial()
        {
            // The away lineup is built with isUser false, so its player ids are negated; the home
            // lineup keeps the user's ids and uses CommonData.team itself.
            return new SimpleIngame
            {
                hitTiming = new HitTiming(),
                pitchTiming = new PitchTiming(),
                awayLineup = CreateTutorialLineup(false),
                homeLineup = CreateTutorialLineup(true),
                awayTeam = new Team
                {
                    name = CommonData.team.name,
                    preferedTeam = CommonData.team.preferedTeam
                },
                homeTeam = CommonData.team,
                plateAppearances = new List<PlateAppearance>(),
                paState = CreateTutorialPaState()
            };
        }
    }
}
