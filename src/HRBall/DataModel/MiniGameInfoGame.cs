using System.Collections.Generic;
using Valvador.LitJson;
using UnityEngine;

namespace HRBall.DataModel {
	public class MiniGamePlayInfo
	{
		/// <summary>
		/// Running state of one mini-game session. Every counter starts at zero.
		/// </summary>
		public int score = 0;
		public int curCombo = 0;
		public int totalCombo = 0;
		public int curBonusCombo = 0;       //	int	현재 보너스 콤보
		public int totalBonusCombo = 0;     //	int	총 보너스 콤보
		public int curPlayCount = 0;
		public int remainCount = 0;
		public int maxPlayCount = 0;
		public int bonusDiffSuccessCount = 0;       //	Int	보너스공 성공 횟수
		public int pHomeRunCount = 0;       //  int p 안타(홈런)
		public int strikeCount = 0;
		public float addFeverGauge = 0;
		public float curFeverGauge = 0;
		public int curFeverCount = 0;
		public int bonusBallCount = 0;          // 볼카운터 '상태' : 보너스 볼_출현 횟수_카운터(0~2)
		public float maxFeverGauge = 1000f;     //  계산식
        public int maxFeverCount = 5;           // 계산식

		/// <summary>
		/// This is a shallow copy. All fields are value types, so the copy does not share state
		/// with the original.
		/// </summary>
		public MiniGamePlayInfo Copy()
		{
			return (MiniGamePlayInfo)this.MemberwiseClone();
		}
	}


	// 투수 미니게임 타점 공 정보 클래스
	public class MiniGameComboPitchBall
	{
		public List<MiniGamePitchBallInfo> infos = new List<MiniGamePitchBallInfo>();
	}

	// 투수 미니게임 타점 공 정보 클래스
	public class MiniGamePitchBallInfo
	{
		public MiniGameComboPitchType type;
		public int minSpeed;
		public int maxSpeed;
	}
}
