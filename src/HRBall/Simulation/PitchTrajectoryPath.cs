/*
 * Records a simulated pitch as positions sampled every timeInterval until the ball passes z =
 * maxZ, then answers time and position queries by linear interpolation between samples.
 * GetTimeAtPositionZ and GetPositionAtTime convert between depth and time, and decisionPos is the
 * interpolated point where the path crosses z = 0. SetComparison pairs this path with another and
 * precomputes maxDistanceTime and estimateFactor. GetEstimatedDecisionPosAtTime then uses them to
 * predict the crossing point from the gap between the two paths at equal depth.
 */
using System;
using System.Collections.Generic;

namespace HRBall.Simulation
{
    using PitchType = DataModel.PitchType;
    using PitchLocation = DataModel.PitchLocation;
    using PitchLocationUtils = DataModel.PitchLocationUtils;

    public class PitchTrajectoryPath
    {
        /// <summary>
        /// Spacing between stored samples, in the simulator's time units; sample i is at time i *
        /// timeInterval.
        /// </summary>
        const float timeInterval = 0.01f;
        const float maxZ = 5.0f;

        PitchTrajectoryPath comparison = null;
        float maxDistanceTime = 0;
        float estimateFactor = 1.0f;

        public readonly PitchType pitchType;
        public readonly PitchLocation pitchLocation;
        public readonly float velocity;
        public readonly List<UnityEngine.Vector3> positions;
        public readonly UnityEngine.Vector3 decisionPos;

        public PitchTrajectoryPath(TrajectorySimulator simulator, PitchLocation location, PitchType pitchType)
        {
            var positions = new List<UnityEngine.Vector3>();
            // Simulator steps per stored sample; e.g. a DeltaTime of 0.001 gives 10 steps.
            int simInterval = UnityEngine.Mathf.RoundToInt(timeInterval / simulator.DeltaTime);

            // Read before any step, so this is the launch speed, scaled by 3.6, the reverse of the
            // division by 3.6 that callers apply when they build the simulator velocity.
            this.velocity = simulator.Velocity.magnitude * 3.6f;

            UnityEngine.Vector3 pos;
            // Each sample is stored before stepping, so the first entry is the start position and
            // the last is the final one whose z is still at most maxZ.
            while ((pos = simulator.Position).z <= maxZ)
            {
                positions.Add(pos);
                for (int i = 0; i < simInterval; i++)
                {
                    simulator.Next();
                }
            }

            this.pitchType = pitchType;
            this.pitchLocation = location;
            // positions must be assigned before the next line, because GetTimeAtPositionZ and
            // GetPositionAtTime read this.positions.
            this.positions = positions;
            this.decisionPos = GetPositionAtTime(GetTimeAtPositionZ(0.0f));
        }

        public UnityEngine.Vector3 lastPosition
        {
            // Needs at least one sample; the list is empty when the simulator starts beyond maxZ.
            get { return positions[positions.Count - 1]; }
        }

        public static UnityEngine.Vector3 GetPositionAtTime(List<UnityEngine.Vector3> positions, float elapsedTime)
        {
            // Times past the second-to-last sample return the last sample. E.g. elapsedTime 0.025
            // gives index 2 and t 0.5, the midpoint of samples 2 and 3.
            int index = UnityEngine.Mathf.FloorToInt(elapsedTime / timeInterval);
            if (index < positions.Count - 1)
            {
                float t = elapsedTime / timeInterval - index;
                UnityEngine.Vector3 pos = UnityEngine.Vector3.Lerp(positions[index], positions[index + 1], t);
                return pos;
            }
            else
            {
                return positions[positions.Count - 1];
            }
        }

        public void SetComparison(PitchTrajectoryPath path)
        {
            this.comparison = path;
            // Passing null clears the comparison but leaves maxDistanceTime and estimateFactor at
            // their old values; GetEstimatedDecisionPosAtTime then ignores them.
            if (comparison == null)
                return;

            float maxDistance = 0.0f;
            maxDistanceTime = 0.0f;

            // Scans at most the first 100 samples, stopping once this path passes z = 0, and keeps
            // the time at which the two paths, compared at the same depth, are farthest apart.
            for (int i = 0; i < 100; i++)
            {
                float time = timeInterval * i;
                UnityEngine.Vector3 pos = GetPositionAtTime(time);
                if (pos.z > 0.0f)
                    break;

                UnityEngine.Vector3 pos2 = path.GetPositionAtTime(path.GetTimeAtPositionZ(pos.z));
                float distance = UnityEngine.Vector3.Distance(pos, pos2);
                if (distance > maxDistance)
                {
                    this.maxDistanceTime = time;
                    maxDistance = distance;
                }
            }

            UnityEngine.Vector3 p1 = PitchLocationUtils.Center(PitchLocation.S4);
            // Above the S4 centre the factor falls linearly from 1 to 0.3 at B1's top edge; e.g. a
            // height halfway there gives 1 - 0.35 = 0.65. At or below the centre it stays 1.
            if (this.decisionPos.y > p1.y)
            {
                float v1 = this.decisionPos.y - p1.y;
                float v2 = PitchLocationUtils.GetRect(PitchLocation.B1).yMax - p1.y;
                float v3 = v1 / v2 * 0.7f;
                estimateFactor = 1.0f - v3;
            }
            else
            {
                estimateFactor = 1.0f;
            }
        }

        public UnityEngine.Vector3 GetPositionAtTime(float elapsedTime)
        {
            return GetPositionAtTime(this.positions, elapsedTime);
        }

        public UnityEngine.Vector3 GetEstimatedDecisionPosAtTime(float elapsedTime)
        {
            // The estimate applies only before this path reaches z = 0; afterwards, or with no
            // comparison, the plain decisionPos is returned.
            if (comparison != null && GetPositionAtTime(elapsedTime).z < 0.0f)
            {
                // Because of this clamp, the estimate stays fixed at its maxDistanceTime value for
                // all earlier times.
                elapsedTime = UnityEngine.Mathf.Max(elapsedTime, maxDistanceTime);
                UnityEngine.Vector3 pos1 = this.GetPositionAtTime(elapsedTime);
                UnityEngine.Vector3 pos2 = comparison.GetPositionAtTime(comparison.GetTimeAtPositionZ(pos1.z));
                UnityEngine.Vector3 estimatedPos = decisionPos + (pos1 - pos2) * estimateFactor;
                return estimatedPos;
            }
            else
            {
                return decisionPos;
            }
        }

        public float GetTimeAtPositionZ(float z)
        {
            int count = positions.Count;
            int index = -1;
            for (int i = 0; i < count; i++)
            {
                UnityEngine.Vector3 pos = positions[i];
                // Takes the first sample at or past z, so it relies on z growing along the path.
                if (pos.z >= z)
                {
                    index = i;
                    break;
                }
            }
            if (index == -1)
                return Single.PositiveInfinity;
            else if (index == 0)
                return 0;
            else
            {
                // E.g. samples 3 and 4 at z -0.2 and 0.2 with z 0 give (3 + 0.5) * 0.01 = 0.035.
                float time = (index - 1) + UnityEngine.Mathf.InverseLerp(positions[index - 1].z, positions[index].z, z);
                time *= timeInterval;
                return time;
            }
        }
    }
}
