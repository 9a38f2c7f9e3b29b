using UnityEngine;
using HRBall.DataModel;

namespace HRBall.DataModel {
    /// <summary>
    /// None is zero, so an unset batted ball reads as no contact.
    /// </summary>
    public enum BattedBallType {
        None,           // 物体に当たらなかった
        Grounder,       // ゴロ
        Liner,          // ライナー
        Fly,            // フライ
        PopFly,         // ポップフライ
        OutfieldHit     // 外れ
    }
}
