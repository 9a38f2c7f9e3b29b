/*
 * Lets the user pick a past league season from a scroll list and returns it as the result on OK.
 * seasonId tracks the chosen season. Drawing disables the row whose season matches it and records
 * that row as lastButton. Clicking a row re-enables the old lastButton, disables the clicked row
 * and updates seasonId. On OK, the season held by lastButton's DataHolder becomes ResultParam.
 */
using UnityEngine;
using Valvador.NGUI;
using Valvador.UI;
using System.Collections.Generic;
using HRBall.DataModel;

namespace HRBall.Popup
{
    public class TeamInfoPastRecordPopup : NGUIPopup
    {
        /// <summary>
        /// Season currently shown as selected; it starts as the season passed to Open.
        /// </summary>
        long seasonId;
        UIButton lastButton;
        List<SingleLeagueSeason> listSingleLeagueSeason;

        public PopupState<SingleLeagueSeason> Open(List<SingleLeagueSeason> listSingleLeagueSeason, long nowSeasonId)
        {
            this.listSingleLeagueSeason = listSingleLeagueSeason;
            this.seasonId = nowSeasonId;
            return ShowPopup<SingleLeagueSeason>();
        }

        protected override void OnFirstShow()
        {
            Find<DataScrollPanel>("List/Scroll/Data").OnCreateItem = CreateItem;
            Find<DataScrollPanel>("List/Scroll/Data").RenderItem = DrawItem;
        }

        protected override void OnShow()
        {
            Find<Valvador.Data.DataHolder>("List/Scroll/Data").Data = listSingleLeagueSeason;
        }

        protected override void OnResult(PopupResults result)
        {
            if (result == PopupResults.OK)
            {
                // Reads the season that DrawItem stored in the row's DataHolder.
                SingleLeagueSeason selectItem = (SingleLeagueSeason)this.lastButton.GetComponent<Valvador.Data.DataHolder>().Data;
                this.state.ResultParam = selectItem;
            }

            base.OnResult(result);
        }

        void CreateItem(GameObject go)
        {
            EventDelegate.Add(go.GetComponent<UIButton>().onClick, () =>
                {
                    OnClickItem(go);
                });

            // Added after the selection handler, so the click sound plays after the selection
            // changes.
            EventDelegate.Add(go.GetComponent<UIButton>().onClick, () => { SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"); });
        }

        void DrawItem(GameObject go, object value)
        {
            SingleLeagueSeason season = value as SingleLeagueSeason;
            if (season.seasonId == seasonId)
            {
                this.lastButton = go.GetComponent<UIButton>();
            }

            go.GetComponent<Valvador.Data.DataHolder>().Data = season;

            go.GetComponent<UIButton>().isEnabled = (season.seasonId != this.seasonId);
            // The current season gets a fixed label; the others fill a localized template with the
            // start year, month and day followed by the end year, month and day.
            go.Find<UILabel>("Label").text = season.isCurrent ? Localization.Get("singleLeague_previousRecord_button01") : string.Format(Localization.Get("singleLeague_previousRecord_button02"), season.startDtm.Year, season.startDtm.Month, season.startDtm.Day, season.endDtm.Year, season.endDtm.Month, season.endDtm.Day);
        }

        void OnClickItem(GameObject go)
        {
            SingleLeagueSeason selectItem = (SingleLeagueSeason)go.GetComponent<Valvador.Data.DataHolder>().Data;
            // Re-enabling the previous row before disabling the clicked one keeps a single row
            // disabled.
            this.lastButton.isEnabled = true;
            this.lastButton = go.GetComponent<UIButton>();
            go.GetComponent<UIButton>().isEnabled = false;
            this.seasonId = selectItem.seasonId;
        }
    }
}
