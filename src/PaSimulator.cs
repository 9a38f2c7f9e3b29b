/*
 * Simulates one pitch of a plate appearance on a shared IngameState. SimulatePitching fixes the
 * pitch's type, location and velocity in state.Pitch, which SimulateBatter and SimulateBatting
 * then read. Both batter paths may call SetupSimulationTable, which fills the private result
 * tables from per-location data plus situational and tactic deltas. Both then call SimulateResult,
 * which draws a result from the table that matches the timing decision. SimulateResult picks a
 * fielder from a contact position and turns non-contact outcomes into walks or strikeouts. It
 * clears the tables at the end, so every pitch builds them anew.
 */
using HRBall.DataModel;
using HRBall.Simulation;
using UnityEngine;

public class PaSimulator
{
    private IngameState state;
    private HitHand hitHand;

    /// <summary>
    /// autoTable holds the full adjusted table. The three timing tables are carved from a copy of
    /// it in SimulateBatting. All four are valid only between setup and the SimulateResult call
    /// that follows.
    /// </summary>
    private PaResultSimulationTable autoTable;
    private SimulationTable<PaResultCode> perfectTable;
    private SimulationTable<PaResultCode> goodTable;
    private SimulationTable<PaResultCode> normalTable;

    private SimulationData data;

    /// <summary>
    /// The hit hand is resolved once against the pitcher's throwing hand, so a pitcher change needs
    /// a new simulator.
    /// </summary>
    public PaSimulator(IngameState state)
    {
        this.state = state;
        this.hitHand = state.Batter.GetHitHand(state.Pitcher.pitchHand);
        this.data = Simulator.Data;
    }

    public void SimulatePitching(float x, float y, DefensiveTacticResult result)
    {
        // An AUTO (missing) time decision is treated as GOOD.
        PitchTimeDecision timeDecision = result.decision.Value != PitchTimeDecision.AUTO ? result.decision.Value : PitchTimeDecision.GOOD;
        // The decision position is computed from the aimed x and y, the pitch type, the effective
        // time decision and the batter's hit hand. Location and velocity are also copied back onto
        // the result for the caller.
        var locationPos = data.GetDecisionPos(result.pitchType, x, y, timeDecision, hitHand);

        state.Pitch.pitchType = result.pitchType;
        state.Pitch.locationPos = locationPos;
        state.Pitch.location = PitchLocationUtils.FromPosition(locationPos.x, locationPos.y);
        state.Pitch.velocity = data.GetPitchVelocity(state.Pitcher.pitchingAbilities, result.pitchType, timeDecision);
        result.location = state.Pitch.location;
        result.velocity = state.Pitch.velocity;
    }

    /// <summary>
    /// Decides the batter's reaction by probability rather than input: take, whiff, or contact
    /// drawn from the full table with a random contact position.
    /// </summary>
    public void SimulateBatter(TacticResult result, PitchTimeDecision pitchTimeDecision = PitchTimeDecision.GOOD)
    {
        PitchType pitchType = state.Pitch.pitchType;
        PitchLocation location = state.Pitch.location;

        // Looking
        HitTimeDecision decision = HitTimeDecision.AUTO;
        if (PitchLocationUtils.IsHitByPitch(location))
        {
            decision = HitTimeDecision.LOOKING;
        }
        else
        {
            // Locations are mirrored for any hand other than RIGHT, so the data only needs the
            // right-handed view.
            PitchLocation hitLocation = hitHand != HitHand.RIGHT ? PitchLocationUtils.GetOpposite(location) : location;
            // swing holds one minus the swing probability, so a draw below it means the batter
            // takes the pitch.
            float swing = 1 - data.GetSwingProbability(pitchType, hitLocation, state.B, state.S);
            float miss = data.GetMissProbability(pitchType, hitLocation, state.B, state.S, pitchTimeDecision);
            // The eye term pushes toward taking on balls, and toward swinging on strikes only at
            // two strikes. Both results are clamped to 0..1.
            float eye = (state.Pitch.eye - data.eye0) * data.eyeCoeff;

            if (PitchLocationUtils.IsBall(location))
            {
                swing = Mathf.Clamp01(swing + eye);
            }
            else
            {
                if (state.S == 2) swing = Mathf.Clamp01(swing - eye);
            }

            if (Random.value < swing)
            {
                decision = HitTimeDecision.LOOKING;
            }
            else if (Random.value < miss)
            {
                decision = HitTimeDecision.LATE_MISS;
            }
        }
        // Tables are built only when contact is possible. Taking and missing never read them in
        // SimulateResult.
        if (decision == HitTimeDecision.AUTO)
        {
            SetupSimulationTable();
        }

        SimulateResult(false, Random.value, decision, result);
    }

    /// <summary>
    /// Maps a player's hit position to a timing tier, then shifts the timing into a contact
    /// position by the tactic's shift. An absent hitPosition means the batter took the pitch. A
    /// hit-by-pitch keeps delayPosition at 0.5.
    /// </summary>
    public void SimulateBatting(OffensiveTacticResult result, float? hitPosition)
    {
        float swingPosition = 0.0f;
        float delayPosition = 0.5f;

        PitchLocation location = state.Pitch.location;
        if (PitchLocationUtils.IsHitByPitch(location))
        {
            result.decision = HitTimeDecision.LOOKING;
        }
        else
        {
            PaResultSimulationTable simulationTable = new PaResultSimulationTable();

            if (data.offensiveTactics.ContainsKey(result.tactic))
            {
                swingPosition = data.offensiveTactics[result.tactic].shift;
            }
            SetupSimulationTable(result.tactic);
            // A copy of autoTable is split here, so the autoTable kept for this pitch is not
            // carved up.
            simulationTable.Add(autoTable);

            float xbh = simulationTable.Xbh;
            float sbh = simulationTable.Sbh;
            // The perfect share is xbh divided by perfectMinAvg, capped by perfectThreshold, but
            // never below xbh. For example, xbh 0.08, perfectMinAvg 0.4 and threshold 0.3 give
            // 0.2. The good share follows the same rule with sbh.
            float perfectPortion = Mathf.Max(xbh, Mathf.Min(xbh / (float)state.hitTiming.perfectMinAvg, (float)state.hitTiming.perfectThreshold));
            float goodPortion = Mathf.Max(sbh, Mathf.Min(sbh / (float)state.hitTiming.goodMinAvg, (float)state.hitTiming.goodThreshold));

            // Codes are listed best first for each tier. Whatever simulationTable still holds
            // after both SplitUntil calls becomes normalTable.
            perfectTable = simulationTable.SplitUntil(perfectPortion,
                PaResultCode.HR, PaResultCode.H3, PaResultCode.H2, PaResultCode.AO, PaResultCode.LO);
            goodTable = simulationTable.SplitUntil(goodPortion,
                PaResultCode.H1, PaResultCode.IFH, PaResultCode.AO, PaResultCode.LO, PaResultCode.GO);
            normalTable = simulationTable;

            // The timing windows sit around 0.5. Perfect is centred with width perfectPortion,
            // good bands of half goodPortion lie on each side, and normal fills the rest up to 0
            // and 1. For example, totals 0.2 and 0.3 at scale 1 give perfect 0.4..0.6, early good
            // 0.6..0.75 and late good 0.25..0.4.
            perfectPortion = perfectTable.Total * (float)state.hitTiming.perfectScale;
            goodPortion = goodTable.Total * (float)state.hitTiming.goodScale;
            float earlyGoodBegin = 0.5f + perfectPortion / 2;
            float earlyNormalBegin = earlyGoodBegin + goodPortion / 2;
            float lateGoodBegin = 0.5f - perfectPortion / 2;
            float lateNormalBegin = lateGoodBegin - goodPortion / 2;

            if (!hitPosition.HasValue)
            {
                result.decision = HitTimeDecision.LOOKING;
            }
            else
            {
                float timingRange = (float)state.hitTiming.hitZoneLength;

                // A hitPosition of 0 lands at 0.5, the centre of the perfect window. Positive
                // values move toward late, and values past half the zone length fall outside 0..1
                // as misses. Bounds use strict greater-than, so a value exactly on an edge takes
                // the later tier.
                delayPosition = 0.5f - hitPosition.Value / timingRange;
                if (delayPosition > 1)
                {
                    result.decision = HitTimeDecision.EARLY_MISS;
                }
                else if (delayPosition > earlyNormalBegin)
                {
                    result.decision = HitTimeDecision.EARLY_NORMAL;
                }
                else if (delayPosition > earlyGoodBegin)
                {
                    result.decision = HitTimeDecision.EARLY_GOOD;
                }
                else if (delayPosition > lateGoodBegin)
                {
                    result.decision = HitTimeDecision.PERFECT;
                }
                else if (delayPosition > lateNormalBegin)
                {
                    result.decision = HitTimeDecision.LATE_GOOD;
                }
                else if (delayPosition > 0)
                {
                    result.decision = HitTimeDecision.LATE_NORMAL;
                }
                else
                {
                    result.decision = HitTimeDecision.LATE_MISS;
                }

                // Only contact timings are remapped. A positive shift s squeezes 0..1 into s..1,
                // and a negative one into 0..1+s. For example, shift 0.2 moves 0.5 to 0.6, and
                // higher contact positions favour third base and left field below.
                if (0 < delayPosition && delayPosition < 1)
                {
                    if (swingPosition > 0)
                    {
                        delayPosition = delayPosition * (1 - swingPosition) + swingPosition;
                    }
                    else
                    {
                        delayPosition = delayPosition * (1 + swingPosition);
                    }
                }
            }
        }
        SimulateResult(result.tactic == OffensiveTactics.BUNT, delayPosition, result.decision.Value, result);
    }

    private void ClearTable()
    {
        autoTable = null;
        perfectTable = null;
        goodTable = null;
        normalTable = null;
    }

    /// <summary>
    /// The per-location table gives the base in-play average and iso. Interruption deltas,
    /// pitch-type deltas for the location and the tactic's deltas are added, then Create builds
    /// autoTable, with the two-strike flag from the count.
    /// </summary>
    private void SetupSimulationTable(OffensiveTactics tactic = OffensiveTactics.AUTO)
    {
        PitchType pitchType = state.Pitch.pitchType;
        PitchLocation location = state.Pitch.location;
        SimulationData.PitchTypeTrait pitchTypeTrait = data.GetPitchTypeTrait(pitchType);
        PaResultSimulationTable newTable = data.simulationTables[hitHand != HitHand.RIGHT ? PitchLocationUtils.GetOpposite(location) : location];

        float baseAvg = newTable.InplayAvg;
        float baseIso = newTable.InplayIso;

        float deltaHit = (float)state.CurrentPA.state.interruption.deltaHit + pitchTypeTrait.GetHitDelta(location);
        float deltaIso = (float)state.CurrentPA.state.interruption.deltaIso + pitchTypeTrait.GetIsoDelta(location);
        float tacticDeltaHit = 0;
        float tacticDeltaIso = 0;
        if (data.offensiveTactics.ContainsKey(tactic))
        {
            OffensiveTacticInfo tacticInfo = data.offensiveTactics[tactic];
            tacticDeltaHit = tacticInfo.deltaHit;
            tacticDeltaIso = tacticInfo.deltaIso;
        }

        // A tactic that trades iso for hits may not push the iso target below zero. A
        // tacticDeltaIso of -4 or less means removing all iso. Otherwise, the hit gain shrinks in
        // proportion to the iso actually removable. For example, base plus situational iso 0.1,
        // tacticDeltaIso -0.2 and tacticDeltaHit 0.04 become -0.1 and 0.02. If no iso is left to
        // remove, the tactic has no effect.
        if (tacticDeltaIso < 0 && tacticDeltaHit > 0)
        {
            if (tacticDeltaIso <= -4)
            {
                tacticDeltaIso = -baseIso - deltaIso;
            }
            else if (baseIso + deltaIso + tacticDeltaIso < 0)
            {
                float allowed = -(baseIso + deltaIso);
                if (allowed < 0)
                {
                    tacticDeltaHit *= allowed / tacticDeltaIso;
                    tacticDeltaIso = allowed;
                }
                else
                {
                    tacticDeltaHit = 0;
                    tacticDeltaIso = 0;
                }
            }
        }
        else if (tacticDeltaIso > 0 && tacticDeltaHit < 0)
        {
            if (baseAvg + deltaHit + tacticDeltaHit < 0)
            {
                float allowed = -(baseAvg + deltaHit);
                if (allowed < 0)
                {
                    tacticDeltaIso *= allowed / tacticDeltaHit;
                    tacticDeltaHit = allowed;
                }
                else
                {
                    tacticDeltaHit = 0;
                    tacticDeltaIso = 0;
                }
            }
        }

        autoTable = newTable.Create(
            baseAvg + deltaHit + tacticDeltaHit, baseIso + deltaIso + tacticDeltaIso,
            state.S == 2, location);
    }

    /// <summary>
    /// Each overload returns the first fielder whose threshold the value exceeds, with thresholds
    /// given in falling order. For example, in the five-fielder form, 0.52 against 0.8, 0.55 and
    /// 0.5 returns the third fielder.
    /// </summary>
    private static IngamePosition SelectFielder(float value, IngamePosition f1, float p1, IngamePosition f2)
    {
        return value > p1 ? f1 : f2;
    }

    private static IngamePosition SelectFielder(float value, IngamePosition f1, float p1, IngamePosition f2, float p2, IngamePosition f3)
    {
        if (value > p1) return f1;
        return value > p2 ? f2 : f3;
    }

    private static IngamePosition SelectFielder(float value, IngamePosition f1, float p1, IngamePosition f2, float p2, IngamePosition f3, float p3, IngamePosition f4)
    {
        if (value > p1) return f1;
        if (value > p2) return f2;
        return value > p3 ? f3 : f4;
    }

    private static IngamePosition SelectFielder(float value, IngamePosition f1, float p1, IngamePosition f2, float p2, IngamePosition f3, float p3, IngamePosition f4, float p4, IngamePosition f5)
    {
        if (value > p1) return f1;
        if (value > p2) return f2;
        if (value > p3) return f3;
        return value > p4 ? f4 : f5;
    }

    /// <summary>
    /// Branch order matters: hit-by-pitch comes first, then a take, then a miss, and only contact
    /// draws from a table. The default case uses autoTable, which is the path SimulateBatter takes
    /// with an AUTO decision.
    /// </summary>
    private void SimulateResult(bool bunt, float contactPos, HitTimeDecision hitDecision, TacticResult result)
    {
        Pitch pitch = state.Pitch;

        if (PitchLocationUtils.IsHitByPitch(pitch.location))
        {
            result.pitchResult = PitchResult.HBP;
            result.resultCode = PaResultCode.HBP;
        }
        else if (hitDecision == HitTimeDecision.LOOKING)
        {
            result.pitchResult = PitchLocationUtils.IsBall(pitch.location) ? PitchResult.B : PitchResult.LOOKING_S;
        }
        else if (hitDecision == HitTimeDecision.EARLY_MISS || hitDecision == HitTimeDecision.LATE_MISS)
        {
            result.pitchResult = bunt ? PitchResult.BUNT_MISS : PitchResult.SWINGING_S;
        }
        else
        {
            switch (hitDecision)
            {
                case HitTimeDecision.EARLY_NORMAL:
                case HitTimeDecision.LATE_NORMAL:
                    result.resultCode = normalTable.Random;
                    break;
                case HitTimeDecision.EARLY_GOOD:
                case HitTimeDecision.LATE_GOOD:
                    result.resultCode = goodTable.Random;
                    break;
                case HitTimeDecision.PERFECT:
                    result.resultCode = perfectTable.Random;
                    break;
                default:
                    result.resultCode = autoTable.Random;
                    break;
            }

            if (bunt)
            {
                // On a bunt put in play, IFFO and OFFO both become an IFFO to the catcher. Any
                // code other than PFO, IFFO and OFFO becomes GO without a fielder being set here.
                if (result.resultCode != PaResultCode.NONE)
                {
                    result.pitchResult = PitchResult.BUNT_INPLAY;
                    switch (result.resultCode)
                    {
                        case PaResultCode.PFO:
                            result.fielder = SelectFielder(contactPos, IngamePosition.B3, 0.9f, IngamePosition.P, 0.2f, IngamePosition.B1);
                            break;
                        case PaResultCode.IFFO:
                        case PaResultCode.OFFO:
                            result.resultCode = PaResultCode.IFFO;
                            result.fielder = IngamePosition.C;
                            break;
                        default:    // PaResultCode.LO, PaResultCode.GO
                            result.resultCode = PaResultCode.GO;
                            break;
                    }
                }
                else
                {
                    result.pitchResult = PitchResult.BUNT_FOUL;
                    result.fielder = SelectFielder(contactPos, IngamePosition.B3, 0.6f, IngamePosition.B1);
                }
            }
            else
            {
                if (result.resultCode != PaResultCode.NONE)
                {
                    result.pitchResult = PitchResult.INPLAY;
                    switch (result.resultCode)
                    {
                        case PaResultCode.IFFO:
                            result.fielder = SelectFielder(contactPos, IngamePosition.B3, 0.8f, IngamePosition.C, 0.5f, IngamePosition.B1);
                            break;
                        case PaResultCode.OFFO:
                            result.fielder = SelectFielder(contactPos, IngamePosition.LF, 0.5f, IngamePosition.RF);
                            break;
                        case PaResultCode.PFO:
                            result.fielder = SelectFielder(contactPos, IngamePosition.B3, 0.8f, IngamePosition.SS, 0.6f, IngamePosition.B2, 0.2f, IngamePosition.B1);
                            break;
                        case PaResultCode.IFH:
                        case PaResultCode.GO:
                            result.fielder = SelectFielder(contactPos, IngamePosition.B3, 0.8f, IngamePosition.SS, 0.55f, IngamePosition.P, 0.5f, IngamePosition.B2, 0.2f, IngamePosition.B1);
                            break;
                        case PaResultCode.LO:
                            result.fielder = SelectFielder(contactPos, IngamePosition.B3, 0.65f, IngamePosition.SS, 0.45f, IngamePosition.P, 0.4f, IngamePosition.B2, 0.2f, IngamePosition.B1);
                            break;
                        case PaResultCode.HR:
                            result.fielder = SelectFielder(contactPos, IngamePosition.LF, 0.4f, IngamePosition.CF, 0.3f, IngamePosition.RF);
                            break;
                        default:
                            result.fielder = SelectFielder(contactPos, IngamePosition.LF, 0.55f, IngamePosition.CF, 0.35f, IngamePosition.RF);
                            break;
                    }
                }
                else
                {
                    // A contact draw of NONE at two strikes is recorded as a swinging strike
                    // instead of a foul. The final block below then turns it into a strikeout.
                    if (state.S == 2)
                    {
                        result.pitchResult = PitchResult.SWINGING_S;
                    }
                    else
                    {
                        bool isGroundFoul = Random.value < data.groundFoul;
                        if (isGroundFoul)
                        {
                            result.pitchResult = PitchResult.G_FOUL;
                            result.fielder = SelectFielder(contactPos, IngamePosition.B3, 0.5f, IngamePosition.B1);
                        }
                        else
                        {
                            result.pitchResult = PitchResult.F_FOUL;
                            result.fielder = SelectFielder(contactPos, IngamePosition.LF, 0.5f, IngamePosition.RF);
                        }
                    }
                }
            }

            // mirroring
            if (result.fielder.HasValue && hitHand == HitHand.LEFT)
            {
                switch (result.fielder.Value)
                {
                    case IngamePosition.B1: result.fielder = IngamePosition.B3; break;
                    case IngamePosition.B2: result.fielder = IngamePosition.SS; break;
                    case IngamePosition.SS: result.fielder = IngamePosition.B2; break;
                    case IngamePosition.B3: result.fielder = IngamePosition.B1; break;
                    case IngamePosition.LF: result.fielder = IngamePosition.RF; break;
                    case IngamePosition.RF: result.fielder = IngamePosition.LF; break;
                }
            }
        }

        // Clearing here makes the next pitch rebuild its tables, instead of drawing from this
        // pitch's ones.
        ClearTable();

        // Only a result code still at NONE is promoted. A ball on three balls becomes BB. A
        // strike, a bunt foul or a foul before two strikes becomes SO at two strikes, so a
        // swinging foul at two strikes never ends the plate appearance.
        if (result.resultCode == PaResultCode.NONE)
        {
            if (PitchResultUtils.IsB(result.pitchResult))
            {
                if (state.B == 3)
                    result.resultCode = PaResultCode.BB;
            }
            else if (PitchResultUtils.IsS(result.pitchResult) ||
                PitchResultUtils.IsFoul(result.pitchResult) &&
                (state.S < 2 || bunt))
            {
                if (state.S == 2)
                    result.resultCode = PaResultCode.SO;
            }
        }
    }
}
