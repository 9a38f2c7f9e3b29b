/*
 * Holds one asset entry's version, bundle name, hash code, URL path and file size, each bound to a
 * short JSON key.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class AssetData
    {
        [JsonProperty("ver")]
        public string version;

        [JsonProperty("bdn")]
        public string bundleName;

        [JsonProperty("hsc")]
        public string hashCode;

        [JsonProperty("url")]
        public string urlPath;

        [JsonProperty("fsz")]
        public long fileSize;
    }
}
