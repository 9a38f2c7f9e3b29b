/*
 * Describes a ball's flight for the simulation. BallCollision records what the ball has hit.
 * IBallPath exposes the start and end position and velocity, the total duration and an optional
 * fence-crossing time, and it returns the position at any time t.
 */
using UnityEngine;

namespace HRBall.Simulation
{
    /// <summary>
    /// ボールの落下地は2種類。
    /// 1. 空中
    /// 落下予想地点を取得する事で、救済アクションを起こすか判断
    ///
    /// 2. 地面
    /// 落下地点/ベストポジションへ移動演出を起こす
    ///    + カットオフ移動等の追加演出も起こせる
    ///
    /// 地面に落下したかどうかの判定は難しくない。
    /// IBallPath#CollisionがNone以外になった時点でボールは落下済み
    /// </summary>
    public enum BallCollision
    {
        None,
        Ground,
        Fence,
    }

    /// <summary>
    /// 所定の時間加速度v,初期位置pでボールがどういった軌道を描いているか。
    /// Y=0に到達した後の、最終位置pはボールがバウンドして停止するまで。
    /// </summary>
    public interface IBallPath
    {
        BallCollision Collision { get; }

        /// <summary>
        /// The value is nullable, so a path can report that it has no fence-crossing time.
        /// </summary>
        float? OverFenceTime { get; }

        float Duration { get; }
        
        Vector3 InitialVelocity { get; }
        Vector3 InitialPosition { get; }

        Vector3 FinalVelocity { get; }
        Vector3 FinalPosition { get; }

        Vector3 GetPositionAtTime(float t);
    }
}
