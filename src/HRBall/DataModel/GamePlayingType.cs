/*
 * Whether a game is being played, resumed or showing its result.
 */
using UnityEngine;

namespace HRBall.DataModel {
    public enum GamePlayingType {
        Playing,        // プレイ中(試合続行)
        PlayingResume,  // プレイ中で試合を再開した場合
        Result          // リザルト
    }
}
