/*
 * Runs the end-of-game result screen as one coroutine sequence. The away and home team cards slide
 * in, and the run totals count up over 0.3 seconds. Then a win, lose or draw texture scales in,
 * judged from the run totals and the player's side. Tween finish callbacks and the Next button
 * click set flags that the coroutine polls each frame, so ShowResultStateInfo only completes after
 * the player presses Next.
 */
using UnityEngine;
using System.Collections;
using HRBall.DataModel;
using Valvador;
using Valvador.UI;
using Valvador.Resource;

namespace HRBall.Components
{
    public class ResultStateController : UILayer
    {
        /// <summary>
        /// Puts the result screen on the default UI layer.
        /// </summary>
        public override UILayerTypes LayerType { get { return UILayerTypes.Default; } }
        #region serialize field
        [SerializeField]
        private TweenPosition tween_Away;
        [SerializeField]
        private TweenPosition tween_Home;

        [SerializeField]
        private TweenScale tween_ResultImg;

        [SerializeField]
        private UITexture resultTexure;

        [SerializeField]
        private UIButton nextBtn;
        [SerializeField]
        private GameObject nextBtnLabel;
        #region Away TeamInfo
        [SerializeField]
        private GameObject socreObj;
        [SerializeField]
        private UILabel awayScore;
        [SerializeField]
        private UISprite awayTeamLogo;
        [SerializeField]
        private UILabel awayTeamName;
        [SerializeField]
        private GameObject awayMyObj;
        #endregion ~ Away TeamInfo
        #region Home TeamInfo
        [SerializeField]
        private UILabel homeScore;
        [SerializeField]
        private UISprite homeTeamLogo;
        [SerializeField]
        private UILabel homeTeamName;
        [SerializeField]
        private GameObject homeMyObj;
        #endregion ~ Home TeamInfo

        [SerializeField]
        private EffectManager winEffect;
        [SerializeField]
        private EffectManager winEffect1;
        #endregion ~ serialize field

        private IngameState ingameState;
        private LeagueGameData leagueGameData;

        /// <summary>
        /// Set by the away card tween's finish callback, so the end of that tween alone counts as
        /// the team cards having arrived.
        /// </summary>
        private bool tweenEnd_Team;
        /// <summary>
        /// Worked out in SetResultTexture and read when the result texture tween ends, to decide
        /// whether the win sound and effects play.
        /// </summary>
        private bool isWin;
        /// <summary>
        /// Set by the Next button click; it ends the final wait in SetInfo.
        /// </summary>
        private bool bNextBtn;
        
        #region initialize
        protected override void OnAwakeLayer()
        {
            // The click handler is bound to the child object named "NextBtn", looked up by name.
            EventDelegate.Add(Find<UIButton>("NextBtn").onClick, OnClick_NextBtn);
        }

        /// <summary>
        /// A caller that yields on this coroutine resumes only after the team cards, score count
        /// and result texture have played and Next has been pressed.
        /// </summary>
        public IEnumerator ShowResultStateInfo(IngameState ingameState, LeagueGameData leagueGameData)
        {
            this.ingameState = ingameState;
            this.leagueGameData = leagueGameData;

            gameObject.SetActive(true);

            // Finish callbacks are hooked here before the tweens start, so no completion is
            // missed.
            tween_Away.SetOnFinished(TweenEnd_TeamInfo);
            tween_ResultImg.SetOnFinished(TweenEnd_ResultTexture);

            yield return StartCoroutine(SetInfo());
        }

        private IEnumerator SetInfo()
        {
            // Both flags are reset on every showing, so a second showing waits again rather than
            // passing straight through.
            bNextBtn = false;
            tweenEnd_Team = false;
            //팀 정보 세팅
            SpriteStyles.LargeTeamLogo(awayTeamLogo, leagueGameData.leagueStartData.ingame.awayTeam.preferedTeam.Value);
            SpriteStyles.LargeTeamLogo(homeTeamLogo, leagueGameData.leagueStartData.ingame.homeTeam.preferedTeam.Value);
            awayTeamName.text = leagueGameData.leagueStartData.ingame.awayTeam.name;
            homeTeamName.text = leagueGameData.leagueStartData.ingame.homeTeam.name;
            awayMyObj.SetActive(leagueGameData.myTeam == HomeAway.AWAY ? true : false);
            homeMyObj.SetActive(leagueGameData.myTeam == HomeAway.HOME ? true : false);

            //애니메이션 재생
            tween_Away.Play(true);
            tween_Home.Play(true);

            SoundManager.Instance.PlaySoundByKey("INGAME_CARD");

            // Polls once per frame until TweenEnd_TeamInfo marks the cards as arrived and reveals
            // the score object.
            while (!tweenEnd_Team)
            {
                yield return new WaitForEndOfFrame();
            }

            // Each score label counts up to its team's run total over 0.3 seconds. The wait that
            // follows matches that length plus one frame, so the result texture appears after the
            // count.
            TweenValue.Begin(awayScore.gameObject, 0.3f, "{0}", ingameState.AwayLineScore.r);
            TweenValue.Begin(homeScore.gameObject, 0.3f, "{0}", ingameState.HomeLineScore.r);
            
            yield return new WaitForSeconds(0.3f);
            yield return new WaitForEndOfFrame();

            SetResultTexture();

            // Keeps the layer's coroutine alive until the Next button is pressed.
            while (!bNextBtn)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        private void SetResultTexture()
        {
            // isWin defaults to false, so a draw or a loss leaves it unset.
            isWin = false;
            //텍스쳐 세팅
            if (ingameState.AwayLineScore.r == ingameState.HomeLineScore.r)
            {
                resultTexure.mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "txt_draw_XL");
            }
            // Away scoring more counts as a win only if the player is the away side, and home
            // scoring more only if the player is home. Example: away 5, home 3, player HOME gives
            // the lose texture.
            if (ingameState.AwayLineScore.r > ingameState.HomeLineScore.r)
            {
                if (leagueGameData.myTeam == HomeAway.AWAY)
                {
                    isWin = true;
                    resultTexure.mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "txt_win_XL");
                }
                else
                {
                    resultTexure.mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "txt_lose_XL");
                }
            }
            else if (ingameState.AwayLineScore.r < ingameState.HomeLineScore.r)
            {
                if (leagueGameData.myTeam == HomeAway.AWAY)
                {
                    resultTexure.mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "txt_lose_XL");
                }
                else
                {
                    isWin = true;
                    resultTexure.mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "txt_win_XL");
                }
            }

            // Resizes the texture widget to the loaded texture's native pixel size, since the
            // three textures come from separate assets.
            resultTexure.MakePixelPerfect();

            Find<TweenScale>("ResultTexture").PlayForward();
            Find<TweenAlpha>("ResultTexture").PlayForward();

            SoundManager.Instance.PlaySoundByKey("INGAME_CARD");
        }
        #endregion ~ initialize

        private void OnClick_NextBtn()
        {
            bNextBtn = true;
        }

        private void TweenEnd_TeamInfo()
        {
            tweenEnd_Team = true;
            socreObj.SetActive(true);
        }

        /// <summary>
        /// The result sound plays for every outcome. The extra sound and both win effects play only
        /// on a win. The Next button and its label are then activated so the player can end the
        /// wait.
        /// </summary>
        private void TweenEnd_ResultTexture()
        {
            SoundManager.Instance.PlaySoundByKey("INGAME_RESULT_WIN");
            if (isWin)
            {
                SoundManager.Instance.PlaySoundByKey("INVEN_LIMIT_BREAK_SUCCESS");
                winEffect.Set(true);
                winEffect1.Set(true);
            }
            nextBtn.gameObject.SetActive(true);
            nextBtnLabel.SetActive(true);
        }   
    }
}
