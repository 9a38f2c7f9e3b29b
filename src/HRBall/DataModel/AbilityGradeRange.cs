/*
 * One grade band whose min and max bounds are each optional; PropertyData.GetAbilityGrade checks
 * the bands in list order.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    // ReSharper disable once InconsistentNaming
    public class AbilityGradeRange
    {
        [JsonProperty("grd")] public string grade;
        [JsonProperty("min")] public int? min;
        [JsonProperty("max")] public int? max;
    }
}
