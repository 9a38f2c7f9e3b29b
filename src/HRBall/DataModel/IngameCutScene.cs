/*
 * Chooses which in-game cut scenes to show for a plate appearance and builds the localized caption
 * for each. Members of the IngameCutScenes enum carry a CutSceneAttribute whose type, fielder,
 * result code, tag-up, bunt and perfect-hit fields act as filters. Random reads those attributes
 * by reflection and picks at random among the matches. GetCutSceneWithText maps a result to at
 * most one batted-ball scene, then to scenes for the base plays in its fieldings, then to one home
 * scene for the remaining runnings with the r flag. IngameCutSceneWithText pairs each chosen scene
 * with its text, the fielder and whether it favours the offense.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HRBall.DataModel
{
    /// <summary>
    /// Filter data read by reflection from IngameCutScenes members. Fielder, ExceptFielder and
    /// ResultCode are matched by substring, so one string can list several enum names.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class CutSceneAttribute : System.Attribute
    {
        public CutSceneTypes Type;
        public String Fielder;
        public String ExceptFielder;
        public String ResultCode;
        /// <summary>
        /// Set of runners that every tagging-up runner must belong to for this scene to match; see
        /// MatchesTagUp.
        /// </summary>
        public Runners TagUp = Runners.B_123;
        /// <summary>
        /// Bunt scenes are offered only for bunt swings, and they then take priority over the other
        /// matches in Random.
        /// </summary>
        public bool Bunt = false;
        /// <summary>
        /// When set, Random drops this scene if the last swing decision was PERFECT.
        /// </summary>
        public bool ExcludePerfectHit = false;

        /// <summary>
        /// A null or empty Fielder accepts any position. Otherwise the position's enum name must
        /// occur in Fielder, and it must not occur in ExceptFielder.
        /// </summary>
        public bool MatchesFielder(IngamePosition fielder)
        {
            if (!string.IsNullOrEmpty(Fielder) && !Fielder.Contains(fielder.ToString()))
                return false;

            if (!string.IsNullOrEmpty(ExceptFielder) && ExceptFielder.Contains(fielder.ToString()))
                return false;

            return true;
        }

        /// <summary>
        /// A null or empty ResultCode accepts every code.
        /// </summary>
        public bool MatchesResultCode(PaResultCode resultCode)
        {
            if (!string.IsNullOrEmpty(ResultCode) && !ResultCode.Contains(resultCode.ToString()))
                return false;

            return true;
        }

        /// <summary>
        /// Every runner present in the given set must also be in TagUp; an empty set matches
        /// trivially.
        /// </summary>
        public bool MatchesTagUp(Runners runners)
        {
            foreach (Runner runner in System.Enum.GetValues(typeof(Runner)))
            {
                if (RunnersUtils.IsRunnerExists(runners, runner) && !RunnersUtils.IsRunnerExists(TagUp, runner))
                    return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Inputs for picking the home run scene. Only whether bHRAfter is null is read, and a non-null
    /// value selects an after-home-run scene.
    /// </summary>
    public class IngameCutSceneExtraInfo
    {
        public PitchHand pitchHand;
        public HitHand hitHand;
        public PitchLocation pitchLocation;
        public bool? bHRAfter = null;
    }

    /// <summary>
    /// The three constructors cover three cases: a base play built from one fielding and running, a
    /// batted-ball scene keyed by fielder, and a home scene shared by several runnings.
    /// </summary>
    public class IngameCutSceneWithText
    {
        public IngameCutScenes CutScene { get; private set; }
        public string Text { get; private set; }
        public bool IsPositiveToOffense { get; private set; }
        public IngamePosition? Fielder { get; private set; }
        public Fielding Fielding { get; private set; }
        public List<Running> Runnings { get; private set; }
        /// <summary>
        /// Last entry of Runnings. It is null when the fielder-only constructor left Runnings
        /// unset.
        /// </summary>
        public Running Running
        {
            get { return Runnings != null && Runnings.Count > 0? Runnings[Runnings.Count-1] : null; }
        }

        public int? Runner
        {
            get { return Running == null? (int?)null : Running.player; }
        }

        /// <summary>
        /// fielding.fieldingBase must have a value, because .Value throws otherwise. The text uses
        /// the safe or out key formatted with the localized base name, and the play counts as
        /// positive for the offense when the runner is safe.
        /// </summary>
        public IngameCutSceneWithText(IngameCutScenes cutscene, Fielding fielding, Running running)
        {
            Base b = fielding.fieldingBase.Value;

            CutScene = cutscene;
            Text = string.Format(Localization.Get(!running.IsOut ? "cutscene_base_safe" : "cutscene_base_out"), LocalizationAttribute.GetLocalizedString(b));
            IsPositiveToOffense = !running.IsOut;
            Fielder = fielding.position;
            Fielding = fielding;

            Runnings = new List<Running>();
            Runnings.Add(running);
        }

        /// <summary>
        /// For H1 and XBH scenes the three outfielders get their own localized names, and every
        /// other case uses the generic position name. The scene must carry a CutSceneAttribute,
        /// since .Type is read without a null check.
        /// </summary>
        public IngameCutSceneWithText(IngameCutScenes cutscene, IngamePosition fielder)
        {
            string fielderName;
            switch (cutscene.GetAttribute().Type)
            {
                case CutSceneTypes.H1:
                case CutSceneTypes.XBH:
                    switch (fielder)
                    {
                        case IngamePosition.LF:
                            fielderName = Localization.Get("common_position_batter_left_1");
                            break;
                        case IngamePosition.CF:
                            fielderName = Localization.Get("common_position_batter_center_1");
                            break;
                        case IngamePosition.RF:
                            fielderName = Localization.Get("common_position_batter_right_1");
                            break;
                        default:
                            fielderName = I18nUtils.ToLocalizedString(fielder, false);
                            break;
                    }
                    break;
                default:
                    fielderName = I18nUtils.ToLocalizedString(fielder, false);
                    break;
            }

            CutScene = cutscene;
            // The scene's localized string is used as a format with the fielder name as {0}, and a
            // missing string yields empty text.
            Text = string.Format((LocalizationAttribute.GetLocalizedString(cutscene)) ?? string.Empty, fielderName);
            IsPositiveToOffense = IsCutScenePositiveToOffense(cutscene);
            Fielder = fielder;
        }

        /// <summary>
        /// Safe or out wording and the offense flag come from runnings[0], so the list must be
        /// non-empty, while the Running property reports the last entry.
        /// </summary>
        public IngameCutSceneWithText(IngameCutScenes cutscene, IngamePosition fielder, Base b, List<Running> runnings)
        {
            CutScene = cutscene;
            Text = string.Format(Localization.Get(!runnings[0].IsOut ? "cutscene_base_safe" : "cutscene_base_out"), LocalizationAttribute.GetLocalizedString(b));
            IsPositiveToOffense = !runnings[0].IsOut;
            Fielder = fielder;
            Runnings = runnings;
        }

        /// <summary>
        /// BaseFielding, HomeIn and every type not listed, such as GO or AO, count as negative for
        /// the offense.
        /// </summary>
        private static bool IsCutScenePositiveToOffense(IngameCutScenes cutscene)
        {
            switch (cutscene.GetAttribute().Type)
            {
                case CutSceneTypes.H1:
                case CutSceneTypes.XBH:
                case CutSceneTypes.GE:
                case CutSceneTypes.LE:
                case CutSceneTypes.PFE:
                case CutSceneTypes.AE:
                case CutSceneTypes.HE:
                case CutSceneTypes.BB:
                case CutSceneTypes.HR:
                case CutSceneTypes.HRAfter:
                    return true;
                case CutSceneTypes.BaseFielding:
                case CutSceneTypes.HomeIn:
                default:
                    return false;
            }
        }
    }

    public static class IngameCutScenesUtils
    {
        /// <summary>
        /// Looks the member up by its enum name and returns null when it has no CutSceneAttribute.
        /// </summary>
        public static CutSceneAttribute GetAttribute(this IngameCutScenes cutscene)
        {
            System.Reflection.FieldInfo fieldInfo = typeof(IngameCutScenes).GetField(cutscene.ToString());
            return (CutSceneAttribute)System.Attribute.GetCustomAttribute(fieldInfo, typeof(CutSceneAttribute));
        }

        /// <summary>
        /// Falls back to BaseFielding when the member has no attribute.
        /// </summary>
        public static CutSceneTypes GetCutSceneType(this IngameCutScenes cutscene)
        {
            CutSceneAttribute attr = cutscene.GetAttribute();
            if (attr != null)
                return attr.Type;

            return CutSceneTypes.BaseFielding;
        }

        /// <summary>
        /// Keeps scenes of the requested type that pass every filter, and a null fielder,
        /// resultCode or tagUp disables that filter. With isBunt set and, say, 2 bunt matches and 5
        /// others, the pick is one of the 2. Without bunt matches the pick comes from the others,
        /// and at least one must exist, since indexing an empty list throws.
        /// UnityEngine.Random.Range with ints excludes its upper bound.
        /// </summary>
        public static IngameCutScenes Random(CutSceneTypes type, IngamePosition? fielder, PaResultCode? resultCode, Runners? tagUp, bool isBunt, bool isPerfectHit)
        {
            List<IngameCutScenes> cutscenes = new List<IngameCutScenes>();
            List<IngameCutScenes> buntCutscenes = null;

            if (isBunt)
                buntCutscenes = new List<IngameCutScenes>();

            foreach (IngameCutScenes value in System.Enum.GetValues(typeof(IngameCutScenes)))
            {
                CutSceneAttribute attr = value.GetAttribute();
                if (attr != null && type == attr.Type)
                {
                    if (fielder != null && !attr.MatchesFielder(fielder.Value))
                        continue;

                    if (resultCode != null && !attr.MatchesResultCode(resultCode.Value))
                        continue;

                    if (tagUp != null && !attr.MatchesTagUp(tagUp.Value))
                        continue;

                    if (isPerfectHit && attr.ExcludePerfectHit)
                        continue;

                    // Bunt-flagged scenes are collected only when buntCutscenes exists, so they
                    // are never chosen for a swing that is not a bunt.
                    if (attr.Bunt)
                    {
                        if (buntCutscenes != null)
                            buntCutscenes.Add(value);
                    }
                    else
                    {
                        cutscenes.Add(value);
                    }
                }
            }

            if (buntCutscenes != null && buntCutscenes.Count > 0)
                return buntCutscenes[UnityEngine.Random.Range(0, buntCutscenes.Count)];
            else
                return cutscenes[UnityEngine.Random.Range(0, cutscenes.Count)];
        }

        /// <summary>
        /// Handles only BB and HR. A walk always gets the BB scene with the catcher as fielder, and
        /// every other code yields an empty list.
        /// </summary>
        public static List<IngameCutSceneWithText> GetCutSceneWithText(TacticResult result, IngameCutSceneExtraInfo extraInfo)
        {
            List<IngameCutSceneWithText> list = new List<IngameCutSceneWithText>();

            switch(result.resultCode)
            {
                case PaResultCode.BB:
                    list.Add(new IngameCutSceneWithText(IngameCutScenes.BB, IngamePosition.C));
                    break;
                case PaResultCode.HR:
                    {
                        // With no after-home-run flag, the scene shows the hit direction from
                        // SetHRCutScene.
                        if(extraInfo.bHRAfter == null)
                        {
                            IngameCutScenes cutsceney = SetHRCutScene(extraInfo);
                            // The pitcher stands in as fielder when the pitch result gives none.
                            IngamePosition? fielder = PitchResultUtils.GetFielder(result.pitchResult);
                            if (fielder == null)
                                fielder = IngamePosition.P;

                            list.Add(new IngameCutSceneWithText(cutsceney, fielder.Value));
                        }
                        else
                        {
                            IngameCutScenes cutsceney = IngameCutScenes.HR_After_0;

                            // Range(0, 4) yields 0 to 3, so every case is reachable and the
                            // initializer is only a default.
                            int it = UnityEngine.Random.Range(0, 4);

                            switch (it)
                            {
                                case 0: cutsceney = IngameCutScenes.HR_After_0; break;
                                case 1: cutsceney = IngameCutScenes.HR_After_1; break;
                                case 2: cutsceney = IngameCutScenes.HR_After_2; break;
                                case 3: cutsceney = IngameCutScenes.HR_After_3; break;
                            }

                            list.Add(new IngameCutSceneWithText(cutsceney, IngamePosition.C));
                        }
                    }
                    break;
                // These codes produce no scene here, the same as any unlisted code.
                case PaResultCode.SO:
                    break;
                case PaResultCode.IBB:
                    break;
                case PaResultCode.HBP:
                    break;
                case PaResultCode.U3K:
                    break;
            }

            return list;
        }

        /// <summary>
        /// isPerfectHit is true only when the last offensive tactic result exists and its decision
        /// is PERFECT. Missing tactics, an empty list or a null decision leave it false.
        /// </summary>
        public static List<IngameCutSceneWithText> GetCutSceneWithText(PlateAppearance pa)
        {
            bool isPerfectHit = false;

            if (pa.tactics != null)
            {
                List<OffensiveTacticResult> offensiveTacticResults = pa.tactics.offensiveTacticResults;
                if (offensiveTacticResults != null && offensiveTacticResults.Count > 0)
                {
                    HitTimeDecision? decision = offensiveTacticResults[offensiveTacticResults.Count - 1].decision;
                    isPerfectHit = decision == HitTimeDecision.PERFECT && decision.HasValue;
                }
            }

            return GetCutSceneWithText(pa.result, isPerfectHit);
        }

        public static List<IngameCutSceneWithText> GetCutSceneWithText(PaResult result, bool isPerfectHit)
        {
            List<IngameCutSceneWithText> list = new List<IngameCutSceneWithText>();
            // Events that are not plate appearances produce nothing, except stolen bases. An SB
            // event with code NONE skips the batted-ball scene and goes straight to base plays.
            if (result.code == PaResultCode.NONE && result.nonPa != NonPaResultCode.SB)
                return list;

            IngamePosition? fielder = null;
            // For any real plate appearance, batting must be non-null because its fielder is read
            // directly.
            if (result.code != PaResultCode.NONE)
                fielder = result.batting.fielder;
            CutSceneTypes? type = null;
            Runners? tagUp = null;

            switch (result.code)
            {
                case PaResultCode.SO:
                case PaResultCode.BB:
                case PaResultCode.IBB:
                case PaResultCode.HBP:
                case PaResultCode.HR:
                case PaResultCode.U3K:
                    // An early return here also skips base-play and home scenes. BB and HR are the
                    // codes the TacticResult overload handles.
                    return list;
                case PaResultCode.SH:
                case PaResultCode.FC:
                case PaResultCode.SHFC:
                case PaResultCode.IFH:
                case PaResultCode.GO:
                case PaResultCode.GDP:
                case PaResultCode.GTP:
                    type = CutSceneTypes.GO;
                    break;
                case PaResultCode.H1:
                    // Any fielding error turns a hit scene into an HE scene.
                    type = Fielding.CountE(result.fieldings) > 0 ? CutSceneTypes.HE : CutSceneTypes.H1;
                    break;
                case PaResultCode.H2:
                case PaResultCode.H3:
                case PaResultCode.IPHR:
                    type = Fielding.CountE(result.fieldings) > 0 ? CutSceneTypes.HE : CutSceneTypes.XBH;
                    break;
                case PaResultCode.AO:
                case PaResultCode.SF:
                    // The tag-up set is built from the runnings flagged IsTagUp, and each of them
                    // must have a Runner value. When runnings is null, tagUp stays null and Random
                    // ignores tag-ups.
                    if (result.runnings != null)
                    {
                        List<Runner> tagUpRunners = result.runnings.FindAll(r => r.IsTagUp).ConvertAll(r => r.Runner.Value);
                        tagUp = RunnersUtils.FromPaState(tagUpRunners.Contains(Runner.B1), tagUpRunners.Contains(Runner.B2), tagUpRunners.Contains(Runner.B3));
                    }
                    type = CutSceneTypes.AO;
                    break;
                case PaResultCode.PFO:
                    type = CutSceneTypes.PFO;
                    break;
                case PaResultCode.LO:
                case PaResultCode.LTP:
                case PaResultCode.LDP:
                    type = CutSceneTypes.LO;
                    break;
                case PaResultCode.IFFO:
                    type = CutSceneTypes.IFFO;
                    break;
                case PaResultCode.OFFO:
                    type = CutSceneTypes.OFFO;
                    break;
                case PaResultCode.AE:
                    type = CutSceneTypes.AE;
                    break;
                case PaResultCode.PFE:
                    type = CutSceneTypes.PFE;
                    break;
                case PaResultCode.LE:
                    type = CutSceneTypes.LE;
                    break;
                case PaResultCode.GE:
                case PaResultCode.SHE:
                    type = CutSceneTypes.GE;
                    break;
            }

            // type stays null for SB events and unlisted codes. Otherwise the batting fielder must
            // have a value, since fielder.Value is read twice.
            if(type != null)
            {
                bool isBunt = false;
                if (result.batting != null)
                    isBunt = result.batting.swing == Swing.BUNT;

                IngameCutScenes cutscene = IngameCutScenesUtils.Random(type.Value, fielder.Value, result.code, tagUp, isBunt, isPerfectHit);
                list.Add(new IngameCutSceneWithText(cutscene, fielder.Value));
            }

            // Index just after the batted-ball scene (0 or 1), kept so the home scene can be
            // inserted ahead of the base plays.
            int beforeFirstHitCount = list.Count;

            // Candidate runners for base plays. Those whose last advance is AO are dropped, and
            // each remaining one is consumed once as it is matched.
            List<Running> remainedRunnings;
            if (result.runnings != null)
                remainedRunnings = result.runnings.FindAll(r => r.HasBaseRunning);
            else
                remainedRunnings = new List<Running>();

            remainedRunnings.RemoveAll(r => r.LastAdvanceBase == AdvanceBase.AO);

            if (result.fieldings != null)
            {
                // Fieldings made at a base, in list order. A base play followed by another one (i
                // + 1 < count) picks the ForceOut or Out variants, and the last one picks touch,
                // in-play or throw variants.
                List<Fielding> stepOuts = result.fieldings.FindAll(f => f.fieldingBase != null);
                int count = stepOuts.Count;
                for (int i = 0; i < count; ++i)
                {
                    Fielding fielding = stepOuts[i];

                    // Takes the first unconsumed running headed to this base. If none exists,
                    // Remove(null) does nothing and the fielding is skipped, so two plays at one
                    // base match different runners in order.
                    Running running = remainedRunnings.Find(r => r.Destination == fielding.fieldingBase.Value);
                    remainedRunnings.Remove(running);

                    if (running == null)
                        continue;

                    bool isTagUpOut = false;
                    IngameCutScenes? cutscene = null;

                    // Retouch advances (RT, RTO, RB, RBO) mark a tag-up play for first, second and
                    // third. Home decides by fielding action instead.
                    switch (running.LastAdvanceBase)
                    {
                        case AdvanceBase.RT:
                        case AdvanceBase.RTO:
                        case AdvanceBase.RB:
                        case AdvanceBase.RBO:
                            isTagUpOut = true;
                            break;
                    }

                    switch (fielding.fieldingBase.Value)
                    {
                        // The checks run in order: tag-up, then a following play, then infield
                        // hit, then base touch, and finally a plain out or in-play.
                        case Base.B1:
                            if (isTagUpOut)
                            {
                                cutscene = running.IsOut ? IngameCutScenes.B1_TagUpOut : IngameCutScenes.B1_TagUp;
                            }
                            else if (i + 1 < count)
                            {
                                cutscene = running.IsOut ? IngameCutScenes.B1_ForceOut : IngameCutScenes.B1_Safe;
                            }
                            else if (result.code == PaResultCode.IFH)
                            {
                                // On an infield hit the scene ignores the out flag and depends
                                // only on whether the first baseman fielded the ball.
                                cutscene = result.batting.fielder.Value == IngamePosition.B1 ? IngameCutScenes.B1_Touch : IngameCutScenes.B1_IFHit;
                            }
                            else if (fielding.action == FieldingAction.BT)
                            {
                                // A base-touch out at first is shown with the HOME_Touch scene.
                                cutscene = running.IsOut ? IngameCutScenes.HOME_Touch : IngameCutScenes.B1_Touch;
                            }
                            else
                            {
                                cutscene = running.IsOut ? IngameCutScenes.B1_Out : IngameCutScenes.B1_InPlay;
                            }
                            break;
                        case Base.B2:
                            // A runner safe at second on a double takes B2_Safe before the tag-up
                            // check.
                            if (result.code == PaResultCode.H2 && !running.IsOut)
                            {
                                cutscene = IngameCutScenes.B2_Safe;
                            }
                            else if (isTagUpOut)
                            {
                                cutscene = running.IsOut ? IngameCutScenes.B2_TagUpOut : IngameCutScenes.B2_TagUp;
                            }
                            else if (fielding.action == FieldingAction.TR)
                            {
                                cutscene = running.IsOut ? IngameCutScenes.B2_ThrowOut : IngameCutScenes.B2_Throw;
                            }
                            else if (fielding.position == IngamePosition.B2)
                            {
                                if (i + 1 < count)
                                {
                                    cutscene = running.IsOut ? IngameCutScenes.B2_ForceOut : IngameCutScenes.B2_Out;
                                }
                                else if (fielding.action == FieldingAction.BT && running.IsOut)
                                {
                                    cutscene = IngameCutScenes.B2_BaseTouchOut;
                                }
                                else
                                {
                                    cutscene = running.IsOut ? IngameCutScenes.B2_InPlayOut : IngameCutScenes.B2_InPlay;
                                }
                            }
                            else
                            {
                                if (i + 1 < count)
                                {
                                    cutscene = running.IsOut ? IngameCutScenes.B2_ForceOutS : IngameCutScenes.B2_OutS;
                                }
                                else if (fielding.action == FieldingAction.BT && running.IsOut)
                                {
                                    cutscene = IngameCutScenes.SS_BaseTouchOut;
                                }
                                else
                                {
                                    cutscene = running.IsOut ? IngameCutScenes.SS_InPlayOut : IngameCutScenes.SS_InPlay;
                                }
                            }
                            break;
                        case Base.B3:
                            if (isTagUpOut)
                            {
                                cutscene = running.IsOut ? IngameCutScenes.B3_TagUpOut : IngameCutScenes.B3_TagUp;
                            }
                            else if (fielding.action == FieldingAction.TR)
                            {
                                cutscene = running.IsOut ? IngameCutScenes.B3_ThrowOut : IngameCutScenes.B3_Throw;
                            }
                            else
                            {
                                if (i + 1 < count)
                                {
                                    cutscene = running.IsOut ? IngameCutScenes.B3_ForceOut : IngameCutScenes.B3_Out;
                                }
                                else if (fielding.action == FieldingAction.BT && running.IsOut)
                                {
                                    cutscene = IngameCutScenes.B3_BaseTouchOut;
                                }
                                else
                                {
                                    cutscene = running.IsOut ? IngameCutScenes.B3_InPlayOut : IngameCutScenes.B3_InPlay;
                                }
                            }
                            break;
                        case Base.H:
                            // A throw or SO_TR play at home always uses the HOME_TagUp variants,
                            // whether or not the runner tagged up.
                            if (fielding.action == FieldingAction.TR || fielding.action == FieldingAction.SO_TR)
                            {
                                cutscene = running.IsOut ? IngameCutScenes.HOME_TagUpOut : IngameCutScenes.HOME_TagUp;
                            }
                            else if (i + 1 < count)
                            {
                                cutscene = running.IsOut ? IngameCutScenes.C_ForceOut : IngameCutScenes.C_Out;
                            }
                            else if (fielding.action == FieldingAction.BT && running.IsOut)
                            {
                                cutscene = IngameCutScenes.C_OutThrow;
                            }
                            else
                            {
                                cutscene = running.IsOut ? IngameCutScenes.C_InPlayOut : IngameCutScenes.C_InPlay;
                            }
                            break;
                    }

                    // cutscene stays null only for a base the switch does not list.
                    if(cutscene != null)
                        list.Add(new IngameCutSceneWithText(cutscene.Value, fielding, running));
                }
            }

            // Leftover runnings with the r flag share one C_Safe scene at home, and its wording
            // follows rs[0].IsOut.
            List<Running> rs = remainedRunnings.FindAll(r => r.r);

            if (rs.Count > 0)
            {
                // For GO, GDP and FC the home scene follows the base plays. Otherwise it is
                // inserted right after the batted-ball scene, so an H1 with a play at second and
                // one such runner gives H1, C_Safe, then the second-base scene.
                switch (result.code)
                {
                    case PaResultCode.GO:
                    case PaResultCode.GDP:
                    case PaResultCode.FC:
                        list.Add(new IngameCutSceneWithText(IngameCutScenes.C_Safe, IngamePosition.C, Base.H, rs));
                        break;
                    default:
                        list.Insert(beforeFirstHitCount, new IngameCutSceneWithText(IngameCutScenes.C_Safe, IngamePosition.C, Base.H, rs));
                        break;
                }
            }

            return list;
        }

        /// <summary>
        /// Left and right batters aim at their own side, and a switch hitter counts as left only
        /// against a right-handed pitcher. Any other hand value counts as right.
        /// </summary>
        private static IngameCutScenes SetHRCutScene(IngameCutSceneExtraInfo extraInfo)
        {
            IngameCutScenes cutsceney = IngameCutScenes.HR_R_Up;

            bool isTargetLeft = false;

            switch(extraInfo.hitHand)
            {
                case HitHand.LEFT:
                    isTargetLeft = true;
                    break;
                case HitHand.RIGHT:
                    isTargetLeft = false;
                    break;
                case HitHand.SWITCH:
                    isTargetLeft = extraInfo.pitchHand == PitchHand.RIGHT ? true : false;
                    break;
            }

            // Locations are grouped into Up, Center and Bottom scenes, and any unlisted location
            // keeps HR_R_Up even for a left target. For example, a switch hitter against a
            // right-hander with location S4 gets HR_L_Center.
            switch (extraInfo.pitchLocation)
            {
                case PitchLocation.S0:
                case PitchLocation.S1:
                case PitchLocation.S2:
                case PitchLocation.B0:
                case PitchLocation.B1:
                case PitchLocation.B2:
                    cutsceney = isTargetLeft ? IngameCutScenes.HR_L_Up : IngameCutScenes.HR_R_Up;
                    break;
                case PitchLocation.S3:
                case PitchLocation.S4:
                case PitchLocation.S5:
                case PitchLocation.B3:
                case PitchLocation.B4:
                    cutsceney = isTargetLeft ? IngameCutScenes.HR_L_Center : IngameCutScenes.HR_R_Center;
                    break;
                case PitchLocation.S6:
                case PitchLocation.S7:
                case PitchLocation.S8:
                case PitchLocation.B5:
                case PitchLocation.B6:
                case PitchLocation.B7:
                    cutsceney = isTargetLeft ? IngameCutScenes.HR_L_Bottom : IngameCutScenes.HR_R_Bottom;
                    break;
                default:
                    break;
            }

            return cutsceney;
        }
    }
}
