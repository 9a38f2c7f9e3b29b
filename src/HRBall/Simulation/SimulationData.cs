/*
 * Loads the tables that drive plate-appearance simulation from text assets and combines them into
 * per-pitch numbers. Load fills the location, pitch-type, difficulty, count-adjustment and rubric
 * dictionaries with one row per entry, and a later row overwrites an earlier one with the same
 * key. The query methods then mix pitch-type base values with ball-count adjustments and the
 * timing decision's traits. pitchTimeDecisionTraits is not filled by Load, so it has to be
 * assigned before velocity, decision-position and miss-probability queries. GetDecisionPos adds
 * random scatter to a target and can turn it into a hit-by-pitch location.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Simulation
{
    using BallCount = DataModel.BallCount;
    using BallCountUtils = DataModel.BallCountUtils;
    using PaResult = DataModel.PaResult;
    using OffensiveTactics = DataModel.OffensiveTactics;
    using PitchType = DataModel.PitchType;
    using PitchLocation = DataModel.PitchLocation;
    using PitchLocationUtils = DataModel.PitchLocationUtils;
    using PitchTimeDecision = DataModel.PitchTimeDecision;
    using PitchingAbility = DataModel.PitchingAbility;
    using HitHand = DataModel.HitHand;
    using PlayerGrade = DataModel.PlayerGrade;
    using OffensiveTaticsRubric = DataModel.OffensiveTaticsRubric;

    public class SimulationData
    {
        /// <summary>
        /// Clamp bounds for GetDecisionPos, running from the minimum corner of B7's rect to the
        /// maximum corner of B0's.
        /// </summary>
        static float xMin = PitchLocationUtils.GetRect(PitchLocation.B7).xMin;
        static float xMax = PitchLocationUtils.GetRect(PitchLocation.B0).xMax;
        static float yMin = PitchLocationUtils.GetRect(PitchLocation.B7).yMin;
        static float yMax = PitchLocationUtils.GetRect(PitchLocation.B0).yMax;

        public int eye0 = 7;
        public float eyeCoeff = 0.05f;
        public float groundFoul = 0.5f;
        /// <summary>
        /// x thresholds beyond which scatter in GetDecisionPos becomes a hit by pitch for the
        /// matching batter hand.
        /// </summary>
        public float hbpMin = -0.7f;
        public float hbpMax = 0.7f;

        public Dictionary<OffensiveTactics, OffensiveTacticInfo> offensiveTactics;
        public Dictionary<PitchLocation, PaResultSimulationTable> simulationTables = new Dictionary<PitchLocation, PaResultSimulationTable>();
        public Dictionary<PitchType, PitchTypeTrait> pitchTypeTraits = new Dictionary<PitchType, PitchTypeTrait>();
        /// <summary>
        /// Load never fills this; GetPitchVelocity, GetDecisionPos and GetMissProbability index it
        /// by decision and throw if the entry is absent.
        /// </summary>
        public Dictionary<PitchTimeDecision, PitchTimeDecisionTrait> pitchTimeDecisionTraits;
        /// <summary>
        /// One int per BallCount value, indexed by (int)ballCount in GetPitchDifficulty.
        /// </summary>
        public Dictionary<PitchType, int[]> pitchDifficulty = new Dictionary<PitchType, int[]>();
        public Dictionary<BallCount, float> strikeSwingDeltas = new Dictionary<BallCount, float>();
        public Dictionary<BallCount, float> ballSwingDeltas = new Dictionary<BallCount, float>();
        public Dictionary<BallCount, float> missFactors = new Dictionary<BallCount, float>();
        public Dictionary<PlayerGrade, OffensiveTaticsRubricSimulationTable> offensiveTaticsRubricTables = new Dictionary<PlayerGrade, OffensiveTaticsRubricSimulationTable>();

        public struct PitchTypeTrait
        {
            public float strikeHitDelta;
            public float strikeIsoDelta;
            public float ballHitDelta;
            public float ballIsoDelta;
            public float[] swing;
            public float[] miss;

            /// <summary>
            /// Reads columns in order: four deltas, then swing and miss arrays, each as long as the
            /// PitchLocation count minus two.
            /// </summary>
            public PitchTypeTrait(TableReader reader)
            {
                this.strikeHitDelta = reader.NextFloat(0f);
                this.strikeIsoDelta = reader.NextFloat(0f);
                this.ballHitDelta = reader.NextFloat(0f);
                this.ballIsoDelta = reader.NextFloat(0f);
                // GetSwingProbability and GetMissProbability index these by (int)location, so
                // every location that is not hit by pitch needs an integer value below this
                // length.
                this.swing = reader.NextFloatArray(Enum.GetValues(typeof(PitchLocation)).Length - 2);
                this.miss = reader.NextFloatArray(Enum.GetValues(typeof(PitchLocation)).Length - 2);
            }

            public float GetHitDelta(PitchLocation location)
            {
                return PitchLocationUtils.IsStrike(location) ? strikeHitDelta : ballHitDelta;
            }

            public float GetIsoDelta(PitchLocation location)
            {
                return PitchLocationUtils.IsStrike(location) ? strikeIsoDelta : ballIsoDelta;
            }

            public float GetSwingProbability(PitchLocation location)
            {
                // A hit-by-pitch location is never swung at and, in GetMissProbability, always
                // counts as a miss.
                if (PitchLocationUtils.IsHitByPitch(location))
                {
                    return 0.0f;
                }
                else
                {
                    return swing[(int)location];
                }
            }

            public float GetMissProbability(PitchLocation location)
            {
                if (PitchLocationUtils.IsHitByPitch(location))
                {
                    return 1.0f;
                }
                else
                {
                    return miss[(int)location];
                }
            }
        }

        public struct PitchTimeDecisionTrait
        {
            public int[] velocityDelta;
            public float[] locationRadius;
            public float missFactor;

            /// <summary>
            /// The int overload of Random.Range excludes its upper bound, so {-3, 2} gives -3 to 1;
            /// the float overload below includes both ends.
            /// </summary>
            public int RandomVelocityDelta { get { return UnityEngine.Random.Range(velocityDelta[0], velocityDelta[1]); } }
            public float RandomLocationRadius { get { return UnityEngine.Random.Range(locationRadius[0], locationRadius[1]); } }
        }

        public void Load()
        {
            TableReader reader = new TableReader();
            // A table that fails to open is skipped and its dictionary stays empty; each do/while
            // reads the current row before NextRow advances.
            if (reader.Open("TextAsset/Simulation/pitchLocation"))
            {
                do
                {
                    var value = new PaResultSimulationTable();
                    var location = reader.NextEnum<PitchLocation>();
                    var values = reader.NextFloatArray(PaResultSimulationTable.codes.Length);
                    // Values follow PaResultSimulationTable.codes order; Normalize then zeroes
                    // negatives and scales the row to sum to 1.
                    value.Add(PaResultSimulationTable.codes, values);
                    value.Normalize();
                    simulationTables[location] = value;
                }
                while (reader.NextRow());
            }

            if (reader.Open("TextAsset/Simulation/pitchTypeTrait"))
            {
                do
                {
                    var pitchType = reader.NextEnum<PitchType>();
                    pitchTypeTraits[pitchType] = new PitchTypeTrait(reader);
                }
                while (reader.NextRow());
            }

            if (reader.Open("TextAsset/Simulation/pitchDifficulty"))
            {
                do
                {
                    var pitchType = reader.NextEnum<PitchType>();
                    int length = Enum.GetValues(typeof(BallCount)).Length;
                    pitchDifficulty[pitchType] = reader.NextIntArray(length);
                }
                while (reader.NextRow());
            }

            if (reader.Open("TextAsset/Simulation/swingMissAdjust"))
            {
                do
                {
                    int ball = reader.NextInt();
                    int strike = reader.NextInt();
                    // Each row starts with ball and strike counts, converted to the BallCount key
                    // shared by the three adjustment dictionaries.
                    var ballCount = BallCountUtils.ToBallCount(ball, strike);
                    strikeSwingDeltas[ballCount] = reader.NextFloat(0f);
                    ballSwingDeltas[ballCount] = reader.NextFloat(0f);
                    missFactors[ballCount] = reader.NextFloat(0f);
                }
                while (reader.NextRow());
            }

            if (reader.Open("TextAsset/Simulation/offensiveTaticsRubric"))
            {
                do
                {
                    var value = new OffensiveTaticsRubricSimulationTable();
                    var grade = reader.NextEnum<PlayerGrade>();
                    var values = reader.NextFloatArray(OffensiveTaticsRubricSimulationTable.codes.Length);
                    value.Add(OffensiveTaticsRubricSimulationTable.codes, values);
                    value.Normalize();
                    offensiveTaticsRubricTables[grade] = value;
                }
                while (reader.NextRow());
            }
        }

        public int GetPitchVelocity(List<PitchingAbility> pitchingAbilities, PitchType pitchType, PitchTimeDecision decision)
        {
            if (pitchingAbilities != null)
            {
                var p = pitchingAbilities.Find(x => x.type == pitchType);
                if (p != null)
                {
                    // Adds a random timing-based delta to the pitcher's listed velocity for this
                    // pitch type; returns 0 when the list is null or has no entry for the type.
                    return p.velocity + pitchTimeDecisionTraits[decision].RandomVelocityDelta;
                }
            }
            return 0;
        }

        public Vector3 GetDecisionPos(PitchType pitchType, float x, float y, PitchTimeDecision decision, HitHand? hitHand = null)
        {
            // The target is first clamped into the B7 to B0 span, then pushed by a random radius
            // in a uniformly random direction.
            x = UnityEngine.Mathf.Clamp(x, xMin, xMax);
            y = UnityEngine.Mathf.Clamp(y, yMin, yMax);
            Vector3 pos = new Vector3(x, y, 0f);

            float radius = pitchTimeDecisionTraits[decision].RandomLocationRadius;
            float angle = UnityEngine.Mathf.Deg2Rad * UnityEngine.Random.Range(0f, 360f);
            Vector3 dir = new Vector3(UnityEngine.Mathf.Cos(angle), UnityEngine.Mathf.Sin(angle), 0f) * radius;
            Vector3 pos2 = pos + dir;

            // The hit-by-pitch checks use the unreflected point; when hitHand is null, neither
            // comparison holds.
            if (pos2.x > hbpMax && hitHand == HitHand.RIGHT)
            {
                return PitchLocationUtils.Center(PitchLocation.B8);
            }

            if (pos2.x < hbpMin && hitHand == HitHand.LEFT)
            {
                return PitchLocationUtils.Center(PitchLocation.B9);
            }

            // An axis that leaves the bounds has its offset mirrored; e.g. x at xMax with offset
            // +0.1 ends at xMax - 0.1. A radius larger than the span can still leave the result
            // outside.
            if (pos2.x < xMin || pos2.x > xMax)
            {
                dir.x = dir.x * -1f;
            }
            if (pos2.y < yMin || pos2.y > yMax)
            {
                dir.y = dir.y * -1f;
            }
            pos2 = pos + dir;
            return pos2;
        }

        public int GetPitchDifficulty(PitchType type, int ball, int strike)
        {
            var ballCount = BallCountUtils.ToBallCount(ball, strike);
            // Throws if the type has no row, unlike GetPitchTypeTrait, which falls back.
            return pitchDifficulty[type][(int)ballCount];
        }

        public PitchTypeTrait GetPitchTypeTrait(PitchType type)
        {
            if (pitchTypeTraits.ContainsKey(type))
                return pitchTypeTraits[type];
            else
                return pitchTypeTraits[PitchType.FASTBALL];
        }

        public float GetSwingProbability(PitchType type, PitchLocation location, int ball, int strike)
        {
            var ballCount = BallCountUtils.ToBallCount(ball, strike);
            var v1 = GetPitchTypeTrait(type).GetSwingProbability(location);
            // Strike and ball locations get separate count adjustments; e.g. a base of 0.6 plus
            // 0.5 is clamped to 1.
            if (PitchLocationUtils.IsStrike(location))
            {
                v1 += strikeSwingDeltas[ballCount];
            }
            else
            {
                v1 += ballSwingDeltas[ballCount];
            }
            return UnityEngine.Mathf.Clamp01(v1);
        }

        public float GetMissProbability(PitchType type, PitchLocation location, int ball, int strike, PitchTimeDecision decision)
        {
            var ballCount = BallCountUtils.ToBallCount(ball, strike);
            var v1 = GetPitchTypeTrait(type).GetMissProbability(location);
            // Both factors scale the base; e.g. 0.4 * 1.2 * 1.5 = 0.72. The 0.9 cap also applies
            // to hit-by-pitch locations, whose base is 1.
            v1 *= missFactors[ballCount];
            v1 *= pitchTimeDecisionTraits[decision].missFactor;
            return UnityEngine.Mathf.Clamp(v1, 0f, 0.9f);
        }

        public SimulationTable<OffensiveTaticsRubric> GetOffensiveTaticsRubrics(PlayerGrade grade, OffensiveTactics tatics)
        {
            if (offensiveTaticsRubricTables.ContainsKey(grade))
            {
                // Returns null for an unknown grade or for a tactic outside these four.
                switch (tatics)
                {
                    case OffensiveTactics.POWER:
                        return offensiveTaticsRubricTables[grade].powerTable;
                    case OffensiveTactics.PUSH:
                        return offensiveTaticsRubricTables[grade].pushTable;
                    case OffensiveTactics.PULL:
                        return offensiveTaticsRubricTables[grade].pullTable;
                    case OffensiveTactics.CONTACT:
                        return offensiveTaticsRubricTables[grade].contactTable;
                }
            }
            return null;
        }
    }
}
