/*
 * Runs one plate appearance at a time as a 3D scene, from either the batter's or the pitcher's
 * camera. Init finds the scene helpers, and LoadingCharacter places the batter, pitcher, catcher,
 * runners and fielders for the current IngameState. DoPA then loops once per pitch: DoBatting or
 * DoPitching plays the pitch, JugdmentBatting shows the judged result, DoSendResult posts the
 * tactics, and the loop waits for the reply in tacticResponse. After that it plays cut scenes and
 * the result, then ends or moves to the next pitch. Most timing is coordinated through flags that
 * callbacks set and coroutines poll, such as pitched, ballCatched, hitting and bCamMoveEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HRBall.DataModel;
using HRBall.View;
using Valvador;
using Valvador.Http;

namespace HRBall.Game
{
    /// <summary>
    /// Scene component that must be set up by Init, then LoadingCharacter, before DoPA runs.
    /// Callbacks from Pitcher, Batter, MgrPitchingBall and CameraController are wired back into
    /// this class so that its coroutines can wait on them.
    /// </summary>
    public class MgrInGame : MonoBehaviour
    {
        /// <summary>
        /// True while the pitch-zone picking step waits for a touch; Update only raycasts touches
        /// while it is set, and CheckPicking clears it once the picking box is hit.
        /// </summary>
        public bool Picking { get; set; }
        /// <summary>
        /// Holds the pitch type, touch position and timing decision chosen in the pitcher view.
        /// DoPitching and DoCatch read it.
        /// </summary>
        public SelectPitchInfo SelectPitch { get { return selectPitchInfo; } }

        /// <summary>
        /// Lead time in seconds between the swing and the ball's decision point. With 0.04, a
        /// touch-batting swing records the ball's z position 0.04 s ahead, and in the pitcher view
        /// the swing starts 0.04 s before the ball reaches z = 0.
        /// </summary>
        protected const float hitDelay = 0.04f;

        [SerializeField]
        protected GameObject prefab_Fat;
        [SerializeField]
        protected GameObject prefab_Normal;
        [SerializeField]
        protected GameObject prefab_Defender;
        [SerializeField]
        protected GameObject prefab_Runner;
        [SerializeField]
        protected GameObject prefab_ball;
        [SerializeField]
        protected GameObject prefab_HitHomerunEffect;
        [SerializeField]
        protected GameObject prefab_HitEffect;
        /// <summary>
        /// Root objects for each view's scene setup; SetViewState turns on exactly one of them, and
        /// Reset turns both off.
        /// </summary>
        [SerializeField]
        protected GameObject batterSettings;
        [SerializeField]
        protected GameObject pitcherSettings;
        [SerializeField]
        protected Transform leftBatterPosition;
        [SerializeField]
        protected Transform rightBatterTransform;
        [SerializeField]
        protected Transform leftBatterCamTransform;
        [SerializeField]
        protected Transform rightBatterCamTransform;
        [SerializeField]
        protected Transform pitcherCamTransform;
        /// <summary>
        /// Pitch ball speed passed to MgrPitchingBall.SetBallSpeed; SetViewState chooses it by view
        /// type, and the batter view uses the slower default of 0.55 against 0.8.
        /// </summary>
        [SerializeField]
        protected float batterViewBallSpeed = 0.55f;
        [SerializeField]
        protected float pitcherViewBallSpeed = 0.8f;

        /// <summary>
        /// Collider object tagged "PickingBox" that CheckPicking raycasts against.
        /// ShowSelectPichZone shows it while the pitcher chooses a location.
        /// </summary>
        public GameObject pickingBox;
        public Camera mainCam;

        /// <summary>
        /// Chooses the right-hand batter box and camera (true) or the left-hand ones (false).
        /// LoadingCharacter sets it from the batter's hit hand, before SetPositionCharacter and
        /// SetPositionCamera read it.
        /// </summary>
        [HideInInspector]
        public bool isBatterRhandPotision = true;


        protected Pitcher pitcher;
        protected Batter batter;
        protected Catcher catcher;
        protected Judgment judgment;
        protected PaResultText resultHitball;

        protected CameraController cameraControl;
        protected MgrPitchingBall mgrPitchingBall;
        protected MgrBattedBall mgrBattedBall;
        protected MgrIngGameCutScene cutScene;
        protected FieldPosition fieldPos;
        protected List<GameObject> pitchingBallList = new List<GameObject>();

        protected bool playTackback = true;
        protected InGameViewType viewType;
        protected IngameState ingameState;
        protected long gameId;
        protected LeagueType leagueType;
        protected SimpleIngame simpleIngame;
        protected PaResult paResult = new PaResult();
        /// <summary>
        /// Each fielding position keeps one defender instance, created on first use by
        /// GetDefenderObject and reused by every later plate appearance.
        /// </summary>
        protected Dictionary<IngamePosition, GameObject> defenderObjs = new Dictionary<IngamePosition, GameObject>();
        /// <summary>
        /// Each base-runner slot keeps one instance, created lazily by GetRunnerObject and shown or
        /// hidden according to IngameState.IsRunnerExists.
        /// </summary>
        protected Dictionary<Runner, GameObject> runnerObjs = new Dictionary<Runner, GameObject>();
        protected SelectPitchInfo selectPitchInfo = new SelectPitchInfo();
        /// <summary>
        /// The batter and the pitcher each get their own fat and normal instance, so both
        /// characters can be shown at once even when they share a body type.
        /// </summary>
        protected GameObject bFObj;    // 몸집이 조금 큰 남자
        protected GameObject bNObj;    // 일반 남자
        protected GameObject pFObj;
        protected GameObject pNObj;    
		protected HomeAway homeAway;   // 내가 어웨이인지 홈인지
        /// <summary>
        /// Set by JugdmentBatting for HR, BB, HBP or SO so that DoPA runs ShowExtraEffectResult;
        /// Init clears it. It is not cleared between pitches in the shown code.
        /// </summary>
        protected PaResultCode? extraEffectResult;	// 홈런, 사구, 4구, 삼진 중 하나라도 결과이면
        /// <summary>
        /// Time at which the pitcher-view return motion began; Update calls catcher.SetReady one
        /// second later and resets it to 0, which means idle.
        /// </summary>
        protected float startReturnTime;
        /// <summary>
        /// Set by OnRewindFinished when the camera rewind ends; ShowHomeRunCutScene waits on it,
        /// and Reset clears it.
        /// </summary>
        protected bool bCamMoveEnd;
        protected GameTacticsPlayView gameView;

        /// <summary>
        /// Set by CheckBatting when a touch counts as a swing; DoBatting clears it after the
        /// takeback and then polls it against ballCatched.
        /// </summary>
        protected bool bTouchBatting;
        protected GameObject hitEffect;
        protected GameObject hitHomerunEffet;

        /// <summary>
        /// Null until the UI chooses a tactic through the setters near the end of the class; DoPA
        /// clears all three before each pitch, and DoBatting waits until offensiveTactics has a
        /// value.
        /// </summary>
        protected OffensiveTactics? offensiveTactics;
        protected DefensiveTactics? defensiveTactics;
        protected PitchTimeDecision? pitchTimeDecision;
        /// <summary>
        /// Three states: null means the reply is still pending, so DoPA keeps waiting; an empty
        /// list means the pitch did not end the interruption and no request was sent; a non-empty
        /// list holds the server's plate appearances.
        /// </summary>
        protected List<PlateAppearance> tacticResponse;
        /// <summary>
        /// Per-pitch flags reset by DoPA. ballCatched is set when the pitched ball ends its move,
        /// pitched when the pitcher releases, and hitting stays true from DoSwing until the swing
        /// animation calls OnHitting.
        /// </summary>
        protected bool ballCatched;
        protected bool pitched;
        protected bool hitting;
        /// <summary>
        /// Time at which the pitcher-view SetPitching was issued; DoCatch measures elapsed time
        /// from it to start the catcher's catch animation.
        /// </summary>
        protected float startChecktime;                // Catcher의 움직임과 싱크 맞추기 위해

        public MgrInGame()
        {

        }
        void Start()
        {

            
        }

        /// <summary>
        /// Each frame, does the delayed catcher reset and handles touch picking. Example: if
        /// startReturnTime is 10.0, catcher.SetReady runs on the first frame with Time.time ≥ 11.0.
        /// </summary>
        void Update()
        {
            // 모션시간 때문에 그냥 조금 딜레이 때려줌
            if (startReturnTime > 0 && Time.time - startReturnTime >= 1)
            {
                catcher.SetReady();
                startReturnTime = 0;
            }

            // Only the first touch and only its Began phase trigger a pick, so a held finger
            // selects once per touch.
            if(Picking && Input.touchCount > 0)
            {
                var touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Began)
                {
                    CheckPicking(Input.GetTouch(0).position);
                }
            }
        }

        /// <summary>
        /// Pre-instantiates the two body-type prefabs for the batter and for the pitcher, kept
        /// inactive, plus both hit effects. Every branch is skipped when the object already exists,
        /// so repeated calls create nothing new.
        /// </summary>
        public IEnumerator InitCharacterObject()
        {
            // 캐릭터 2종류가 다 로딩
            if (bFObj == null)
            {
                bFObj = GameObject.Instantiate(prefab_Fat);
                bFObj.SetActive(false);
            }
            if (bNObj == null)
            {
                bNObj = GameObject.Instantiate(prefab_Normal);
                bNObj.SetActive(false);
            }
            // pitcher 캐릭 2종류 로딩
            if (pFObj == null)
            {
                pFObj = GameObject.Instantiate(prefab_Fat);
                pFObj.SetActive(false);
            }
            if (pNObj == null)
            {
                pNObj = GameObject.Instantiate(prefab_Normal);
                pNObj.SetActive(false);
            }
            if (hitEffect == null)
            {
                hitEffect = GameObject.Instantiate(prefab_HitEffect);
            }
            if (hitHomerunEffet == null)
            {
                hitHomerunEffet = GameObject.Instantiate(prefab_HitHomerunEffect);
            }

            yield return null;
        }

        /// <summary>
        /// Stores the view type and state, then looks up the scene helpers. catcher, judgment and
        /// fieldPos are looked up only when still null, while the other helpers are looked up again
        /// on every call. SetViewState must run last because it uses mgrPitchingBall and gameView.
        /// </summary>
        public virtual void Init(InGameViewType viewType, SimpleIngame simpleIngame, IngameState ingameState)
        {
            this.viewType = viewType;
            this.ingameState = ingameState;
            this.simpleIngame = simpleIngame;
            cameraControl = FindObjectOfType<CameraController>();
            mgrPitchingBall = FindObjectOfType<MgrPitchingBall>();
            mgrBattedBall = FindObjectOfType<MgrBattedBall>();
            cutScene = FindObjectOfType<MgrIngGameCutScene>();
            gameView = FindObjectOfType<GameTacticsPlayView>();

            if (cameraControl != null)
            {
                // Connects the camera's rewind-finished event to bCamMoveEnd, which
                // ShowHomeRunCutScene polls.
                cameraControl.onRewindFinished = OnRewindFinished;
            }

            if (catcher == null)
            {
                catcher = FindObjectOfType<Catcher>();
            }
            if (judgment == null)
            {
                judgment = FindObjectOfType<Judgment>();
            }
            if (fieldPos == null)
            {
                fieldPos = FindObjectOfType<FieldPosition>();
            }
            // Clears any extra-effect result left from a previous game before the first pitch.
            extraEffectResult = null;
            SetViewState();
        }

		/// <summary>
        /// 타석 캐릭 로딩
		/// </summary>
        public IEnumerator LoadingCharacter()
        {
            // Picks the batter box from the batter's hit hand. A hit-hand value outside these
            // three cases keeps the previous setting.
            switch (ingameState.Batter.PlayerOrigin.hitHand)
            {
                case HitHand.LEFT:

                    isBatterRhandPotision = false;
                    break;
                case HitHand.RIGHT:
                    isBatterRhandPotision = true;
                    break;
                case HitHand.SWITCH:
                    // A switch hitter stands in the right-handed position only against a
                    // left-handed pitcher; against any other pitch hand they take the left
                    // position.
                    isBatterRhandPotision = ingameState.Pitcher.PlayerOrigin.pitchHand == PitchHand.LEFT;
                    break;
            }

            // 타석뷰 일때는 플레이어 스킨이 다 나와야 함
            if (viewType == InGameViewType.Batter)
            {
                if(ingameState.Offense == HomeAway.AWAY)
                {
                    CreateCharacter(simpleIngame.awayTeam.preferedTeam.Value, HomeAway.AWAY, CustomizeCharacterType.BATTER);
                    CreateCharacter(simpleIngame.homeTeam.preferedTeam.Value, HomeAway.HOME, CustomizeCharacterType.PITCHER);
                    CreateCharacter(simpleIngame.homeTeam.preferedTeam.Value, HomeAway.HOME, CustomizeCharacterType.DEFENDER);
                    CreateCharacter(simpleIngame.awayTeam.preferedTeam.Value, HomeAway.AWAY, CustomizeCharacterType.RUNNER);
                }
                else
                {
                    CreateCharacter(simpleIngame.homeTeam.preferedTeam.Value, HomeAway.HOME, CustomizeCharacterType.BATTER);
                    CreateCharacter(simpleIngame.awayTeam.preferedTeam.Value, HomeAway.AWAY, CustomizeCharacterType.PITCHER);
                    CreateCharacter(simpleIngame.awayTeam.preferedTeam.Value, HomeAway.AWAY, CustomizeCharacterType.DEFENDER);
                    CreateCharacter(simpleIngame.homeTeam.preferedTeam.Value, HomeAway.HOME, CustomizeCharacterType.RUNNER);

                }
            }
            else
            {
                // 투수뷰에서는 캐처를 투수의 정보를 이용해서 로딩해줌
                PlayerOrigin catcherOrigin = new PlayerOrigin();
                catcherOrigin = ingameState.Pitcher.PlayerOrigin;

                if (catcher != null)
                {
                    catcher.gameObject.SetActive(true);
                }
                if(judgment != null)
                {
                    judgment.gameObject.SetActive(true);
                    judgment.SetStart();
                }

                if (ingameState.Offense == HomeAway.AWAY)
                {
                    CreateCharacter(simpleIngame.awayTeam.preferedTeam.Value, HomeAway.AWAY, CustomizeCharacterType.BATTER);
                    CreateCharacter(simpleIngame.homeTeam.preferedTeam.Value, HomeAway.HOME, CustomizeCharacterType.PITCHER);

                    if (catcher != null)
                    {
                        catcher.SetCustomize(catcherOrigin, simpleIngame.homeTeam.preferedTeam.Value, HomeAway.HOME, CustomizeCharacterType.CATCHER, ingameState.Pitcher.PlayerOrigin.pitchHand);
                    }
                }
                else
                {
                    CreateCharacter(simpleIngame.homeTeam.preferedTeam.Value, HomeAway.HOME, CustomizeCharacterType.BATTER);
                    CreateCharacter(simpleIngame.awayTeam.preferedTeam.Value, HomeAway.AWAY, CustomizeCharacterType.PITCHER);
                    if (catcher != null)
                    {
                        catcher.SetCustomize(catcherOrigin, simpleIngame.awayTeam.preferedTeam.Value, HomeAway.AWAY, CustomizeCharacterType.CATCHER, ingameState.Pitcher.PlayerOrigin.pitchHand);
                    }

                }
            }

            // These callbacks can only be wired after CreateCharacter has assigned pitcher and
            // batter; in both views the batter and pitcher are created above.
            pitcher.onStartPitching = OnStartPitching;
            batter.onHitting = OnHitting;

            // Clears any batted ball from the previous plate appearance before the camera is
            // placed for the view.
            mgrBattedBall.Reset();
            SetPositionCamera();

            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// Chooses or creates the object for one character group, dresses it through Customize,
        /// then parents it to its field spot through SetPositionCharacter. For batter and pitcher
        /// it also updates the batter or pitcher field that the rest of the class uses.
        /// </summary>
        protected void CreateCharacter(TeamOrigin preferedTeam, HomeAway homeAway, CustomizeCharacterType customizeType)
        {
            GameObject obj = null;
            Customize cus = null;
            bool bAlias = false;

            switch(customizeType)
            {
                case CustomizeCharacterType.BATTER:
                    // A player with a non-empty alias always uses the normal-body prefab, whatever
                    // the body type.
                    bAlias = !string.IsNullOrEmpty(ingameState.Batter.PlayerOrigin.alias);

                    if(!bAlias)
                    {
                        // The three FAT body types map to the fat prefab and SMALL, NORMAL and
                        // TALL map to the normal one. Any other body type leaves obj null.
                        switch (ingameState.Batter.PlayerOrigin.bodyType)
                        {
                            case BodyType.SMALLFAT:
                            case BodyType.NORMALFAT:
                            case BodyType.TALLFAT:
                                if (bFObj == null)
                                {
                                    bFObj = GameObject.Instantiate(prefab_Fat);
        
                                }
                                obj = bFObj;
                                break;
                            case BodyType.SMALL:
                            case BodyType.NORMAL:
                            case BodyType.TALL:
                                if (bNObj == null)
                                {
                                    bNObj = GameObject.Instantiate(prefab_Normal);
                                }
                                obj = bNObj;
                                break;
                        }
                    }
                    else
                    {
                        if (bNObj == null)
                        {
                            bNObj = GameObject.Instantiate(prefab_Normal);
                        }
                        obj = bNObj; 
                    }

                    // The object is enabled before it is customized, because InitCharacterObject
                    // and Reset leave it inactive.
                    if (!obj.activeInHierarchy)
                    {
                        obj.SetActive(true);
                    }
                    cus = obj.GetComponent<Customize>();
                    // The batter also gets the batting order and the pitcher's hand, which the
                    // pitcher call below does not pass.
                    cus.SetCustomize(ingameState.Batter.PlayerOrigin, preferedTeam, homeAway, customizeType, ingameState.Batter.IsAnonymous, ingameState.Pitcher.PlayerOrigin.pitchHand, ingameState.Batter.BattingOrder);

                    batter = obj.GetComponent<Batter>();
                    batter.Reset();
                    break;
                case CustomizeCharacterType.PITCHER:
                    bAlias = !string.IsNullOrEmpty(ingameState.Pitcher.PlayerOrigin.alias);

                    if (!bAlias)
                    {
                        switch (ingameState.Pitcher.PlayerOrigin.bodyType)
                        {  
                            case BodyType.SMALLFAT:
                            case BodyType.NORMALFAT:
                            case BodyType.TALLFAT:
                                if (pFObj == null)
                                {
                                    pFObj = GameObject.Instantiate(prefab_Fat);
                                }
                                obj = pFObj;
                                break;
                            case BodyType.SMALL:
                            case BodyType.NORMAL:
                            case BodyType.TALL:
                                if (pNObj == null)
                                {
                                    pNObj = GameObject.Instantiate(prefab_Normal);
                                }
                                obj = pNObj;
                                break;
                        }
                    }
                    else
                    {
                        if (pNObj == null)
                        {
                            pNObj = GameObject.Instantiate(prefab_Normal);
                        }
                        obj = pNObj;
                        
                    }

                    if (!obj.activeInHierarchy)
                    {
                        obj.SetActive(true);
                    }
                    cus = obj.GetComponent<Customize>();
                    cus.SetCustomize(ingameState.Pitcher.PlayerOrigin, preferedTeam, homeAway, customizeType, ingameState.Pitcher.IsAnonymous);

                    pitcher = obj.GetComponent<Pitcher>();
                    pitcher.Reset();
                    break;
                // Handles the three bases in turn: a base with a runner has its object enabled and
                // dressed from that base's runner, and an empty base has its object hidden.
                case CustomizeCharacterType.RUNNER:
                    // 1루 2루 3루 캐릭터 생성
                    obj = GetRunnerObject(Runner.B1);

                    if (ingameState.IsRunnerExists(Runner.B1))
                    {
                        if (!obj.activeInHierarchy)
                        {
                            obj.SetActive(true);
                        }
                        cus = obj.GetComponent<Customize>();
                        cus.SetCustomize(ingameState.GetRunner(Base.B1).PlayerOrigin, preferedTeam, homeAway, customizeType, ingameState.GetRunner(Base.B1).IsAnonymous);
                    }
                    else
                    {
                        if (obj != null)
                        {
                            obj.SetActive(false);
                        }
                    }

                    obj = GetRunnerObject(Runner.B2);

                    if (ingameState.IsRunnerExists(Runner.B2))
                    {
                        if (!obj.activeInHierarchy)
                        {
                            obj.SetActive(true);
                        }

                        cus = obj.GetComponent<Customize>();
                        cus.SetCustomize(ingameState.GetRunner(Base.B2).PlayerOrigin, preferedTeam, homeAway, customizeType, ingameState.GetRunner(Base.B2).IsAnonymous);

                    }
                    else
                    {
                        if (obj != null)
                        {
                            obj.SetActive(false);
                        }
                    }

                    obj = GetRunnerObject(Runner.B3);

                    if (ingameState.IsRunnerExists(Runner.B3))
                    {
                        if (!obj.activeInHierarchy)
                        {
                            obj.SetActive(true);
                        }

                        cus = obj.GetComponent<Customize>();
                        cus.SetCustomize(ingameState.GetRunner(Base.B3).PlayerOrigin, preferedTeam, homeAway, customizeType, false);
                    }
                    else
                    {
                        if (obj != null)
                        {
                            obj.SetActive(false);
                        }
                    }
                    break;
                case CustomizeCharacterType.DEFENDER:
                    // Picks which lineup to read the fielders from, based on which side is
                    // batting.
                    IngameLineup ingameLineup;

                    if (ingameState.Offense == HomeAway.AWAY)
                    {
                        ingameLineup = ingameState.DefenseLineup;
                    }
                    else
                    {
                        ingameLineup = ingameState.AwayLineup;
                    }

                    // Walks every IngamePosition but handles only the seven fielders here; the
                    // pitcher and any other positions fall outside the switch and are left alone.
                    foreach (IngamePosition ingameType in System.Enum.GetValues(typeof(IngamePosition)))
                    {
                        switch (ingameType)
                        {
                            case IngamePosition.B1:
                            case IngamePosition.B2:
                            case IngamePosition.B3:
                            case IngamePosition.SS:
                            case IngamePosition.LF:
                            case IngamePosition.CF:
                            case IngamePosition.RF:
                                obj = GetDefenderObject(ingameType);

                                if (obj != null)
                                {
                                    if (!obj.activeInHierarchy)
                                    {
                                        obj.SetActive(true);
                                    }
                                    cus = obj.GetComponent<Customize>();
                                    // FindPlayer's result is dereferenced directly, so the lineup
                                    // needs a player at each of the seven positions.
                                    cus.SetCustomize(ingameLineup.FindPlayer(ingameType).PlayerOrigin, preferedTeam, homeAway, customizeType, false);
                                }
                                break;
                        }
                    }
                    break;
            }

            // Positioning runs after every branch, so SetRunnerTransform also reapplies visibility
            // for each runner slot.
            SetPositionCharacter(customizeType);
        }

        /// <summary>
        /// Returns the cached object for the runner slot, instantiating and naming it "Runner_"
        /// plus the enum name on first use; GetRunnerObject never returns null.
        /// </summary>
        private GameObject GetRunnerObject(Runner runner)
        {
            GameObject obj = null;

            runnerObjs.TryGetValue(runner, out obj);
            if(obj == null)
            {
                obj = GameObject.Instantiate(prefab_Runner);
                obj.name = "Runner_" + runner.ToString();
                runnerObjs.Add(runner, obj);
            }

            return obj;
        }

        /// <summary>
        /// Same lazy cache as GetRunnerObject, for defenders keyed by field position.
        /// </summary>
        private GameObject GetDefenderObject(IngamePosition pos)
        {
            GameObject obj = null;
            defenderObjs.TryGetValue(pos, out obj);
            if (obj == null)
            {
                obj = GameObject.Instantiate(prefab_Defender);
                defenderObjs.Add(pos, obj);
            }
            return obj;
        }

        /// <summary>
        /// Parents the character to its anchor transform and zeroes the local position and
        /// rotation, so it stands exactly on the anchor.
        /// </summary>
        protected void SetPositionCharacter(CustomizeCharacterType type)
        {
            switch (type)
            {
                case CustomizeCharacterType.BATTER:
                    batter.transform.parent = isBatterRhandPotision ? rightBatterTransform : leftBatterPosition;
                    batter.transform.localPosition = Vector3.zero;
                    batter.transform.localRotation = Quaternion.identity;
                    break;
                case CustomizeCharacterType.PITCHER:
                    pitcher.transform.parent = fieldPos.GetFieldTransform(IngamePosition.P);
                    pitcher.transform.localPosition = Vector3.zero;
                    pitcher.transform.localRotation = Quaternion.identity;
                    break;
                case CustomizeCharacterType.RUNNER:
                    SetRunnerTransform();
                    break;
                case CustomizeCharacterType.DEFENDER:
                    SetDefenseTransform();
                    break;
            }
        }

		// 수비수 위치조정
        private void SetDefenseTransform()
        {
            GameObject obj = null;
            foreach (IngamePosition ingameType in System.Enum.GetValues(typeof(IngamePosition)))
            {
                switch (ingameType)
                {
                    case IngamePosition.B1:
                    case IngamePosition.B2:
                    case IngamePosition.B3:
                    case IngamePosition.SS:
                    case IngamePosition.LF:
                    case IngamePosition.CF:
                    case IngamePosition.RF:
                        obj = GetDefenderObject(ingameType);

                        if (obj != null)
                        {
                            obj.transform.parent = fieldPos.GetFieldTransform(ingameType);
                            obj.transform.localPosition = Vector3.zero;
                            obj.transform.localRotation = Quaternion.identity;                         
                        }
                        break;
                }
            }
        }

		// 주자의 위치조정
        private void SetRunnerTransform()
        {
            foreach(Runner runner in System.Enum.GetValues(typeof(Runner)))
            {
                if(runner == Runner.BR)
                {
                    continue;
                }

                var obj = GetRunnerObject(runner);

                if(obj != null)
                {
                    if (ingameState.IsRunnerExists(runner))
                    {
                        obj.SetActive(true);
                        obj.transform.parent = fieldPos.GetRunnerTransform(runner);
                        obj.transform.localPosition = Vector3.zero;
                        obj.transform.localRotation = Quaternion.identity;
                    }
                    else
                    {
                        obj.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Parents the main camera to the view's anchor. The batter view uses a wide 70° field of
        /// view behind the batter, and the pitcher view a narrow 12° field of view from the pitcher
        /// camera anchor. Local scale is set to one so a scaled anchor does not distort the camera.
        /// </summary>
        protected void SetPositionCamera()
        {
            if (viewType == InGameViewType.Batter)
            {
                mainCam.fieldOfView = 70;
                mainCam.transform.parent = isBatterRhandPotision ? rightBatterCamTransform : leftBatterCamTransform;
            }
            else
            {
                mainCam.fieldOfView = 12;
                mainCam.transform.parent = pitcherCamTransform;
            }

            mainCam.transform.localPosition = Vector3.zero;
            mainCam.transform.localRotation = Quaternion.identity;
            mainCam.transform.localScale = Vector3.one;
        }

		// 타석이랑 투수화면의 차이
        private void SetViewState()
        {
            if(catcher != null)
            {
                catcher.gameObject.SetActive(false);
            }
            if (judgment != null)
            {
                judgment.gameObject.SetActive(false);
            }

            // cameraControl is looked up again here although Init already did so just before.
            cameraControl = FindObjectOfType<CameraController>();

            if (viewType == InGameViewType.Batter)
            {
                mgrPitchingBall.onMoveEnd = OnPichingBallMoveEnd;
                mgrPitchingBall.onMove = OnPichingBallMove;
                mgrPitchingBall.SetBallSpeed(batterViewBallSpeed);

                batterSettings.SetActive(true);
                pitcherSettings.SetActive(false);
            }
            else
            {
                mgrPitchingBall.onMoveEnd = OnPichingBallMoveEnd;
                mgrPitchingBall.onMove = null;
                mgrPitchingBall.SetBallSpeed(pitcherViewBallSpeed);
                batterSettings.SetActive(false);
                pitcherSettings.SetActive(true);
                // The strike zone stays hidden in the pitcher view; only the batter view turns it
                // on during a pitch.
                gameView.ShowStrikeZone(false);
            }
        }

		// 타격 결과에 따른 타구 연출
        protected void ShowBattedBall(TacticResult tacticResult, bool bCreateEffect = true)
        {
            mgrPitchingBall.Reset();
            mgrBattedBall.ShowBattedBall(tacticResult, mgrPitchingBall.CurDecisionPos);
            if (mgrBattedBall.CurBall != null)
            {
                if (bCreateEffect)
                {
                    // The home-run effect is chosen from the paResult field, and the other effect
                    // is used for every other code.
                    GameObject effect = (PaResultCodeUtils.IsHR(paResult.code)) ? hitHomerunEffet: hitEffect;
                    effect.transform.position = mgrPitchingBall.CurDecisionPos;
                    effect.SetActive(true);
                }
                // Only the batter view follows the ball, and only for a finished plate appearance;
                // the flag tells the follow whether it is a home run.
                if (viewType == InGameViewType.Batter && tacticResult.resultCode != PaResultCode.NONE)
                {
                    StartCoroutine(cameraControl.FollowLookAt(mgrBattedBall.CurBall.transform, tacticResult.resultCode == PaResultCode.HR));
                }
            }
        }

        /// <summary>
        /// Looks up gameView again if it is missing, then waits for its result display to finish.
        /// </summary>
        protected virtual IEnumerator ShowResult(PaResult paResult)
        {
            if(gameView == null)
            {
                gameView = FindObjectOfType<GameTacticsPlayView>();
            }

            yield return StartCoroutine(gameView.ShowInterventionResult(paResult));
        }

        /// <summary>
        /// Hides all characters, settings, runners and defenders and resets catcher, cut scene and
        /// effects. batter, pitcher and catcher must already exist, so this needs LoadingCharacter
        /// to have run.
        /// </summary>
        public void Reset()
        {
            batter.Reset();
            batter.transform.localPosition = Vector3.zero;
            batter.transform.localRotation = Quaternion.identity;

            pitcher.transform.localPosition = Vector3.zero;
            pitcher.transform.localRotation = Quaternion.identity;

            batter.gameObject.SetActive(false);
            pitcher.gameObject.SetActive(false);
            batterSettings.SetActive(false);
            pitcherSettings.SetActive(false);

			// 베이스 러너와 수비진 모두 리셋
            SetBaseRunnerReady(false);
            foreach (var item in defenderObjs)
            {
                item.Value.SetActive(false);
            }

            catcher.Reset();
            HideCutScene();
            bCamMoveEnd = false;

            ResetEffect();
        }

        /// <summary>
        /// Hides both hit effects when they exist; DoPA calls it before every pitch.
        /// </summary>
        public void ResetEffect()
        {
            if (hitEffect != null)
            {
                hitEffect.SetActive(false);
            }

            if (hitHomerunEffet != null)
            {
                hitHomerunEffet.SetActive(false);
            }
        }

        /// <summary>
        /// Starts the cut scene with the batting and fielding teams and then polls every 0.1 s
        /// until it stops playing. The batted ball is cleared as soon as the scene starts.
        /// </summary>
        protected IEnumerator ShowCutScene(List<IngameCutSceneWithText> cutSceneWithTexts)
        {
            TeamOrigin offenseTeam = TeamOrigin.CHIBA_LOTTE_MARINES;
            TeamOrigin defenseTeam = TeamOrigin.CHIBA_LOTTE_MARINES;

            if (ingameState.Offense == HomeAway.AWAY)
            {
                offenseTeam = simpleIngame.awayTeam.preferedTeam.Value;
                defenseTeam = simpleIngame.homeTeam.preferedTeam.Value;
            }
            else
            {
                offenseTeam = simpleIngame.homeTeam.preferedTeam.Value;
                defenseTeam = simpleIngame.awayTeam.preferedTeam.Value;
            }
            cutScene.ShowCutScene(cutSceneWithTexts, ingameState, offenseTeam, defenseTeam);
            mgrBattedBall.Reset();

            while(cutScene.IsPlay)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>
        /// Hides the cut scene only if one is showing, but always clears the home-run effect and
        /// the post-effect overlay.
        /// </summary>
        protected void HideCutScene()
        {
            if (cutScene.Show)
            {
                cutScene.HideCutScene();
            }

            gameView.ShowHomerunEffect(false);
            HideCutSceneFostEffect();

        }

        public void ShowCutSceneWithText(IngameCutSceneWithText cutSceneWithText)
        {
            gameView.ShowCutSceneWithText(cutSceneWithText);
        }

        public void ShowCutSceneFostEffect(AnimationEvent param)
        {
            gameView.ShowCutSceneFostEffect(param);
        }

        public void HideCutSceneFostEffect()
        {
            gameView.HideCutSceneFostEffect();
        }

        // 화면 터치했을 경우 배팅으로 인식
        public void CheckBatting()
        {
            // 이미 배팅이 예약되어 있을때
            if (bTouchBatting)
            {
                return;
            }
            // 자동 배팅일 때는 터치를 배팅으로 인정하면 안됨
            if(offensiveTactics.HasValue &&  offensiveTactics.Value == OffensiveTactics.AUTO)
            {
                return;
            }

            if (mgrPitchingBall.CurBall != null)
            {
                bTouchBatting = true;
                gameView.SetPlayHitCircle(false);
            }
        }

        /// <summary>
        /// Clears Picking, shows the pitch-type selector, and waits until the view reports the
        /// selection is done.
        /// </summary>
        protected IEnumerator ShowSelectBall()
        {
            Picking = false;
            gameView.SetEnabledBottomInfo(true);
            judgment.SetReady();
            gameView.ShowSelectBall(true);

            while(!gameView.SelectBallEnd)
            {
                yield return null;
            }

            gameView.SetEnabledBottomInfo(false);
            gameView.ShowSelectBall(false);
        }

        // 피치 코스 선택
        protected IEnumerator ShowSelectPichZone()
        {
            cameraControl.ShowPitchZone(true);

            while (cameraControl.Tweening)
            {
                yield return null;
            }

            Picking = true;
            pickingBox.SetActive(true);
            gameView.ShowSelectPitchZone(true);

            while (Picking && !gameView.SelectedBackClick)
            {
                yield return null;
            }

            // On a back press nothing below runs, and PrevPitching restores the camera instead.
            if(!gameView.SelectedBackClick)
            {
                // Converts the picked hit point's x and y into a pitch location for the catcher's
                // setup.
                catcher.SetCatchReady(PitchLocationUtils.FromPosition(selectPitchInfo.touchPos.x, selectPitchInfo.touchPos.y));

                // 준비모션 재생되는 시간에 맞추기 위해 기다림.
                gameView.ShowBallTrail(selectPitchInfo.touchPos, null);

                // The one-second wait lets the catcher's ready motion play while the ball trail
                // preview is shown.
                yield return new WaitForSeconds(1.0f);

                gameView.HideBallTrail();
                gameView.ShowSelectPitchZone(false);
                cameraControl.ShowPitchZone(false);

                while (cameraControl.Tweening)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Reads the good and perfect window sizes for the picked location from IngameState, shows
        /// the timing bar, and waits for the view to finish it. Hiding is started without waiting
        /// for it.
        /// </summary>
        protected IEnumerator ShowPitchTimingBar()
        {
            var x = selectPitchInfo.touchPos.x;
            var y = selectPitchInfo.touchPos.y;

            int goodSize = ingameState.GetGoodPitchSize(x, y);
            int perfectSize = ingameState.GetPerfectPitchSize(x, y);


            StartCoroutine(gameView.ShowPitchTimingBar(true, goodSize, perfectSize));
            while (!gameView.PitchTimingEnd)
            {
                yield return null;
            }

            StartCoroutine(gameView.ShowPitchTimingBar(false, goodSize, perfectSize));

        }

        /// <summary>
        /// Plays the extra effect stored by JugdmentBatting. It needs extraEffectResult to be
        /// non-null, because .Value is read directly. The home-run cut scene plays only in the
        /// batter view, and SO has no extra effect here.
        /// </summary>
        protected IEnumerator ShowExtraEffectResult()
        {
            switch (extraEffectResult.Value)
            {
                case PaResultCode.HR:
                    if(viewType == InGameViewType.Batter)
                    {
                        yield return StartCoroutine(ShowHomeRunCutScene(ingameState.CurrentTacticResult));
                    }
                    break;
                case PaResultCode.HBP:
                    yield return StartCoroutine(ShowHitByPitchBall());
                    break;
                case PaResultCode.SO:
                    break;
                case PaResultCode.BB:
                    yield return StartCoroutine(ShowFourBallCutScene());
                    break;
            }

        }

        /// <summary>
        /// Any pitch result other than ball, strike or hit-by-pitch makes the pitcher turn to watch
        /// the batted ball. The final plate-appearance code then picks an extra reaction.
        /// </summary>
        protected void SetPitcherLookState(TacticResult tacticResult)
        {
            if (!PitchResultUtils.IsB(tacticResult.pitchResult) &&
                !PitchResultUtils.IsS(tacticResult.pitchResult) &&
                !PitchResultUtils.IsHBP(tacticResult.pitchResult))
            {
                pitcher.SetLookHitBall(tacticResult);
            }

            switch (tacticResult.resultCode)
            {
                case PaResultCode.SO:
                    pitcher.SetSO();
                    break;
                case PaResultCode.BB:
                case PaResultCode.HR:
                    pitcher.SetHR();
                    break;
            }
        }

        /// <summary>
        /// With true the infielders and outfielders take their fielding motions; with false all
        /// seven return to ready. GetDefenderObject creates a defender if missing, so this also
        /// works before fielders were shown.
        /// </summary>
        protected void SetDefenderAinmation(bool bDefending)
        {
            foreach (IngamePosition ingameType in System.Enum.GetValues(typeof(IngamePosition)))
            {
                switch (ingameType)
                {
                    case IngamePosition.B1:
                    case IngamePosition.B2:
                    case IngamePosition.B3:
                    case IngamePosition.SS:
                        if (bDefending)
                        {
                            GetDefenderObject(ingameType).GetComponent<Defender>().SetInField();
                        }
                        else
                        {
                            GetDefenderObject(ingameType).GetComponent<Defender>().SetReady();
                        }
                        break;
                    case IngamePosition.LF:
                    case IngamePosition.CF:
                    case IngamePosition.RF:
                        if (bDefending)
                        {
                            GetDefenderObject(ingameType).GetComponent<Defender>().SetOutField();
                        }
                        else
                        {
                            GetDefenderObject(ingameType).GetComponent<Defender>().SetReady();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Shows the pitch type and velocity from MgrPitchingBall and waits for the display to end.
        /// DoPA runs it both waited on and in parallel.
        /// </summary>
        protected IEnumerator ShowBallSpeed()
        {
            gameView.ShowBallSpeed(mgrPitchingBall.PitchType, mgrPitchingBall.Velocity);

            while (!gameView.ShowBallSpeedEnd)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Waits until the ball is within 0.1 s of its decision point so the dead-ball reaction
        /// meets the ball, then adds a 0.2 s pause.
        /// </summary>
        private IEnumerator ShowHitByPitchBall()
        {
            while (mgrPitchingBall.DecisionTimeRemain > 0.1f)
            {
                yield return null;
            }

            batter.SetDeadball();
            if (viewType == InGameViewType.Pitcher)
            {
                catcher.SetStand();
                judgment.SetStand();
            }
            yield return new WaitForSeconds(0.2f);
        }

        /// <summary>
        /// Waits for the ball to reach the catcher plus half a second, then plays any walk cut
        /// scene. An empty cut-scene list skips it.
        /// </summary>
        private IEnumerator ShowFourBallCutScene()
        {
            while (!ballCatched)
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.5f);

            List<IngameCutSceneWithText> ingameCutScenes = IngameCutScenesUtils.GetCutSceneWithText(ingameState.CurrentTacticResult, null);

            if(ingameCutScenes.Count > 0)
            {
                yield return StartCoroutine(ShowCutScene(ingameCutScenes));
            }
            
        }

		// 홈런타석 보여주는 용도
        protected virtual IEnumerator ShowHomeRunCutScene(TacticResult tacticResult)
        {
            IngameCutSceneExtraInfo info = new IngameCutSceneExtraInfo();
            info.hitHand = ingameState.Batter.PlayerOrigin.hitHand;
            info.pitchHand = ingameState.Pitcher.PlayerOrigin.pitchHand;
            info.pitchLocation = ingameState.Pitch.location;


            List<IngameCutSceneWithText> ingameCutScenes = IngameCutScenesUtils.GetCutSceneWithText(tacticResult, info);

            if (ingameCutScenes.Count > 0)
            {
                yield return StartCoroutine(ShowCutScene(ingameCutScenes));
                HideCutScene();
                ShowBattedBall(tacticResult);

                batter.SetHit();
                batter.SetFilpRun();
                SetBaseRunnerRun();

                // bCamMoveEnd is set only by the camera rewind callback, so this waits for that
                // rewind.
                while (!bCamMoveEnd)
                {
                    yield return null;
                }

                yield return new WaitForSeconds(1.0f);

                // The image count is runners on base plus the batter; with two runners on, it
                // shows 3.
                yield return StartCoroutine(gameView.ShowHomerunImage(true, RunnersUtils.GetRunnerCount(ingameState.CurrentPA.Runners) + 1));
                gameView.ShowHomerunEffect(true);

                yield return new WaitForSeconds(2.0f);

                // 홈런 연출컷 한번 더
                info.bHRAfter = true;
                ingameCutScenes = IngameCutScenesUtils.GetCutSceneWithText(tacticResult, info);

                if (ingameCutScenes.Count > 0)
                {
                    yield return StartCoroutine(ShowCutScene(ingameCutScenes));
                }
            }
        }

        /// <summary>
        /// Raycasts the touch from Camera.main. Only a hit on a collider tagged "PickingBox" stores
        /// the hit point, ends picking and plays the pick sound; misses leave Picking on so the
        /// player can touch again.
        /// </summary>
        protected virtual void CheckPicking(Vector3 touchPos)
        {
            RaycastHit hitInfo = new RaycastHit();
            Ray screenRay = Camera.main.ScreenPointToRay(touchPos);

            if(Physics.Raycast(screenRay, out hitInfo))
            {
                if(hitInfo.collider.tag == "PickingBox")
                {
                    selectPitchInfo.touchPos = hitInfo.point;
                    Picking = false;

                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("MINI_STRIKEOUT_PITCH");
                }
            }
        }

        /// <summary>
        /// With false, every runner object is hidden. With true, occupied bases are shown and
        /// reset, and empty ones hidden. Runner objects are managed here only in the batter view,
        /// because the pitcher view does not show them.
        /// </summary>
        protected void SetBaseRunnerReady(bool isActive = true)
        {
            if (viewType != InGameViewType.Batter)
            {
                // 투수 카메라일때는 베이스러너를 리셋하면 안된다
                return;
            }

            foreach (var item in runnerObjs)
            {
                if (!isActive)
                {
                    item.Value.SetActive(false);
                    continue;
                }

                if (ingameState.IsRunnerExists(item.Key))
                {
                    item.Value.SetActive(true);
                    item.Value.GetComponent<BaseRunner>().Reset();
                }
                else
                {
                    item.Value.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Each of these runner helpers touches only runner slots that are occupied and already
        /// created, and does nothing in the pitcher view.
        /// </summary>
        protected void SetBaseRunnerLeadIdle()
        {
            if (viewType != InGameViewType.Batter)
            {
                // 투수 카메라일때는 베이스러너를 리셋하면 안된다 
                return;
            }

            foreach (var item in runnerObjs)
            {

                if (ingameState.IsRunnerExists(item.Key))
                {
                    item.Value.GetComponent<BaseRunner>().SetLeadIdle();
                }
            }
        }

        protected void SetBaseRunnerLeadReady()
        {
            if (viewType != InGameViewType.Batter)
            {
                // 투수 카메라일때는 베이스러너를 리셋하면 안된다
                return;
            }

            foreach (var item in runnerObjs)
            {

                if (ingameState.IsRunnerExists(item.Key))
                {
                    item.Value.GetComponent<BaseRunner>().SetLeadReady();
                }
            }
        }

        protected void SetBaseRunnerRun()
        {
            if (viewType != InGameViewType.Batter)
            {
                // 투수 카메라일때는 베이스러너를 리셋하면 안된다
                return;
            }

            foreach (var item in runnerObjs)
            {

                if (ingameState.IsRunnerExists(item.Key))
                {
                    item.Value.GetComponent<BaseRunner>().SetRun();
                }
            }
        }

        protected void SetBaseRunnerBack()
        {
            if (viewType != InGameViewType.Batter)
            {
                // 투수 카메라일때는 베이스러너를 리셋하면 안된다
                return;
            }

            foreach (var item in runnerObjs)
            {

                if (ingameState.IsRunnerExists(item.Key))
                {
                    item.Value.GetComponent<BaseRunner>().SetBack();
                }
            }
        }

		// 주자의 움직임 타석결과에 따른 움직임 제어
        protected void SetBaseRunnerState(TacticResult result)
        {
            switch (result.resultCode)
            {
                case PaResultCode.NONE: // 타석이 종료 되지 않음
                    if (viewType == InGameViewType.Batter)
                    {
                        // offensiveTactics.Value is read without a check; in the batter view
                        // DoBatting has already waited for it to be set.
                        if (offensiveTactics.Value == OffensiveTactics.HNR)
                        {
                            if (PitchResultUtils.IsSwing(result.pitchResult))
                            {
                                SetBaseRunnerReady();
                            }
                        }
                        else
                        {
                            SetBaseRunnerBack();
                        }
                    }
                    else
                    {
                        SetBaseRunnerBack();
                    }
                    break;
                case PaResultCode.SO:
                case PaResultCode.BB:
                case PaResultCode.HBP:
                    SetBaseRunnerBack();
                    break;
                default:    // 나머지는 모두 뛰기
                    SetBaseRunnerRun();
                    break;
            }
        }

        /// <summary>
        /// 타순 변경을 위한 상태 변화 UI 처리
        /// </summary>
        IEnumerator RefreshState()
        {
            TeamOrigin team = ingameState.Offense == HomeAway.HOME ? simpleIngame.homeTeam.preferedTeam.Value : simpleIngame.awayTeam.preferedTeam.Value;

            // 타자 교체 처리
            CreateCharacter(team, ingameState.Offense, CustomizeCharacterType.BATTER);
            // 주자 교체 처리
            CreateCharacter(team, ingameState.Offense, CustomizeCharacterType.RUNNER);
            batter.Reset();
            SetRunnerTransform();
            SetBaseRunnerReady(true);
            HideCutScene();

            // 피처 체인지 확인
            yield return StartCoroutine(CheckChangePitcherPlayer());
            // 스킬 체인지 확인 (공수 동시에 체크)
            yield return StartCoroutine(CheckSubSkill());

            gameView.SetBottomInfo();
        }

        /// <summary>
        /// Looks through the substitutions for a player in the fielding side's lineup. On the first
        /// match it shows the change and rebuilds the pitcher for the fielding team. It handles at
        /// most one substitution, because of the break.
        /// </summary>
        IEnumerator CheckChangePitcherPlayer()
        {
            // The fielding lineup is whichever side is not batting: the away lineup when the home
            // side bats.
            IngameLineup lineup = ingameState.Offense == HomeAway.HOME ? ingameState.AwayLineup : ingameState.HomeLineup;

            if(ingameState.Substitutions != null && ingameState.Substitutions.Count > 0)
            {
                foreach(IngameSubstitution substitution in ingameState.Substitutions)
                {
                    if(lineup.FindPlayer(substitution.substitution.playerId) != null)
                    {
                        pitcher.Reset();
                        yield return StartCoroutine(gameView.ShowChangePlayerInfo(substitution));

                        // 피처 변경한 방어팀의 캐릭터 처리
                        if(ingameState.Offense == HomeAway.AWAY)
                        {
                            CreateCharacter(simpleIngame.homeTeam.preferedTeam.Value, HomeAway.HOME, CustomizeCharacterType.PITCHER);
                        }
                        else
                        {
                             CreateCharacter(simpleIngame.awayTeam.preferedTeam.Value, HomeAway.AWAY, CustomizeCharacterType.PITCHER);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the sub-skill notice if either the batter or the pitcher has a sub-skill ability,
        /// and then waits one frame.
        /// </summary>
        IEnumerator CheckSubSkill()
        {
            // 변경 스킬 표시 UI
            if(ingameState.Batter.SubSkillAbility != null || ingameState.Pitcher.SubSkillAbility != null)
            {
                yield return StartCoroutine(gameView.ShowSubSkillApply());
            }

            yield return null;
        }

        /// <summary>
        /// 타격 애니메이션 끝나고 호출
        /// </summary>
        private void OnHitting()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("TEST_SWING_01");
            hitting = false;
        }

        /// <summary>
        /// 투구 시 호출
        /// </summary>
        private void OnStartPitching(PitchType type)
        {
            if (mgrPitchingBall != null)
            {
                mgrPitchingBall.ShowPitchingBall(false);
                gameView.SetPlayHitCircle(true);
            }

            pitched = true;
        }

        /// <summary>
        /// 투구된 공의 이동이 끝났을 때
        /// </summary>
        private void OnPichingBallMoveEnd()
        {
            ballCatched = true;
        }

        /// <summary>
        /// Moves the trail to the ball's estimated position rather than the pos argument. It is
        /// wired only in the batter view.
        /// </summary>
        private void OnPichingBallMove(Vector3 pos)
        {
            gameView.MoveBallTrail(mgrPitchingBall.EstimatedPosition);
        }

        private void OnRewindFinished()
        {
            bCamMoveEnd = true;
        }

        /// <summary>
        /// Starts the catcher's catch animation so that it ends when the ball arrives. checkTime is
        /// the pitch motion length plus the ball's flight time. Example: with 1.2 + 0.6 = 1.8 s and
        /// a 0.3 s catch animation, the catch starts 1.5 s after startChecktime.
        /// </summary>
        protected IEnumerator DoCatch()
        {
            var checkTime = pitcher.PitchFormAnitime + mgrPitchingBall.CatchTime;

            // 포구에 대한 연출
            while (checkTime - (Time.time - startChecktime) >= catcher.startCatchAniTime)
            {
                yield return null;
            }

            catcher.SetStartCatch(mgrPitchingBall.GetCatchLocation(), selectPitchInfo.type);
        }

        /// <summary>
        /// Waits for the release, then until the remaining time to the decision point falls below
        /// the batter's takeback animation length. The takeback therefore ends as the ball arrives.
        /// </summary>
        protected IEnumerator DoTakeback()
        {
            while(!pitched)
            {
                yield return null;
            }

            while(mgrPitchingBall.DecisionTimeRemain >= batter.takeBackAniTime)
            {
                yield return null;
            }

            batter.SetTakeback();
        }

        /// <summary>
        /// After the ball is caught, the batter reacts as out on a strikeout and as a plain look
        /// otherwise.
        /// </summary>
        protected IEnumerator DoLooking()
        {
            while(!ballCatched)
            {
                yield return null;
            }

            if (ingameState.CurrentTacticResult.resultCode == PaResultCode.SO)
            {
                batter.SetOut();
            }
            else
            {
                batter.SetLooking();
            }
        }

        /// <summary>
        /// Plays the batter's swing for the current pitch location. With automatic batting the
        /// swing waits until less than hitDelay remains before the decision point. It then waits
        /// for OnHitting before the follow-through. A swinging strike also waits for the catch
        /// before returning.
        /// </summary>
        protected IEnumerator DoSwing(bool perfect = false)
        {
            hitting = true;

            // 자동 배팅일 경우는 배팅 결정 시간까지 기다림
            if(offensiveTactics.HasValue && offensiveTactics.Value == OffensiveTactics.AUTO)
            {
                while (mgrPitchingBall.DecisionTimeRemain >= hitDelay)
                {
                    yield return null;
                }
            }

            batter.SetBatting(ingameState.Pitch.location, perfect);

            while(hitting)
            {
                yield return null;
            }


            // 타석뷰의 홈런과 사구는 예외임
            if (viewType == InGameViewType.Batter)
            {
                if (ingameState.CurrentTacticResult.resultCode != PaResultCode.HR &&
                    ingameState.CurrentTacticResult.resultCode != PaResultCode.HBP)
                {
                    batter.SetHit();
                }
            }
            else
            {
                batter.SetHit();
            }

            if (ingameState.CurrentTacticResult.resultCode == PaResultCode.SO)
            {
                batter.SetOut();
            }

			// 헛스윙에 대한 연출
            if (ingameState.CurrentTacticResult.pitchResult == PitchResult.SWINGING_S)
            {
                while (!ballCatched)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Posts the result only when the current tactic result ends the interruption; otherwise an
        /// empty response list releases DoPA's wait without a server call.
        /// </summary>
        protected void SendResult()
        {
            if(ingameState.CurrentTacticResult != null)
            {
                if(ingameState.CurrentTacticResult.IsEndOfInterruption)
                {
                    StartCoroutine(DoSendResult());
                }
                else
                {
                    tacticResponse = new List<PlateAppearance>();
                }
            }
        }

        /// <summary>
        /// Picks the tactics endpoint for the league type with the game id, plate-appearance number
        /// and tactics. Any other league type returns null.
        /// </summary>
        protected virtual HttpRequest PostLeagueTactics()
        {
            switch (leagueType)
            {
                case LeagueType.Single:
                    return HttpApi.PostSingleLeagueTactics(gameId, ingameState.NumberOfPA, ingameState.Tactics);
                case LeagueType.Growth:
                    return HttpApi.PostGrowthLeagueTactics(gameId, ingameState.NumberOfPA, ingameState.Tactics);
                case LeagueType.Ranking:
                    return HttpApi.PostRankingTactics(gameId, ingameState.NumberOfPA, ingameState.Tactics);
            }

            return null;
        }

        /// <summary>
        /// Uploads the tactics; a successful reply holds the plate appearances that follow them,
        /// the tacticResponse DoPA waits for. A failed upload shows the error.
        /// </summary>
        protected IEnumerator DoSendResult()
        {
            // The flag is written by the state-change callback during Send and read after the
            // yield.
            bool succeeded = false;

            using (var http = PostLeagueTactics())
            {
                http.OnStateChange += r =>
                {
                    succeeded = r.IsSucceeded;
                };

                yield return http.Send();

                if (succeeded)
                {
                    tacticResponse = http.ResponseJson<List<PlateAppearance>>();
                }
                else
                {
                    http.ProcessError();
                }
            }
        }

        /// <summary>
        /// Batter-view pitch. It shows a preview while waiting for a tactic, resolves the result
        /// locally, starts the pitch and runner leads, then waits for release and takeback. After
        /// that it records touch timing, sends the result, and plays a swing or a look.
        /// </summary>
        protected IEnumerator DoBatting()
        {
            OffensiveTacticResult tacticResult = null;
            // 투구 미리보기 연출. 서버간에 통신 시간 딜레이를 메꾸기 위해
            gameView.ShowPreviewPitchBall(true);

            // OffensiveTactic is set from outside; the preview pitch covers this wait.
            while (!offensiveTactics.HasValue)
            {
                yield return null;
            }

            SetBaseRunnerLeadIdle();

            if (offensiveTactics.Value == OffensiveTactics.AUTO)
            {
				// 자동 배팅
                tacticResult = ingameState.AutoBatting();
                gameView.SetBallCountTactics();
                SendResult();
            }
            else
            {
                tacticResult = ingameState.SetOffensiveTactic(offensiveTactics.Value);

                // 도루 및 몸에 맞는 볼일 경우 바로 보내주기
                if (tacticResult.tactic == OffensiveTactics.SB || 
                    PitchLocationUtils.IsHitByPitch(ingameState.Pitch.location))
                {
                    ingameState.SetHitTimeDecision(null);
                    SendResult();
                }
            }

            pitcher.SetPitching(ingameState.Pitch.pitchType);
            mgrPitchingBall.SetPitching(ingameState.Pitcher.PlayerOrigin, ingameState.Pitch, PitchTimeDecision.AUTO);
            gameView.ShowStrikeZone(true);
            SetDefenderAinmation(true);
            gameView.ShowPreviewPitchBall(false);
            SetBaseRunnerLeadReady();
            // Steal and hit-and-run start the runners running as the pitch begins.
            if(offensiveTactics.Value == OffensiveTactics.SB || offensiveTactics.Value == OffensiveTactics.HNR)
            {
                SetBaseRunnerRun();
            }

            while (!pitched)
            {
                yield return null;
            }

            gameView.ShowBallTrail(mgrPitchingBall.EstimatedPosition, mgrPitchingBall.BreakingAngle);
            SingletonMonoBehaviour<IngameCaster>.Instance.OnBeginPitch(tacticResult);

            yield return StartCoroutine(DoTakeback());

            // Cleared only after the takeback, so touches before that point have no effect here.
            bTouchBatting = false;

            // When the result is already final, for example for automatic batting, no touch timing
            // is collected and nothing is sent again here.
            if(!tacticResult.IsEnd)
            {
                while(!ballCatched && !bTouchBatting)
                {
                    yield return null;
                }

                if(bTouchBatting)
                {
                    // The swing is timed from where the ball will be hitDelay seconds later; that
                    // z value becomes the hit-time decision.
                    ingameState.SetHitTimeDecision(mgrPitchingBall.GetPositionAfter(hitDelay).z);

                    if (tacticResult.pitchResult != PitchResult.SWINGING_S)
                    {
                        // 스윙스트라이크일 경우는 HitAfter를 실행하지 않는다.
                        mgrPitchingBall.HitAfter(hitDelay);
                    }
                }
                else
                {
                    ingameState.SetHitTimeDecision(null);
                }

                SendResult();
            }

            // Hit-by-pitch gets neither a swing nor a look; the ball is left in place so that
            // ShowHitByPitchBall can time against it.
            if (PitchResultUtils.IsSwing(tacticResult.pitchResult))
            {
                gameView.ShowHitDecision(tacticResult.decision);
                yield return StartCoroutine(DoSwing(tacticResult.decision == HitTimeDecision.PERFECT));
            }
            else if(!PitchResultUtils.IsHBP(tacticResult.pitchResult))
            {
                yield return StartCoroutine(DoLooking());
            }
            gameView.HideBallTrail();
            gameView.AddBallMark(mgrPitchingBall.CurDecisionPos);

            if (!PitchResultUtils.IsHBP(tacticResult.pitchResult))
            {
                mgrPitchingBall.Reset();
            }
        }

        /// <summary>
        /// Pitcher-view pitch. It repeats the selection steps until the back button is not pressed,
        /// resolves the result automatically or from the player's type, location and timing, sends
        /// it, and waits for the pitcher's ready state. It then pitches, starts the catch timing,
        /// and plays the batter's swing or look.
        /// </summary>
        protected virtual IEnumerator DoPitching()
        {
            yield return StartCoroutine(PrevPitching());

            while (gameView.SelectedBackClick)
            {
                yield return StartCoroutine(PrevPitching());
            }

            DefensiveTacticResult tacticResult = null;

            // Automatic defense skips the timing bar and sets the catcher from the pitch location
            // that MgrPitchingBall chose.
            if (defensiveTactics.HasValue && defensiveTactics.Value == DefensiveTactics.AUTO)
            {
                // 최종 결과
                tacticResult = ingameState.AutoPitching();
                gameView.SetBallCountTactics();
                // 투구
                mgrPitchingBall.SetPitching(ingameState.Pitcher.PlayerOrigin, ingameState.Pitch, PitchTimeDecision.AUTO);
                catcher.SetCatchReady(mgrPitchingBall.PitchLocation);
            }
            else
            {
                tacticResult = ingameState.SetPitchType(selectPitchInfo.type);

                yield return StartCoroutine(ShowPitchTimingBar());

                tacticResult = ingameState.SetPitchTimeDecision(selectPitchInfo.touchPos.x, selectPitchInfo.touchPos.y, selectPitchInfo.decision);
                mgrPitchingBall.SetPitching(ingameState.Pitcher.PlayerOrigin, ingameState.Pitch, selectPitchInfo.decision);
            }

            // Sent before the animation, so the server reply can arrive while the pitch plays.
            SendResult();

            // 투수가 투구를 준비할 때까지 기다림
            while (!pitcher.IsReadyState())
            {
                yield return null;
            }

            pitcher.SetPitching(ingameState.Pitch.pitchType);
            // The catch timing in DoCatch counts from this moment.
            startChecktime = Time.time;
            catcher.SetReady();

            while (!pitched)
            {
                yield return null;
            }

            SingletonMonoBehaviour<IngameCaster>.Instance.OnBeginPitch(tacticResult);
            // Runs alongside the takeback and swing, so the catch animation does not hold up the
            // rest of the sequence.
            StartCoroutine(DoCatch());

            yield return StartCoroutine(DoTakeback());

            if (PitchResultUtils.IsSwing(tacticResult.pitchResult))
            {
                // The swing starts hitDelay before the ball reaches z = 0; if it reaches z = 0 at
                // 0.50 s, the swing starts at 0.46 s of flight.
                float swingAfter = mgrPitchingBall.GetTimeAtPositionZ(0) - hitDelay;

                while (mgrPitchingBall.ElapsedTime < swingAfter)
                {
                    yield return null;
                }

                if (tacticResult.pitchResult != PitchResult.SWINGING_S)
                {
                    mgrPitchingBall.HitAfter(hitDelay);
                }

                yield return StartCoroutine(DoSwing());
            }
            else if(!PitchResultUtils.IsHBP(tacticResult.pitchResult))
            {
                yield return StartCoroutine(DoLooking());
            }

            if (!PitchResultUtils.IsHBP(tacticResult.pitchResult))
            {
                mgrPitchingBall.Reset();
            }
        }

        /// <summary>
        /// One pass of the pitcher's pre-pitch choices: the pitch type always, and the location
        /// only when no defensive tactic is set. A back press moves the camera back out of the
        /// pitch zone before the caller repeats.
        /// </summary>
        protected IEnumerator PrevPitching()
        {
            yield return StartCoroutine(ShowSelectBall());

            if (!defensiveTactics.HasValue)
            {
                yield return StartCoroutine(ShowSelectPichZone());
            }

            if (gameView.SelectedBackClick)
            {
                gameView.ShowSelectPitchZone(false);
                cameraControl.ShowPitchZone(false);

                while (cameraControl.Tweening)
                {
                    yield return null;
                }
            }

        }

        /// <summary>
        /// Shows the judged pitch. A batted ball is shown for anything other than ball, strike or
        /// hit-by-pitch; in the batter view a home run is left for its cut scene. A plain ball or
        /// strike shows the catch. The result code then picks the follow-up, and runner reactions
        /// run unless the tactic was a steal.
        /// </summary>
        protected void JugdmentBatting(TacticResult tacticResult)
        {
            SingletonMonoBehaviour<IngameCaster>.Instance.OnPitch(tacticResult);
            if (!PitchResultUtils.IsB(tacticResult.pitchResult)
                    && !PitchResultUtils.IsS(tacticResult.pitchResult)
                    && !PitchResultUtils.IsHBP(tacticResult.pitchResult))
            {
                if (viewType == InGameViewType.Batter)
                {
                    gameView.ShowStrikeZone(false);

                    if (tacticResult.resultCode != PaResultCode.HR)
                    {
                        ShowBattedBall(tacticResult);
                    }
                }
                else
                {
                    ShowBattedBall(tacticResult);
                    catcher.SetStand();
                    judgment.SetStand();
                }
            }
            else if(!PitchResultUtils.IsHBP(tacticResult.pitchResult))
            {
                catcher.ShowCatchBall(true);
            }

            // Results that end with a home run, walk, hit-by-pitch or strikeout are stored in
            // extraEffectResult for DoPA; any other finished result starts the batter running.
            switch (tacticResult.resultCode)
            {
                case PaResultCode.NONE:
                    gameView.ShowResultMsg(tacticResult.pitchResult);
                    batter.SetReadyswing();

                    if(viewType == InGameViewType.Pitcher)
                    {
                        judgment.SetJudgment(tacticResult.pitchResult);
                    }
                    break;
                case PaResultCode.HR:
                    extraEffectResult = tacticResult.resultCode;

                    if(viewType == InGameViewType.Pitcher)
                    {
                        batter.SetFilpRun();
                    }
                    break;
                case PaResultCode.BB:
                case PaResultCode.HBP:
                    extraEffectResult = tacticResult.resultCode;
                    break;
                case PaResultCode.SO:
                    extraEffectResult = tacticResult.resultCode;

                    if(viewType == InGameViewType.Pitcher)
                    {
                        judgment.SetJudgment(tacticResult.resultCode);
                    }
                    break;
                default:
                    batter.SetFilpRun();
                    break;
            }

            // Steals already started the runners in DoBatting, so they are not changed here.
            if(offensiveTactics.HasValue &&
               offensiveTactics.Value != OffensiveTactics.SB)
            {
                SetBaseRunnerState(tacticResult);
            }
        }

        /// <summary>
        /// Write-only entry points the UI uses to supply the choices that DoBatting and DoPitching
        /// wait for.
        /// </summary>
        public OffensiveTactics OffensiveTactic { set { offensiveTactics = value; } }
        public DefensiveTactics DefensiveTactic { set { defensiveTactics = value; } }
        public PitchTimeDecision PitchTimeDecision { set { pitchTimeDecision = value; } }

        /// <summary>
        /// Base overload does nothing and ends at once.
        /// </summary>
        public virtual IEnumerator DoPA(IngameState ingameState)
        {
            yield break;
        }

        /// <summary>
        /// Main per-pitch loop for one game. It stops with yield break when the server returns
        /// plate appearances, unless a steal left the plate appearance open with the same side
        /// batting. Otherwise it resets the pitch and moves to the next one.
        /// </summary>
        public virtual IEnumerator DoPA(long gameId, LeagueType leagueType, IngameState ingameState)
        {
            this.gameId = gameId;
            this.ingameState = ingameState;
            this.leagueType = leagueType;

            while (true)
            {
                // Every per-pitch choice, flag and response is cleared here, so each pass starts
                // without leftover state from the previous pitch.
                offensiveTactics = null;
                defensiveTactics = null;
                pitchTimeDecision = null;
				tacticResponse = null;
                ballCatched = false;
                pitched = false;
                hitting = false;
                gameView.SetEnableTacticsBtn(true);
                gameView.SetBallCountTactics();
                ResetEffect();

                if (viewType == InGameViewType.Batter)
                {
                    yield return StartCoroutine(DoBatting());
                }
                else
                {
                    yield return StartCoroutine(DoPitching());
                }

                // JugdmentBatting runs while the reply may still be pending, so the judged
                // animation does not wait for the network.
                JugdmentBatting(ingameState.CurrentTacticResult);

                float time0 = Time.time;

                // Released either by DoSendResult storing the reply or by SendResult storing an
                // empty list.
                while (tacticResponse == null)
                {
                    yield return null;
                }

                if (tacticResponse.Count > 0)
                {
                    gameView.ShowStrikeZone(false);
                    SetPitcherLookState(ingameState.CurrentTacticResult);

                    StartCoroutine(ShowBallSpeed());

                    gameView.SetEnabledBottomInfo(false);

                    // When an extra effect is set, it plays before the server's results are added;
                    // otherwise the results are added first so that the cut-scene lookup can read
                    // the new plate appearance.
                    if (extraEffectResult != null)
                    {
                        yield return StartCoroutine(ShowExtraEffectResult());
                        ingameState.AddResult(tacticResponse);
                    }
                    else
                    {
                        ingameState.AddResult(tacticResponse);
                        List<IngameCutSceneWithText> ingameCutScenes = IngameCutScenesUtils.GetCutSceneWithText(ingameState.CurrentPA);

                        if (ingameCutScenes.Count > 0)
                        {
                            PaResultCode resultCode = ingameState.CurrentPA.Code;
                            float elapsedTime = Time.time - time0;
                            // Grounders and liners wait at least 0.3 s after judgment and all
                            // others 0.5 s; if 0.1 s has already passed on a grounder, the wait is
                            // 0.2 s more.
                            float waitTime = !(PaResultCodeUtils.IsGrounder(resultCode) || PaResultCodeUtils.IsLiner(resultCode)) ? 0.5f : 0.3f;

                            if (elapsedTime < waitTime)
                            {
                                yield return new WaitForSeconds(waitTime - elapsedTime);
                            }

                            yield return StartCoroutine(ShowCutScene(ingameCutScenes));
                        }
                    }
                    // 교체선수 정보 변경후 UI처리때문에 위치변경
                    ingameState.UpdateCurrentPA();
                    gameView.SetBallCountTactics();

                    yield return StartCoroutine(ShowResult(ingameState.CurrentPA.result));

                    // 도루 결과로 타석이 끝나지 않은 경우
                    if (ingameState.CurrentPA.NonPaCode == NonPaResultCode.SB &&
                        ingameState.CurrentPA.Code == PaResultCode.NONE)
                    {
                        var offense = ingameState.Offense;

                        ingameState.NextPA();

                        // 공수 교대가 없었다면
                        if(ingameState.IsTacticMode && ingameState.Offense == offense)
                        {
                            yield return StartCoroutine(RefreshState());
                        }
                        else
                        {
                            gameView.GotoGamePlayView();
                            yield break;
                        }
                    }
                    else
                    {
                        gameView.GotoGamePlayView();
                        yield break;
                    }
                }

                // The pitcher view returns the umpire and pitcher to ready, and Update resets the
                // catcher one second later. In the batter view, hit-and-run or steal resets the
                // pitcher immediately.
                if (viewType == InGameViewType.Pitcher)
                {
                    judgment.SetReady();

                    startReturnTime = Time.time;
                    pitcher.SetReturn();
                }
                else
                {
                    if (offensiveTactics.Value == OffensiveTactics.HNR || offensiveTactics.Value == OffensiveTactics.SB)
                    {
                        pitcher.Reset();
                    }
                    else
                    {
                        pitcher.SetReturn();
                       
                    }
                    SetDefenderAinmation(false);
                }

                // When no request was sent, the speed display is waited on here; in the other case
                // it was already started alongside the result sequence.
                if (tacticResponse.Count == 0)
                {
                    yield return StartCoroutine(ShowBallSpeed());
                }

                // Advances IngameState to the next pitch before the loop clears the flags again.
                ingameState.NextPitch();
            }
        }
    }
}
