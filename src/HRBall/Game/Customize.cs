/*
 * Dresses a player model for one of four roles (batter, pitcher, runner or defender) by showing
 * and hiding named child parts and setting their materials, textures and atlas cells. Awake builds
 * copies of the bats and the ball under each hand socket. SetCustomize then stores the player,
 * team, home/away and role, finds and skins the shared parts by child name, and runs the setup for
 * that role. Each role setup picks the face, hides every known part, shows the parts the role
 * needs, applies uniform, helmet and numbers, and passes the same data to a role component it adds
 * if missing. The current bat, ball, helmet and face fields are shared state that later steps and
 * ShowFeverBatEffect read.
 */
using Valvador;
using Valvador.Resource;
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Game
{
	public class Customize : MonoBehaviour
	{
		/// <summary>
		/// SetRuntimeAnimatorController assigns one of these four controllers to the Animator,
		/// picked by role.
		/// </summary>
		public RuntimeAnimatorController batter;
		public RuntimeAnimatorController pitcher;
		public RuntimeAnimatorController baseRunner;
		public RuntimeAnimatorController defender;

		[SerializeField]
		protected string testBacknumber = "00";
		[SerializeField]
		protected int testBattingOrder = 1; 
		[SerializeField]
		protected TeamOrigin testTeam = TeamOrigin.CHIBA_LOTTE_MARINES;
		[SerializeField]
        protected BodyType testBody = BodyType.NORMAL;

		/// <summary>
		/// These are indexed by (int)origin.skinColor, so each array needs an entry for every skin
		/// colour value the player data can hold.
		/// </summary>
		[SerializeField]
        protected Material[] matGloves;
        [SerializeField]
		protected Material[] matNormalSkins;
        /// <summary>
        /// GetSkinMaterial uses these instead of matNormalSkins for the three fat body types,
        /// unless the player is an alias.
        /// </summary>
        [SerializeField]
		protected Material[] matFatSkins;
        [SerializeField]
		protected Material matHelmetEmblem;
        /// <summary>
        /// All back and front number panels share this material, and each panel then gets its own
        /// atlas cell through texture offset and scale.
        /// </summary>
        [SerializeField]
		protected Material matBacknumber;
        [SerializeField]
		protected Material matInsideArm;
        /// <summary>
        /// SetBatAndBall makes one copy of every prefab per hand socket, and the array length is
        /// also the modulus in GetBatPrefabIndex.
        /// </summary>
        [SerializeField]
		protected GameObject[] prefabBats;
        [SerializeField]
		protected GameObject prefabBall;
		/// <summary>
		/// The effect is created lazily, either in SetBatter or in ShowFeverBatEffect, and kept in
		/// feverBatEffect for reuse.
		/// </summary>
		[SerializeField]
		protected GameObject prefabFeverBatEffect;

        [SerializeField]
		protected HomeAway testHomeAway = HomeAway.HOME;

		[SerializeField]
        protected CustomizeCharacterType testCharacterType;

		/// <summary>
		/// SetCommonPartsObject fills these part references by exact child name, and SetSkinFace
		/// fills face. A child missing from the model leaves its field null, and the show/hide
		/// steps check for that.
		/// </summary>
		protected GameObject cap;
        protected GameObject lGlove;
        protected GameObject rGlove;
        protected GameObject rHand;
        protected GameObject lHand;
        protected GameObject handGlove;
        protected GameObject helmet;
        protected GameObject helmet_L;
        protected GameObject helmet_R;
        protected GameObject helmetLineWhite;
        protected GameObject helmetLineRed;
        protected GameObject helmetEmblem;
        protected GameObject wristlet;
        /// <summary>
        /// The _01 panels show a one-character number, while _10 and _11 show the second-last and
        /// last digit of a longer one.
        /// </summary>
        protected GameObject backnumber_01;
        protected GameObject backnumber_10;
        protected GameObject backnumber_11;
        protected GameObject rFrontnumber_01;
        protected GameObject rFrontnumber_10;
        protected GameObject rFrontnumber_11;
        protected GameObject rFrontnumber1_01;
        protected GameObject rFrontnumber1_10;
        protected GameObject rFrontnumber1_11;
        protected GameObject lFrontnumber_01;
        protected GameObject lFrontnumber_10;
        protected GameObject lFrontnumber_11;
        protected GameObject inSideArm;
        protected GameObject body;
        protected GameObject arm;
        protected GameObject face;
        protected GameObject feverBatEffect;

        /// <summary>
        /// Built once in Awake and index-aligned with prefabBats, so batIndex picks the same bat
        /// model on either hand.
        /// </summary>
        protected GameObject[] lhandBats;
        protected GameObject[] rhandBats;
        protected GameObject lhandBall;
        protected GameObject rhandBall;

        /// <summary>
        /// SetCustomize stores these, and every later setup step reads them instead of taking them
        /// as arguments.
        /// </summary>
        protected CustomizeCharacterType type;
        protected GameObject curBat;
        protected GameObject curBall;
        protected PlayerOrigin origin;
        protected TeamOrigin preferedTeam;
        protected HomeAway homeAway;
        protected bool isAlias;
        /// <summary>
        /// SetHelmet chooses this and SetHelmetColor tints it, so the helmet must be picked before
        /// the emblem step runs.
        /// </summary>
        protected GameObject curHelmat;

        /// <summary>
        /// Stays null until SetBatter picks a bat, and ShowFeverBatEffect parents the effect under
        /// it.
        /// </summary>
        public GameObject CurBat { get => curBat; }
        public GameObject CurBall { get => curBall; }

		#region MonoBehaviour
		private void Awake()
        {
            // Creates the bat and ball copies under the hand sockets that SetBatter and SetPitcher
            // later choose from.
            SetBatAndBall();
        }

        void Update()
        {

        }
		#endregion

		/// <summary>
		/// With a null origin, only the fields are updated, and nothing is shown, hidden or
		/// skinned. For BATTER, pitchHand must have a value because .Value is read. battingOrder
		/// picks the bat, so order 7 with three bat prefabs gives index 1, and a null order gives
		/// 0. A type value outside the four cases stops after the part lookup.
		/// </summary>
		public virtual void SetCustomize(PlayerOrigin origin, TeamOrigin preferedTeam, HomeAway homeAway, CustomizeCharacterType type, bool isAlias = false, PitchHand? pitchHand = null, int? battingOrder = null)
        {
            this.origin = origin;
            this.preferedTeam = preferedTeam;
            this.homeAway = homeAway;
            this.type = type;
            this.isAlias = isAlias;

            // Part lookup reads origin.skinColor to pick materials, so it runs only when origin
            // is set.
            if (origin != null)
            {
                SetCommonPartsObject();
            }

            // デバッグ用にInspectorからテストすると, originをformNAだけでセットしているので、originがnullになってしまう. originがnullなら以下の処理はしない


            if (origin != null)
            {
                switch (type)
                {
                    case CustomizeCharacterType.BATTER:
                        SetBatter(pitchHand.Value, GetBatPrefabIndex(battingOrder));
                        break;
                    case CustomizeCharacterType.PITCHER:
                        SetPitcher();
                        break;
                    case CustomizeCharacterType.RUNNER:
                        // The runner receives the nullable hand as given, and only its helmet-side
                        // choice reads it.
                        SetRunner(pitchHand);
                        break;
                    case CustomizeCharacterType.DEFENDER:
                        SetDefender();
                        break;
                }
            }
        }

        /// <summary>
        /// 打者の見た目をセットする
        /// </summary>
        protected virtual void SetBatter(PitchHand pitchHand, int batIndex)
        {
            // An existing Batter component is reused so that repeated calls do not stack
            // components, and the other role setups follow the same pattern.
            Batter batter = GetComponent<Batter>();

            if (batter == null)
            {
                batter = this.gameObject.AddComponent<Batter>();
            }

            // The face is chosen before the hide pass, so AllHideGameobject also hides the newly
            // chosen face, and it is shown again a few lines below.
            SetSkinFace();
            AllHideGameobject();

            if (handGlove != null)
            {
                handGlove.SetActive(true);
            }

            if (helmetEmblem != null)
            {
                helmetEmblem.SetActive(true);
            }

            if (body != null)
            {
                body.SetActive(true);
            }
            if (arm != null)
            {
                arm.SetActive(true);
            }
            if (face != null)
            {
                face.SetActive(true);
            }

            // A LEFT hit hand takes the bat from rhandBats and a RIGHT hit hand from lhandBats.
            // SWITCH takes lhandBats against a LEFT pitch hand and rhandBats otherwise. batIndex
            // must lie inside the arrays built in SetBatAndBall.
            switch (origin.hitHand)
            {
                case HitHand.LEFT:
                    curBat = rhandBats[batIndex];
                    break;
                case HitHand.RIGHT:
                    curBat = lhandBats[batIndex];
                    break;
                case HitHand.SWITCH:
                    curBat = (pitchHand == PitchHand.LEFT) ? lhandBats[batIndex] : rhandBats[batIndex];
                    break;
            }

            if (curBat != null)
            {
                curBat.SetActive(true);
                // The effect is created once and left inactive until ShowFeverBatEffect parents it
                // under the bat and turns it on.
                if (feverBatEffect == null && prefabFeverBatEffect != null)
                {
                    feverBatEffect = Instantiate(prefabFeverBatEffect) as GameObject;
                    feverBatEffect.SetActive(false);
                }
            }

            // The helmet has to come before the emblem because SetHelmetEmblem tints curHelmat,
            // which SetHelmet sets.
            SetUniform(preferedTeam);
            SetHelmet(preferedTeam, homeAway, pitchHand);
            SetHelmetEmblem(preferedTeam);
            SetNumber(preferedTeam, homeAway, origin.backNumber);

            // The Batter component gets the opposing pitcher's hand, not a hand taken from origin.
            batter.SetCustomize(origin, preferedTeam, homeAway, type, pitchHand);
        }
        
		/// <summary>
        /// 投手の見た目をセットする
        /// </summary>
        protected virtual void SetPitcher()
        {
            Pitcher pitcher = GetComponent<Pitcher>();
            if (pitcher == null)
            {
                pitcher = this.gameObject.AddComponent<Pitcher>();
            }
            
            SetSkinFace();
            AllHideGameobject();

            if (cap != null)
            {
                cap.SetActive(true);
            }

            if (body != null)
            {
                body.SetActive(true);
            }
            if (arm != null)
            {
                arm.SetActive(true);
            }
            if (face != null)
            {
                face.SetActive(true);
            }

            // The throwing hand decides which bare hand and which glove show. LEFT shows the left
            // hand, the right glove and the left-socket ball, and any other value mirrors this.
            if (origin.pitchHand == PitchHand.LEFT)
            {
                if (lHand != null)
                {
                    lHand.SetActive(true);
                }
                if (rGlove != null)
                {
                    rGlove.SetActive(true);
                }

                curBall = lhandBall;
            }
            else
            {
                if (rHand != null)
                {
                    rHand.SetActive(true);
                }

                if (lGlove != null)
                {
                    lGlove.SetActive(true);
                }

                curBall = rhandBall;
            }       
            
            if (curBall != null)
            {
                curBall.SetActive(true);
            }

            // The pitcher gets the cap, uniform and numbers but no helmet or emblem.
            SetUniform(preferedTeam);
            SetNumber(preferedTeam, homeAway, origin.backNumber);

            // Unlike SetBatter, this passes the player's own throwing hand to the component.
            pitcher.SetCustomize(origin, preferedTeam, homeAway, type, origin.pitchHand);
        }

		/// <summary>
        /// 守備の見た目をセットする
        /// </summary>
        protected virtual void SetDefender()
        {
            Defender defender = GetComponent<Defender>();
            
            if (defender == null)
            {
                defender = this.gameObject.AddComponent<Defender>();
            }
            
            SetSkinFace();
            AllHideGameobject();

            if (cap != null)
            {
                cap.SetActive(true);
            }

            if (body != null)
            {
                body.SetActive(true);
            }
            if (arm != null)
            {
                arm.SetActive(true);
            }
            if (face != null)
            {
                face.SetActive(true);
            }

            // This is the same hand and glove choice as SetPitcher, but no ball is shown.
            if (origin.pitchHand == PitchHand.LEFT)
            {
                if (lHand != null)
                {
                    lHand.SetActive(true);
                }
                if (rGlove != null)
                {
                    rGlove.SetActive(true);
                }
            }
            else
            {
                if (rHand != null)
                {
                    rHand.SetActive(true);
                }

                if (lGlove != null)
                {
                    lGlove.SetActive(true);
                }
            }

            SetUniform(preferedTeam);
            SetNumber(preferedTeam, homeAway, origin.backNumber);

            defender.SetCustomize(origin, preferedTeam, homeAway, type, origin.pitchHand);
        }

        /// <summary>
        /// 走者の見た目をセットする
        /// </summary>
        protected virtual void SetRunner(PitchHand? pitchHand)
        {
            BaseRunner baseRunner = GetComponent<BaseRunner>();
            
            if (baseRunner == null)
            {
                baseRunner = this.gameObject.AddComponent<BaseRunner>();
            }
            
            SetSkinFace();
            AllHideGameobject();

            if (handGlove != null)
            {
                handGlove.SetActive(true);
            }

            if (helmetEmblem != null)
            {
                helmetEmblem.SetActive(true);
            }

            if (body != null)
            {
                body.SetActive(true);
            }
            if (arm != null)
            {
                arm.SetActive(true);
            }
            if (face != null)
            {
                face.SetActive(true);
            }

            SetUniform(preferedTeam);
            // The nullable hand only affects the helmet side for switch hitters, and the component
            // below receives origin.pitchHand instead.
            SetHelmet(preferedTeam, homeAway, pitchHand);
            SetHelmetEmblem(preferedTeam);
            SetNumber(preferedTeam, homeAway, origin.backNumber);

            baseRunner.SetCustomize(origin, preferedTeam, homeAway, type, origin.pitchHand);
        }

		/// <summary>
        /// ユニフォーム種類を決める
        /// </summary>
        /// <param name="team">Team.</param>
        protected virtual void SetUniform(TeamOrigin team)
        {
            // The texture name comes from the team and the stored homeAway field, and the same
            // texture goes on the cap, body and inner arm. All three parts must have been found by
            // SetCommonPartsObject before this runs.
            Texture uniformTexture = 
                ResourceLoader.Instance.LoadFrom<Texture>("uniform", team.GetUniformName(homeAway));

            this.cap.GetComponent<Renderer>().material.SetTexture ("_MainTex", uniformTexture);
			this.body.GetComponent<Renderer>().material.SetTexture("_MainTex", uniformTexture );
			this.inSideArm.GetComponent<Renderer>().material.SetTexture("_MainTex", uniformTexture );
		}

		/// <summary>
		/// Shows the helmet side chosen from the hit hand. LEFT gets helmet_R and RIGHT gets
		/// helmet_L. SWITCH gets helmet_L only when pitchHand is LEFT, and helmet_R otherwise,
		/// including when pitchHand is null.
		/// </summary>
		protected void SetHelmet(TeamOrigin team, HomeAway homeaway, PitchHand? pitchHand){

			switch (origin.hitHand) {
			case HitHand.LEFT:
				curHelmat = this.helmet_R;
				break;
			case HitHand.RIGHT:
				curHelmat = this.helmet_L;
				break;
			case HitHand.SWITCH:
				if (pitchHand.HasValue) {
					if (pitchHand.Value == PitchHand.LEFT) {
						curHelmat = this.helmet_L;
					} else {
						curHelmat = this.helmet_R;
					}
				} else {
					curHelmat = this.helmet_R;
				}
				break;
			}

			curHelmat.SetActive (true);

			// Only this one team value shows a helmet line, red away and white at home. For every
			// other team both lines stay hidden from the earlier AllHideGameobject pass.
			if (team == TeamOrigin.CHIBA_LOTTE_MARINES) {

				helmetLineRed.SetActive(homeAway == HomeAway.AWAY);
				helmetLineWhite.SetActive(homeAway == HomeAway.HOME);
			}

		}

		protected virtual void SetHelmetEmblem(TeamOrigin team){
            SetHelmetColor(team);
            // The emblem atlas is treated as a 4 by 4 grid of cells.
            SetTextureHelmetEmblem(team, 4, 4);
		}

        /// <summary>
        /// The back and front numbers share the same digit-to-cell formula but use different
        /// panels.
        /// </summary>
        protected virtual void SetNumber(TeamOrigin team, HomeAway homeaway, string number){
            SetBackNumber(team, homeaway, number);
            SetFrontNumer(team, homeaway, number);
		}

        /// <summary>
        /// Hides the three back panels, returns early for alias players, and otherwise shows one or
        /// two panels. Each panel's cell is (team value − 1) × 20 + digit + 10 × inc, so each team
        /// owns a block of 20 cells, with the home digits 10 cells later. inc is 1 at home except
        /// for the one team value excluded in the condition.
        /// </summary>
        private void SetBackNumber(TeamOrigin team, HomeAway homeaway, string number){

            backnumber_01.SetActive(false);
            backnumber_10.SetActive(false);
            backnumber_11.SetActive(false);

			if (isAlias == true) {
				return;
			}

			int index = 0;

            int inc = 0;

            if (homeaway == HomeAway.HOME && team != TeamOrigin.ORIX_BUFFALOES)
            {

				inc = 1;
			}

			if(number == null){
				number = testBacknumber;
			}

            // A single character shows only the _01 panel. Two or more characters use only the
            // last two, so "123" shows 2 and 3. Each character used must be a digit, because
            // int.Parse throws FormatException otherwise.
            if (number.Length < 2) {
            
                if(backnumber_01 != null){
                
                    int val = int.Parse(number[number.Length - 1].ToString());

                    backnumber_01.SetActive(true);

                    // For example, team value 2 away with number "7" has inc 0, giving cell 20 + 7
                    // = 27.
                    index = ((int)team - 1) * 20 + (val + (inc * 10));

                    SetTextureNumber (index, 16, 16, this.backnumber_01);
                }
            
            } else {


                int val_1 = int.Parse(number [number.Length - 2].ToString ());

                int val_2 = int.Parse(number [number.Length - 1].ToString ());

                if (backnumber_10 != null) {
                
                    this.backnumber_10.SetActive( true );

                    // For example, team value 3 at home with number "25" gives 40 + 2 + 10 = 52
                    // for the tens panel and 55 for the units panel.
                    index = ((int)team - 1 ) * 20 + (val_1 + (inc * 10));

                    SetTextureNumber (index, 16, 16, this.backnumber_10);
                }



                if (backnumber_11 != null) {
                
                    this.backnumber_11.SetActive (true);

                    index = ((int)team - 1) * 20 + (val_2 + (inc * 10));

                    SetTextureNumber (index, 16, 16, this.backnumber_11);
                }
            }
		}

        /// <summary>
        /// The front number uses one of three panel sets chosen by team and home/away. Here inc is
        /// 1 for every home game, with no team exception.
        /// </summary>
        private void SetFrontNumer(TeamOrigin team, HomeAway homeaway, string number){

            this.lFrontnumber_01.SetActive(false);
            this.lFrontnumber_10.SetActive(false);
            this.lFrontnumber_11.SetActive(false);

            this.rFrontnumber_01.SetActive(false);
            this.rFrontnumber_10.SetActive(false);
            this.rFrontnumber_11.SetActive(false);

            this.rFrontnumber1_01.SetActive(false);
            this.rFrontnumber1_10.SetActive(false);
            this.rFrontnumber1_11.SetActive(false);

            if (isAlias == true) {
				return;
			}

			int inc = 0;

            if (homeaway == HomeAway.HOME) {
            
                inc = 1;
            }

            GameObject num_01_obj = null;
            GameObject num_10_obj = null;
            GameObject num_11_obj = null;

            // Three team values show no front number. Six share the first right-side set. One
            // shows that set only at home. One uses the second right-side set, and one uses the
            // left set at home and the first right set away. Team values not listed leave all
            // three objects null, so nothing is drawn.
            switch (team) {
            case TeamOrigin.YOMIURI_GIANTS:
			case TeamOrigin.FUKUOKA_SOFTBANK_HAWKS:
			case TeamOrigin.HOKKAIDO_NIPPONHAM_FIGHTERS:
                break;

            case TeamOrigin.CHUNICHI_DRAGONS:
			case TeamOrigin.HANSHIN_TIGERS:
			case TeamOrigin.HIROSHIMA_TOYO_CARP:
			case TeamOrigin.YOKOHAMA_DENA_BAYSTARS:
			case TeamOrigin.ORIX_BUFFALOES:
			case TeamOrigin.TOHOKU_RAKUTEN_GOLDEN_EAGLES:
                    num_01_obj = rFrontnumber_01;
				    num_10_obj = rFrontnumber_10;
				    num_11_obj = rFrontnumber_11;
                    break;

            case TeamOrigin.SAITAMA_SEIBU_LIONS:

                    if (homeaway == HomeAway.HOME) {

                        num_01_obj = rFrontnumber_01;
                        num_10_obj = rFrontnumber_10;
                        num_11_obj = rFrontnumber_11;
				    }
                    break;

			case TeamOrigin.TOKYO_YAKULT_SWALLOWS:

                    num_01_obj = rFrontnumber1_01;
				    num_10_obj = rFrontnumber1_10;
				    num_11_obj = rFrontnumber1_11;
				    break;

            case TeamOrigin.CHIBA_LOTTE_MARINES:
                    if (homeaway == HomeAway.HOME) {
					
					    num_01_obj = lFrontnumber_01;
					    num_10_obj = lFrontnumber_10;
					    num_11_obj = lFrontnumber_11;

				    }else{

					    num_01_obj = rFrontnumber_01;
					    num_10_obj = rFrontnumber_10;
					    num_11_obj = rFrontnumber_11;
				    }
                    break;
                
            }

			if(number == null){
				number = testBacknumber;
			}

            int index = 0;

            // The digit rule and cell formula are the same as in SetBackNumber, applied to
            // whichever set was chosen above.
            if (number.Length < 2) {
            
                if(num_01_obj != null){

                    int val = int.Parse(number[number.Length - 1].ToString());

                    num_01_obj.SetActive(true);

                    index = ((int)team - 1) * 20 + (val + (inc * 10));
				
                    SetTextureNumber (index, 16, 16, num_01_obj);
			    }
            
            } else {


                int val_1 = int.Parse(number [number.Length - 2].ToString ());

                int val_2 = int.Parse(number [number.Length - 1].ToString ());

                if (num_10_obj != null) {
                
                    num_10_obj.SetActive( true );

                    index = ((int)team - 1 ) * 20 + (val_1 + (inc * 10));

                    SetTextureNumber (index, 16, 16, num_10_obj);
                }



                if (num_11_obj != null) {
                
                    num_11_obj.SetActive (true);

                    index = ((int)team - 1) * 20 + (val_2 + (inc * 10));

                    SetTextureNumber (index, 16, 16, num_11_obj);
                }
            }
		}

		/// <summary>
		/// Four team values get a fixed tint and all others get opaque black. curHelmat must
		/// already have been picked by SetHelmet.
		/// </summary>
		protected virtual void SetHelmetColor( TeamOrigin team){
			Color32 color;
			color = new Color32 (0,0,0, 255);
			switch (team) {
			case TeamOrigin.YOKOHAMA_DENA_BAYSTARS:
				color = new Color32 (0, 54, 117, 255);
				break;
			case TeamOrigin.TOKYO_YAKULT_SWALLOWS:
				color = new Color32 (23, 37, 64, 255);
				break;
			case TeamOrigin.HIROSHIMA_TOYO_CARP:
				color = new Color32 (90, 0, 20, 255);
				break;
			case TeamOrigin.TOHOKU_RAKUTEN_GOLDEN_EAGLES:
				color = new Color32 (100, 2, 24, 255);
				break;

            default:
                color = new Color32 (0, 0, 0, 255);
                break;
			}

            curHelmat.GetComponent<Renderer>().material.SetColor("_Color", color);
		}

		/// <summary>
		/// The emblem cell is normally the team value − 1, so team value 1 uses cell 0. Three teams
		/// use a fixed cell (12, 13 or 14) for one of home or away. For example, cell 13 in the 4
		/// by 4 grid is column 1, row 3, giving offset (0.25, 0.0) and scale (0.25, 0.25).
		/// </summary>
		private void SetTextureHelmetEmblem(TeamOrigin team, int colCount, int rowCount){

			int index = (int)team - 1;



			switch (team) {

			case TeamOrigin.HOKKAIDO_NIPPONHAM_FIGHTERS:

				if (homeAway == HomeAway.HOME) {

					index = (int)team - 1;

				} else {

					index = 12;
				}

				break;

			case TeamOrigin.YOKOHAMA_DENA_BAYSTARS:
				if (homeAway == HomeAway.HOME) {

					index = 13;

				} else {

					index = (int)team - 1;
				}

				break;

			case TeamOrigin.CHIBA_LOTTE_MARINES:
				if (homeAway == HomeAway.HOME) {

					index = (int)team - 1;

				} else {

					index = 14;
				}

				break;

			default:

				index = (int)team - 1;

				break;
			}
				
			float sizeX = 1.0f / colCount;
			float sizeY = 1.0f / rowCount;

			Vector2 scale = new Vector2 (sizeX, sizeY);

			// Cells are counted row by row from the top-left, with the column being index mod
			// columns and the row index div columns.
			int currentCol = index % colCount;

			int currentRow = index / colCount;

			float offsetHorizontal = currentCol * scale.x;
			// Row 0 sits at v offset 1 − cell height, because texture v runs upward while rows are
			// counted downward.
			float offsetVertical = 1.0f - scale.y - currentRow * scale.y;

			Vector2 offset = new Vector2 (offsetHorizontal, offsetVertical);

            helmetEmblem.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
            helmetEmblem.GetComponent<Renderer>().material.SetTextureScale("_MainTex", scale);

		}

		/// <summary>
		/// The cell math is the same as for the emblem, but on a 16 by 16 grid. For example, cell
		/// 52 gives column 4 and row 3, so offset (0.25, 0.75) and scale (0.0625, 0.0625).
		/// </summary>
		private void SetTextureNumber(int index, int colCount, int rowCount, GameObject numberObj){
			float sizeX = 1.0f / colCount;
			float sizeY = 1.0f / rowCount;

			Vector2 scale = new Vector2 (sizeX, sizeY);

			int currentCol = index % colCount;

			int currentRow = index / colCount;

			float offsetHorizontal = currentCol * scale.x;
			float offsetVertical = 1.0f - scale.y - currentRow * scale.y;

			Vector2 offset = new Vector2 (offsetHorizontal, offsetVertical);
            
            numberObj.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
            numberObj.GetComponent<Renderer>().material.SetTextureScale("_MainTex", scale);
        }

        protected void SetCommonPartsObject()
        {
            // The true argument includes inactive children, so parts hidden by an earlier pass are
            // still found.
            Transform[] Children = this.GetComponentsInChildren<Transform> (true);

			// Each known part is stored by exact name and given its material. Where two names map
			// to one field, such as the fat and normal variants, whichever comes later in
			// traversal wins. Gloves use matGloves and hands use GetSkinMaterial, both keyed by
			// origin.skinColor, so origin must be set.
			foreach( Transform t in Children){
				
				if( t.name == "common_cap" ){
					
					cap = t.gameObject;
                    
				}else if( t.name == "common_glove" ){

					t.gameObject.GetComponent<Renderer>().material = matGloves[(int)origin.skinColor];
					lGlove = t.gameObject;

				}else if( t.name == "common_glove002" ){

					t.gameObject.GetComponent<Renderer>().material = matGloves[(int)origin.skinColor];
					rGlove = t.gameObject;

				}else if( t.name == "common_hand" ){

					t.gameObject.GetComponent<Renderer>().material =  GetSkinMaterial();
					rHand = t.gameObject;

				}else if( t.name == "common_hand001" ){

					t.gameObject.GetComponent<Renderer>().material =  GetSkinMaterial();
					lHand = t.gameObject;

				}else if( t.name == "common_hand_glove" ){

					t.gameObject.GetComponent<Renderer>().material =  GetSkinMaterial();
					handGlove = t.gameObject;

				}else if( t.name == "common_helmet" ){

					helmet = t.gameObject;

				}else if( t.name == "common_helmet_l" ){

					helmet_L = t.gameObject;


				}else if( t.name == "common_helmet_r" ){

					helmet_R = t.gameObject;

				}else if( t.name == "common_helmet_red" ){

					helmetLineRed = t.gameObject;

				}else if( t.name == "common_helmet_white" ){

					helmetLineWhite = t.gameObject;

				}else if( t.name == "common_helmet_emblem" ){

					t.gameObject.GetComponent<Renderer>().material = matHelmetEmblem;
					helmetEmblem = t.gameObject;

				}else if( t.name == "common_wristlet" || t.name == "common_wristlet_fat" ){
					
					wristlet = t.gameObject;

				}else if( t.name == "numberpannel_a" ){

					t.gameObject.GetComponent<Renderer>().material = matBacknumber;
					backnumber_01 = t.gameObject;

				}else if( t.name == "numberpannel_b" ){

					t.gameObject.GetComponent<Renderer>().material = matBacknumber;
					backnumber_10 = t.gameObject;

				}else if( t.name == "numberpannel_c" ){

					t.gameObject.GetComponent<Renderer>().material = matBacknumber;
					backnumber_11 = t.gameObject;

				}else if( t.name == "numberpannel_d" || t.name == "numberpannel_d2" ){

					t.gameObject.GetComponent<Renderer>().material = matBacknumber;
					rFrontnumber_01 = t.gameObject;

				}else if( t.name == "numberpannel_e" || t.name == "numberpannel_e2"){

					t.gameObject.GetComponent<Renderer>().material = matBacknumber;
					rFrontnumber_10 = t.gameObject;

				}else if( t.name == "numberpannel_f" || t.name == "numberpannel_f2"){

					t.gameObject.GetComponent<Renderer>().material = matBacknumber;
					rFrontnumber_11 = t.gameObject;

				}else if( t.name == "numberpannel_g" || t.name == "numberpannel_g2" ){

					t.gameObject.GetComponent<Renderer>().material = matBacknumber;
					lFrontnumber_01 = t.gameObject;

				}else if( t.name == "numberpannel_h" || t.name == "numberpannel_h2"){

					t.gameObject.GetComponent<Renderer>().material = matBacknumber;
					lFrontnumber_10 = t.gameObject;

				}else if( t.name == "numberpannel_i" || t.name == "numberpannel_i2"){

					t.gameObject.GetComponent<Renderer>().material = matBacknumber;
					lFrontnumber_11 = t.gameObject;

				}else if( t.name == "numberpannel_j" ){

					t.gameObject.GetComponent<Renderer>().material = matBacknumber;
					rFrontnumber1_01 = t.gameObject;

					
				}else if( t.name == "numberpannel_k" ){

					t.gameObject.GetComponent<Renderer>().material = matBacknumber;
					rFrontnumber1_10 = t.gameObject;

				}else if( t.name == "numberpannel_l" ){

					t.gameObject.GetComponent<Renderer>().material = matBacknumber;
					rFrontnumber1_11 = t.gameObject;

				}else if( t.name == "player_fat_arm" || t.name == "player_normal_arm" ){

					t.gameObject.GetComponent<Renderer>().material = matInsideArm;
					inSideArm = t.gameObject;

				}else if ( t.name == "player_fat_set" || t.name == "player_normal_set" ) {

					body = t.gameObject;

				}else if( t.name == FindSkinArm() ){
					
					// The renderer is cached on the first match and kept across later calls to
					// this method.
					if( renderArm == null ){
						
						renderArm = t.gameObject.GetComponent<Renderer>();
					}

					if( renderArm != null ){
						
						renderArm.material = GetSkinMaterial();
					}

					arm = t.gameObject;
				}
			}
        
        }

		private Renderer renderArm;

		/// <summary>
		/// Alias players always get a normal-shape skin, and others get the normal or fat skin by
		/// body type, both indexed by origin.skinColor. A body type outside the six listed cases
		/// returns null.
		/// </summary>
		protected virtual Material GetSkinMaterial(){
			
			Material tmp = null;

			if( isAlias == false ){
			
				switch (origin.bodyType) {
				case BodyType.SMALL:
				case BodyType.NORMAL:
				case BodyType.TALL:
					tmp = matNormalSkins [(int)origin.skinColor];
					break;
				case BodyType.SMALLFAT:
				case BodyType.NORMALFAT:
				case BodyType.TALLFAT:
					tmp = matFatSkins [(int)origin.skinColor];
					break;
				}

			}else{
				
				tmp = matNormalSkins [(int)origin.skinColor];
			}

			return tmp;
		}

		/// <summary>
		/// Follows the same body-type split as GetSkinMaterial to name the arm child that
		/// SetCommonPartsObject looks for.
		/// </summary>
		protected virtual string FindSkinArm(){
		
			string tmp = string.Empty;

			if( isAlias == false ){
			
				switch (origin.bodyType) {
				case BodyType.SMALL:
				case BodyType.NORMAL:
				case BodyType.TALL:
					tmp = "skin_white_normal_arm";
					break;
				case BodyType.SMALLFAT:
				case BodyType.NORMALFAT:
				case BodyType.TALLFAT:
					tmp = "skin_white_fat_arm";
					break;
				}

			}else{
				
				tmp = "skin_white_normal_arm";
			}

			return tmp;
		}

		/// <summary>
		/// Alias players are forced to a yellow normal face. Within the matching body shape, the
		/// face with the matching colour is activated and stored in face, and the other two faces
		/// are deactivated. Faces of the other shape are not touched here, and if no child matches,
		/// face keeps its earlier value.
		/// </summary>
		protected virtual void SetSkinFace(){

			bool isNormal = false;

			SkinColor color = SkinColor.YELLOW;

			if (isAlias == false) {

				color = origin.skinColor;

				switch (origin.bodyType) {
				case BodyType.SMALL:
				case BodyType.NORMAL:
				case BodyType.TALL:
					isNormal = true;
					break;
				case BodyType.SMALLFAT:
				case BodyType.NORMALFAT:
				case BodyType.TALLFAT:
					isNormal = false;
					break;
				}

			} else {

				isNormal = true;

				color = SkinColor.YELLOW;
			}

            // Inactive children are searched too, so a face hidden by an earlier call can be found
            // and shown again.
            Transform[] child = this.GetComponentsInChildren<Transform>(true);

			foreach (Transform t in child) {
			
				if (isNormal == true) {

                    switch (t.name) {

                        case "skin_white_normal_face":

                            if (color == SkinColor.WHITE) {
							
								t.gameObject.SetActive (true);
								this.face = t.gameObject;

							}else{

								t.gameObject.SetActive (false);
							}

                            break;

                        case "skin_yellow_normal_face":

                            if (color == SkinColor.YELLOW) {

								t.gameObject.SetActive (true);
								this.face = t.gameObject;

							}else{

								t.gameObject.SetActive (false);
							}

                            break;

                        case "skin_black_normal_face":

                            if (color == SkinColor.BLACK) {
							
								t.gameObject.SetActive (true);
								this.face = t.gameObject;

							}else{

								t.gameObject.SetActive (false);
							}

                            break;

					
					} 
				 
				 }else{
						

                    switch (t.name) {

                        case "skin_white_fat_face":

                            if (color == SkinColor.WHITE) {

								t.gameObject.SetActive (true);
								this.face = t.gameObject;

							}else{

								t.gameObject.SetActive (false);
							}

                            break;

                        case "skin_yellow_fat_face":

                            if (color == SkinColor.YELLOW) {
							
								t.gameObject.SetActive (true);
								this.face = t.gameObject;

							}else{

								t.gameObject.SetActive (false);
							}

                            break;

                        case "skin_black_fat_face":

                            if (color == SkinColor.BLACK) {
							
								t.gameObject.SetActive (true);
								this.face = t.gameObject;

							}else{

								t.gameObject.SetActive (false);
							}

                            break;

					
						}
				 }
			}
		}

		/// <summary>
        /// 今はでてるGameobjectを非表示にする
        /// </summary>
        protected void AllHideGameobject()
        {

            // Hides every part found so far, with a null check on each, so a role setup starts
            // from a blank model and turns on only its own parts. Helmet lines and the emblem stay
            // hidden unless the role turns them on again.
            if (cap != null)
            {

                cap.SetActive(false);
            }

            if (lGlove != null)
            {

                lGlove.SetActive(false);
            }

            if (rGlove != null)
            {

                rGlove.SetActive(false);
            }

            if (lHand != null)
            {

                lHand.SetActive(false);
            }

            if (rHand != null)
            {

                rHand.SetActive(false);
            }


            if (handGlove != null)
            {

                handGlove.SetActive(false);
            }

            if (helmet != null)
            {

                helmet.SetActive(false);
            }

            if (helmet_L != null)
            {

                helmet_L.SetActive(false);
            }

            if (helmet_R != null)
            {

                helmet_R.SetActive(false);
            }

            if (helmetLineWhite != null)
            {
                helmetLineWhite.SetActive(false);
            }

            if (helmetLineRed != null)
            {
                helmetLineRed.SetActive(false);
            }

            if (helmetEmblem != null)
            {
                helmetEmblem.SetActive(false);
            }

            if (wristlet != null)
            {

                wristlet.SetActive(false);
            }

            if (body != null)
            {

                body.SetActive(false);
            }

            if (arm != null)
            {

                arm.SetActive(false);
            }

            if (face != null)
            {

                face.SetActive(false);
            }

            if (lhandBall != null)
            {
                lhandBall.SetActive(false);
            }

            if (rhandBall != null)
            {
                rhandBall.SetActive(false);
            }

            // The bats are hidden only when an arm part has been found.
            if (arm != null && lhandBats != null)
            {
                foreach (var bat in lhandBats)
                {
                    if (bat != null)
                    {
                        bat.SetActive(false);
                    }
                }
            }

            if (arm != null && rhandBats != null)
            {
                foreach (var bat in rhandBats)
                {
                    if (bat != null)
                    {
                        bat.SetActive(false);
                    }
                }
            }

        }

        protected int GetBatPrefabIndex(int? battingOrder)
        {
            // A null batting order gives bat 0, and otherwise the order wraps over the prefab
            // count, so order 4 with three prefabs gives 1.
            return battingOrder == null ? 0 : (int)battingOrder.Value % prefabBats.Length;
        }

        /// <summary>
        /// Creates the effect on first use. When shown, it is reparented under the current bat at
        /// zero position, −90° on x and unit scale. Hiding only deactivates it and leaves it where
        /// it is. When show is true, curBat must already have been set by SetBatter.
        /// </summary>
        public void ShowFeverBatEffect(bool show)
        {
            if (prefabFeverBatEffect == null)
            {
                return;
            }

            if (feverBatEffect == null)
            {
                feverBatEffect = Instantiate(prefabFeverBatEffect) as GameObject;
            }

            if (feverBatEffect == null)
            {
                return;
            }

            // parent
            if (show)
            {
                // The effect is reparented on every show, so it follows whichever bat SetBatter
                // chose last.
                feverBatEffect.transform.parent = curBat.transform;
                feverBatEffect.transform.localPosition = Vector3.zero;
                feverBatEffect.transform.localEulerAngles = new Vector3(-90, 0, 0);
                feverBatEffect.transform.localScale = Vector3.one;
            }

            feverBatEffect.SetActive(show);
        }

		#region setting varoiension
		public virtual void SetRuntimeAnimatorController(CustomizeCharacterType customizeType){
			// A type outside the four cases leaves the current controller unchanged.
			Animator anim = GetComponent<Animator>();
			switch(customizeType){
			case CustomizeCharacterType.BATTER:
				anim.runtimeAnimatorController = batter;
				break;
			case CustomizeCharacterType.PITCHER:
				anim.runtimeAnimatorController = pitcher;
				break;
			
			case CustomizeCharacterType.RUNNER:
				anim.runtimeAnimatorController = baseRunner;
				break;
			case CustomizeCharacterType.DEFENDER:
				anim.runtimeAnimatorController = defender;
				break;
			}
		}
		#endregion

		private void SetBatAndBall(){
			// For each of the two hand sockets, this makes an inactive copy of every bat prefab,
			// rotated 90° on x, and one inactive ball, both placed at the socket origin. The null
			// checks on the arrays and balls make a second call do nothing for sockets already
			// filled. If prefabBats is empty, the bat arrays stay null.
			Transform[] Children = this.GetComponentsInChildren<Transform> (true);

			foreach (Transform t in Children) {
			
				if (t.name == "Bat_L_Socket") {
					
					// Sizing the array to prefabBats.Length keeps index i on each hand pointing at
					// the same prefab that GetBatPrefabIndex chooses.
					if (prefabBats.Length > 0 && lhandBats == null) {
					
						lhandBats = new GameObject[prefabBats.Length];

						for (int i = 0; i < prefabBats.Length; ++i) {
						
							lhandBats[i] = (GameObject) Instantiate (prefabBats [i]);

                            lhandBats[i].transform.parent = t;
                            lhandBats[i].transform.localPosition = Vector3.zero;
                            lhandBats[i].transform.localEulerAngles = new Vector3 (90, 0, 0);

                            lhandBats[i].SetActive(false);
                        }
					}

					// The ball shares the left socket with the bats, and SetPitcher shows it for a
					// left throwing hand.
					if (prefabBall != null && lhandBall == null) {
					
						lhandBall = (GameObject) Instantiate (prefabBall);

						lhandBall.transform.parent = t;
						lhandBall.transform.localPosition = Vector3.zero;
						lhandBall.transform.localRotation = Quaternion.identity;

						lhandBall.SetActive (false);
					}
					
				} else if (t.name == "Bat_R_Socket") {
					
					if (prefabBats.Length > 0 && rhandBats == null) {
						
						rhandBats = new GameObject[prefabBats.Length];

						for (int i = 0; i < prefabBats.Length; ++i) {
					
							rhandBats[i] = (GameObject) Instantiate (prefabBats [i]);

                            rhandBats[i].transform.parent = t;
							rhandBats[i].transform.localPosition = Vector3.zero;
							rhandBats[i].transform.localEulerAngles = new Vector3 (90, 0, 0);

                            rhandBats[i].SetActive(false);
						}
					}
						
					if (prefabBall != null && rhandBall == null) {

						rhandBall = (GameObject) Instantiate (prefabBall);

						rhandBall.transform.parent = t;
						rhandBall.transform.localPosition = Vector3.zero;
						rhandBall.transform.localRotation = Quaternion.identity;

						rhandBall.SetActive (false);
					}
				}
			}

		}
    }
}
