/*
 * A per-grade enhancement row holding the experience charged and the gold spent.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class MainSkillEnhanceInfoProperty
    {
        [JsonProperty("exp")] public int chargeExp;
        [JsonProperty("gld")] public int useGoldAmount;
    }
}
