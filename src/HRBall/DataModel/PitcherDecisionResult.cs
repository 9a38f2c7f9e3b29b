/*
 * Pitcher decisions of a game: nullable single ids for win, loss and save, and id lists for blown
 * saves and two kinds of holds.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel {
    
    public class PitcherDecisionResult {
        [JsonProperty("w")] public long? w;  // 勝利投手のPID
        [JsonProperty("l")] public long? l;  // 敗戦投手のPID
        [JsonProperty("sv")] public long? sv;  // セーブ投手のPID
        [JsonProperty("bs")] public List<long> bs;  // ブローンセーブのPIDリスト
        [JsonProperty("nhd")] public List<long> npbHld;  // NPB形式のホールドのPIDリスト
        [JsonProperty("hld")] public List<long> hld;  // ホールドのPIDリスト
    }
    
}
