/*
 * Turns either a tactic outcome or a physics simulation into a batted-ball flight shown by one
 * reused ball object. Start loads the parameter rows and creates the ball. A SetBattedBall call
 * then builds a BattedBallPath, hands it to the ball's BattedBall component and records a result
 * code. ShowBattedBall activates the ball, plays a hit sound chosen from that code and starts
 * playback, and Reset hides the ball between plays. The tactic route looks up a row and varies its
 * launch values at random; the simulator route derives the result code from the path's home-run,
 * fair and infield flags.
 */
using HRBall.DataModel;
using HRBall.Game;
using HRBall.Simulation;
using Valvador;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the batted-ball table; the first three fields are the lookup key and the rest are
/// launch values.
/// </summary>
public class BattedBallParam
{
    public PitchResult pitchResult;
    public PaResultCode paResultCode;
    public IngamePosition fielder;
    public float velocty;
    public float angle;
    public float direction;
    /// <summary>
    /// Each random* field is a half-width: a nonzero value lets the matching launch value vary by
    /// up to that amount either side.
    /// </summary>
    public float randomVelocty;
    public float randomAngle;
    public float randomDirection;

    /// <summary>
    /// Columns are consumed in declaration order, so the table's column order must match these
    /// reads.
    /// </summary>
    public BattedBallParam(TableReader reader)
    {
        this.pitchResult = reader.NextEnum<PitchResult>();
        this.paResultCode = reader.NextEnum<PaResultCode>();
        this.fielder = reader.NextEnum<IngamePosition>();
        this.velocty = reader.NextFloat(0);
        this.angle = reader.NextFloat(0);
        this.direction = reader.NextFloat(0);
        this.randomVelocty = reader.NextFloat(0);
        this.randomAngle = reader.NextFloat(0);
        this.randomDirection = reader.NextFloat(0);
    }
}
public class MgrBattedBall : MonoBehaviour
{
    [SerializeField]
    private GameObject prefabBall;

    private TacticResult tacticResult;
    /// <summary>
    /// Null means the last path could not be built, or no ball has been set up yet.
    /// </summary>
    private PaResultCode? resultCode;
    private GameObject curBall;
    private int ballIndex;
    private BattedBallPath battedBallPath;
    private FieldPosition fieldPos;
    /// <summary>
    /// Only the public SetBattedBall overload writes this; the tactic overload leaves the previous
    /// value in place.
    /// </summary>
    private SprayHRType? sprayHRType;

    [SerializeField]
    private float timeScale = 1;

    List<BattedBallParam> battedBallParams = new List<BattedBallParam>();

    public GameObject CurBall
    {
        get { return this.curBall; }
    }

    public BattedBall CurBattedBall { get; set; }
    public BattedBallPath CurBattedBallPath
    {
        get { return this.battedBallPath; }
    }
    public PaResultCode? CurResultCode
    {
        get { return this.resultCode; }
    }

    public SprayHRType? GetSprayHRType
    {
        get { return this.sprayHRType; }
    }

    // Use this for initialization
    void Start()
    {
        if (fieldPos == null)
        {
            fieldPos = GameObject.FindObjectOfType<FieldPosition>();
        }

        // Every row is appended, so duplicate keys are kept, but GetBattedBallPath only ever uses
        // the first match.
        TableReader.ReadAll("TextAsset/battedBallParam", (reader)=> {
            this.battedBallParams.Add(new BattedBallParam(reader));
        });

        if (curBall == null)
        {
            curBall = GameObject.Instantiate(prefabBall);
            // The ball is created up front and parked at y = -20 until a path is assigned.
            curBall.transform.position = new Vector3(0, -20, 0);
        }

        SimulationData data = Simulator.Data;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void SetBattedBall(TacticResult tacticResult,Vector3 ballPos)
    {
        // Must be stored before GetBattedBallPath runs, because its row lookup reads this field.
        this.tacticResult = tacticResult;
        // The result code comes from the tactic even when no path is built, and ballIndex is not
        // advanced here.
        resultCode = tacticResult.resultCode;
        battedBallPath = GetBattedBallPath(ballPos);

        if(battedBallPath!=null)
        {
            if (curBall == null)
            {
                curBall = GameObject.Instantiate(prefabBall);
            }
            curBall.name ="BattedBall_"+ ballIndex;
            CurBattedBall = curBall.GetComponent<BattedBall>();
            if(CurBattedBall!=null)
            {
                CurBattedBall.SetBallPath(battedBallPath, timeScale);
            }
        }
    }

    public void SetBattedBall(Vector3 ballPos, PlayerAbility batterAbility, PlayerAbility pitcherAbility, float z,bool isBatterRightPosition)
    {
        sprayHRType = null;
        battedBallPath = Simulator.Instance.CreateBattedBallPath(ballPos, batterAbility, pitcherAbility, z, isBatterRightPosition ? HitHand.RIGHT : HitHand.LEFT);
       
        if (battedBallPath != null)
        {
            if (curBall == null)
            {
                curBall = GameObject.Instantiate(prefabBall);
            }
            curBall.name = "BattedBall_" + ballIndex;
            CurBattedBall = curBall.GetComponent<BattedBall>();
            if (CurBattedBall != null)
            {
                CurBattedBall.SetBallPath(battedBallPath, timeScale);
            }

            if (battedBallPath.IsHR)
            {
                resultCode = PaResultCode.HR;
                // Direction is split into spray zones: -20 gives LH, 5 gives CH, 30 gives RH;
                // exactly -10 falls in LH and exactly 10 in RH, and 50 leaves no type.
                if (battedBallPath.Direction >= -45 && battedBallPath.Direction <= -10)
                {
                    sprayHRType = SprayHRType.LH;
                }
                else if (battedBallPath.Direction > -10 && battedBallPath.Direction < 10)
                {
                    sprayHRType = SprayHRType.CH;
                }
                else if (battedBallPath.Direction >= 10 && battedBallPath.Direction <= 45)
                {
                    sprayHRType = SprayHRType.RH;
                }
                else
                {
                    sprayHRType = null;
                }
            }
            else if(battedBallPath.IsFair)
            {
                // A fair ball outside the infield counts as a single; one inside it counts as a
                // ground out.
                if(!battedBallPath.IsInfieldBall)
                {
                    resultCode = PaResultCode.H1;
                }
                else
                {
                    resultCode = PaResultCode.GO;
                }
            }
            else
            {
                resultCode = PaResultCode.OFFO;
            }
        }
        else
        {
            resultCode = null;
        }

        // Incremented even when no path was built, so ball names can skip numbers.
        ballIndex++;
    }
    public void ShowBattedBall()
    {
        // Nothing is shown until a SetBattedBall call has produced a path.
        if (curBall == null || battedBallPath == null)
        {
            return;
        }
        
        curBall.SetActive(true);
        // The sound is chosen before playback, from the result code recorded by the last
        // SetBattedBall.
        SetSound();
        var battedBall = curBall.GetComponent<BattedBall>();
        if (battedBall != null)
        {
            battedBall.Show();
        }
    }

    public void ShowBattedBall(TacticResult tacticResult, Vector3 ballPos)
    {
        SetBattedBall(tacticResult, ballPos);
        ShowBattedBall();
    }

    /// <summary>
    /// Only hides the ball; the path and result code stay, so ShowBattedBall after Reset replays
    /// the previous flight.
    /// </summary>
    public void Reset()
    {
        if(curBall !=null)
        {
            curBall.SetActive(false);
        }
        CurBattedBall = null;
    }

    BattedBallPath GetBattedBallPath(Vector3 ballPos)
    {
        var battedBallParam = battedBallParams.Find((p) => {
            // A tactic result with no fielder matches no row.
            return p.pitchResult == tacticResult.pitchResult && p.paResultCode == tacticResult.resultCode && p.fielder== tacticResult.fielder;
        });
        if (battedBallParam == null)
        {
            Debug.LogError("find not BattedBallParam!!!!");
            return null;
        }

        var velocity = 0f;
        var angle = 0f;
        var direct = 0f;
        if(battedBallParam.randomVelocty!=0f)
        {
            // With velocty 40 and randomVelocty 5 this picks a value between 35 and 45; a spread
            // of zero uses the table value exactly.
            velocity = UnityEngine.Random.Range(battedBallParam.velocty - battedBallParam.randomVelocty, battedBallParam.velocty + battedBallParam.randomVelocty);
        }
        else
        {
            velocity = battedBallParam.velocty;
        }

        if (battedBallParam.randomAngle != 0f)
        {
            angle = UnityEngine.Random.Range(battedBallParam.angle - battedBallParam.randomAngle, battedBallParam.angle + battedBallParam.randomAngle);
        }
        else
        {
            angle = battedBallParam.angle;
        }
        if (battedBallParam.randomDirection != 0f)
        {
            direct = UnityEngine.Random.Range(battedBallParam.direction - battedBallParam.randomDirection, battedBallParam.direction + battedBallParam.randomDirection);
        }
        else
        {
            direct = battedBallParam.direction;
        }

        // Unlike the ability-based overload, this one takes the launch values directly, and its
        // landing does not change the tactic's result code.
        return Simulator.Instance.CreateBattedBallPath(ballPos, direct, velocity, angle);
    }

    void SetSound()
    {
        if (!resultCode.HasValue)
        {
            return;
        }
        // The checks run in order, so a code that matches several categories plays the first sound
        // that applies.
        if (resultCode.Value.IsHR())
        {
            SoundManager.Instance.PlaySoundByKey("HIT_HOMERUN");
        }
        else if (resultCode.Value.IsLiner())
        {
            SoundManager.Instance.PlaySoundByKey("HIT_LINEDRIVE");
        }
        else if (resultCode.Value.IsGrounder())
        {
            SoundManager.Instance.PlaySoundByKey("HIT_GROUNDER");
        }
        else if (resultCode.Value.IsPopFly())
        {
            SoundManager.Instance.PlaySoundByKey("HIT_INFIELD_FLY");
        }
        else
        {
            switch (resultCode.Value)
            {
                // Doubles and triples not caught by the checks above get the long-hit sound; any
                // other code gets the outfield-fly sound.
                case PaResultCode.H2:
                case PaResultCode.H3:
                    SoundManager.Instance.PlaySoundByKey("HIT_OUTFIELD_LONG");
                    break;
                default:
                    SoundManager.Instance.PlaySoundByKey("HIT_OUTFIELD_FLY");
                    break;
            }
        }
    }
}
