using System.Collections.Generic;
using Valvador.LitJson;
using UnityEngine;

namespace HRBall.DataModel
{
	public class MiniGameStartRespone
	{
        /// <summary>
        /// Null until set. When set, it holds the value for each effect type of the items used at
        /// start.
        /// </summary>
        public Dictionary<IngameItemEffectType, double> usedIngameItemTypes = null;		//	IngameItemEffectType	double	아이템효과
		#region 게임 진행
		public long gameStartDtm;       // long 게임 시작 시간 *
		#endregion
		/// <summary>What the stage played unlocks, when the start reply holds it (null otherwise).</summary>
		public MiniGameUnlockInfo unlockInfos;
	}

	#region B type 미니게임 시작 반환 클래스
	/// <summary>
	/// B type 미니게임 시작 반환 클래스
	/// </summary>
	public class MiniGameStartRespone_B : MiniGameStartRespone
	{
		/// <summary>
		/// Interval numbers in the range 1 to 100, kept in the order the pitches are thrown.
		/// </summary>
		public List<int> goldenBallPitchings;	//	Map	넘버_상태(골든공 출현 구간 정보) => int[], (1~100범위; 골든공 출현 구간 정보(서버에서 순서대로 투구할 구간 정보를 적제))
    }
	#endregion

	#region P type 미니게임 시작 반환 클래스
	/// <summary>
	/// P type 미니게임 시작 반환 클래스
	/// </summary>
	public class MiniGameStartRespone_P : MiniGameStartRespone
	{
		public SimpleIngame simpleIngame = null;
	}
	#endregion

}
