/*
 * Declares the attribute that classifies each plate appearance result, along with extension
 * methods that read it. Every predicate finds the attribute by reflecting on the enum field named
 * by the code, so each call repeats that lookup; each PaResultCode member shown carries the
 * attribute.
 */
using System;

namespace HRBall.DataModel {
    /// <summary>
    /// Unset fields keep these defaults, so a bare [PaResultCode] means an at-bat with no hit, out,
    /// walk or error.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class PaResultCodeAttribute : Attribute {
        public BattedBallType BattedBall;
        public int Hit = 0;
        public int Out = 0;
        public bool AB = true;
        public bool Walk = false;
        public bool SO = false;
        public bool Error = false;
        public bool Foul = false;
    }
    
    public static class PaResultCodeUtils {
        private static PaResultCodeAttribute GetAttribute(PaResultCode code) {
            return Attribute.GetCustomAttribute(typeof(PaResultCode).GetField(code.ToString()), typeof(PaResultCodeAttribute)) as PaResultCodeAttribute;
        }
        
        /// <summary>
        /// True for any code with Out = 0 (hits, walks, errors, fielder's choices, NONE and SYSTEM)
        /// and for the two sacrifices; GDP, with Out = 2, gives false.
        /// </summary>
        public static bool IsPositiveToOffense(this PaResultCode code) {
            return code == PaResultCode.SH || code == PaResultCode.SF || GetAttribute(code).Out == 0;
        }
        public static bool IsAB(this PaResultCode code) {
            return GetAttribute(code).AB;
        }
        public static int GetHitBase(this PaResultCode code) {
            return GetAttribute(code).Hit;
        }
        public static bool IsH(this PaResultCode code) {
            return GetAttribute(code).Hit > 0;
        }
        public static bool IsXbh(this PaResultCode code) {
            return GetAttribute(code).Hit > 1;  // XBHに単打は含まれない
        }
        /// <summary>
        /// Hit == 4 holds for both HR and IPHR.
        /// </summary>
        public static bool IsHR(this PaResultCode code) {
            return GetAttribute(code).Hit == 4;
        }
        public static bool IsB(this PaResultCode code) {
            return GetAttribute(code).Walk;
        }
        public static bool IsOut(this PaResultCode code) {
            return GetAttribute(code).Out > 0;
        }
        /// <summary>
        /// Counts outs on fly, pop-fly and liner codes, so AO, PFO, LO, both foul-fly outs, LDP,
        /// LTP and SF qualify, while grounder outs do not.
        /// </summary>
        public static bool IsAO(this PaResultCode code) {
            return GetAttribute(code).Out > 0 && (GetBattedBallType(code) == BattedBallType.Fly || GetBattedBallType(code) == BattedBallType.PopFly || GetBattedBallType(code) == BattedBallType.Liner);
        }
        public static bool IsE(this PaResultCode code) {
            return GetAttribute(code).Error;
        }
        public static bool IsSO(this PaResultCode code) {
            return GetAttribute(code).SO;
        }
        /// <summary>
        /// Triple plays also satisfy Out &gt;= 2.
        /// </summary>
        public static bool IsDP(this PaResultCode code) {
            return GetAttribute(code).Out >= 2;
        }
        public static bool IsFoulFly(this PaResultCode code) {
            return GetAttribute(code).Foul;
        }
        /// <summary>
        /// True for every code whose attribute names a batted ball type other than None, so hits,
        /// outs and errors on the ball all count.
        /// </summary>
        public static bool IsBatted(this PaResultCode code) {
            return GetBattedBallType(code) != BattedBallType.None;
        }
        public static BattedBallType GetBattedBallType(this PaResultCode code) {
            return GetAttribute(code).BattedBall;
        }
        public static bool IsGrounder(this PaResultCode code) {
            return GetBattedBallType(code) == BattedBallType.Grounder;
        }
        public static bool IsLiner(this PaResultCode code) {
            return GetBattedBallType(code) == BattedBallType.Liner;
        }
        public static bool IsFly(this PaResultCode code) {
            return GetBattedBallType(code) == BattedBallType.Fly;
        }
        public static bool IsPopFly(this PaResultCode code) {
            return GetBattedBallType(code) == BattedBallType.PopFly;
        }
    }
}
