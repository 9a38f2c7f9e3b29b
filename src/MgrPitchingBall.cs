/*
 * Moves one reused ball object along a pitch trajectory produced by the Simulator and ends the
 * pitch at a catch, a hit-by-pitch or a bat contact. A SetPitching overload builds the path and
 * derives the decision time, catch time and stopping depth. ShowPitchingBall then places the ball
 * and starts the clock, after which Update advances it each frame until it reaches endDistance.
 * Every conversion between real seconds and path time passes through timeScale and
 * velocityTimeScale, and callers follow the ball through onMove and onMoveEnd.
 */
using UnityEngine;
using HRBall.Simulation;
using HRBall.DataModel;
using System.Collections.Generic;

public class MgrPitchingBall : MonoBehaviour {
	public enum BallStatus {
		Uninitialized,
		Initialized,
		Pitched,
		HitByPitch,
		Batted,
		Catched,
		Reset,
	}

	/// <summary>
	/// Depths on z: 0 is the decision plane, 1.4 is the catch depth, and -0.5 is where a
	/// hit-by-pitch ends.
	/// </summary>
	private const float catcherMeatZ = 1.4f;
	private const float hbpZ = -0.5f;

	public delegate void OnMoveEnd();
	public delegate void OnMove(Vector3 pos);
	public OnMoveEnd onMoveEnd;
	public OnMove onMove;

	[SerializeField] private GameObject prefabBall;
	[SerializeField] private float timeScale = 1f;

	private GameObject curBall;
	private CatchZoneControl catchZone;

	private PitchTrajectoryPath pitchBallPath;
	private float pitchTime;
	private float endDistance = catcherMeatZ;
	private float velocityTimeScale = 1f;

	private BallStatus status;
	private BallStatus endReason = BallStatus.Catched;
	
	public GameObject CurBall {
		get { return curBall; }
	}	

  public bool MovePause { get; set; }
	public PitchType PitchType { get; private set; }
	public PitchLocation PitchLocation { get; private set; }
  public float Velocity { get; private set; }

	public Vector3 CurDecisionPos { get { return pitchBallPath.decisionPos; } }
	public List<Vector3> CurBallPositions { get { return pitchBallPath.positions; } }

	/// <summary>
	/// Stays 0 until ShowPitchingBall records the start time, so the remaining times equal their
	/// full values before the pitch.
	/// </summary>
	public float ElapsedTime { get { return pitchTime > 0 ? Time.time - pitchTime : 0f; } }

	public float DecisionTime { get; private set; }
	public float DecisionTimeRemain { get { return DecisionTime - ElapsedTime; } }

	public Vector3 CatchPosition { get; private set; }
	public float CatchTime { get; private set; }
	public float CatchTimeRemain { get { return CatchTime - ElapsedTime; } }

	public Vector3 EstimatedPosition { get { return pitchBallPath.GetEstimatedDecisionPosAtTime(ElapsedTime * timeScale * velocityTimeScale); } }
	public float? BreakingAngle {
		get {
			var fromPos = EstimatedPosition;
			var toPos = pitchBallPath.decisionPos;
			var diff = toPos - fromPos;
			if (diff.x == 0 && diff.y == 0) {
				return null;
			}
			// Angle of the xy step from the estimated position to the decision position: diff (1,
			// -1) gives -45, while a positive y step subtracts 180, so (1, 1) gives -135. Null
			// when the two points match in x and y.
			float angle = Mathf.Atan(diff.x / diff.y) * Mathf.Rad2Deg;
			return diff.y > 0 ? angle - 180f : angle;
		}
	}
	
	void Awake() {
		if (curBall == null) {
			curBall = Instantiate(prefabBall) as GameObject;
			// Parks the ball below the scene until a pitch is shown.
			curBall.transform.position = new Vector3(0, -20, 0);
		}

		var sim = Simulator.Data;
	}

	void Update () {
		if (status == BallStatus.Pitched) {
			Move();
		}
	}

	public void Reset() {
		if (status == BallStatus.Pitched) {
			// Only a ball in flight is marked Reset, so a status already set by MoveEnd is kept.
			status = BallStatus.Reset;
		}
		curBall.SetActive(false);
	}

	public void HitAfter(float delta) {
		if (status == BallStatus.Pitched) {
			float z = GetPositionAfter(delta).z;
			// Only moves the end closer, so the earliest contact wins; a contact beyond the
			// current end is ignored.
			if (z < endDistance) {
				endDistance = z;
				endReason = BallStatus.Batted;
			}
		}
	}

	public void SetBallSpeed(float speed) {
		timeScale = speed;
	}

	private void SetPitching(PitchType pitchType, int velocity) {
		if (pitchBallPath != null) {
			PitchType = pitchType;
			PitchLocation = pitchBallPath.pitchLocation;
			if (velocity > 0) {
				Velocity = velocity;
				// Scales path time by the requested speed over the path's own speed; e.g. path 140
				// and velocity 154 give 1.1, so the ball covers the path in 1/1.1 of its time. A
				// velocity of 0 or less keeps the path's speed.
				velocityTimeScale = velocity / (float)pitchBallPath.velocity;
			} else {
				Velocity = pitchBallPath.velocity;
				velocityTimeScale = 1f;
			}
			status = BallStatus.Initialized;
			pitchTime = 0;
			DecisionTime = GetTimeAtPositionZ(0f);
			CatchTime = GetTimeAtPositionZ(catcherMeatZ);
			CatchPosition = GetPositionAtTime(CatchTime);
            // Resets endDistance and endReason for each new pitch, clearing any earlier HitAfter
            // contact.
            if (PitchLocationUtils.IsHitByPitch(pitchBallPath.pitchLocation)) {
				endDistance = hbpZ;
				endReason = BallStatus.HitByPitch;
			} else {
				endDistance = CatchPosition.z;
				endReason = BallStatus.Catched;
			}
		}
		else {
			Debug.LogError ("BallPathInfo not Find!!");
		}
	}
	public void SetPitching(PlayerOrigin origin, PitchType pitchType, PitchLocation location, int velocity = 0) {
		pitchBallPath = Simulator.Instance.CreatePitchPath (origin.pitchHand, origin.pitchForm.Value, pitchType, location, PitchTimeDecision.AUTO);
		SetPitching(pitchType, velocity);
	}

	public void SetPitching(PlayerOrigin origin, Pitch pitch, PitchTimeDecision decision = PitchTimeDecision.AUTO) {
		var hand = origin.pitchHand;
		var form = origin.pitchForm.Value;
		var type = pitch.pitchType;
		var location = pitch.location;

		// An explicit locationPos takes precedence over the location enum.
		if (pitch.locationPos.HasValue) {
            pitchBallPath = Simulator.Instance.CreatePitchPath(hand, form, type, pitch.locationPos.Value, location, decision);
		}
		else {
			pitchBallPath = Simulator.Instance.CreatePitchPath(hand, form, type, location, decision);
		}
		SetPitching(type, pitch.velocity);
	}

	public void SetPitching(PlayerOrigin origin, PitchType pitchType, PitchTimeDecision decision, float x, float y) {
		Debug.LogFormat("hand : {0}, form : {1}, pitchType : {2}, x : {3:0.00}, y : {4:0.00}", origin.pitchHand, origin.pitchForm.Value, pitchType, x, y);
		int velocity = Simulator.Data.GetPitchVelocity(origin.pitchingAbilities, pitchType, decision);
		var decisionPos = Simulator.Data.GetDecisionPos(pitchType, x, y, decision);
		pitchBallPath = Simulator.Instance.CreatePitchPath(origin.pitchHand, origin.pitchForm.Value, pitchType, decisionPos, null, decision);
		SetPitching(pitchType, velocity);
	}

    public void SetPitching(PlayerOrigin origin, PitchType pitchType, float x, float y)
	{
		var tempPos = new Vector3(x, y, 0);

        var velocity = 0;
		// Velocity stays 0 when no ability matches, which makes SetPitching use the path's own
		// speed.
		if (origin.pitchingAbilities != null) {
			var ability = origin.pitchingAbilities.Find(p => p.type == pitchType);
			if (ability != null) {
				velocity = ability.velocity;
			}
		}

		pitchBallPath = Simulator.Instance.CreatePitchPath(origin.pitchHand, origin.pitchForm.Value, pitchType, tempPos, null, PitchTimeDecision.GOOD);
        
        SetPitching(pitchType, velocity);
	}

	public void ShowPitchingBall(bool bGoldenBall = false) {
		// Does nothing without a path, so a SetPitching overload must run first.
		if (pitchBallPath != null) {
			if (curBall == null) {
				curBall = Instantiate(prefabBall) as GameObject;
			}
			status = BallStatus.Pitched;
			curBall.transform.position = pitchBallPath.positions[0];
			pitchTime = Time.time;
            curBall.GetComponent<PitchingBall>().SetBallMaterial(bGoldenBall);
            curBall.SetActive(true);
		}
	}
	public void ShowPitchingBall(PlayerOrigin origin, PitchType pitchType, PitchLocation location) {
		SetPitching(origin, pitchType, location);
		ShowPitchingBall();
	}
	public void ShowPitchingBall(PlayerOrigin origin, PitchType pitchType, float x, float y) {
		SetPitching(origin, pitchType, x, y);
		ShowPitchingBall();
	}
	public void ShowPitchingBall(PlayerOrigin origin, PitchType pitchType, PitchTimeDecision decision, float x, float y) {
		SetPitching(origin, pitchType, decision, x, y);
		ShowPitchingBall();
	}

	public Vector3 GetPositionAtTime(float elapsedTime) {
		// Real seconds multiplied by both scales give path time, and GetTimeAtPositionZ divides by
		// them to convert back; e.g. with a combined scale of 1.1, path time 0.44 is reached after
		// 0.4 s.
		return pitchBallPath.GetPositionAtTime(elapsedTime * timeScale * velocityTimeScale);
	}
	public Vector3 GetPositionAfter(float delta) {
		return GetPositionAtTime(ElapsedTime + delta);
	}
	public float GetTimeAtPositionZ(float z) {
		return pitchBallPath.GetTimeAtPositionZ(z) / timeScale / velocityTimeScale;
	}
	public float GetCurrentPosiionZ() {
		return GetPositionAtTime(ElapsedTime).z;
	}

	private void Move() {
		// ElapsedTime keeps counting while paused, so on resume the ball jumps to where the clock
		// puts it.
		if (MovePause)	return;
		Vector3 curPos = GetPositionAtTime(ElapsedTime);
		if (curPos.z >= endDistance) {
			MoveEnd();
		}
		else {
			curBall.transform.position = curPos;
			if (onMove != null) {
				onMove(curPos);
			}
		}
	}

	private void MoveEnd() {
		// Snaps the ball to the exact end depth rather than leaving it at the overshot frame
		// position. Status is set before Reset so the end reason survives, and onMoveEnd fires
		// last.
		Vector3 endPos = GetPositionAtTime(GetTimeAtPositionZ(endDistance));
		curBall.transform.position = endPos;
		if (onMove != null) {
			onMove(endPos);
		}
		status = endReason;
		Reset();
		if (onMoveEnd != null) {
			onMoveEnd();
		}
	}

	public float GetCurBallDistanceFromHomePlate() {
		return Vector3.Distance(curBall.transform.position, CurDecisionPos);
	}

	public CatchLocation GetCatchLocation() {
		if (catchZone == null) {
			catchZone = FindObjectOfType<CatchZoneControl>();
		}
		return catchZone.GetCatchLocation(CatchPosition);
	}
}
