/*
 * Groups an asset list, an asset hash and property data into one container; none of its fields has
 * a JsonProperty key.
 */
using Valvador.LitJson;
using System.Collections.Generic;

namespace HRBall.DataModel
{
    public class HrballInitData
    {
        public List<AssetData> assets;

        public string assetHash;

        public PropertyData propertyData;
    }
}
