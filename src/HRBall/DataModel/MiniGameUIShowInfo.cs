/*
 * Bundles one hit's result, distance and score gain with play counters for display.
 */
using Valvador.LitJson;
using UnityEngine;

namespace HRBall.DataModel
{
	public class MiniGameUIShowInfo
	{
		public HitResult			hitResult;
		public float				distance;
		public int					addScore;
		public bool					bBonusGame;

		public MiniGamePlayInfo		infoGame = new MiniGamePlayInfo();
	
	}
}
