/*
 * Loads the tables behind ball physics at startup and builds pitch and batted-ball trajectories
 * from them. OnInitialize fills fence-hit data for each whole degree from -90 to 90, groups pitch
 * parameter rows by pitch form, and maps the simulation and home run derby JSON; every later call
 * reads these tables. A batted ball's direction, launch angle and speed come from the swing timing
 * z and ability differences through piecewise-linear tables plus random spread. A pitch takes a
 * random matching parameter row and runs a TrajectorySimulator, and non-fastballs get a fastball
 * path attached for comparison.
 */
using System;
using System.Collections.Generic;
using HRBall.Common;
using HRBall.DataModel;
using Valvador.LitJson;
using UnityEngine;

namespace HRBall.Simulation
{
	[ExecuteInEditMode]
	public class Simulator : Valvador.SingletonMonoBehaviour<Simulator>
	{
		public static readonly string PitchParameterAssetPath = "TextAsset/Simulation/pitchParam";

		public static readonly string FenceDataAssetPath = "TextAsset/Simulation/fenceData";

		public static readonly string SimulationDataAssetPath = "TextAsset/Simulation/simulationData";

		public static readonly string HomerunDerbyPropsAssetPath = "TextAsset/Simulation/homerunDerbyProps";

		private SimulationData simulationData;

		private HomerunDerbyProperty homerunDerbyProps;

		/// <summary>
		/// Only OVER, SIDE and UNDER lists are created in OnInitialize, so rows and lookups must
		/// use one of these three forms.
		/// </summary>
		private Dictionary<PitchForm, List<PitchParameters>> pitchParameters = new Dictionary<PitchForm, List<PitchParameters>>();

		/// <summary>
		/// One slot per whole degree from -90 to 90, indexed by degree + 90.
		/// </summary>
		private FenceHit[] fenceHits = new FenceHit[181];

		public static SimulationData Data
		{
			get
			{
				return Simulator.Instance.simulationData;
			}
		}

		protected override void OnInitialize()
		{
			pitchParameters[PitchForm.OVER] = new List<PitchParameters>();
			pitchParameters[PitchForm.SIDE] = new List<PitchParameters>();
			pitchParameters[PitchForm.UNDER] = new List<PitchParameters>();
			TableReader.ReadAll(FenceDataAssetPath, delegate(TableReader reader)
			{
				// Each row's first integer is its degree, shifted by 90 into slots 0..180.
				fenceHits[reader.NextInt() + 90] = new FenceHit(reader);
			});
			TableReader.ReadAll(PitchParameterAssetPath, delegate(TableReader reader)
			{
				PitchParameters pitchParameters = new PitchParameters(reader);
				this.pitchParameters[pitchParameters.pitchForm].Add(pitchParameters);
			});
			simulationData = JsonMapper.ToObject<SimulationData>(Valvador.SingletonMonoBehaviour<TextAssetLoader>.Instance.LoadString(SimulationDataAssetPath));
			homerunDerbyProps = JsonMapper.ToObject<HomerunDerbyProperty>(Valvador.SingletonMonoBehaviour<TextAssetLoader>.Instance.LoadString(HomerunDerbyPropsAssetPath));
			simulationData.Load();
		}

		protected override void OnAwakeSingleton()
		{
			// Outside the editor the singleton survives scene loads.
			if (!UnityEngine.Application.isEditor)
			{
				UnityEngine.Object.DontDestroyOnLoad(this);
			}
		}

		/// <summary>
		/// Clamps at the ends and blends neighbouring whole-degree entries: 12.25 blends slots 102
		/// and 103 with t 0.25, and -12.25 floors to -13, blending slots 77 and 78 with t 0.75.
		/// </summary>
		public FenceHit GetFenceHit(float direction)
		{
			int degree = Mathf.FloorToInt(direction);
			float t = direction - degree;
			if (degree <= -90f)
			{
				return fenceHits[0];
			}
			if (degree >= 90f)
			{
				return fenceHits[180];
			}
			if (t == 0f)
			{
				return fenceHits[degree + 90];
			}
			return FenceHit.Lerp(fenceHits[degree + 90], fenceHits[degree + 91], t);
		}

		public BattedBallPath CreateBattedBallPath(Vector3 pos, float direction, float velocity, float angle)
		{
			// The negated comparison also returns null for NaN, since NaN > 0 is false.
			if (!(velocity > 0f))
			{
				return null;
			}
			return new BattedBallPath(pos, direction, velocity, angle, null);
		}

		/// <summary>
		/// Piecewise-linear lookup over ascending keys k with values v of equal length; t is
		/// clamped to the key range. With k {0, 10} and v {1, 3}, t 5 gives 2 and t 12 gives 3.
		/// </summary>
		private static float Lerp(float[] k, float[] v, float t)
		{
			int count = k.Length;
			t = Mathf.Clamp(t, k[0], k[count - 1]);
			for (int i = 1; i < count; i++)
			{
				if (t < k[i])
				{
					return Mathf.Lerp(v[i - 1], v[i], (t - k[i - 1]) / (k[i] - k[i - 1]));
				}
			}
			return v[count - 1];
		}

		public BattedBallPath CreateBattedBallPath(Vector3 pos, PlayerAbility batterAbility, PlayerAbility pitcherAbility, float z, HitHand hitHand = HitHand.RIGHT)
		{
			HomerunDerbyProperty hp = homerunDerbyProps;
			// Timing outside the table span counts as no hit.
			if (z < hp.timings[0] || z > hp.timings[hp.timings.Length - 1])
			{
				return null;
			}
			float direction = Lerp(hp.timings, hp.directions, z);
			direction += UnityEngine.Random.Range(0f - hp.directionRange, hp.directionRange);
			if (hitHand != HitHand.RIGHT)
			{
				// Left-handed hits mirror the direction about centre.
				direction *= -1f;
			}
			float angleRange = Lerp(hp.timings, hp.angleRanges, z);
			// Contact minus the pitcher's offspeed scales the random spread of the launch angle.
			angleRange *= Lerp(hp.abilities, hp.angleRangeFactors, batterAbility.contact - pitcherAbility.offspeed);
			float a = hp.perfectAngle;
			a += UnityEngine.Random.Range(0f - angleRange, angleRange);
			// Speed is the sum of an ability term (power minus movement), timing and angle
			// adjustments, and random noise.
			float velocity = Lerp(hp.abilities, hp.velocities, batterAbility.power - pitcherAbility.movement);
			velocity += Lerp(hp.timings, hp.velocityPenalties, z);
			velocity += Lerp(hp.angles, hp.velocityAdjusts, a);
			velocity += UnityEngine.Random.Range(0f - hp.velocityRange, hp.velocityRange);
			return CreateBattedBallPath(pos, direction, velocity, a);
		}

		public PitchTrajectoryPath CreatePitchPath(PitchHand hand, PitchForm form, PitchType type, Vector3 pos, PitchLocation? location = null, PitchTimeDecision decision = PitchTimeDecision.AUTO)
		{
			PitchParameters pitchParameter = RandomPitchParameter(form, type, decision);
			if (!location.HasValue)
			{
				location = PitchLocationUtils.FromPosition(pos.x, pos.y);
			}
			TrajectorySimulator simulator = new TrajectorySimulator(pitchParameter.GetReleasePoint(hand), pitchParameter.GetVelocity(hand, pos), pitchParameter.GetPitchSpin(hand));
			PitchTrajectoryPath pitchTrajectoryPath = new PitchTrajectoryPath(simulator, location.Value, type);
			// Comparison path always uses a GOOD-timed fastball of the same form and at the same
			// target.
			if (type != PitchType.FASTBALL)
			{
				pitchParameter = GetPitchParameter(form, PitchType.FASTBALL, PitchTimeDecision.GOOD);
				TrajectorySimulator comparisonSimulator = new TrajectorySimulator(pitchParameter.GetReleasePoint(hand), pitchParameter.GetVelocity(hand, pos), pitchParameter.GetPitchSpin(hand));
				PitchTrajectoryPath comparison = new PitchTrajectoryPath(comparisonSimulator, location.Value, pitchParameter.pitchType);
				pitchTrajectoryPath.SetComparison(comparison);
			}
			return pitchTrajectoryPath;
		}

		public PitchTrajectoryPath CreatePitchPath(PitchHand hand, PitchForm form, PitchType type, PitchLocation location, PitchTimeDecision decision = PitchTimeDecision.AUTO)
		{
			// Logs the requested pitch before choosing a random point inside the location.
			UnityEngine.Debug.LogFormat("{0},{1},{2},{3}", hand, form, type, location);
			return CreatePitchPath(hand, form, type, PitchLocationUtils.Random(location), location, decision);
		}

		public PitchParameters GetPitchParameter(PitchForm form, PitchType type, PitchTimeDecision decision)
		{
			// Rows without a decision match every decision; with several matches one is picked
			// uniformly.
			List<PitchParameters> list = pitchParameters[form].FindAll((PitchParameters p) => p.pitchType == type && (!p.decision.HasValue || p.decision.Value == decision));
			int count = list.Count;
			if (count == 0)
			{
				return null;
			}
			if (count == 1)
			{
				return list[0];
			}
			return list[UnityEngine.Random.Range(0, count)];
		}

		public PitchParameters RandomPitchParameter(PitchForm form, PitchType type, PitchTimeDecision decision = PitchTimeDecision.AUTO)
		{
			if (decision == PitchTimeDecision.AUTO)
			{
				// The integer Range excludes its upper bound, so AUTO becomes enum value 1, 2 or 3
				// with equal chance.
				decision = (PitchTimeDecision)(1 + UnityEngine.Random.Range(0, 3));
			}
			return GetPitchParameter(form, type, decision);
		}
	}
}
