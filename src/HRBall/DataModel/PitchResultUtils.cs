/*
 * Declares the pitch result attribute and the helpers that read it. ToPitchResult turns a tactic
 * result's generic outcome into a fielder-specific PitchResult using the result code and fielder.
 * The remaining extensions answer classification questions by reflecting on the enum member's
 * attribute; a few use direct comparisons, and one provides labels for balls, strikes and fouls.
 */
using System;

namespace HRBall.DataModel {
    /// <summary>
    /// Members that omit a flag inherit these defaults, so an empty [PitchResult()] is a swing with
    /// no foul, home run or bunt.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class PitchResultAttribute : Attribute {
        public BattedBallType BattedBall;
        public IngamePosition Fielder;
        public bool Swing = true;  // Bじゃなければ基本スイングあり
        public bool Foul = false;
        public bool HR = false;
        public bool Bunt = false;  // バントかどうか
    }
    
    public static class PitchResultUtils {
        /// <summary>
        /// Public, unlike the other utils' lookups, so callers can read several flags from one
        /// reflection call, as IsBuntFoul does. Each PitchResult member shown carries the
        /// attribute.
        /// </summary>
        public static PitchResultAttribute GetAttribute(this PitchResult code) {
            return Attribute.GetCustomAttribute(typeof(PitchResult).GetField(code.ToString()), typeof(PitchResultAttribute)) as PitchResultAttribute;
        }

        /// <summary>
        /// Only INPLAY, G_FOUL, F_FOUL, BUNT_INPLAY and BUNT_FOUL are rewritten; every other pitch
        /// result, including ones that are already specific, passes through unchanged at the end.
        /// Branches that switch on the fielder read fielder.Value, so the tactic result must name a
        /// fielder there.
        /// </summary>
        public static PitchResult ToPitchResult(TacticResult tacticResult) {
            // For a ball in play, the result code picks the family and the fielder picks the
            // member. Codes with no case here, such as GDP, SF, IPHR or the error codes, leave the
            // switch and return INPLAY unchanged.
            if (tacticResult.pitchResult == PitchResult.INPLAY) {
                switch (tacticResult.resultCode) {
                    case PaResultCode.IFFO:
                        // Foul fly outs to C or B3 get their own member; B1, B2 and any other
                        // fielder become B1_FFO.
                        switch (tacticResult.fielder.Value) {
                            case IngamePosition.C:
                                return PitchResult.C_FFO;
                            case IngamePosition.B3:
                                return PitchResult.B3_FFO;
                            case IngamePosition.B1:
                            case IngamePosition.B2:
                            default:
                                return PitchResult.B1_FFO;  // 複数いるがしれっと適当に
                        }
                    case PaResultCode.OFFO:
                        switch (tacticResult.fielder.Value) {
                            case IngamePosition.LF:
                                return PitchResult.LF_FFO;
                            case IngamePosition.RF:
                            default:
                                return PitchResult.RF_FFO;  // 複数いるがしれっと適当に
                        }
                    case PaResultCode.IFH:
                    case PaResultCode.GO:
                        // An infield hit and a ground out share the grounder members: a grounder
                        // fielded by SS becomes SS_G, and one fielded by the pitcher, catcher or
                        // anyone else unlisted becomes P_G.
                        switch (tacticResult.fielder.Value) {
                            case IngamePosition.B3:
                                return PitchResult.B3_G;
                            case IngamePosition.SS:
                                return PitchResult.SS_G;
                            case IngamePosition.B2:
                                return PitchResult.B2_G;
                            case IngamePosition.B1:
                                return PitchResult.B1_G;
                            default:
                                return PitchResult.P_G;  // しれっと適当に pitcher
                        }
                    case PaResultCode.LO:
                        // Line outs to an unlisted fielder fall back to B2_L.
                        switch (tacticResult.fielder.Value) {
                            case IngamePosition.B3:
                                return PitchResult.B3_L;
                            case IngamePosition.SS:
                                return PitchResult.SS_L;
                            case IngamePosition.B2:
                                return PitchResult.B2_L;
                            case IngamePosition.B1:
                                return PitchResult.B1_L;
                            default:
                                return PitchResult.B2_L;  // しれっと適当に
                        }
                    case PaResultCode.PFO:
                        switch (tacticResult.fielder.Value) {
                            case IngamePosition.B3:
                                return PitchResult.L_PF;
                            case IngamePosition.B1:
                                return PitchResult.R_PF;
                            case IngamePosition.B2:
                            default:
                                return PitchResult.C_PF;  // しれっと適当に
                        }
                    case PaResultCode.H1:
                    case PaResultCode.H2:
                    case PaResultCode.H3:
                    case PaResultCode.AO:
                        // Singles through triples and fly outs share the fly members, chosen by B3
                        // and B1, with C_F for every other fielder.
                        switch (tacticResult.fielder.Value) {
                            case IngamePosition.B3:
                                return PitchResult.L_F;
                            case IngamePosition.B1:
                                return PitchResult.R_F;
                            case IngamePosition.B2:
                            default:
                                return PitchResult.C_F;  // しれっと適当に
                        }
                    case PaResultCode.HR:
                        // Home runs take their side from the outfielder and default to C_HR.
                        switch (tacticResult.fielder.Value) {
                            case IngamePosition.LF:
                                return PitchResult.L_HR;
                            case IngamePosition.RF:
                                return PitchResult.R_HR;
                            case IngamePosition.CF:
                            default:
                                return PitchResult.C_HR;  // しれっと適当に
                        }
                }
            }
            else if (tacticResult.pitchResult == PitchResult.G_FOUL) {
                // Ground fouls split by fielder: B3 means the left side and every other fielder
                // the right.
                switch (tacticResult.fielder.Value) {
                    case IngamePosition.B3:
                        return PitchResult.L_G_FOUL;
                    case IngamePosition.B1:
                    default:
                        return PitchResult.R_G_FOUL;
                }
            }
            else if (tacticResult.pitchResult == PitchResult.F_FOUL) {
                // Fly fouls to LF go left; RF and every other fielder go right.
                switch (tacticResult.fielder.Value) {
                    case IngamePosition.LF:
                        return PitchResult.L_F_FOUL;
                    case IngamePosition.RF:
                    default:
                        return PitchResult.R_F_FOUL;
                }
            }
            else if (tacticResult.pitchResult == PitchResult.BUNT_INPLAY) {
                // A foul pop-out on a bunt always becomes C_BUNT_FFO without reading the fielder;
                // any code other than IFFO or PFO, such as a sacrifice, becomes BUNT_G.
                switch (tacticResult.resultCode) {
                    case PaResultCode.IFFO:
                        return PitchResult.C_BUNT_FFO;
                    case PaResultCode.PFO:
                        switch (tacticResult.fielder.Value) {
                            case IngamePosition.B3:
                                return PitchResult.B3_BUNT_PFO;
                            case IngamePosition.B1:
                                return PitchResult.B1_BUNT_PFO;
                            default:
                                return PitchResult.P_BUNT_PFO;  // しれっと適当に pitcher
                        }
                    default:
                        return PitchResult.BUNT_G;
                }
            }
            else if (tacticResult.pitchResult == PitchResult.BUNT_FOUL) {
                // Bunt fouls off B3 stay on that side; all others become B1_BUNT_FOUL.
                switch (tacticResult.fielder.Value) {
                    case IngamePosition.B3:
                        return PitchResult.B3_BUNT_FOUL;
                    case IngamePosition.B1:
                    default:
                        return PitchResult.B1_BUNT_FOUL;
                }
            }
            // Pass-through for balls, strikes, misses and results already in specific form.
            return tacticResult.pitchResult;
        }

        public static BattedBallType GetBatterBallType(this PitchResult code) {
            return GetAttribute(code).BattedBall;
        }
        public static bool IsGrounder(this PitchResult code) {
            return GetBatterBallType(code) == BattedBallType.Grounder;
        }
        public static bool IsLiner(this PitchResult code) {
            return GetBatterBallType(code) == BattedBallType.Liner;
        }
        public static bool IsPopFly(this PitchResult code) {
            return GetBatterBallType(code) == BattedBallType.PopFly;
        }
        public static bool IsFly(this PitchResult code) {
            return GetBatterBallType(code) == BattedBallType.Fly;
        }
        public static bool IsOutfieldHit(this PitchResult code) {
            return GetBatterBallType(code) == BattedBallType.OutfieldHit;
        }
        /// <summary>
        /// Returns null for results whose attribute has BattedBall None, so callers can tell batted
        /// pitches from unbatted ones.
        /// </summary>
        public static IngamePosition? GetFielder(this PitchResult code) {
            if (GetBatterBallType(code) == BattedBallType.None) {
                return null;
            }
            return GetAttribute(code).Fielder;
        }

        /// <summary>
        /// Refined bunt results such as B3_BUNT_FOUL report false here, while BUNT_MISS and
        /// BUNT_FOUL report true.
        /// </summary>
        public static bool IsSwing(this PitchResult code) {
            return GetAttribute(code).Swing;
        }
        public static bool IsFoul(this PitchResult code) {
            return GetAttribute(code).Foul;
        }
        /// <summary>
        /// Only L_HR, C_HR and R_HR set the flag, so INPLAY before refinement reports false even on
        /// a home run.
        /// </summary>
        public static bool IsHR(this PitchResult code) {
            return GetAttribute(code).HR;
        }
        public static bool IsBunt(this PitchResult code) {
            return GetAttribute(code).Bunt;
        }

        /// <summary>
        /// HBP is not counted as a ball here; IsHBP checks it separately.
        /// </summary>
        public static bool IsB(this PitchResult code) {
            return code == PitchResult.B;
        }
        public static bool IsHBP(this PitchResult code) {
            return code == PitchResult.HBP;
        }
        /// <summary>
        /// True for BUNT_FOUL, B3_BUNT_FOUL, B1_BUNT_FOUL and C_BUNT_FFO, the members that set both
        /// Bunt and Foul.
        /// </summary>
        public static bool IsBuntFoul(this PitchResult code) {
            var attribute = code.GetAttribute();
            return attribute.Bunt && attribute.Foul;
        }
        /// <summary>
        /// Fouls are not counted as strikes here; only looking, swinging and missed-bunt strikes
        /// are.
        /// </summary>
        public static bool IsS(this PitchResult code) {
            return code == PitchResult.LOOKING_S || code == PitchResult.SWINGING_S || code == PitchResult.BUNT_MISS;
        }

        /// <summary>
        /// Labels exist only for balls, hit-by-pitch, the two plain strikes and the fouls, which
        /// all share one key; in-play, bunt and home-run results fall through to null.
        /// </summary>
        public static string ToLocalization(this PitchResult code) {
            switch (code) {
                case PitchResult.B: return Localization.Get("mini_strikeout_text06");
                case PitchResult.HBP: return Localization.Get("result_normal_pitchHit");
                case PitchResult.LOOKING_S: return Localization.Get("mini_homerun_text06");
                case PitchResult.SWINGING_S: return Localization.Get("mini_strikeout_text03");

                case PitchResult.G_FOUL: return Localization.Get("result_normal_foul");
                case PitchResult.F_FOUL: return Localization.Get("result_normal_foul");
                case PitchResult.L_G_FOUL: return Localization.Get("result_normal_foul");
                case PitchResult.L_F_FOUL: return Localization.Get("result_normal_foul");
                case PitchResult.R_G_FOUL: return Localization.Get("result_normal_foul");
                case PitchResult.R_F_FOUL: return Localization.Get("result_normal_foul");

                case PitchResult.C_FFO: return Localization.Get("result_normal_foul");
                case PitchResult.B3_FFO: return Localization.Get("result_normal_foul");
                case PitchResult.LF_FFO: return Localization.Get("result_normal_foul");
                case PitchResult.B1_FFO: return Localization.Get("result_normal_foul");
                case PitchResult.RF_FFO: return Localization.Get("result_normal_foul");
            }
            return null;
        }
    }
    
}
