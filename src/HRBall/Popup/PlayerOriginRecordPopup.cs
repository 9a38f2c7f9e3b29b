/*
 * Shows a popup with one player origin's season record and talent, fetched from the server before
 * the popup opens. The static Open requests the record and passes the origin and the response to
 * the instance Open, which stores them, resets the pitch page counters and shows the layer. OnShow
 * then calls SetInfo, which picks the batter or pitcher panels by main position and fills the
 * record and talent sections. For pitchers, abilities are grouped by page: SetTalent finds the
 * highest page and draws the current one, and the page button steps through the pages, rotating an
 * indicator and redrawing the pitch-type arrows. The two page fields are the state that SetTalent,
 * OnClickPitchButton and Rotate share.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.NGUI;
using Valvador.UI;
using System;
using UnityEngine;

namespace HRBall.Popup
{
    public class PlayerOriginRecordPopup : NGUIPopup
    {
        /// <summary>
        /// Origin being shown; every fill method and the page button handler read it.
        /// </summary>
        private PlayerOrigin origin;
        /// <summary>
        /// Record returned by the server; when it is null, SetRecordInfo shows a new empty record
        /// instead.
        /// </summary>
        private PlayerRecord playerRecord;
        /// <summary>
        /// Page of pitching abilities drawn now, counted from 1; it wraps back to 1 after the last
        /// page.
        /// </summary>
        private int nowPitchingAbilityPage = 1;
        /// <summary>
        /// Highest page seen among the origin's pitching abilities. It starts at 1 and only grows
        /// while abilities are scanned, and it serves as the page count for wrapping and for the
        /// rotation step.
        /// </summary>
        private int maxPitchingAbilityPage = 1;
        /// <summary>
        /// Length in seconds of the page indicator's rotation tween.
        /// </summary>
        private float tweenDuration = 0.2f;

        public PlayerOriginRecordPopup()
      : base()
    {
    }

        public static void Open(PlayerOrigin origin)
        {
            // The popup opens only inside the response callback, so the instance Open always
            // receives the fetched record.
            UIManager.Instance.WaitForResponse(HttpApi.GetPlayerOriginRecord(origin.playerOriginId), (Action<PlayerRecord>)(res =>
            {
                UIManager.Instance.Popup<PlayerOriginRecordPopup>().Open(origin, res);
            }));
        }
        
        public Valvador.UI.PopupState Open(PlayerOrigin origin, PlayerRecord playerRecord)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_INVEN");

            this.origin = origin;
            this.playerRecord = playerRecord;
            // Both counters reset on every open, so a new origin starts at page 1 and its page
            // count is rebuilt from its own abilities rather than carried over from the previous
            // origin.
            this.nowPitchingAbilityPage = 1;
            this.maxPitchingAbilityPage = 1;

            ShowLayer();

            return this.state;
        }

        protected override void OnFirstShow()
        {
            // The listener is added once here rather than in OnShow, so showing the popup again
            // does not add a second one.
            EventDelegate.Add(Find<UIButton>("Info/Pitcher/Buttons").onClick, new EventDelegate.Callback(OnClickPitchButton));
        }

        protected override void OnShow()
        {
            SetInfo();
        }

        private void OnClickPitchButton()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_SHUTTER");

            GameObject talent = Find("Info/Pitcher/Talent");
            // The page before the click is kept as the start angle of the rotation.
            int nowPage = this.nowPitchingAbilityPage;
            this.nowPitchingAbilityPage++;

            // Wraps the page: with 3 pages, a click on page 3 gives 4, which resets to 1.
            if (this.nowPitchingAbilityPage > this.maxPitchingAbilityPage)
            {
                this.nowPitchingAbilityPage = 1;
            }

            Rotate(nowPage, this.nowPitchingAbilityPage, Find<Transform>("Info/Pitcher/Buttons/Rotate"));

            Find<UILabel>("Info/Pitcher/Buttons/Number").text = this.nowPitchingAbilityPage.ToString();

            // Every direction slot is first reset to the dim state (alpha 0.3, label hidden) with
            // the new page's arrow sprite, so slots that have no ability on this page stay dimmed.
            foreach (PitchTypeDirection value in Enum.GetValues(typeof(PitchTypeDirection)))
            {
                talent.Find<UISprite>("PitchType/{0}", new object[] { value }).spriteName = string.Format("bg_pitcher_arrow_0{0}", this.nowPitchingAbilityPage);
                talent.Find<UISprite>("PitchType/{0}", new object[] { value }).alpha = 0.3f;
                talent.Find("PitchType/{0}/Sprite", new object[] { value }).SetActive(false);
            }

            // Same scan as SetTalent. It also refreshes the max page, then lights each direction
            // that has an ability on the current page; the direction depends on both the pitch
            // type and the pitching hand.
            foreach (PitchingAbility pitchingAbility in origin.pitchingAbilities)
            {
                if (pitchingAbility.page > this.maxPitchingAbilityPage)
                    this.maxPitchingAbilityPage = pitchingAbility.page;

                if (pitchingAbility.page == this.nowPitchingAbilityPage)
                {
                    PitchTypeDirection pitchTypeDirection = PitchTypeUtils.GetDirection(pitchingAbility.type, origin.pitchHand);

                    talent.Find<UISprite>("PitchType/{0}", new object[] { pitchTypeDirection }).spriteName = string.Format("bg_pitcher_arrow_0{0}", this.nowPitchingAbilityPage);
                    talent.Find<UISprite>("PitchType/{0}", new object[] { pitchTypeDirection }).alpha = 1f;
                    talent.Find("PitchType/{0}/Sprite", new object[] { pitchTypeDirection }).SetActive(true);
                    talent.Find<UILabel>("PitchType/{0}/Sprite/Label", new object[] { pitchTypeDirection }).text = pitchingAbility.type.ToLocalization();
                }
            }
        }

        private void Rotate(int from, int to, Transform rotate)
        {
            // Each page is -360/max degrees, and the start angle is capped at -1 degree. Example
            // with 3 pages, going from page 3 to page 1: a = -360, b = -120.
            Vector3 a = new Vector3(0.0f, 0.0f, Mathf.Min((float)((double)-360 / (double)this.maxPitchingAbilityPage * (double)from), -1f));
            Vector3 b = new Vector3(0.0f, 0.0f, (float)((double)-360 / (double)this.maxPitchingAbilityPage * (double)to));
            // The tween runs only while the popup is active in the hierarchy; otherwise the end
            // angle is set at once.
            if (this.gameObject.activeInHierarchy)
            {
                rotate.eulerAngles = a;
                TweenRotation.Begin(rotate.gameObject, this.tweenDuration, Quaternion.Euler(b));
            }
            else
                rotate.eulerAngles = b;
        }

        private void SetInfo()
        {
            // The season's year fills the localized title template.
            Find<UILabel>("Info/Title").text = string.Format(Localization.Get("common_record_title01"), SeasonUtils.GetYear(this.origin.season));
            // The frame and info panels are toggled in pairs: the batter pair for batters, the
            // pitcher pair otherwise.
            Find("Frame/Batter").SetActive(this.origin.mainPosition.IsBatter());
            Find("Info/Batter").SetActive(this.origin.mainPosition.IsBatter());
            Find("Frame/Pitcher").SetActive(!this.origin.mainPosition.IsBatter());
            Find("Info/Pitcher").SetActive(!this.origin.mainPosition.IsBatter());

            // The record and talent sections are both looked up under the same Batter or Pitcher
            // branch.
            SetRecordInfo(this.Find(string.Format("Info/{0}/Last", !this.origin.mainPosition.IsBatter() ? "Pitcher" : "Batter")), this.playerRecord);
            SetTalent(this.Find(string.Format("Info/{0}/Talent", !this.origin.mainPosition.IsBatter() ? "Pitcher" : "Batter")), this.origin);
        }

        private void SetRecordInfo(GameObject go, PlayerRecord record)
        {
            // Falls back to a new PlayerRecord, shown with its default values, when no record came
            // back, or when the origin is anonymous and CommonData finds a player with this origin
            // id.
            if (record == null || this.origin.IsAnonymous && CommonData.FindPlayerByPlayerOriginId(this.origin.playerOriginId) != null)
                record = new PlayerRecord();

            go.Find<UILabel>("Gamecount").text = record.game.ToString();
            if (this.origin.mainPosition.IsBatter())
            {
                // The ".##0" format prints three decimals with no leading digit for values below
                // 1, for example 0.3 as ".300".
                go.Find<UILabel>("Battingaverage").text = record.battingAverage.ToString(".##0");
                go.Find<UILabel>("Hit").text = record.hits.ToString();
                go.Find<UILabel>("Homerun").text = record.homeruns.ToString();
                go.Find<UILabel>("Runbattedin").text = record.runBattedIn.ToString();
                go.Find<UILabel>("Stealbase").text = record.stolenBase.ToString();
                go.Find<UILabel>("Onbaseaverage").text = record.onBasePercentage.ToString(".##0");
                go.Find<UILabel>("Sulggingaverage").text = record.sluggingAverage.ToString(".##0");
            }
            else
            {
                // Two decimals are always shown, for example 3.5 as "3.50".
                go.Find<UILabel>("Earnedrunaverage").text = record.earnedRunAverage.ToString("0.#0");

                // The tenths digit counts outs in thirds: 5.2 means 5 and 2/3 innings. The
                // fraction 0.2 divided by 0.1 rounds to 2, which gives "5", a line break and
                // "2/3". A whole value such as 5.0 prints just "5".
                if (record.inningsPitched - (int)record.inningsPitched > 0)
                {
                    go.Find<UILabel>("Inning").text = string.Format("{0}\n{1}/3", (int)record.inningsPitched, (int)Math.Round((record.inningsPitched - (int)record.inningsPitched) / 0.1));
                }
                else
                {
                    go.Find<UILabel>("Inning").text = string.Format("{0}", (int)record.inningsPitched);
                }

                go.Find<UILabel>("Win").text = record.win.ToString();
                go.Find<UILabel>("Lose").text = record.loss.ToString();
                go.Find<UILabel>("Hp").text = record.holdPoints.ToString();
                go.Find<UILabel>("Save").text = record.save.ToString();
                go.Find<UILabel>("Strikeout").text = record.strikeout.ToString();
            }

        }

        private void SetTalent(GameObject go, PlayerOrigin playerOrigin)
        {
            if (origin.mainPosition.IsBatter())
            {
                // All position markers are hidden first, so only the main marker (red) and the sub
                // marker (blue) end up visible.
                for (int i = 0; i < go.Find<Transform>("Position").childCount; i++)
                {
                    go.Find<Transform>("Position").GetChild(i).gameObject.SetActive(false);
                }

                go.Find("Position/{0}", new object[] { playerOrigin.mainPosition }).SetActive(true);
                go.Find<UISprite>("Position/{0}", new object[] { playerOrigin.mainPosition }).SpriteName("hitter_position_red");
                go.Find<UILabel>("Position/{0}/Label", new object[] { playerOrigin.mainPosition }).Text(playerOrigin.mainPositionGrade.ToString());

                Find<UILabel>("Info/Main/Label").text = string.Format("{0} {1}", playerOrigin.mainPosition.ToLocalizedString(false), playerOrigin.mainPositionGrade);

                // The sub label stays hidden unless subPosition has a value.
                Find("Info/Sub").SetActive(false);

                if (playerOrigin.subPosition != null)
                {
                    Position subPosition = playerOrigin.subPosition.Value;
                    go.Find("Position/{0}", new object[] { playerOrigin.subPosition }).SetActive(true);
                    go.Find<UISprite>("Position/{0}", new object[] { playerOrigin.subPosition }).SpriteName("hitter_position_blue");
                    go.Find<UILabel>("Position/{0}/Label", new object[] { playerOrigin.subPosition }).Text(playerOrigin.subPositionGrade.ToString());

                    Find<UILabel>("Info/Sub/Label").text = string.Format("{0} {1}", subPosition.ToLocalizedString(false), playerOrigin.subPositionGrade.ToString());
                    Find("Info/Sub").SetActive(true);
                }
            }
            else
            {
                // Same dim-all reset as OnClickPitchButton, using the page set by Open.
                foreach (PitchTypeDirection value in Enum.GetValues(typeof(PitchTypeDirection)))
                {
                    go.Find<UISprite>("PitchType/{0}", new object[] { value }).spriteName = string.Format("bg_pitcher_arrow_0{0}", this.nowPitchingAbilityPage);
                    go.Find<UISprite>("PitchType/{0}", new object[] { value }).alpha = 0.3f;
                    go.Find("PitchType/{0}/Sprite", new object[] { value }).SetActive(false);
                }

                foreach (PitchingAbility pitchingAbility in playerOrigin.pitchingAbilities)
                {
                    // On first draw this scan sets the page count that the page button later wraps
                    // on.
                    if (pitchingAbility.page > this.maxPitchingAbilityPage)
                        this.maxPitchingAbilityPage = pitchingAbility.page;

                    if (pitchingAbility.page == this.nowPitchingAbilityPage)
                    {
                        PitchTypeDirection direction = PitchTypeUtils.GetDirection(pitchingAbility.type, playerOrigin.pitchHand);

                        go.Find<UISprite>("PitchType/{0}", new object[] { direction }).spriteName = string.Format("bg_pitcher_arrow_0{0}", this.nowPitchingAbilityPage);
                        go.Find<UISprite>("PitchType/{0}", new object[] { direction }).alpha = 1f;
                        go.Find("PitchType/{0}/Sprite", new object[] { direction }).SetActive(true);
                        go.Find<UILabel>("PitchType/{0}/Sprite/Label", new object[] { direction }).text = pitchingAbility.type.ToLocalization();
                    }
                }

                // The page button appears only when the abilities span more than one page.
                Find("Info/Pitcher/Buttons").SetActive(this.maxPitchingAbilityPage != 1);

                Find<UILabel>("Info/Main/Label").text = string.Format("{0} {1}", playerOrigin.mainPosition.ToLocalizedString(false), playerOrigin.mainPositionGrade);
                Find("Info/Sub").SetActive(false);
                if (playerOrigin.subPosition != null)
                {
                    Position subPosition = (Position)playerOrigin.subPosition;
                    Find<UILabel>("Info/Sub/Label").text = string.Format("{0} {1}", subPosition.ToLocalizedString(false), playerOrigin.subPositionGrade);
                    Find("Info/Sub").SetActive(true);
                }

                // The origin's top pitch velocity is shown in km/h.
                go.Find<UILabel>("MaxSpeed").text = string.Format("Max {0}km/h", playerOrigin.MaxPitchVelocity);
            }
        }
    }
}
