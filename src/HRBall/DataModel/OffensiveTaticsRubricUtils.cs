/*
 * Lets each rubric member record its parent offensive tactic in an attribute, and reads that
 * tactic back by reflecting over the enum field named by the member.
 */
using System;

namespace HRBall.DataModel {
    [AttributeUsage(AttributeTargets.Field)] public class OffensiveTaticsRubricAttribute : Attribute {
        public OffensiveTactics Tatics;
    }
    
    public static class OffensiveTaticsRubricUtils {
        private static OffensiveTaticsRubricAttribute GetAttribute(OffensiveTaticsRubric code) {
            // The `as` cast yields null when the field lacks the attribute, and GetTaticsType then
            // dereferences that result.
            return Attribute.GetCustomAttribute(typeof(OffensiveTaticsRubric).GetField(code.ToString()), typeof(OffensiveTaticsRubricAttribute)) as OffensiveTaticsRubricAttribute;
        }
        private static OffensiveTactics GetTaticsType(OffensiveTaticsRubric code) {
            return GetAttribute(code).Tatics;
        }    
    }
    
}
