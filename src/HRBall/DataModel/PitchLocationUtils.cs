/*
 * Reads each pitch zone's rectangle from its attribute and builds geometry on top of it: random
 * points inside a zone, containment, centers, distances, mirroring, and mapping an arbitrary point
 * back to a zone. The strike, ball and hit-by-pitch arrays classify zones by membership rather
 * than by attribute.
 */
using System;
using System.Linq;

namespace HRBall.DataModel {
    
    [AttributeUsage(AttributeTargets.Field)] public class RectAttribute : Attribute {
        public UnityEngine.Rect Rect;
        /// <summary>
        /// Attribute arguments cannot be a Rect, so the four floats are passed in and packed into
        /// one here.
        /// </summary>
        public RectAttribute(float x, float y, float width, float height) {
            Rect = new UnityEngine.Rect(x, y, width, height);
        }
    }
    
    public static class PitchLocationUtils {
        public static readonly PitchLocation[] Strikes = new PitchLocation[] {
            PitchLocation.S0, PitchLocation.S1, PitchLocation.S2,
            PitchLocation.S3, PitchLocation.S4, PitchLocation.S5,
            PitchLocation.S6, PitchLocation.S7, PitchLocation.S8
        };
        /// <summary>
        /// Balls includes B8 and B9, so those two zones count both as balls and as hit-by-pitch
        /// zones.
        /// </summary>
        public static readonly PitchLocation[] Balls = new PitchLocation[] {
            PitchLocation.B0, PitchLocation.B1, PitchLocation.B2,
            PitchLocation.B3, PitchLocation.B4, PitchLocation.B5,
            PitchLocation.B6, PitchLocation.B7, PitchLocation.B8, PitchLocation.B9
        };
        public static readonly PitchLocation[] HitByPitches = new PitchLocation[] {
            PitchLocation.B8, PitchLocation.B9
        };

        private static RectAttribute GetAttribute(PitchLocation code) {
            return Attribute.GetCustomAttribute(typeof(PitchLocation).GetField(code.ToString()), typeof(RectAttribute)) as RectAttribute;
        }
        public static UnityEngine.Rect GetRect(this PitchLocation code) {
            return GetAttribute(code).Rect;
        }

        /// <summary>
        /// Lerping with t in 0.1 to 0.9 keeps the point out of the outer tenth on each side; for
        /// S4, x spans -0.1 to 0.1, so the chosen x falls in -0.08 to 0.08.
        /// </summary>
        public static UnityEngine.Vector2 Random(this PitchLocation code) {
            var rect = GetRect(code);
            var x = UnityEngine.Mathf.Lerp(rect.xMin, rect.xMax, UnityEngine.Random.Range(0.1f, 0.9f));
            var y = UnityEngine.Mathf.Lerp(rect.yMin, rect.yMax, UnityEngine.Random.Range(0.1f, 0.9f));
            return new UnityEngine.Vector2(x, y);
        }

        public static bool Contains(this PitchLocation code, UnityEngine.Vector2 pos) {
            return GetRect(code).Contains(pos);
        }
        public static bool Contains(this PitchLocation code, float x, float y) {
            return GetRect(code).Contains(new UnityEngine.Vector2(x, y));
        }
        /// <summary>
        /// The Vector2 center converts to a Vector3 with z = 0.
        /// </summary>
        public static UnityEngine.Vector3 Center(this PitchLocation code) {
            return GetRect(code).center;
        }
        public static float Distance(this PitchLocation code, float x, float y) {
            return UnityEngine.Vector2.Distance(GetRect(code).center, new UnityEngine.Vector2(x, y));
        }

        /// <summary>
        /// A point inside some zone returns the first zone in declaration order that contains it;
        /// for example, (0, 0.8) gives S4. Otherwise the nearest zone center wins, skipping B8 and
        /// B9; for (0, 2.0) that is B1, whose center (0, 1.2045) is closest.
        /// </summary>
        public static PitchLocation FromPosition(float x, float y) {
            foreach (PitchLocation location in Enum.GetValues(typeof(PitchLocation))) {
                if (Contains(location, x, y)) return location;
            }
            // The B0 seed is replaced by the first candidate, since any finite distance beats
            // float.MaxValue; on a tie the earlier zone is kept.
            var closestLocation = PitchLocation.B0;
            var closestDistance = float.MaxValue;
            foreach (PitchLocation location in Enum.GetValues(typeof(PitchLocation))) {
                if (IsHitByPitch(location)) continue;  // デッドボールは除外
                var distance = Distance(location, x, y);
                if (distance < closestDistance) {
                    closestDistance = distance;
                    closestLocation = location;
                }
            }
            return closestLocation;
        }

        public static bool IsStrike(this PitchLocation location) { return Array.IndexOf(Strikes, location) >= 0; }
        public static bool IsBall(this PitchLocation location) { return Array.IndexOf(Balls, location) >= 0; }
        public static bool IsHitByPitch(this PitchLocation location) { return Array.IndexOf(HitByPitches, location) >= 0; }

        /// <summary>
        /// Mirrors a zone across x = 0: each pair's rectangles have negated x ranges, for example
        /// S0 at 0.1 to 0.3 and S2 at -0.3 to -0.1. Center-column zones S1, S4, S7, B1 and B6
        /// return themselves.
        /// </summary>
        public static PitchLocation GetOpposite(this PitchLocation location) {
            switch (location) {
                case PitchLocation.B0:
                    return PitchLocation.B2;
                case PitchLocation.B2:
                    return PitchLocation.B0;
                case PitchLocation.B3:
                    return PitchLocation.B4;
                case PitchLocation.B4:
                    return PitchLocation.B3;
                case PitchLocation.B5:
                    return PitchLocation.B7;
                case PitchLocation.B7:
                    return PitchLocation.B5;
                case PitchLocation.B8:
                    return PitchLocation.B9;
                case PitchLocation.B9:
                    return PitchLocation.B8;

                case PitchLocation.S0:
                    return PitchLocation.S2;
                case PitchLocation.S2:
                    return PitchLocation.S0;
                case PitchLocation.S3:
                    return PitchLocation.S5;
                case PitchLocation.S5:
                    return PitchLocation.S3;
                case PitchLocation.S6:
                    return PitchLocation.S8;
                case PitchLocation.S8:
                    return PitchLocation.S6;
            }
            return location;
        }
    }
    
}
