/*
 * One ranking coin market entry read from JSON: the item type, amount and id, its price, and
 * resource info. Two flags control it: periodYn goes with the start and end DateTimes and
 * remainDtm, and limitYn goes with limitCount and purchaseCount.
 */
using System;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class RankingCoinMarket
    {
        [JsonProperty("pyn")] public bool periodYn;
        [JsonProperty("lyn")] public bool limitYn;
        [JsonProperty("lmt")] public int limitCount;
        [JsonProperty("pcc")] public int purchaseCount;
        [JsonProperty("prc")] public int price;
        [JsonProperty("sdt")] public DateTime startDtm;
        [JsonProperty("edt")] public DateTime endDtm;
        [JsonProperty("rdt")] public long remainDtm;
        [JsonProperty("itp")] public ItemType itemType;
        [JsonProperty("amt")] public int amount;
        [JsonProperty("id")] public int id;
        [JsonProperty("irs")] public ItemResourceInfo resourceInfo;
    }
}
