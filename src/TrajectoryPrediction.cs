/*
 * Inspector fields for a launch: start position, direction, speed, angle and line colour.
 */
using HRBall.Simulation;
using UnityEngine;

[ExecuteInEditMode]
public class TrajectoryPrediction : MonoBehaviour
{
	public float Direction;

	public Vector3 Position = new Vector3(0f, 1f, 0f);

	public float Velocity = 170f;

	public float Angle = 30f;

	public Color LineColor = Color.blue;
}
