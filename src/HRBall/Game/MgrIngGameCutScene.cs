/*
 * Plays scripted cutscenes during a game. At wake-up it parses a JSON list of cutscene definitions
 * from Resources and builds a pool of character objects, a catcher, a judgment object and a ball.
 * The public ShowCutScene stores the game state and queues a list of cutscenes. Each entry is then
 * staged: the matching definition is looked up by id, pooled characters are dressed, placed and
 * animated, and the cutscene camera is posed. Animation events on the camera call
 * CutSceneCameraEndEvent to move to the next entry, and the queue is cleared after the last one.
 * While a cutscene is shown the main in-game camera is off, and HideCutScene turns it back on and
 * parks every object below the scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using HRBall.DataModel;
using Valvador.LitJson;
using Valvador;

namespace HRBall.Game
{
	public class MgrIngGameCutScene : MonoBehaviour
	{
        /// <summary>
        /// Fat-body prefab for the batter, runner and defender variants; prefab_Normal serves the
        /// other body types.
        /// </summary>
        [SerializeField]
		protected GameObject prefab_Fat;
        [SerializeField]
        protected GameObject prefab_Normal;
        [SerializeField]
        protected GameObject prefab_Catcher;
        [SerializeField]
        protected GameObject prefab_Judgment;
        [SerializeField]
        protected GameObject prefabBall;
        [SerializeField]
        protected Transform parent;
        /// <summary>
        /// Switched on while a cutscene is staged and off in HideCutScene; its local transform
        /// comes from each definition's camData.
        /// </summary>
        public GameObject cutsceneCamera;
        public PitchHand testPitchHand;
        public HitHand testHitHand;
        /// <summary>
        /// Fallback body type used by GetCharacter when the caller passes none.
        /// </summary>
        public BodyType testBodyType;
        public SkinColor testSkinColor;
        public TeamOrigin testTeam;

        /// <summary>
        /// Definitions parsed from the CutSceneData text asset. This stays null if the asset is
        /// missing, so both ShowCutScene overloads retry loading.
        /// </summary>
        protected List<CutSceneData> dataList;
        protected GameObject catcher;
        protected GameObject batter;
        protected GameObject judgment;
        protected GameObject ball;
		/// <summary>
		/// The definition whose id matched the cutscene currently being staged.
		/// </summary>
		protected CutSceneData curData;
        protected List<GameObject> runners = new List<GameObject>();
		protected List<GameObject> defenders = new List<GameObject>();
		/// <summary>
		/// Found lazily with FindObjectOfType and cached by the first method that needs it.
		/// </summary>
		private MgrInGame mgrGame;
		/// <summary>
		/// Animator on this same GameObject; it plays the camera clip named by each definition.
		/// </summary>
		protected Animator cameraAnimator;
		/// <summary>
		/// Position in cutSceneWithTexts of the cutscene now showing; CutSceneCameraEndEvent
		/// advances it.
		/// </summary>
		protected int curIndex;
		/// <summary>
		/// isPlay is cleared when the last queued cutscene ends, while bShow is cleared only by
		/// HideCutScene, so the two can differ.
		/// </summary>
		protected bool isPlay;
        protected bool bShow;
		/// <summary>
		/// Holds the caller's own list reference, so clearing it at the end of the sequence also
		/// empties the caller's list.
		/// </summary>
		protected List<IngameCutSceneWithText> cutSceneWithTexts = new List<IngameCutSceneWithText>();
        protected IngameState ingameState;
        protected TeamOrigin offenseTeam;
        protected TeamOrigin defenseTeam;
        /// <summary>
        /// The side at bat; defenders and the catcher are dressed for the opposite side.
        /// </summary>
        protected HomeAway offense;
        protected PlayerOrigin batterOrigin = new PlayerOrigin();
        /// <summary>
        /// Supplies the pitch hand for the batter's customization and dresses the catcher object.
        /// </summary>
        protected PlayerOrigin pitcherOrigin = new PlayerOrigin();
        /// <summary>
        /// Batters have one normal and one fat object each; the runner and defender lists grow on
        /// demand in GetCharacter.
        /// </summary>
        protected GameObject batter_N;
        protected GameObject batter_F;
        protected List<GameObject> defenders_N = new List<GameObject>();
        protected List<GameObject> defenders_F = new List<GameObject>();
        protected List<GameObject> runners_N = new List<GameObject>();
        protected List<GameObject> runners_F = new List<GameObject>();
		

		public bool IsPlay {get{ return isPlay;}}
        public bool Show { get { return bShow; } }

		#region Unity

		void Awake()
		{			
			// Data is loaded and the pool is built once here, so staging a cutscene later only
			// instantiates extra runners or defenders.
			LoadFromFile();
			Init();
		}

		#endregion

		#region Init
		/// <summary>
		/// Init this instance.
		/// </summary>
		protected virtual void Init()
		{		
            // Order: camera animator, ball, then one call per character type. Batter, runner and
            // defender each create a normal and a fat object. Last, everything is reparented under
            // parent and parked.
            cameraAnimator = GetComponent<Animator>();
            CreateBall();
            foreach (CutSceneCharacterType type in Enum.GetValues(typeof(CutSceneCharacterType)))
            {
                CreateCharacter(type);
            }
            InitCharacterPosition();
		}

		protected void LoadFromFile()
        {
			// Resources.Load returns null when the asset is absent, leaving dataList unset.
			TextAsset textAsset = Resources.Load ("CutSceneData") as TextAsset;
			if (textAsset != null)
            {
                dataList = JsonMapper.ToObject<List<CutSceneData>>(textAsset.text);

			}
		}

		#endregion
		
		#region AR Function

		/// <summary>
		/// ingameState must be non-null, since its Offense, Batter and Pitcher are read directly.
		/// With an empty list the state is stored and bShow set, but nothing is staged and the
		/// cameras are untouched.
		/// </summary>
		public void ShowCutScene(List<IngameCutSceneWithText> cutSceneWithTexts, IngameState ingameState, TeamOrigin offenseTeam, TeamOrigin defenseTeam)
		{

			if (dataList == null) {
				LoadFromFile ();
			}
            bShow = true;
            this.ingameState = ingameState;
            this.offenseTeam = offenseTeam;
            this.defenseTeam = defenseTeam;
            this.cutSceneWithTexts = cutSceneWithTexts;
            this.offense = this.ingameState.Offense;
            this.batterOrigin = ingameState.Batter.PlayerOrigin;
            this.pitcherOrigin = ingameState.Pitcher.PlayerOrigin;

            // The queue always restarts at its first entry, whatever index a previous sequence
            // reached.
            this.curIndex = 0;
			if (cutSceneWithTexts.Count > 0) {
				ShowCutScene (cutSceneWithTexts [curIndex]);
			}
		}

        /// <summary>
        /// Does not clear isPlay or the queue; it only swaps the cameras back and parks all
        /// objects.
        /// </summary>
        public void HideCutScene()
        {
            bShow = false;
            cutsceneCamera.SetActive(false);
            SetInGameCameraOnOff(true);
            InitCharacterPosition();
        }

		protected void ShowCutScene(IngameCutSceneWithText cutScene)
		{
            // Order matters: the main camera goes off, the data is ensured, and the cutscene
            // camera comes on. Then every pooled character is deactivated so actors from the
            // previous entry do not remain and can be reused.
            SetInGameCameraOnOff(false);
			if (dataList == null) {
				LoadFromFile ();
			}
            cutsceneCamera.SetActive(true);

            ClearCutSceneObject();

			isPlay = true;
            // Definitions are matched by the integer value of the cutscene enum. If no id matches,
            // the camera is shown with nothing placed.
            curData = dataList.Find(p => p.id == (int)cutScene.CutScene);
            if (curData != null)
            {
                SetCameraTransform(curData.camData.tranformData);
                SetCameraTrigger(curData.camData.aniParam);
                foreach (CutSceneCharacterData chData in curData.charDataList)
                {
                    SetCharacter(chData, cutScene);
                }
                if (curData.ballData != null)
                {
                    SetBall(curData.ballData);
                }
            }

            // The caster receives the whole queue and the current entry, but only when game state
            // has been supplied.
            if (ingameState != null)
            {
                Valvador.SingletonMonoBehaviour<IngameCaster>.Instance.OnCutscene(cutSceneWithTexts, cutScene);
            }
		}

		#region Camera
		/// <summary>
		/// Does nothing when no MgrInGame exists in the scene.
		/// </summary>
		protected virtual void SetInGameCameraOnOff(bool bOn)
		{
			if (mgrGame == null) {
				mgrGame = FindObjectOfType<MgrInGame> ();
			}
			if (mgrGame != null)
            {
                mgrGame.mainCam.gameObject.SetActive(bOn);
			}
		}
		#endregion

		#region Character
		/// <summary>
		/// Moves every pooled object under parent at local (0, -50, 0) without deactivating it. The
		/// ball is not reparented because CreateBall already parented it.
		/// </summary>
		protected void InitCharacterPosition()
		{
            foreach (GameObject g in runners_N)
            {
                g.transform.parent = parent;
                g.transform.localPosition = new Vector3(0, -50, 0);
            }
            foreach (GameObject g in runners_F)
            {
                g.transform.parent = parent;
                g.transform.localPosition = new Vector3(0, -50, 0);
            }

            foreach (GameObject g in defenders_N)
            {
                g.transform.parent = parent;
                g.transform.localPosition = new Vector3(0, -50, 0);
            }
            foreach (GameObject g in defenders_F)
            {
                g.transform.parent = parent;
                g.transform.localPosition = new Vector3(0, -50, 0);
            }

            if (catcher != null)
            {
                catcher.transform.parent = parent;
                catcher.transform.localPosition = new Vector3(0, -50, 0);
            }

            if (batter_N != null)
            {
                batter_N.transform.parent = parent;
                batter_N.transform.localPosition = new Vector3(0, -50, 0);
            }

            if (batter_F != null)
            {
                batter_F.transform.parent = parent;
                batter_F.transform.localPosition = new Vector3(0, -50, 0);
            }

            if (judgment != null)
            {
                judgment.transform.parent = parent;
                judgment.transform.localPosition = new Vector3(0, -50, 0);
            }

            if (ball != null)
            {
                ball.transform.localPosition = new Vector3(0, -50, 0);
            }
		}

        /// <summary>
        /// The catcher and judgment objects are singletons. Other types are chosen by body type:
        /// the three fat types map to the _F objects and the three others to the _N objects, for
        /// example NORMALFAT with Runner searches runners_F. A body type outside these six returns
        /// null. Runners and defenders reuse the first inactive pooled object. Because the returned
        /// object is activated at once, a second request in the same cutscene skips it. If none is
        /// free, a new one is created, parked and pooled, so a cutscene with three normal runners
        /// grows runners_N to three.
        /// </summary>
        public GameObject GetCharacter(CutSceneCharacterType type, BodyType? bodyType = null)
		{
			GameObject obj = null;
            if (type == CutSceneCharacterType.Catcher)
            {
                obj = catcher;
            }
            else if (type == CutSceneCharacterType.Judgment)
            {
                obj = judgment;
            }
            else
            {
                if (bodyType == null)
                {
                    // After this fallback the value is never null, so the check below always
                    // passes.
                    bodyType = testBodyType;
                }
                if (bodyType != null)
                {
                    switch (bodyType.Value)
                    {
                        case BodyType.SMALL:
                        case BodyType.NORMAL:
                        case BodyType.TALL:
                            switch (type)
                            {
                                case CutSceneCharacterType.Batter:
                                    obj = batter_N;
                                    break;
                                case CutSceneCharacterType.Runner:
                                    obj = runners_N.Find(p => p.activeInHierarchy == false);
                                    if (obj == null)
                                    {
                                        obj = (GameObject)Instantiate(prefab_Normal);
                                        obj.transform.parent = parent;
                                        obj.transform.localPosition = new Vector3(0, -50, 0);
                                        obj.name = "Runner_Normal";
                                        runners_N.Add(obj);
                                    }
                                    break;
                                case CutSceneCharacterType.Defender:
                                    obj = defenders_N.Find(p => p.activeInHierarchy == false);
                                    if (obj == null)
                                    {
                                        obj = (GameObject)Instantiate(prefab_Normal);
                                        obj.transform.parent = parent;
                                        obj.transform.localPosition = new Vector3(0, -50, 0);
                                        obj.name = "Defender_Normal";
                                        defenders_N.Add(obj);
                                    }
                                    break;
                            }
                            break;
                        case BodyType.SMALLFAT:
                        case BodyType.NORMALFAT:
                        case BodyType.TALLFAT:
                            switch (type)
                            {
                                case CutSceneCharacterType.Batter:
                                    obj = batter_F;
                                    break;
                                case CutSceneCharacterType.Runner:
                                    obj = runners_F.Find(p => p.activeInHierarchy == false);
                                    if (obj == null)
                                    {
                                        obj = (GameObject)Instantiate(prefab_Fat);
                                        obj.transform.parent = parent;
                                        obj.transform.localPosition = new Vector3(0, -50, 0);
                                        obj.name = "Runner_Fat";
                                        runners_F.Add(obj);
                                    }
                                    break;
                                case CutSceneCharacterType.Defender:
                                    obj = defenders_F.Find(p => p.activeInHierarchy == false);
                                    if (obj == null)
                                    {
                                        obj = (GameObject)Instantiate(prefab_Fat);
                                        obj.transform.parent = parent;
                                        obj.transform.localPosition = new Vector3(0, -50, 0);
                                        obj.name = "Defender_Fat";
                                        defenders_F.Add(obj);
                                    }
                                    break;
                            }
                            break;
                    }
                }
            }
            if (obj != null)
            {
                obj.SetActive(true);
            }

			return obj;		
		}

        protected GameObject SetCharacter_Batter(IngamePlayer player)
        {
            // Anonymous players are always drawn with the NORMAL body, whatever their origin says.
            BodyType bodyType = (player.IsAnonymous == false) ? player.PlayerOrigin.bodyType : BodyType.NORMAL; 
            GameObject target = GetCharacter(CutSceneCharacterType.Batter, bodyType); 
            if (target != null)
            {
                Customize customize = target.GetComponent<Customize>();
                // Without game state the batting order passed is 0; the pitcher's hand is also
                // handed to the batter's customization.
                int batterOrder = ingameState == null ? 0 : ingameState.Batter.BattingOrder;
                customize.SetCustomize(player.PlayerOrigin, offenseTeam, offense, CustomizeCharacterType.BATTER, player.IsAnonymous, pitcherOrigin.pitchHand, batterOrder);
            }
            return target;
        }

        protected GameObject SetCharacter_Runner(IngamePlayer player)
        {
            BodyType bodyType = (player.IsAnonymous == false) ? player.PlayerOrigin.bodyType : BodyType.NORMAL; 
            GameObject target = GetCharacter(CutSceneCharacterType.Runner, bodyType); 
            if (target != null)
            {
				Customize customize = target.GetComponent<Customize>();
                customize.SetCustomize(player.PlayerOrigin, offenseTeam, offense, CustomizeCharacterType.RUNNER, player.IsAnonymous);
            }
            return target;
        }

        protected GameObject SetCharacter_Defender(IngamePlayer player)
        {
            BodyType bodyType = (player.IsAnonymous == false) ? player.PlayerOrigin.bodyType : BodyType.NORMAL; 
            GameObject target = GetCharacter(CutSceneCharacterType.Defender, bodyType); 
            if (target != null)
            {
                // Defense wears the opposite side: HOME offense gives AWAY, anything else gives
                // HOME.
                HomeAway homeAway = offense == HomeAway.HOME ? HomeAway.AWAY : HomeAway.HOME;
				Customize customize = target.GetComponent<Customize>();
                customize.SetCustomize(player.PlayerOrigin, defenseTeam, homeAway, CustomizeCharacterType.DEFENDER, player.IsAnonymous);
            }
            return target;
        }

        /// <summary>
        /// Resolves the game player for the slot, then dresses the matching pooled object. The
        /// catcher object is dressed from pitcherOrigin as a PITCHER, and the judgment object takes
        /// judgmentType from the definition. Finally the definition's local transform is applied
        /// and its clip started.
        /// </summary>
        protected virtual void SetCharacter(CutSceneCharacterData chData, IngameCutSceneWithText cutScene)
		{
			GameObject target = null;
            // Returns null for Catcher and Judgment, which do not use a player.
            IngamePlayer player = GetIngamePlayer(chData.type, cutScene);
			switch (chData.type)
			{
			case CutSceneCharacterType.Runner:
                target = SetCharacter_Runner(player);
				break;
			case CutSceneCharacterType.Defender:
                target = SetCharacter_Defender(player);
				break;
			case CutSceneCharacterType.Batter:
                target = SetCharacter_Batter(player);
				break;
			case CutSceneCharacterType.Catcher:
				target = catcher;
                if (ingameState != null)
                {
                    HomeAway homeAway = offense == HomeAway.HOME ? HomeAway.AWAY : HomeAway.HOME;
                    target.GetComponent<Customize>().SetCustomize(pitcherOrigin, defenseTeam, homeAway, CustomizeCharacterType.PITCHER);
                }
                break;
            case CutSceneCharacterType.Judgment:
                target = judgment;
                target.GetComponent<Customize_Judgment>().SetCustomize(chData.judgmentType);
                break;

			}
			if (target != null)
			{
				target.SetActive (true);
                target.transform.localPosition = chData.tranformData.pos.ConverVector3();
                target.transform.localEulerAngles = chData.tranformData.rot.ConverVector3();
                target.transform.localScale = chData.tranformData.scale.ConverVector3();
				if (chData.aniParam != string.Empty) {
					// Plays from normalized time 0 on layer 0, so a reused object restarts its
					// clip rather than continuing it.
					target.GetComponent<Animator> ().Play (chData.aniParam, 0, 0);
				}
			}
		}
		#endregion

        #region Ball

        protected void SetBall(CutSceneBallData data)
        {
            // Recreates the ball if it has been destroyed; the transform is then fully overwritten
            // from the definition.
            if (ball == null)
            {
                CreateBall();
            }
            ball.SetActive(true);
            ball.transform.localPosition = data.tranformData.pos.ConverVector3();
            ball.transform.localEulerAngles = data.tranformData.rot.ConverVector3();
            ball.transform.localScale = data.tranformData.scale.ConverVector3();
        }
        #endregion
		#endregion	

		#region Editor
		/// <summary>
		/// Batter, runner and defender each get a normal and a fat object, created inactive with
		/// the animator controller for their role. Runner and defender objects join their pools. A
		/// second call for Batter, Catcher or Judgment overwrites the single reference held for it.
		/// </summary>
		public void CreateCharacter(CutSceneCharacterType type)
		{		
			switch (type)
			{
			case CutSceneCharacterType.Batter:
                batter_N = (GameObject)GameObject.Instantiate(prefab_Normal);
                batter_N.SetActive(false);
                batter_N.name = "Batter_Normal";
				batter_N.GetComponent<Customize> ().SetRuntimeAnimatorController (CustomizeCharacterType.BATTER);

                batter_F = (GameObject)GameObject.Instantiate(prefab_Fat);
                batter_F.SetActive(false);
                batter_F.name = "Batter_Fat";
                batter_F.GetComponent<Customize>().SetRuntimeAnimatorController(CustomizeCharacterType.BATTER);
                break;
			case CutSceneCharacterType.Catcher:
                catcher = (GameObject)GameObject.Instantiate(prefab_Catcher);
                catcher.SetActive(false);
				break;
			case CutSceneCharacterType.Defender:
                GameObject defender = (GameObject)GameObject.Instantiate(prefab_Normal);
                defender.SetActive(false);
                defender.name = "Defender_Normal";
				defender.GetComponent<Customize> ().SetRuntimeAnimatorController (CustomizeCharacterType.DEFENDER);
                defenders_N.Add(defender);

                GameObject defender_fat = (GameObject)GameObject.Instantiate(prefab_Fat);
                defender_fat.SetActive(false);
                defender_fat.name = "Defender_Fat";
                defender_fat.GetComponent<Customize>().SetRuntimeAnimatorController(CustomizeCharacterType.DEFENDER);
                defenders_F.Add(defender_fat);
				break;
			case CutSceneCharacterType.Judgment:
                judgment = (GameObject)GameObject.Instantiate(prefab_Judgment);
                judgment.SetActive(false);
				break;
			case CutSceneCharacterType.Runner:
                GameObject runner = (GameObject)GameObject.Instantiate(prefab_Normal);
                runner.SetActive(false);
                runner.name = "Runner_Normal";
				runner.GetComponent<Customize> ().SetRuntimeAnimatorController (CustomizeCharacterType.RUNNER);
                runners_N.Add(runner);

                GameObject runner_fat = (GameObject)GameObject.Instantiate(prefab_Fat);
                runner_fat.SetActive(false);
                runner_fat.name = "Runner_Fat";
                runner_fat.GetComponent<Customize>().SetRuntimeAnimatorController(CustomizeCharacterType.RUNNER);
                runners_F.Add(runner_fat);
				break;
			}
		}	

		/// <summary>
		/// Deactivates every pooled character so GetCharacter's search for inactive objects can
		/// reuse them. Positions are left as they are, and the ball is not touched.
		/// </summary>
		protected void ClearCutSceneObject ()
		{		
			foreach (var p in runners_N) {
				p.SetActive (false);
            }
            foreach (var p in runners_F)
            {
                p.SetActive(false);
            }

            foreach (var p in defenders_N) {
				p.SetActive (false);
            }
            foreach (var p in defenders_F)
            {
                p.SetActive(false);
            }

            if (batter_N != null)
            {
                batter_N.SetActive(false);
            }
            if (batter_F != null)
            {
                batter_F.SetActive(false);
            }
            if (judgment != null)
            {
                judgment.SetActive(false);
            }
            if (catcher != null)
            {
                catcher.SetActive(false);
            }
		}

		/// <summary>
		/// Deactivates the given runner or defender, searching the normal pool before the fat one.
		/// A batter is matched against both batter references. Catcher and judgment are deactivated
		/// whatever target is passed.
		/// </summary>
		public void RemoveCharacterEditor(CutSceneCharacterType type, GameObject target)
		{
            GameObject removeTarget = null;
			switch (type)
			{
			case CutSceneCharacterType.Runner:
                removeTarget = runners_N.Find(p => p == target);
                if (removeTarget != null)
                {
                    removeTarget.SetActive(false);
                }
                else
                {
                    removeTarget = runners_F.Find(p => p == target);
                    if (removeTarget != null)
                    {
                        removeTarget.SetActive(false);
                    }
                }
				break;
			case CutSceneCharacterType.Defender:
                removeTarget = defenders_N.Find(p => p == target);
                if (removeTarget != null)
                {
                    removeTarget.SetActive(false);
                }
                else
                {
                    removeTarget = defenders_F.Find(p => p == target);
                    if (removeTarget != null)
                    {
                        removeTarget.SetActive(false);
                    }
                }
                defenders.Remove(target);
				break;
			case CutSceneCharacterType.Catcher:
                catcher.SetActive(false);
				break;
			case CutSceneCharacterType.Batter:
                if (batter_N == target)
                {
                    batter_N.SetActive(false);
                }
                if (batter_F == target)
                {
                    batter_F.SetActive(false);
                }
				break;
			case CutSceneCharacterType.Judgment:
                judgment.SetActive(false);
				break;
			}
        }
        /// <summary>
        /// Create Ball.
        /// </summary>
        public void CreateBall()
        {
            // Every call instantiates a new ball, replaces the reference and resets its local
            // transform to the identity under parent.
            ball = (GameObject)GameObject.Instantiate(prefabBall);
            ball.transform.parent = parent;
            ball.transform.localPosition = Vector3.zero;
            ball.transform.localRotation = Quaternion.identity;
            ball.transform.localScale = Vector3.one;
        }
        public GameObject CreateBallEditor()
        {
            // Reuses the existing ball and only recreates it when it is missing.
            if (ball == null)
            {
                CreateBall();
            }
            ball.SetActive(true);
            return ball;
        }

        public void RemoveBallEditor(GameObject target)
        {
            // The target argument is ignored; the single shared ball is deactivated.
            ball.SetActive(false);

        }
		#region Camera
		/// <summary>
		/// Values are local, so they are relative to the camera's parent. The call does nothing
		/// when no camera is assigned.
		/// </summary>
		public void SetCameraTransform(TransformData t)
		{
            if (cutsceneCamera != null)
            {
                cutsceneCamera.transform.localPosition = t.pos.ConverVector3();
                cutsceneCamera.transform.localEulerAngles = t.rot.ConverVector3();
                cutsceneCamera.transform.localScale = t.scale.ConverVector3();
			}
		}

		/// <summary>
		/// Plays the named animator state from its start on layer 0 rather than setting a trigger
		/// parameter.
		/// </summary>
		public void SetCameraTrigger(string trigger)
		{
			cameraAnimator.Play (trigger, 0, 0);
		}
		#endregion
		#endregion

		#region Event Function
		/// <summary>
		/// In the scene named CutSceneTest the effect goes to the test view when one exists; in any
		/// other scene it goes to MgrInGame.
		/// </summary>
		protected virtual void ShowFostEffect(AnimationEvent param)
		{
			if (mgrGame == null) {
				mgrGame = FindObjectOfType<MgrInGame> ();
			}

			// UnityEditor 내에서 재생버튼을 누른 경우에는 mgrGame이 null로 뜸으로, 강제 처리
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "CutSceneTest") {
                HRBall.View.CutSceneTestView cutsceneview = GameObject.FindObjectOfType<HRBall.View.CutSceneTestView>();
                if (cutsceneview != null)
                {
                    cutsceneview.ShowCutSceneFostEffect(param);
                }
            } else {

				mgrGame.ShowCutSceneFostEffect(param);
			}
			
		}

		protected virtual void HideFostEffect()
		{
			// Uses the cached MgrInGame, finding it on first use.
			if (mgrGame == null) {
				mgrGame = FindObjectOfType<MgrInGame> ();
			}	
			mgrGame.HideCutSceneFostEffect ();
		}

        /// <summary>
        /// Needs ingameState for Batter, Runner and Defender and returns null for other types. A
        /// runner comes from the offense lineup at cutScene.Runner, or falls back to the current
        /// batter. A defender comes from the defense lineup at cutScene.Fielder, or falls back to
        /// the pitcher.
        /// </summary>
        protected IngamePlayer GetIngamePlayer(CutSceneCharacterType type, IngameCutSceneWithText cutScene)
        {
            IngamePlayer player = null;
            switch (type)
            {
			case CutSceneCharacterType.Batter:
                player = ingameState.Batter;
                break;
			case CutSceneCharacterType.Runner:
                if (cutScene.Runner != null)
                {
                    player = ingameState.OffenseLineup.GetBatter(cutScene.Runner.Value);
                }
                else
                {
                    player = ingameState.Batter;
                }
                break;
			case CutSceneCharacterType.Defender:
                if (cutScene.Fielder != null)
                {
                    player = ingameState.DefenseLineup.FindPlayer(cutScene.Fielder.Value);
                }
                else
                {
                    player = ingameState.Pitcher;
                }
                break;
			}
            return player;
        }

		public virtual void CutSceneWithTextEvent()
		{
			if (mgrGame == null) {
				mgrGame = FindObjectOfType<MgrInGame> ();
			}

			// Text is forwarded only when more than one cutscene is queued and the index is still
			// in range, so a single queued cutscene shows no text through this event.
			if (cutSceneWithTexts.Count > 1 && curIndex < cutSceneWithTexts.Count) {
				mgrGame.ShowCutSceneWithText (cutSceneWithTexts [curIndex]);
			}
		}

		/// <summary>
		/// 컷씬 애니매이션이 완료 됬음을 알림.
		/// </summary>
		public void CutSceneCameraEndEvent()
		{
			// With two queued entries, the first end moves the index to 1, hides the effect and
			// stages the second. The second end reaches 2, so playback stops, the index resets and
			// the queue is cleared. The cutscene camera stays on until HideCutScene is called.
			curIndex++;
			if (curIndex < cutSceneWithTexts.Count) {
				HideFostEffect ();
				ShowCutScene (cutSceneWithTexts [curIndex]);
			} else {
				isPlay = false;
				curIndex = 0;
				cutSceneWithTexts.Clear ();
				cutSceneWithTexts.Clear ();
			}			
		}
		public void CutSceneFostEffectEvent(AnimationEvent param)
		{
			// Entry point for animation events; it forwards the event to the overridable
			// ShowFostEffect.
			ShowFostEffect (param);
		}

		public void PlaySound(AnimationEvent param)
		{
			// The sound key is the event's string parameter, and an empty one plays nothing.
			if (param.stringParameter != string.Empty) {
				Valvador.SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey (param.stringParameter);	
			}
		}
		#endregion
		
	}
}
