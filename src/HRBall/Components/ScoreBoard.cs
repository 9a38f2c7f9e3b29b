/*
 * Drives the in-game scoreboard: team logos, a nine-column inning line score, run, hit and error
 * totals, the large run totals, and the ball, strike, out and base lamps. Init and SetScoreBoard
 * work from the live IngameState. The two SetResultScoreBoard overloads draw a finished game with
 * the current-inning markers off. SetScore fills the columns and then either counts the large
 * totals up frame by frame from the last shown values or writes them at once.
 */
using UnityEngine;
using System.Collections;
using HRBall.DataModel;

namespace HRBall.Components
{
    /// <summary>
    /// One scoreboard column: its heading and the away and home cells, plus the markers that flag
    /// the half-inning in progress.
    /// </summary>
    [System.Serializable]
    public class InningInfo
    {
        public UILabel num;
        public UILabel awayScore;
        public UILabel homeScore;

        public GameObject awaySelect;
        public GameObject homeSelect;
    }

    public class ScoreBoard : MonoBehaviour
    {
        [SerializeField]
        private UISprite awayTeamlogoS;
        [SerializeField]
        private UISprite homeTeamlogoS;
        [SerializeField]
        private UISprite awayTeamlogoM;
        [SerializeField]
        private UISprite homeTeamlogoM;
        [SerializeField]
        private EffectManager awayTeamSelect;
        [SerializeField]
        private EffectManager homeTeamSelect;


        [SerializeField]
        private UILabel awayScore;
        [SerializeField]
        private UILabel homeScore;

        [SerializeField]
        private UILabel ballCountInning;
        [SerializeField]
        private GameObject[] ballCountBases;
        [SerializeField]
        private GameObject[] ballCountBalls;
        [SerializeField]
        private GameObject[] ballCountStrikes;
        [SerializeField]
        private GameObject[] ballCountOuts;
        [SerializeField]
        private InningInfo[] inningInfos;

        [SerializeField]
        private InningInfo rInfo;
        [SerializeField]
        private InningInfo hInfo;
        [SerializeField]
        private InningInfo eInfo;
        
        private IngameState ingameState;
        /// <summary>
        /// Last run totals shown on the large labels; ScoreCounting starts from these, so new runs
        /// count up from the previous figure.
        /// </summary>
        private int prevAwaySocre;
        private int prevHomeSocre;
        private LineScore awayLineScore;
        private LineScore homeLineScore;
        /// <summary>
        /// Inning that decides which window of innings the nine columns show.
        /// </summary>
        private int inning;

        /// <summary>
        /// When false, the per-inning markers stay off, and SetScore then does not read ingameState
        /// inside its column loop.
        /// </summary>
        private bool bSelectObj = true;
        
        /// <summary>
        /// On a first call inning is still 0, so the columns show innings 1 to 9. Totals are
        /// written without counting, and the previous totals are recorded afterwards so later
        /// counting covers only new runs.
        /// </summary>
        public void Init(IngameState ingameState, LeagueGameData leagueGameData)
        {
            this.ingameState = ingameState;
            this.awayLineScore = ingameState.AwayLineScore;
            this.homeLineScore = ingameState.HomeLineScore;

            awayTeamSelect.Set(leagueGameData.myTeam == HomeAway.AWAY ? true : false);
            homeTeamSelect.Set(leagueGameData.myTeam == HomeAway.HOME ? true : false);
            SpriteStyles.SmallTeamLogo(awayTeamlogoS, leagueGameData.leagueStartData.ingame.awayTeam.preferedTeam.Value);
            SpriteStyles.SmallTeamLogo(homeTeamlogoS, leagueGameData.leagueStartData.ingame.homeTeam.preferedTeam.Value);
            SpriteStyles.MediumTeamLogo(awayTeamlogoM, leagueGameData.leagueStartData.ingame.awayTeam.preferedTeam.Value);
            SpriteStyles.MediumTeamLogo(homeTeamlogoM, leagueGameData.leagueStartData.ingame.homeTeam.preferedTeam.Value);

            SetBallCount(false);
            SetScore(false);
            

            prevAwaySocre = ingameState.AwayLineScore.r;
            prevHomeSocre = ingameState.HomeLineScore.r;
        }

        /// <summary>
        /// Same setup as Init but for a finished game: markers are turned off and no counting takes
        /// place.
        /// </summary>
        public void SetResultScoreBoard(IngameState ingameState, LeagueGameData leagueGameData)
        {
            this.ingameState = ingameState;
            this.awayLineScore = ingameState.AwayLineScore;
            this.homeLineScore = ingameState.HomeLineScore;

            awayTeamSelect.Set(leagueGameData.myTeam == HomeAway.AWAY ? true : false);
            homeTeamSelect.Set(leagueGameData.myTeam == HomeAway.HOME ? true : false);
            SpriteStyles.SmallTeamLogo(awayTeamlogoS, leagueGameData.leagueStartData.ingame.awayTeam.preferedTeam.Value);
            SpriteStyles.SmallTeamLogo(homeTeamlogoS, leagueGameData.leagueStartData.ingame.homeTeam.preferedTeam.Value);
            SpriteStyles.MediumTeamLogo(awayTeamlogoM, leagueGameData.leagueStartData.ingame.awayTeam.preferedTeam.Value);
            SpriteStyles.MediumTeamLogo(homeTeamlogoM, leagueGameData.leagueStartData.ingame.homeTeam.preferedTeam.Value);
            
            bSelectObj = false;
            SetBallCount(false);
            SetScore(false);
        }

        /// <summary>
        /// Draws a board from line scores alone, without an IngameState. The inning window comes
        /// from the longer inning list, and the ball count is not touched. Turning bSelectObj off
        /// keeps SetScore from reading ingameState.
        /// </summary>
        public void SetResultScoreBoard(LineScore awayLineScore, LineScore homeLineScore, TeamOrigin awayTeam, TeamOrigin homeTeam)
        {
            this.awayLineScore = awayLineScore;
            this.homeLineScore = homeLineScore;
            inning = Mathf.Max(awayLineScore.inningScores.Count, homeLineScore.inningScores.Count);
            awayTeamSelect.gameObject.SetActive(false);
            homeTeamSelect.gameObject.SetActive(false);
            awayTeamlogoM.gameObject.SetActive(false);
            homeTeamlogoM.gameObject.SetActive(false);
            SpriteStyles.SmallTeamLogo(awayTeamlogoS, awayTeam);
            SpriteStyles.SmallTeamLogo(homeTeamlogoS, homeTeam);

            bSelectObj = false;
            SetScore(false);
        }

        /// <summary>
        /// Live refresh during play: markers on, ball count updated (blanked balls and strikes when
        /// isBegin), and the large totals counted up.
        /// </summary>
        public void SetScoreBoard(bool isBegin = false)
        {
            bSelectObj = true;
            SetBallCount(isBegin);
            inning = ingameState.Inning;
            SetScore();
        }

        #region Score
        /// <param name="isCounting">카운팅할지 말지</param>
        private void SetScore(bool isCounting = true)
        {
            // Past the ninth inning the window shifts by three. For example, at inning 11, column
            // 1 shows inning 4 and column 9 shows inning 12.
            int devideNum = 0;
            if (inning > 9)
            {
                devideNum = 3;
            }
            //이닝  점수 세팅
            for (int i = 1; i <= 9; i++)
            {
                if (i + devideNum > 12)
                {
                    inningInfos[i - 1].num.text = string.Empty;
                    inningInfos[i - 1].awayScore.transform.localScale = Vector3.one;
                    inningInfos[i - 1].homeScore.transform.localScale = Vector3.one;
                    inningInfos[i - 1].awayScore.text = string.Empty;
                    inningInfos[i - 1].homeScore.text = string.Empty;
                    inningInfos[i - 1].awaySelect.SetActive(false);
                    inningInfos[i - 1].homeSelect.SetActive(false);
                }
                else
                {
                    // An inning with no score yet shows "-". Two-digit values are squeezed to 75%
                    // width to fit the cell.
                    if (awayLineScore.GetInningScore(i + devideNum).HasValue)
                    {
                        inningInfos[i - 1].awayScore.transform.localScale = awayLineScore.GetInningScore(i + devideNum).Value <= 9 ? Vector3.one : new Vector3(0.75f, 1f, 1f);
                        inningInfos[i - 1].awayScore.text = awayLineScore.GetInningScore(i + devideNum).Value.ToString();
                    }
                    else
                    {
                        inningInfos[i - 1].awayScore.transform.localScale = Vector3.one;
                        inningInfos[i - 1].awayScore.text = "-";
                    }

                    if (homeLineScore.GetInningScore(i + devideNum).HasValue)
                    {
                        inningInfos[i - 1].homeScore.transform.localScale = homeLineScore.GetInningScore(i + devideNum).Value <= 9 ? Vector3.one : new Vector3(0.75f, 1f, 1f);
                        inningInfos[i - 1].homeScore.text = homeLineScore.GetInningScore(i + devideNum).Value.ToString();
                    }
                    else
                    {
                        inningInfos[i - 1].homeScore.transform.localScale = Vector3.one;
                        inningInfos[i - 1].homeScore.text = "-";
                    }


                    inningInfos[i - 1].num.text = (i + devideNum).ToString();

                    // Marks the column of the current inning on the batting side's row. For
                    // example, inning 3 with the home side batting lights only column 3's home
                    // marker.
                    if (bSelectObj)
                    {
                        inningInfos[i - 1].awaySelect.SetActive(i + devideNum == ingameState.Inning && ingameState.Offense == HomeAway.AWAY ? true : false);
                        inningInfos[i - 1].homeSelect.SetActive(i + devideNum == ingameState.Inning && ingameState.Offense == HomeAway.HOME ? true : false);
                    }
                    else
                    {
                        inningInfos[i - 1].awaySelect.SetActive(false);
                        inningInfos[i - 1].homeSelect.SetActive(false);
                    }
                }
            }

            // Run, hit and error totals are written directly; only the large run labels are
            // animated.
            rInfo.awayScore.text = awayLineScore.r.ToString();
            rInfo.homeScore.text = homeLineScore.r.ToString();
            rInfo.awayScore.transform.localScale = awayLineScore.r <= 9 ? Vector3.one : new Vector3(0.75f, 1f, 1f);
            rInfo.homeScore.transform.localScale = homeLineScore.r <= 9 ? Vector3.one : new Vector3(0.75f, 1f, 1f);

            hInfo.awayScore.text = awayLineScore.h.ToString();
            hInfo.homeScore.text = homeLineScore.h.ToString();
            hInfo.awayScore.transform.localScale = awayLineScore.h <= 9 ? Vector3.one : new Vector3(0.75f, 1f, 1f);
            hInfo.homeScore.transform.localScale = homeLineScore.h <= 9 ? Vector3.one : new Vector3(0.75f, 1f, 1f);

            eInfo.awayScore.text = awayLineScore.e.ToString();
            eInfo.homeScore.text = homeLineScore.e.ToString();
            eInfo.awayScore.transform.localScale = awayLineScore.e <= 9 ? Vector3.one : new Vector3(0.75f, 1f, 1f);
            eInfo.homeScore.transform.localScale = homeLineScore.e <= 9 ? Vector3.one : new Vector3(0.75f, 1f, 1f);

            // Counting is the default. Callers that set up a board pass false to write the final
            // totals immediately.
            if (isCounting)
            {
                StartCoroutine(ScoreCounting());
            }
            else
            {
                SetTotalScore();
            }
        }

        /// <summary>
        /// Each frame raises each side's shown total by one while it is below the target. The score
        /// sound plays on frames where a side is still rising. The loop runs only while both sides
        /// are still rising, and SetTotalScore then writes the final totals and their scale.
        /// </summary>
        private IEnumerator ScoreCounting()
        {
            bool bAwayChangeSocre = true;
            bool bHomeChangeSocre = true;
            while (bAwayChangeSocre && bHomeChangeSocre != false)
            {
                if (prevAwaySocre < awayLineScore.r)
                {
                    prevAwaySocre++;
                    awayScore.text = prevAwaySocre.ToString();
                }
                else
                {
                    bAwayChangeSocre = false;
                }
                if (prevHomeSocre < homeLineScore.r)
                {
                    prevHomeSocre++;
                    homeScore.text = prevHomeSocre.ToString();
                }
                else
                {
                    bHomeChangeSocre = false;
                }

                if (bAwayChangeSocre || bHomeChangeSocre)
                {
                    SoundManager.Instance.PlaySoundByKey("INGAME_SCORE");
                }
                yield return new WaitForEndOfFrame();
            }
            SetTotalScore();
        }

        /// <summary>
        /// Writes both run totals, narrowing two-digit totals to 75% width.
        /// </summary>
        private void SetTotalScore()
        {
            awayScore.transform.localScale = awayLineScore.r <= 9 ? Vector3.one : new Vector3(0.75f, 1f, 1f);
            homeScore.transform.localScale = homeLineScore.r <= 9 ? Vector3.one : new Vector3(0.75f, 1f, 1f);
            awayScore.text = awayLineScore.r.ToString();
            homeScore.text = homeLineScore.r.ToString();
        }
        #endregion
        #region ballcount

        /// <summary>
        /// Three ball lamps and three base lamps (Runner values 1 to 3), then two out lamps and two
        /// strike lamps. isBegin blanks the balls and strikes, while outs and bases still follow
        /// the state. Example: B 2, S 1, Outs 0 lights balls 1 and 2 and strike 1.
        /// </summary>
        private void SetBallCount(bool isBegin)
        {
            if (ingameState.Offense == HomeAway.AWAY)
            {
                // The label uses a different localized format depending on which side is batting,
                // with the inning number filled in.
                ballCountInning.text = string.Format(Localization.Get("ingame_scoreboard_text09"), ingameState.Inning);
            }
            else
            {
                ballCountInning.text = string.Format(Localization.Get("ingame_scoreboard_text10"), ingameState.Inning);
            }

            for (int i = 1; i <= 3; i++)
            {
                if (!isBegin && i <= ingameState.B)
                {
                    ballCountBalls[i-1].SetActive(true);
                }
                else
                {
                    ballCountBalls[i - 1].SetActive(false);
                }
                if (ingameState.IsRunnerExists((Runner)i))
                {
                    ballCountBases[i - 1].SetActive(true);
                }
                else
                {
                    ballCountBases[i - 1].SetActive(false);
                }
            }

            for (int i = 1; i <= 2; i++)
            {
                if (i <= ingameState.Outs)
                {
                    ballCountOuts[i-1].SetActive(true);
                }
                else
                {
                    ballCountOuts[i - 1].SetActive(false);
                }
                if (!isBegin && i <= ingameState.S)
                {
                    ballCountStrikes[i - 1].SetActive(true);
                }
                else
                {
                    ballCountStrikes[i - 1].SetActive(false);
                }
            }

        }
        #endregion
    }
}
