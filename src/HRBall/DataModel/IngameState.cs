/*
 * Tracks a game's live state by replaying a queue of plate appearances: Initialize wraps the
 * lineups and queues finished and in-progress appearances, NextPA moves to the next one, and
 * UpdateCurrentPA applies its result to scores, line scores, outs, runners and player stats. While
 * an appearance has no result, per-pitch tactics are recorded through SetOffensiveTactic or
 * SetDefensiveTactic, resolved by PaSimulator, and NextPitch advances the ball count and reads the
 * next pitch from the interruption data. The paProcessed flag makes each appearance apply only
 * once, and when the queue runs dry the game ends with win, loss or tie taken from line-score
 * runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.DataModel
{
    public class IngameState
    {
        /// <summary>
        /// False from SetCurrent until UpdateCurrentPA applies the result; it starts true so a
        /// state with no appearance has nothing pending.
        /// </summary>
        private bool paProcessed = true;
        private PaState paState;
        private PlateAppearance pa;

        private List<PlateAppearance> plateAppearances = new List<PlateAppearance>();
        /// <summary>
        /// Appearances received but not yet current; AddResult fills it and SetCurrent takes from
        /// it in arrival order.
        /// </summary>
        private Queue<PlateAppearance> futurePlateAppearances = new Queue<PlateAppearance>();

        private IngameLineup awayLineup;
        private IngameLineup homeLineup;
        private LineScore awayLineScore = new LineScore();
        private LineScore homeLineScore = new LineScore();

        private TacticResult currentTacticResult;
        private Pitch pitch;

        /// <summary>
        /// Batting order of the current batter, taken from paState.batters for the offense and
        /// passed to OffenseLineup.GetBatter.
        /// </summary>
        private int battingOrder = 1;

        private List<IngameSubstitution> substitutions = new List<IngameSubstitution>();

        public HitTiming hitTiming { get; private set; }
        public PitchTiming pitchTiming { get; private set; }

        public IngameState()
        {
        }

        public bool IsStarted
        {
            get
            {
                // True only when no appearance is current and the game has not ended, that is
                // before Initialize or AddResult has set one.
                return pa == null && IsEndOfGame == false;
            }
        }

        public bool IsEndOfGame { get; private set; }

        public bool IsTacticMode
        {
            get
            {
                // Tactics are taken while the current appearance still has no result.
                return pa != null && pa.result == null;
            }
        }

        public LineScore AwayLineScore
        {
            get { return awayLineScore; }
        }

        public LineScore HomeLineScore
        {
            get { return homeLineScore; }
        }

        public int AwayScore { get; private set; }

        public int HomeScore { get; private set; }

        public int GetScore(HomeAway team)
        {
            return (team == HomeAway.HOME) ? HomeScore : AwayScore;
        }

        public IngameLineup AwayLineup
        {
            get { return awayLineup; }
        }

        public IngameLineup HomeLineup
        {
            get { return homeLineup; }
        }

        public IngameLineup OffenseLineup
        {
            get { return Offense == HomeAway.HOME ? homeLineup : awayLineup; }
        }

        public IngameLineup DefenseLineup
        {
            get { return Offense == HomeAway.HOME ? awayLineup : homeLineup; }
        }

        public bool IsWalkOffHit
        {
            get
            {
                if (IsEndOfGame)
                {
                    // Offense still holds the last appearance's side after the game ends, because
                    // SetCurrent(null) leaves it unchanged, so this checks that home won while
                    // batting and that the last recorded appearance was a hit.
                    if (HomeLineup.Decision == GameDecision.WIN && Offense == HomeAway.HOME)
                    {
                        PlateAppearance lastPa = plateAppearances[plateAppearances.Count - 1];
                        return PaResultCodeUtils.IsH(lastPa.result.code);
                    }
                }
                return false;
            }
        }

        public int Inning { get; private set; }

        public int B { get; set; }

        public int S { get; set; }

        public int Outs { get; private set; }

        public PaTactics Tactics { get; private set; }

        public Pitch Pitch
        {
            get { return pitch; }
            private set
            {
                pitch = value;
                // Each assignment draws a random position inside the pitch's location, so setting
                // the same pitch again gives a new locationPos.
                if (pitch != null)
                {
                    pitch.locationPos = PitchLocationUtils.Random(pitch.location);
                }
            }
        }

        public TacticResult CurrentTacticResult
        {
            get { return currentTacticResult; }
        }

        public HomeAway Offense { get; private set; }

        public HomeAway Defense
        {
            get { return Offense == HomeAway.HOME ? HomeAway.AWAY : HomeAway.HOME; }
        }

        public Runners Runners { get; private set; }

        public List<IngameSubstitution> Substitutions
        {
            get { return substitutions; }
        }

        public IngamePlayer Batter
        {
            get
            {
                // Depends on Offense and battingOrder, so it names a different player once
                // SetCurrent loads a new state.
                return OffenseLineup.GetBatter(battingOrder);
            }
        }

        public IngamePlayer Pitcher
        {
            get
            {
                return DefenseLineup.Pitcher;
            }
        }

        public bool IsRunnerExists(Runner runner)
        {
            return RunnersUtils.IsRunnerExists(Runners, runner);
        }

        public IngamePlayer GetRunner(Base b)
        {
            switch (b)
            {
                case Base.NONE:
                case Base.H:
                    return null;
            }

            // Other bases index paState.runners at (int)b - 1; a value above zero is a batting
            // order, anything else means the base is empty.
            int order = paState.runners[((int)b) - 1];
            if (order > 0)
            {
                return OffenseLineup.GetBatter(order);
            }
            return null;
        }

        public IngamePlayer FindPlayer(long playerId)
        {
            // The away lineup is searched first; null when neither lineup has the id.
            return awayLineup.FindPlayer(playerId) ?? homeLineup.FindPlayer(playerId);
        }

        public PlateAppearance CurrentPA
        {
            get { return pa; }
        }

        public int NumberOfPA
        {
            get { return plateAppearances.Count; }
        }

        public List<PlateAppearance> AwayHR
        {
            get
            {
                return plateAppearances.FindAll(
                    (pa) => (pa.Offense == HomeAway.AWAY && PaResultCodeUtils.IsHR(pa.Code)));
            }
        }

        public List<PlateAppearance> HomeHR
        {
            get
            {
                return plateAppearances.FindAll(
                    (pa) => (pa.Offense == HomeAway.HOME && PaResultCodeUtils.IsHR(pa.Code)));
            }
        }

        public List<PlateAppearance> InterruptedPA
        {
            get
            {
                // Appearances whose recorded tactics are not empty.
                return plateAppearances.FindAll((pa) => (pa.tactics != null && !pa.tactics.IsEmpty));
            }
        }

        public List<PlateAppearance> AllPA
        {
            get { return plateAppearances; }
        }

        /// <summary>
        /// Must run before the other members, since lineups, timing data and the first current
        /// appearance are set here. An in-progress paState is wrapped in a PlateAppearance without
        /// a result and queued after the finished ones, so it becomes current only after they have
        /// been walked through.
        /// </summary>
        public void Initialize(SimpleIngame ingame)
        {
            this.hitTiming = ingame.hitTiming;
            this.pitchTiming = ingame.pitchTiming;

            this.awayLineup = new IngameLineup(ingame.awayLineup);
            this.homeLineup = new IngameLineup(ingame.homeLineup);

            // 종료된 타석
            AddResult(ingame.plateAppearances);

            // 진행 중인 타석
            if (ingame.paState != null)
            {
                PlateAppearance current = new PlateAppearance();
                current.state = ingame.paState;
                List<PlateAppearance> temp = new List<PlateAppearance>();
                temp.Add(current);

                AddResult(temp);
            }
        }

        public void AddResult(List<PlateAppearance> plateAppearances)
        {
            if (plateAppearances != null)
            {
                // 타석 목록에 추가
                plateAppearances.ForEach((e) =>
                {
                    futurePlateAppearances.Enqueue(e);
                });

                // Makes the next queued appearance current when there is none, or when the current
                // one is unapplied and has no result, which replaces such a result-less appearance
                // without recording it. An appearance that has a result but is not yet applied
                // stays current until UpdateCurrentPA and NextPA move on.
                if (this.pa == null || (!paProcessed && this.pa.result == null))
                {
                    if (futurePlateAppearances.Count > 0)
                    {
                        this.SetCurrent(futurePlateAppearances.Dequeue());
                    }
                }
            }
        }

        private void SetCurrent(PlateAppearance plateAppearance)
        {
            // The previous batter and pitcher must be ended before paState, Offense and
            // battingOrder change, because Batter and Pitcher are looked up from that state.
            if (this.paState != null)
            {
                Batter.EndPA();
                Pitcher.EndPA();
            }

            paState = plateAppearance != null ? plateAppearance.state : null;
            pa = plateAppearance;
            paProcessed = false;

            if (paState != null)
            {
                // clone runner
                Inning = paState.inning;
                Offense = paState.offense;
                B = paState.balls;
                S = paState.strikes;
                Outs = paState.outs;
                Runners = RunnersUtils.FromPaState(paState);
                // paState.batters is indexed by the offense enum value; the scores below use index
                // 0 for away and 1 for home.
                battingOrder = paState.batters[(int)Offense];
                awayLineScore.SetInning(paState.inning);
                homeLineScore.SetInning(paState.offense == HomeAway.AWAY ? paState.inning - 1 : paState.inning);

                AwayScore = paState.scores[0];
                HomeScore = paState.scores[1];

                if (pa != null)
                {
                    // 교체
                    PaResult result = pa.result;
                    if (result != null && result.substitutions != null)
                    {
                        foreach (Substitution sub in result.substitutions)
                        {
                            IngameSubstitution subResult;
                            // Pitcher changes go to the defense, pinch hitters and pinch runners
                            // to the offense, and any other position to the defense.
                            switch (sub.position.Value)
                            {
                                case IngamePosition.P:
                                    subResult = DefenseLineup.SubstitutePitcher(sub);
                                    break;
                                case IngamePosition.PH:
                                case IngamePosition.PR:
                                    subResult = OffenseLineup.SubstituteBatter(sub);
                                    break;
                                default:
                                    subResult = DefenseLineup.SubstituteBatter(sub);
                                    break;
                            }
                            // Only real changes are reported; a substitution with no outgoing
                            // player, or with the same player in and out, is left out of
                            // Substitutions.
                            if (subResult.outPlayer != null && subResult.inPlayer != subResult.outPlayer)
                            {
                                substitutions.Add(subResult);
                            }
                        }
                    }
                }

                // 투구 시작
                if (paState.interruption != null && paState.interruption.pitches != null)
                {
                    // The pitch for the current count comes from the interruption's pitch table
                    // keyed by BallCountUtils.ToBallCount(B, S); without interruption pitch data
                    // there is no pitch.
                    Pitch = paState.interruption.pitches[BallCountUtils.ToBallCount(B, S)];
                }
                else
                {
                    Pitch = null;
                }
                currentTacticResult = null;

                // A cleared tactic result and a fresh PaTactics let SetOffensiveTactic and
                // SetDefensiveTactic accept a first pitch for this appearance.
                Tactics = new PaTactics();

                Batter.BeginPA(paState.triggeredBatterSubSkills);
                Pitcher.BeginPA(paState.triggeredPitcherSubSkills);
            }
        }

        /// <summary>
        /// Returns true when the current appearance is still pending or the next queued one was
        /// loaded, and false once the game is over; the first call after the queue empties ends the
        /// game.
        /// </summary>
        private bool InternalNextPA()
        {
            if (IsEndOfGame)
            {
                return false;
            }

            // An unapplied appearance stays current, so NextPA cannot move past a result that
            // UpdateCurrentPA has not applied.
            if (paProcessed == false)
            {
                return true;
            }

            if (futurePlateAppearances.Count > 0)
            {
                this.SetCurrent(futurePlateAppearances.Dequeue());
                return true;
            }

            SetCurrent(null);

            // 경기가 끝남, 승패 계산
            bool homeWin = HomeLineScore.r > AwayLineScore.r;
            // The winner is decided on line-score runs, not on AwayScore and HomeScore; equal runs
            // give both lineups a tie.
            bool awayWin = HomeLineScore.r < AwayLineScore.r;
            if (homeWin)
            {
                HomeLineup.Decision = GameDecision.WIN;
                AwayLineup.Decision = GameDecision.LOSS;
            }
            else if (awayWin)
            {
                HomeLineup.Decision = GameDecision.LOSS;
                AwayLineup.Decision = GameDecision.WIN;
            }
            else
            {
                HomeLineup.Decision = GameDecision.TIE;
                AwayLineup.Decision = GameDecision.TIE;
            }
            IsEndOfGame = true;
            return false;
        }

        public bool NextPA()
        {
            // Cleared first, so after this call Substitutions holds only changes from appearances
            // entered during this call.
            substitutions.Clear();

            while (InternalNextPA())
            {
                if (pa.result == null)
                {
                    // A pending appearance without a result needs tactics from the caller.
                    return true;
                }

                // 교체는 넘어감
                if (pa.result.nonPa == NonPaResultCode.SUB)
                {
                    // Substitution-only entries are applied at once and skipped, so callers stop
                    // only at appearances with a batting result or with no result.
                    UpdateCurrentPA();
                    continue;
                }

                // 나머지는 타석 계산으로
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the current result once; later calls for the same appearance return true and
        /// change nothing, and it returns false when there is no appearance or no result yet. Order
        /// matters: ball count and runs first, then stats and pitcher decisions, then outs from
        /// put-outs and the next runners, and finally the appearance is recorded and marked
        /// processed.
        /// </summary>
        public bool UpdateCurrentPA()
        {
            if ((pa == null || pa.result == null))
            {
                return false;
            }
            if (paProcessed == false)
            {
                PaResult result = pa.result;
                PaResultCode code = result.code;

                LineScore offenseLineScore = paState.offense == HomeAway.AWAY ? awayLineScore : homeLineScore;
                LineScore defenseLineScore = paState.offense == HomeAway.AWAY ? homeLineScore : awayLineScore;

                // 결과 (B/S) 를 적용
                if (result.pitching != null)
                {
                    B = result.pitching.balls;
                    S = result.pitching.strikes;
                }

                // 스코어 계산
                int r = Running.CountR(result.runnings);
                // Runs go to the side paState says was batting; two runners scoring in an away
                // appearance add 2 to AwayScore and to the current inning of the away line score.
                if (paState.offense == HomeAway.AWAY)
                {
                    AwayScore += r;
                }
                else
                {
                    HomeScore += r;
                }

                offenseLineScore.AddR(r);
                offenseLineScore.AddB(PaResultCodeUtils.IsB(code) ? 1 : 0);
                offenseLineScore.AddH(PaResultCodeUtils.IsH(code) ? 1 : 0);
                // Errors are charged to the fielding side's line score.
                defenseLineScore.AddE(Fielding.CountE(result.fieldings));

                OffenseLineup.UpdateOffenseStat(result);
                DefenseLineup.UpdateDefenseStat(result);

                // 승패 계산
                if (pa.pitcherDecisionResult != null)
                {
                    HomeLineup.UpdatPitcherDecision(pa.pitcherDecisionResult);
                    AwayLineup.UpdatPitcherDecision(pa.pitcherDecisionResult);
                }

                // outs
                Outs += Fielding.CountPO(result.fieldings);

                // runners
                Runners = pa.NextRunners();

                // clean
                Pitch = null;
                // With Tactics null, no more tactic results can be set until SetCurrent loads
                // another appearance.
                Tactics = null;

                plateAppearances.Add(pa);
                paProcessed = true;
            }

            return true;
        }

        /// <summary>
        /// Builds a result from the ended tactic result of the current pitch when it carries a
        /// result code, so UpdateCurrentPA can apply it; returns true when a result exists or was
        /// made, false otherwise. The pitching part is written with one pitch, 3 balls and 2
        /// strikes, which UpdateCurrentPA then copies into B and S.
        /// </summary>
        public bool FillCurrentPaResult()
        {
            if (pa == null)
            {
                return false;
            }
            if (pa.result != null)
            {
                return true;
            }
            if (currentTacticResult != null && currentTacticResult.IsEnd && currentTacticResult.resultCode != PaResultCode.NONE)
            {
                PaResult result = new PaResult();
                result.code = currentTacticResult.resultCode;

                // 타격
                result.batting = new Batting();
                result.batting.playerId = Batter.playerId;
                result.batting.swing = PitchResultUtils.IsSwing(currentTacticResult.pitchResult) ? Swing.NORMAL : Swing.NONE;
                if (currentTacticResult.fielder.HasValue == true)
                {
                    result.batting.fielder = currentTacticResult.fielder.Value;
                }

                // 투구(결과 업데이트)
                result.pitching = new Pitching();
                result.pitching.playerId = Pitcher.playerId;
                result.pitching.pitches = 1;
                result.pitching.balls = 3;
                result.pitching.strikes = 2;

                pa.result = result;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Advances and applies up to count appearances and returns how many, fewer when the game
        /// ends first; a count of zero or less skips none.
        /// </summary>
        public int SkipPA(int count)
        {
            int skipped = 0;
            while (count-- > 0)
            {
                if (NextPA())
                {
                    UpdateCurrentPA();
                    ++skipped;
                }
                else
                {
                    return skipped;
                }
            }
            return skipped;
        }

        /// <summary>
        /// Returns 0 for tactics not offered: AUTO, BUNT, and HNR unless Runners is one of the four
        /// listed values. SB uses the interruption's own difficulty and the rest ask the simulator
        /// data, so every case that reaches them needs paState.interruption.
        /// </summary>
        public int GetTacticDifficulty(OffensiveTactics tactic)
        {
            switch (tactic)
            {
                case OffensiveTactics.AUTO:
                    break;
                case OffensiveTactics.SB:
                    return paState.interruption.sbDifficulty;
                case OffensiveTactics.BUNT:
                    break;
                case OffensiveTactics.HNR:
                    switch (Runners)
                    {
                        case HRBall.DataModel.Runners.B_1:
                        case HRBall.DataModel.Runners.B_2:
                        case HRBall.DataModel.Runners.B_12:
                        case HRBall.DataModel.Runners.B_13:
                            return Simulation.Simulator.Data.offensiveTactics[tactic].CalcDifficulty(paState.interruption);
                    }
                    break;
                case OffensiveTactics.PULL:
                case OffensiveTactics.CONTACT:
                case OffensiveTactics.POWER:
                default:
                    return Simulation.Simulator.Data.offensiveTactics[tactic].CalcDifficulty(paState.interruption);
            }
            return 0;
        }

        /// <summary>
        /// Defensive tactics have no difficulty here; this always returns 0.
        /// </summary>
        public int GetTacticDifficulty(DefensiveTactics tactic)
        {
            return 0;
        }

        /// <summary>
        /// Difficulty for the current count plus the interruption's offset, clamped to 1 through 9,
        /// so 7 + 4 = 11 becomes 9. Since the result is at least 1, AvailablePitchTypes keeps every
        /// pitch type of the pitcher.
        /// </summary>
        public int GetPitchDifficulty(PitchType pitchType)
        {
            int d = Simulation.Simulator.Data.GetPitchDifficulty(pitchType, B, S) + paState.interruption.pitchDifficulty;
            return Mathf.Clamp(d, 1, 9);
        }

        public List<OffensiveTactics> AvailableOffensiveTactics
        {
            get
            {
                // Only tactics with a difficulty above zero are listed, so AUTO and BUNT never
                // appear.
                List<KeyValuePair<OffensiveTactics, int>> tactics = new List<KeyValuePair<OffensiveTactics, int>>();
                foreach (OffensiveTactics tactic in System.Enum.GetValues(typeof(OffensiveTactics)))
                {
                    int d = GetTacticDifficulty(tactic);
                    if (d > 0)
                    {
                        tactics.Add(new KeyValuePair<OffensiveTactics, int>(tactic, d));
                    }
                }

                // 낮은 난이도부터 보이기 위하여 reverse sort
                tactics.Sort((x, y) => y.Value.CompareTo(x.Value));

                // The comparer puts larger difficulty values first: values 2, 5, 3 come out as 5,
                // 3, 2.
                return tactics.ConvertAll<OffensiveTactics>((i) => i.Key);
            }
        }

        public List<PitchType> AvailablePitchTypes
        {
            get
            {
                List<KeyValuePair<PitchType, int>> pitchTypes = new List<KeyValuePair<PitchType, int>>();
                foreach (PitchingAbility ability in this.Pitcher.pitchingAbilities)
                {
                    int d = GetPitchDifficulty(ability.type);
                    if (d > 0)
                    {
                        pitchTypes.Add(new KeyValuePair<PitchType, int>(ability.type, d));
                    }
                }

                // 낮은 난이도부터 보이기 위하여 reverse sort
                pitchTypes.Sort((x, y) => y.Value.CompareTo(x.Value));

                // Pitch types come out in the same descending order of difficulty value.
                return pitchTypes.ConvertAll<PitchType>((i) => i.Key);
            }
        }

        /// <summary>
        /// Plays AUTO batting one pitch at a time, each simulated with a GOOD pitch decision, until
        /// the tactic result ends the interruption. NextPitch clears the current tactic result,
        /// which SetOffensiveTactic needs before it creates the next one; null when no tactic could
        /// be set.
        /// </summary>
        public OffensiveTacticResult AutoBatting()
        {
            OffensiveTacticResult result = SetOffensiveTactic(OffensiveTactics.AUTO);
            if (result != null)
            {
                PaSimulator ps = new PaSimulator(this);
                ps.SimulateBatter(result, PitchTimeDecision.GOOD);

                while (result.IsEndOfInterruption == false)
                {
                    NextPitch();
                    result = SetOffensiveTactic(OffensiveTactics.AUTO);
                    ps.SimulateBatter(result, PitchTimeDecision.GOOD);
                }
            }

            return result;
        }

        /// <summary>
        /// Allows one tactic result per pitch: null when the appearance is closed to tactics or the
        /// current pitch already has one. AUTO gets an AUTO decision at once, so its result counts
        /// as ended; other tactics wait for SetHitTimeDecision.
        /// </summary>
        public OffensiveTacticResult SetOffensiveTactic(OffensiveTactics tactic)
        {
            if (this.Tactics == null || this.currentTacticResult != null)
            {
                return null;
            }

            OffensiveTacticResult result = new OffensiveTacticResult();
            currentTacticResult = result;
            result.tactic = tactic;
            if (tactic == OffensiveTactics.AUTO)
            {
                result.decision = HitTimeDecision.AUTO;
            }

            if (this.Tactics.offensiveTacticResults == null)
            {
                this.Tactics.offensiveTacticResults = new List<OffensiveTacticResult>();
            }
            this.Tactics.offensiveTacticResults.Add(result);

            return result;
        }

        /// <summary>
        /// Runs the batting simulation only while the current offensive result has no decision; an
        /// ended result is returned unchanged, and null comes back when the current result is
        /// missing or defensive.
        /// </summary>
        public OffensiveTacticResult SetHitTimeDecision(float? distance)
        {
            if (currentTacticResult != null && currentTacticResult is OffensiveTacticResult)
            {
                OffensiveTacticResult tacticResult = currentTacticResult as OffensiveTacticResult;
                if (tacticResult.IsEnd == false)
                {
                    PaSimulator ps = new PaSimulator(this);
                    ps.SimulateBatting(tacticResult, distance);
                }
                return tacticResult;
            }
            return null;
        }

        /// <summary>
        /// Like AutoBatting for the pitching side, but it keeps pitching until a pitch produces an
        /// appearance result code.
        /// </summary>
        public DefensiveTacticResult AutoPitching()
        {
            DefensiveTacticResult result = SetDefensiveTactic(DefensiveTactics.AUTO);
            if (result != null)
            {
                PaSimulator ps = new PaSimulator(this);
                ps.SimulateBatter(result, PitchTimeDecision.GOOD);

                while (result.resultCode == PaResultCode.NONE)
                {
                    NextPitch();
                    result = SetDefensiveTactic(DefensiveTactics.AUTO);
                    ps.SimulateBatter(result, PitchTimeDecision.GOOD);
                }
            }

            return result;
        }

        public DefensiveTacticResult SetDefensiveTactic(DefensiveTactics tactic)
        {
            if (this.Tactics == null || this.currentTacticResult != null)
            {
                return null;
            }

            DefensiveTacticResult result = new DefensiveTacticResult();
            currentTacticResult = result;
            result.tactic = tactic;
            if (tactic == DefensiveTactics.AUTO)
            {
                result.decision = PitchTimeDecision.AUTO;
                // AUTO copies type and location from the current Pitch, so Pitch must be set,
                // which needs interruption pitch data.
                result.location = Pitch.location;
                result.pitchType = Pitch.pitchType;
            }

            if (this.Tactics.defensiveTacticResults == null)
            {
                this.Tactics.defensiveTacticResults = new List<DefensiveTacticResult>();
            }
            this.Tactics.defensiveTacticResults.Add(result);

            return result;
        }

        public DefensiveTacticResult SetPitchType(PitchType pitchType)
        {
            // A manual pitch uses tactic NONE, whose decision stays null, so it is not ended until
            // SetPitchTimeDecision.
            DefensiveTacticResult result = SetDefensiveTactic(DefensiveTactics.NONE);
            if (result != null)
            {
                result.pitchType = pitchType;
            }
            return result;
        }

        public DefensiveTacticResult SetPitchTimeDecision(float x, float y, PitchTimeDecision decision)
        {
            if (currentTacticResult != null && currentTacticResult is DefensiveTacticResult)
            {
                DefensiveTacticResult tacticResult = currentTacticResult as DefensiveTacticResult;
                if (tacticResult.IsEnd == false)
                {
                    PaSimulator ps = new PaSimulator(this);
                    // Storing the decision before simulating makes IsEnd true, so a second call
                    // returns the result without simulating again.
                    tacticResult.decision = decision;
                    ps.SimulatePitching(x, y, tacticResult);
                    ps.SimulateBatter(tacticResult, decision);
                }
                return tacticResult;
            }
            return null;
        }

        /// <summary>
        /// Size of the perfect timing window for a pitch aimed at (x, y), from the pending pitch
        /// type's difficulty and the location; 0 when no defensive tactic result is current.
        /// </summary>
        public int GetPerfectPitchSize(float x, float y)
        {
            if (currentTacticResult != null && currentTacticResult is DefensiveTacticResult)
            {
                PitchLocation location = PitchLocationUtils.FromPosition(x, y);
                return pitchTiming.CalcPerfect(
                    GetPitchDifficulty((currentTacticResult as DefensiveTacticResult).pitchType),
                    location
                );
            }
            return 0;
        }

        /// <summary>
        /// Same as GetPerfectPitchSize, but for the good timing window.
        /// </summary>
        public int GetGoodPitchSize(float x, float y)
        {
            if (currentTacticResult != null && currentTacticResult is DefensiveTacticResult)
            {
                PitchLocation location = PitchLocationUtils.FromPosition(x, y);
                return pitchTiming.CalcGood(
                    GetPitchDifficulty((currentTacticResult as DefensiveTacticResult).pitchType),
                    location
                );
            }
            return 0;
        }

        /// <summary>
        /// Closes the current pitch once its tactic result has ended and returns that result,
        /// otherwise null. After a pitch with no appearance result the count changes and the next
        /// pitch is read for the new count.
        /// </summary>
        public TacticResult NextPitch()
        {
            if (currentTacticResult != null && currentTacticResult.IsEnd)
            {
                TacticResult prev = currentTacticResult;

                OffensiveTactics tactic = OffensiveTactics.AUTO;

                currentTacticResult = null;

                if (prev is OffensiveTacticResult)
                {
                    tactic = (prev as OffensiveTacticResult).tactic;
                }

                if (prev.resultCode == PaResultCode.NONE)
                {
                    // 볼
                    if (PitchResultUtils.IsB(prev.pitchResult))
                    {
                        B += 1;
                    }
                    else
                    {
                        bool isS = PitchResultUtils.IsS(prev.pitchResult);
                        bool isFoul = PitchResultUtils.IsFoul(prev.pitchResult);
                        // A foul adds a strike only below two strikes, or at any count when
                        // bunting: with S = 2 a normal foul leaves the count at 2 while a bunt
                        // foul makes it 3.
                        bool isStrike = isS || (isFoul && (S < 2 || tactic == OffensiveTactics.BUNT));
                        if (isStrike)
                        {
                            S += 1;
                        }
                    }

                    // 투구 다시 계산
                    Pitch = paState.interruption.pitches[BallCountUtils.ToBallCount(B, S)];
                }

                return prev;
            }

            return null;
        }
    }

    /// <summary>
    /// A substitution as applied to the lineups, with the players it took out and put in.
    /// </summary>
    public class IngameSubstitution
    {
        public Substitution substitution;
        public IngamePlayer outPlayer;
        public IngamePlayer inPlayer;

        public IngameSubstitution()
        {
        }
    }
}
