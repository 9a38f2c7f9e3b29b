/*
 * Holds the account and push settings the server returns: per-category push toggles and account
 * flags, each mapped through a JsonProperty key.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class SettingData
    {
        [JsonProperty("jdt")]
        public long joinDtm;
        [JsonProperty("tsn")]
        public long userNum;
        [JsonProperty("apd")]
        public int authProvider;
        [JsonProperty("pon")]
        public bool pushOn;
        [JsonProperty("pfr")]
        public bool pushFriend;
        [JsonProperty("prk")]
        public bool pushRanking;
        [JsonProperty("pcl")]
        public bool pushClan;
        [JsonProperty("ptr")]
        public bool pushTrade;
        // Sent back by OptionSettingPopup under these names; UserInfoPopup hands uid to the
        // sign-in provider change.
        [JsonProperty("type")]
        public int pushType;
        [JsonProperty("monthly_income")]
        public int monthlyIncome;
        [JsonProperty("blacklist")]
        public bool blacklist;
        [JsonProperty("trade_blacklist")]
        public bool tradeBlacklist;
        [JsonProperty("push_event")]
        public bool pushEvent;
        /// <summary>
        /// The only field without a JsonProperty attribute, so it has no key of its own in this
        /// mapping.
        /// </summary>
        public string uid;
    }
}
