/*
 * Pairs a mini-game difficulty with the reward chosen for it.
 */
using Valvador.LitJson;

namespace HRBall.DataModel {
	public class MiniGameSelectedReward
	{
		public MiniGameDifficultyEnum diff;
		public MinigameReward reward;
	}
}
