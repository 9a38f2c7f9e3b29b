/*
 * Lets the player choose a difficulty for one scenario slot and then start that scenario's game.
 * Open(slotData) fetches the slot's origins from the server, and only when they arrive does the
 * parameterless Open pick a default difficulty, draw the header and match panel, and show the
 * popup. Clicking a difficulty frame moves the highlight and reloads the goal list from that
 * difficulty's origin. The player button opens a player picker, and its OK sends a game-start
 * request whose reply is handed to LoadingScene.
 */
using HRBall.DataModel;
using HRBall.View;
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup {
    public class ScenarioDifficultySelectPopup : NGUIPopup {
        /// <summary>
        /// Origin id taken from the slot; it is sent both to the player picker and in the
        /// game-start request.
        /// </summary>
        private int scenarioOriginId;
        /// <summary>
        /// Chosen difficulty; RenderTopUI, RenderMidUI and RenderPAOrigin also use it as an index
        /// into scenarioOrigins.
        /// </summary>
        private ScenarioDifficulty selectDifficulty;
        private List<ScenarioOrigin> scenarioOrigins;
        private ScenarioSlot slotData;

        /// <summary>
        /// Frame that currently has the on sprite, so the next click can switch it back off.
        /// </summary>
        private GameObject beforeSelectedObj;

        public ScenarioDifficultySelectPopup() { }


        public void Open(ScenarioSlot slotData) {
            scenarioOriginId = slotData.scenarioOriginId;
            this.slotData = slotData;
            // Runs on UIManager.Instance, not on this popup, because the popup is only shown once
            // the reply arrives and Open() is called.
            UIManager.Instance.StartCoroutine(GetScenarioOrigins(scenarioOriginId));
        }

        /// <summary>
        /// SetSelectDifficulty must run before the render calls, because they read scenarioOrigins
        /// at the chosen difficulty's index.
        /// </summary>
        public PopupState Open() {
            SetSelectDifficulty();
            RenderTopUI();
            RenderMidUI();
            return ShowPopup();
        }

        protected override void OnFirstShow() {
            EventDelegate.Add(Find<UIButton>("Frame/PlayerSelectBtn").onClick, OnClickSelectPlayer);
            Find<DataScrollPanel>("GoalList/Scroll/Data").RenderItem = RenderPAOrigin;
        }

        protected override void OnShow() {
            // Looks the origin up by its difficulty field; if no origin has the selected
            // difficulty, Find returns null and the member access throws.
            Find<DataHolder>("GoalList/Scroll/Data").Data = scenarioOrigins.Find(p => p.difficulty == selectDifficulty).scenarioPaOrigins;
        }

        private IEnumerator GetScenarioOrigins(int scenarioOriginId) {
            // Loading stays on while the request runs; the finally block turns it off whether the
            // request succeeds, fails or throws.
            Loading = true;

            try {
                using (HttpRequest req = HttpApi.GetScenarioOrigins(scenarioOriginId)) {
                    yield return req;
                    if (req.IsError) HRBall.Common.HRBallUIManager.HandleHttpError(req);
                    // The reply is the slot's origins, one per difficulty; the popup shows with them.
                    else { scenarioOrigins = req.ResponseJson<List<ScenarioOrigin>>(); Open(); }
                }
            }
            finally {
                Loading = false;
            }
        }

        private void RenderTopUI() {
            // Indexes by the difficulty's numeric value, so scenarioOrigins must hold one entry
            // per difficulty in enum order.
            Find<UILabel>("TopUI/Name").text = scenarioOrigins[(int)selectDifficulty].name;
            Find<UILabel>("TopUI/Des").text = scenarioOrigins[(int)selectDifficulty].description;
        }

        private void SetSelectDifficulty() {
            // Every difficulty starts disabled at 0.3 alpha with star and result hidden; the loop
            // below enables only the playable ones.
            ResetDifficulty();
            // Sorting in place lets list index i stand for the difficulty value that is cast from
            // i below.
            slotData.scenarioDatas.Sort((x, y) => x.difficulty.CompareTo(y.difficulty));
            for (int i = (slotData.scenarioDatas.Count - 1); i >= 0; i--) {
                if(slotData.scenarioDatas[i].possibleGame) {
                    SetDefaultButton(slotData.scenarioDatas[i].difficulty.ToString(), true, 1);
                }

                // The loop counts down, so the last assignment wins: the lowest difficulty not yet
                // PERFECT. Example: EASY PERFECT, NORMAL and HARD not; i = 2 sets HARD, then i = 1
                // sets NORMAL, leaving NORMAL.
                if (slotData.scenarioDatas[i].decision != ScenarioDecision.PERFECT) {
                    selectDifficulty = (ScenarioDifficulty)i;
                }
                
                Find("TopUI/{0}/Star", slotData.scenarioDatas[i].difficulty.ToString()).SetActive(
                    slotData.scenarioDatas[i].decision == ScenarioDecision.PERFECT
                    );
            }

            // When every entry is PERFECT the loop assigned nothing, so the highest index is
            // chosen instead.
            if (slotData.scenarioDatas.FindAll(p => p.decision == ScenarioDecision.PERFECT).Count == slotData.scenarioDatas.Count) {
                selectDifficulty = (ScenarioDifficulty)(slotData.scenarioDatas.Count-1);
            }

            // Reuses the click handler, so the default choice gets the same highlight and goal
            // list as a manual click.
            OnClickDifficulty(Find("TopUI/{0}/Frame", selectDifficulty.ToString()));
        }

        private void SetDefaultButton(string difficulty, bool isEnable, float alpha) {
            Find<UISprite>("TopUI/{0}/Frame", difficulty).spriteName = "ingame_pannel_off";
            Find<UISprite>("TopUI/{0}/Frame", difficulty).alpha = alpha;
            Find<BoxCollider>("TopUI/{0}/Frame", difficulty).enabled = isEnable;
        }

        public void OnClickDifficulty(GameObject sender) {
            // Null until the first selection; after that the previously highlighted frame is
            // switched back off.
            if(beforeSelectedObj != null) {
                beforeSelectedObj.GetComponent<UISprite>().spriteName = "ingame_pannel_off";
            }
            beforeSelectedObj = sender;
            sender.GetComponent<UISprite>().spriteName = "ingame_pannel_on";

            // The frame's parent is named after the difficulty; any other name leaves
            // selectDifficulty unchanged.
            switch (sender.transform.parent.name) {
                case "EASY":
                    selectDifficulty = ScenarioDifficulty.EASY;
                    break;
                case "NORMAL":
                    selectDifficulty = ScenarioDifficulty.NORMAL;
                    break;
                case "HARD":
                    selectDifficulty = ScenarioDifficulty.HARD;
                    break;
            }

            // Only the goal list is refreshed here; the header and match panel keep what Open
            // drew.
            Find<DataHolder>("GoalList/Scroll/Data").Data = scenarioOrigins.Find(p => p.difficulty == selectDifficulty).scenarioPaOrigins;
        }

        private void ResetDifficulty() {
            // Covers enum values 0 to 2; each value's name is used as the TopUI child name.
            for (int i = 0; i < 3; i++) {
                Find<BoxCollider>("TopUI/{0}/Frame", ((ScenarioDifficulty)i).ToString()).enabled = false;
                Find("TopUI/{0}/Star", ((ScenarioDifficulty)i).ToString()).SetActive(false);
                Find("TopUI/{0}/Result", ((ScenarioDifficulty)i).ToString()).SetActive(false);
                Find<UISprite>("TopUI/{0}/Frame", ((ScenarioDifficulty)i).ToString()).alpha = 0.3f;
                Find<UISprite>("TopUI/{0}/Frame", ((ScenarioDifficulty)i).ToString()).spriteName = "ingame_pannel_off";
            }
        }

        private void RenderMidUI() {
            System.DateTime dateTime;
            System.DateTime functionTime = new System.DateTime(1970, 1, 1);
            // dtm is read as milliseconds added to the epoch built above, then shifted by nine
            // hours; only year, month and day are shown.
            dateTime = functionTime.AddMilliseconds(scenarioOrigins[(int)selectDifficulty].dtm).AddHours(9);
            Find<UILabel>("MidUI/Date").text = string.Format("{0:yyyy/MM/dd}", dateTime);

            // The date label is shown only for origins flagged real.
            Find("MidUI/Date").SetActive(scenarioOrigins[(int)selectDifficulty].real);
            SpriteStyles.LargeTeamLogo(Find<UISprite>("MidUI/AwayLogo"), scenarioOrigins[(int)selectDifficulty].awayTeam);
            SpriteStyles.LargeTeamLogo(Find<UISprite>("MidUI/HomeLogo"), scenarioOrigins[(int)selectDifficulty].homeTeam);

            Find<UILabel>("MidUI/AwayTeamName").text = scenarioOrigins[(int)selectDifficulty].awayTeam.GetTeamName();
            Find<UILabel>("MidUI/HomeTeamName").text = scenarioOrigins[(int)selectDifficulty].homeTeam.GetTeamName();
            // Marks whichever side matches the team origin; if neither matches, both markers stay
            // hidden.
            Find("MidUI/AwayMine").SetActive(scenarioOrigins[(int)selectDifficulty].awayTeam == scenarioOrigins[(int)selectDifficulty].teamOrigin);
            Find("MidUI/HomeMine").SetActive(scenarioOrigins[(int)selectDifficulty].homeTeam == scenarioOrigins[(int)selectDifficulty].teamOrigin);
        }

        private void RenderPAOrigin(GameObject go, object value) {
            ScenarioPaOrigin data = value as ScenarioPaOrigin;
            // A base's runner icon is shown when that base's field is nonzero.
            go.Find("Base1").SetActive(data.firstBase != default(long));
            go.Find("Base2").SetActive(data.secondBase != default(long));
            go.Find("Base3").SetActive(data.thirdBase != default(long));

            // Marker i+1 lights when i is below the count. Example: strike 1 lights StrikeCount1
            // only. The loops build two strike, three ball and two out markers.
            for (int i = 0; i < 2; i++) {
                go.Find("StrikeCount{0}", i+1).SetActive(i < data.strike);
            }

            for (int i = 0; i < 3; i++) {
                go.Find("BallCount{0}", i + 1).SetActive(i < data.ball);
            }

            for (int i = 0; i < 2; i++) {
                go.Find("OutCount{0}", i + 1).SetActive(i < data.outCount);
            }

            go.Find<UILabel>("Goal").text = data.goalMsg;

            go.Find<UILabel>("AwayScore").text = data.awayScore.ToString();
            go.Find<UILabel>("HomeScore").text = data.homeScore.ToString();
            go.Find<UILabel>("AwayTeamName").text = scenarioOrigins[(int)selectDifficulty].awayTeam.GetAbbName();
            go.Find<UILabel>("HomeTeamName").text = scenarioOrigins[(int)selectDifficulty].homeTeam.GetAbbName();

            // HOME on offense selects the bottom-of-inning text, otherwise the top; the inning
            // number is filled into the localized text.
            go.Find<UILabel>("Inning").Text(Localization.Get(data.offense == HomeAway.HOME ? "common_bottomOfTheInning" : "common_topOfTheInning"), data.inning);
        }

        private void OnClickSelectPlayer() {
            PopupState<Player> popup = UIManager.Instance.Popup<SelectScenarioPlayerPopup>().Open(scenarioOriginId, selectDifficulty);
            // The id of the player picked in the picker goes into the game-start request.
            popup.OnOK = _ => {
                SetScenarioIngameParam(popup.ResultParam.id);
            };
        }

        private void SetScenarioIngameParam(long playerId) {
            ScenarioGameStartParam param = new ScenarioGameStartParam();

            param.scenarioOriginId = scenarioOriginId;
            param.playerId = playerId;
            param.difficulty = selectDifficulty;

            StartCoroutine(GetScenarioIngameData(param));
        }

        private IEnumerator GetScenarioIngameData(ScenarioGameStartParam param) {
            Loading = true;

            try {
                using (HttpRequest req = HttpApi.GetScenarioGameStart(param)) {
                    yield return req;
                    // The body is parsed before the error check, but it is only used when the
                    // request succeeded.
                    ScenarioGameData getData = req.ResponseJson<ScenarioGameData>();

                    // On success the game data goes to LoadingScene; on error the shared HTTP
                    // error handler runs instead.
                    if (!req.IsError) UIManager.Instance.LoadLevel("LoadingScene", getData);

                    if (req.IsError) HRBall.Common.HRBallUIManager.HandleHttpError(req);
                }
            }
            finally {
                Loading = false;
            }
        }
    }
}
