/*
 * Moves a ball object along a precomputed batted-ball path in real time and reports, once per
 * showing, either when it clears the fence (for a path flagged as a home run) or when it first
 * lands (for any other path). A caller sets the path with SetBallPath or BallPath and then calls
 * Show, which starts the clock and creates the trail child the first time. Each frame, Update
 * samples the path at elapsed seconds times timeScale until the path's Duration is reached, and
 * then the object deactivates itself. Path timings given to other code are divided by timeScale to
 * turn them back into wall-clock seconds.
 */
using UnityEngine;
using HRBall.Simulation;

public class BattedBall : MonoBehaviour
{
    #region define event

    public delegate void OnLanded(BattedBallPath battedBallPath);

    public delegate void OnOverFenced(BattedBallPath battedBallPath);

    #endregion

    [SerializeField] private GameObject prefabBallTrail;

    public OnLanded onLanded = null;
    public OnOverFenced onOverFenced = null;

    /// <summary>
    /// Time.time at the last Show call. Zero means not started, which stops Update from moving the
    /// ball and makes ElapsedTime return 0.
    /// </summary>
    private float showTime = 0f;
    private BattedBallPath battedBallPath;
    private float timeScale = 1f;

    private float trailShowDealy = 0.06f;
    private bool firstLanded = false;
    private bool bOverFence = false;
    private GameObject trailEffect;

    public BattedBallPath BallPath
    {
        get { return battedBallPath; }
        set { battedBallPath = value; }
    }

    public float ElapsedTime
    {
        get { return showTime > 0 ? Time.time - showTime : 0; }
    }

    public void Show()
    {
        showTime = Time.time;
        firstLanded = false;
        bOverFence = false;

        if (trailEffect == null)
        {
            trailEffect = Instantiate(prefabBallTrail);

            trailEffect.transform.parent = transform;
            trailEffect.transform.localPosition = Vector3.zero;
            trailEffect.transform.localScale = Vector3.one;
            trailEffect.transform.localRotation = Quaternion.identity;
        }

        // The trail is hidden here, and Move switches it on once ElapsedTime reaches
        // trailShowDealy.
        trailEffect.SetActive(false);
    }

    public void SetBallPath(BattedBallPath battedBallPath, float timeScale = 1.0f)
    {
        this.battedBallPath = battedBallPath;
        this.timeScale = timeScale;
    }

    void Start()
    {
    }

    void Update()
    {
        if (showTime > 0)
        {
            // Duration is compared with ElapsedTime * timeScale, the same path time at which
            // positions are sampled, so the whole path is shown before MoveEnd.
            if (battedBallPath.Duration > ElapsedTime * timeScale)
            {
                Move();
            }
            else
            {
                MoveEnd();
            }
        }
    }

    public float GetOverFenceTime()
    {
        if (battedBallPath.OverFenceTime == null)
        {
            return 0;
        }

        // Converts path time to wall-clock time: an over-fence time of 3 with timeScale 2 gives
        // 1.5 seconds. Zero is returned when the path has no fence crossing.
        return battedBallPath.OverFenceTime.Value / timeScale;
    }

    public float GetFlightTime()
    {
        return battedBallPath.FlightTime / timeScale;
    }

    private void Move()
    {
        if (battedBallPath != null)
        {
            if (trailEffect != null &&
                !trailEffect.activeInHierarchy &&
                ElapsedTime >= trailShowDealy)
            {
                trailEffect.SetActive(true);
            }

            transform.position = battedBallPath.GetPositionAtTime(ElapsedTime * timeScale);

            if (battedBallPath.IsHR)
            {
                if (!bOverFence && battedBallPath.IsOverFenceAtTime(ElapsedTime * timeScale))
                {
                    bOverFence = true;

                    if (onOverFenced != null)
                    {
                        onOverFenced(battedBallPath);
                    }
                }
            }
            else if (!firstLanded && battedBallPath.IsLandedAtTime(ElapsedTime * timeScale))
            {
                firstLanded = true;

                if (onLanded != null)
                {
                    onLanded(battedBallPath);
                }
            }
        }
    }

    private void MoveEnd()
    {
        gameObject.SetActive(false);
    }
}
