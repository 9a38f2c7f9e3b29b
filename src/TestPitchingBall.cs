/*
 * Plays a pitch trajectory on this object for four seconds of wall-clock time, then destroys it.
 * ShowBall places the ball at the path's first position and starts the clock, and Update samples
 * the path each frame at elapsed time times timeScale.
 */
using UnityEngine;
using HRBall.Simulation;

public class TestPitchingBall : MonoBehaviour
{
    private float pitchTime = 0;
    private PitchTrajectoryPath pitchballPath;
    private float timeScale = 1f;

    public float ElapsedTime
    {
        get { return pitchTime > 0 ? Time.time - pitchTime : 0; }
    }

    public void ShowBall(PitchTrajectoryPath pitchballPath, float timeScale)
    {
        this.pitchballPath = pitchballPath;
        this.timeScale = timeScale;

        transform.position = pitchballPath.positions[0];
        pitchTime = Time.time;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (pitchTime > 0)
        {
            // The cutoff is in real seconds, not the path's duration, so with timeScale 2 the path
            // is sampled up to 8 seconds of path time.
            if (ElapsedTime < 4.0f)
            {
                Move();
            }
            else
            {
                MoveEnd();
            }
        }
    }

    private void Move()
    {
        transform.position = pitchballPath.GetPositionAtTime(ElapsedTime * timeScale);
    }

    private void MoveEnd()
    {
        pitchTime = 0;
        Destroy(gameObject);
    }
}
