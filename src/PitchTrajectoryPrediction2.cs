/*
 * Builds a preview pitch path from inspector values instead of loaded tables. A fixed release
 * point per form, a clamped launch direction and spin derived from rpm and tilt go into
 * TrajectorySimulator, and PitchTrajectoryPath samples the result.
 */
using HRBall.DataModel;
using HRBall.Simulation;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class PitchTrajectoryPrediction2 : MonoBehaviour
{
    static Dictionary<PitchForm, Vector3> releasePoints = new Dictionary<PitchForm, Vector3>
    {
        { PitchForm.OVER, new Vector3(0.52f, 1.81f, -17) },
        { PitchForm.SIDE, new Vector3(1.04f, 0.96f, -17) },
        { PitchForm.UNDER, new Vector3(0.7f, 0.62f, -17) },
    };

    public PitchHand pitchHand = PitchHand.RIGHT;
    public PitchForm pitchForm = PitchForm.OVER;
    public float velocity = 150;
    public float theta;
    public float phi = 180;
    public float spinRpm = 1600;
    public float spinAngle = -30;
    public Color LineColor = Color.red;

    public PitchTrajectoryPath GetPitchPath()
    {
        Vector3 releasePoint = releasePoints[pitchForm];
        // Left-handers mirror only x, matching PitchParameters.GetReleasePoint.
        if (pitchHand == PitchHand.LEFT)
        {
            releasePoint = new Vector3(-releasePoint.x, releasePoint.y, releasePoint.z);
        }

        var direction = default(BallDirection);
        // The clamps keep the launch near phi 180 and theta 0, the direction (0, 0, 1), toward z =
        // 0 from the release depth of -17.
        direction.theta = Mathf.Clamp(theta, -10f, 10);
        direction.phi = Mathf.Clamp(phi, 160, 200f);

        var spin = default(BallSpin);
        // E.g. 1600 rpm at -30 degrees gives wb of about 1386 and ws of -800.
        spin.wb = spinRpm * Mathf.Cos(spinAngle * Mathf.Deg2Rad);
        spin.ws = spinRpm * Mathf.Sin(spinAngle * Mathf.Deg2Rad);
        spin.wg = 1f;

        var simulator = new TrajectorySimulator(releasePoint, direction.ToVector() * velocity / 3.6f, spin);
        // S4 and FASTBALL are only stored labels; the path depends on the simulator alone.
        var path = new PitchTrajectoryPath(simulator, PitchLocation.S4, PitchType.FASTBALL);
        return path;
    }
}
