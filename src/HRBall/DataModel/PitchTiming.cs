/*
 * Computes timing windows for perfect and good contact from a base value, a per-difficulty step
 * and a per-zone offset; the constructor fills in defaults, which JSON data under the short keys
 * can replace.
 */
using Valvador.LitJson;
using System.Collections.Generic;

namespace HRBall.DataModel {
    
    public class PitchTiming {
        [JsonProperty("pb")] public int perfectBase;  // 目安センサーを最大まで伸ばした時の最小値
        [JsonProperty("pd")] public int prefectDelta;  // ストライクゾーンごとの変化値
        [JsonProperty("gb")] public int goodBase;  // 目安センサーを最大まで伸ばした時の最小値
        [JsonProperty("gd")] public int goodDelta;  // ストライクゾーンごとの変化値
        [JsonProperty("pld")] public Dictionary<PitchLocation,int> perfectLocationDelta;  // ストライクコース・難易度ごとの変動値
        [JsonProperty("gld")] public Dictionary<PitchLocation,int> goodLocationDelta;  // ストライクコース・難易度ごとの変動値

        /// <summary>
        /// S4 is absent from both maps, so the central zone gets no offset.
        /// </summary>
        public PitchTiming() {
            perfectBase = 26;
            prefectDelta = -3;
            goodBase = 130;
            goodDelta = -15;
            perfectLocationDelta = new Dictionary<PitchLocation, int>();
            perfectLocationDelta.Add(PitchLocation.S0, -3);
            perfectLocationDelta.Add(PitchLocation.S1, -2);
            perfectLocationDelta.Add(PitchLocation.S2, -3);
            perfectLocationDelta.Add(PitchLocation.S3, -2);
            perfectLocationDelta.Add(PitchLocation.S5, -2);
            perfectLocationDelta.Add(PitchLocation.S6, -3);
            perfectLocationDelta.Add(PitchLocation.S7, -2);
            perfectLocationDelta.Add(PitchLocation.S8, -3);
            goodLocationDelta = new Dictionary<PitchLocation, int>();
            goodLocationDelta.Add(PitchLocation.S0, -6);
            goodLocationDelta.Add(PitchLocation.S1, -4);
            goodLocationDelta.Add(PitchLocation.S2, -6);
            goodLocationDelta.Add(PitchLocation.S3, -4);
            goodLocationDelta.Add(PitchLocation.S5, -6);
            goodLocationDelta.Add(PitchLocation.S6, -4);
            goodLocationDelta.Add(PitchLocation.S7, -6);
            goodLocationDelta.Add(PitchLocation.S8, -4);
        }
        /// <summary>
        /// Difficulty is clamped to 1..9, and each level above 1 adds one step; a zone missing from
        /// the map gets TryGetValue's default of 0. With the defaults, difficulty 5 at S0 gives 26
        /// - 3 + 4 × -3 = 11, and difficulty 9 at S4 gives 26 + 8 × -3 = 2.
        /// </summary>
        public int CalcPerfect(int difficulty, PitchLocation location) {
            var locationDelta = 0;
            perfectLocationDelta.TryGetValue(location, out locationDelta);
            return perfectBase + locationDelta + (UnityEngine.Mathf.Clamp(difficulty, 1, 9) - 1) * prefectDelta;
        }
        /// <summary>
        /// Same formula on the good values: difficulty 1 at S1 gives 130 - 4 = 126, and difficulty
        /// 9 at S0 gives 130 - 6 - 120 = 4; difficulty 0 or below counts as 1.
        /// </summary>
        public int CalcGood(int difficulty, PitchLocation location) {
            var locationDelta = 0;
            goodLocationDelta.TryGetValue(location, out locationDelta);
            return goodBase + locationDelta + (UnityEngine.Mathf.Clamp(difficulty, 1, 9) - 1) * goodDelta;
        }
    }
    
}
