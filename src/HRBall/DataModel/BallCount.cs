/*
 * Lists the twelve ball-strike counts from 0-0 to 3-2, each tagged with its ball and strike
 * numbers. Members run by balls first, then strikes, so B1S0 follows B0S2.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.DataModel {
	public enum BallCount {
		[BallCount(Ball = 0, Strike = 0)]
		B0S0,
		[BallCount(Ball = 0, Strike = 1)]
		B0S1,
		[BallCount(Ball = 0, Strike = 2)]
		B0S2,
		[BallCount(Ball = 1, Strike = 0)]
		B1S0,
		[BallCount(Ball = 1, Strike = 1)]
		B1S1,
		[BallCount(Ball = 1, Strike = 2)]
		B1S2,
		[BallCount(Ball = 2, Strike = 0)]
		B2S0,
		[BallCount(Ball = 2, Strike = 1)]
		B2S1,
		[BallCount(Ball = 2, Strike = 2)]
		B2S2,
		[BallCount(Ball = 3, Strike = 0)]
		B3S0,
		[BallCount(Ball = 3, Strike = 1)]
		B3S1,
		[BallCount(Ball = 3, Strike = 2)]
		B3S2
	}

}
