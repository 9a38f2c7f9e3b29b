/*
 * Exposes pitch hand, form, type, timing decision, target x and y, and a line colour for the
 * inspector; the component runs in edit mode and holds no logic.
 */
using HRBall.DataModel;
using HRBall.Simulation;
using UnityEngine;

[ExecuteInEditMode]
public class PitchTrajectoryPrediction : MonoBehaviour
{
    public PitchHand pitchHand = PitchHand.RIGHT;
    public PitchForm pitchForm = PitchForm.OVER;
    public PitchType pitchType = PitchType.CURVEBALL;
    public PitchTimeDecision decision = PitchTimeDecision.GOOD;
    public float x;
    public float y = 0.7f;
    public Color LineColor = Color.red;
}
