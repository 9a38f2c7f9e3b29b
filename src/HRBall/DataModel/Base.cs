/*
 * Bases a play can target; NONE has no attribute, while B1 to H each carry a cut-scene
 * localization key and an image name.
 */
using UnityEngine;
using HRBall.Common;

namespace HRBall.DataModel {
    public enum Base {
        NONE,           // 無し
        [Localization("cutscene_base_one", Image = "base_one")]
        B1,         // 1塁
        [Localization("cutscene_base_two", Image = "base_two")]
        B2,         // 2塁
        [Localization("cutscene_base_three", Image = "base_three")]
        B3,         // 3塁
        [Localization("cutscene_base_home", Image = "base_home")]
        H          // ホーム (3アウト時のランさせてもらえない)
    }
}
