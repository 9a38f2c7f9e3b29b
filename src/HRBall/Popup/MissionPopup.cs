/*
 * Shows the daily and weekly mission popup. The static Open fetches mission data from the server
 * and passes it to the instance Open, which stores it before showing the popup. OnFirstShow wires
 * the daily list and the tabs once. OnShow then fills the daily list, the daily final-reward
 * gauge, the 3×3 weekly grid with its bingo lines, and the reset timers from the stored
 * missionData. Claiming a reward runs a coroutine that posts to the server and redraws only the
 * affected section, and the enabled state of the three weekly total buttons is read back by
 * DrawBadge and OnResult as the record of unclaimed weekly rewards.
 */
using HRBall.Components;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.Http;
using Valvador.Resource;
using Valvador.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
    public class MissionPopup : NGUIPopup
    {
        /// <summary>
        /// Tab values used by SetupTabs and SelectTab; their names match the TabButtons children
        /// whose badges DrawBadge toggles.
        /// </summary>
        public enum Tabs
        {
            Daily,
            Weekly,
        }

        /// <summary>
        /// Roots of the two tab pages, cached in OnFirstShow; OnShow and the draw methods rely on
        /// them being set before they run.
        /// </summary>
        private GameObject dailyObj;
        private GameObject weeklyObj;
        /// <summary>
        /// Server data for the popup, set by Open(MissionData) before ShowPopup; the daily claim
        /// callback changes its entries in place rather than replacing it.
        /// </summary>
        private MissionData missionData;
        /// <summary>
        /// The daily entry flagged clearMission. The initial empty instance is replaced by
        /// DrawDailyFinalMission on each show, and this is the entry the final-reward button
        /// claims.
        /// </summary>
        private DailyMissionState dailyFinalMission = new DailyMissionState();

        /// <summary>
        /// On this path the popup is opened only inside the response delegate, so it is shown with
        /// the fetched data already in hand.
        /// </summary>
        public static void Open()
        {
            UIManager.Instance.WaitForResponse(HttpApi.GetMissionData(), delegate(MissionData res)
            {
                UIManager.Instance.Popup<MissionPopup>().Open(res);
            });
        }

        /// <summary>
        /// Stores the data before ShowPopup so that OnShow can read it; the bool result is filled
        /// in OnResult.
        /// </summary>
        public PopupState<bool> Open(MissionData missionData)
        {
            this.missionData = missionData;
            return ShowPopup<bool>();
        }

        /// <summary>
        /// One-time setup: rows of the daily scroll panel forward their button events to
        /// OnClickDailyRewardBtn and are drawn by DrawDailyMission.
        /// </summary>
        protected override void OnFirstShow()
        {
            DataScrollPanel dailyMissionList = Find<DataScrollPanel>("Daily/List/Scroll/Data");
            dailyMissionList.AddChildEventListener(new DataEvents() { OnForwardEvent = OnClickDailyRewardBtn });
            Find<DataScrollPanel>("Daily/List/Scroll/Data").RenderItem = DrawDailyMission;

            dailyObj = Find("Daily");
            weeklyObj = Find("Weekly");

            LayerUtils.SetupTabs<Tabs>(this, OnSelectTab);

            // The effect camera is added and reset only when absent, so the component is never
            // added twice to the list.
            if (Find("Daily/List").GetComponent<ScrollViewEffectCamera>() == null)
            {
                Find("Daily/List").AddComponent<ScrollViewEffectCamera>().ResetCamera();
            }
        }

        /// <summary>
        /// Each show starts on the Daily tab. The list receives only regular missions, because the
        /// clearMission entry is drawn separately as the final reward.
        /// </summary>
        protected override void OnShow()
        {
            LayerUtils.SelectTab(this, Tabs.Daily);
            Find<DataHolder>("Daily/List/Scroll/Data").Data = missionData.dailyMissionStates.FindAll(p => { return !p.clearMission; });
            Find<DataScrollPanel>("Daily/List/Scroll/Data").ResetPosition();

            // DrawWeeklyMission sets the weekly total buttons, so it must run before anything
            // reads their enabled state.
            DrawDailyFinalMission(missionData.dailyMissionStates);
            DrawWeeklyMission(missionData.weeklyMissionStateData);

            SetRemainSecond(dailyObj.Find<UILabel>("ResetRemain"), missionData.dailyMissionReaminSeconds);
            CheckBingoLine();
        }

        /// <summary>
        /// Tells the caller whether anything is still claimable: true if any daily entry (the final
        /// one included) is achieved but unclaimed, or if any weekly total button is enabled.
        /// </summary>
        protected override void OnResult(PopupResults result)
        {
            state.ResultParam = missionData.dailyMissionStates.FindAll(p => { return p.isAchieved && !p.hasReceivedReward; }).Count > 0
                || Find<UIButton>("Weekly/Total/Achieved/Btn").isEnabled
                || Find<UIButton>("Weekly/Total/Bingo/Btn").isEnabled
                || Find<UIButton>("Weekly/Total/All/Btn").isEnabled;
            
            base.OnResult(result);
        }

        /// <summary>
        /// Same test as OnResult, split per tab: the Daily badge comes from achieved but unclaimed
        /// daily entries, and the Weekly badge from the three weekly total buttons.
        /// </summary>
        private void DrawBadge()
        {
            Find("TabButtons/Daily/Badge").SetActive(missionData.dailyMissionStates.FindAll(p => { return p.isAchieved && !p.hasReceivedReward; }).Count > 0);
            Find("TabButtons/Weekly/Badge").SetActive(Find<UIButton>("Weekly/Total/Achieved/Btn").isEnabled
                || Find<UIButton>("Weekly/Total/Bingo/Btn").isEnabled
                || Find<UIButton>("Weekly/Total/All/Btn").isEnabled);
        }

        /// <summary>
        /// Treats the nine weekly missions as a 3×3 grid in row-major order, where index i maps to
        /// Circle i+1, and lights the circles and the line for each row, column or diagonal whose
        /// three missions are all achieved. All circles and lines are hidden first, so a line that
        /// is no longer complete is cleared. At least nine weekly states are required.
        /// </summary>
        private void CheckBingoLine()
        {
            for (int j = 0; j < 9; j++)
            {
                Find(string.Format("Weekly/Bingo/Circle{0}", j + 1)).SetActive(false);
                // There are nine circles but only eight lines, so Line9 is skipped.
                if (j != 8)
                {
                    Find(string.Format("Weekly/Bingo/Line{0}", j + 1)).SetActive(false);
                }
            }

            // Top row 0-1-2 lights Line1. Rows use Line1-3, columns Line4-6, the main diagonal
            // Line7 and the anti-diagonal Line8.
            if (missionData.weeklyMissionStateData.weeklyMissionStates[0].isAchieved
                && missionData.weeklyMissionStateData.weeklyMissionStates[1].isAchieved
                && missionData.weeklyMissionStateData.weeklyMissionStates[2].isAchieved)
            {
                Find(string.Format("Weekly/Bingo/Circle{0}", 1)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Circle{0}", 2)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Circle{0}", 3)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Line{0}", 1)).SetActive(true);
            }

            // Main diagonal 0-4-8 lights Line7.
            if (missionData.weeklyMissionStateData.weeklyMissionStates[0].isAchieved
                && missionData.weeklyMissionStateData.weeklyMissionStates[4].isAchieved
                && missionData.weeklyMissionStateData.weeklyMissionStates[8].isAchieved)
            {
                Find(string.Format("Weekly/Bingo/Circle{0}", 1)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Circle{0}", 5)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Circle{0}", 9)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Line{0}", 7)).SetActive(true);
            }

            // Left column 0-3-6 lights Line4.
            if (missionData.weeklyMissionStateData.weeklyMissionStates[0].isAchieved
                && missionData.weeklyMissionStateData.weeklyMissionStates[3].isAchieved
                && missionData.weeklyMissionStateData.weeklyMissionStates[6].isAchieved)
            {
                Find(string.Format("Weekly/Bingo/Circle{0}", 1)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Circle{0}", 4)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Circle{0}", 7)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Line{0}", 4)).SetActive(true);
            }

            if (missionData.weeklyMissionStateData.weeklyMissionStates[1].isAchieved
                && missionData.weeklyMissionStateData.weeklyMissionStates[4].isAchieved
                && missionData.weeklyMissionStateData.weeklyMissionStates[7].isAchieved)
            {
                Find(string.Format("Weekly/Bingo/Circle{0}", 2)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Circle{0}", 5)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Circle{0}", 8)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Line{0}", 5)).SetActive(true);
            }

            // Anti-diagonal 2-4-6 lights Line8.
            if (missionData.weeklyMissionStateData.weeklyMissionStates[2].isAchieved
                && missionData.weeklyMissionStateData.weeklyMissionStates[4].isAchieved
                && missionData.weeklyMissionStateData.weeklyMissionStates[6].isAchieved)
            {
                Find(string.Format("Weekly/Bingo/Circle{0}", 3)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Circle{0}", 5)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Circle{0}", 7)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Line{0}", 8)).SetActive(true);
            }

            if (missionData.weeklyMissionStateData.weeklyMissionStates[2].isAchieved
                && missionData.weeklyMissionStateData.weeklyMissionStates[5].isAchieved
                && missionData.weeklyMissionStateData.weeklyMissionStates[8].isAchieved)
            {
                Find(string.Format("Weekly/Bingo/Circle{0}", 3)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Circle{0}", 6)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Circle{0}", 9)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Line{0}", 6)).SetActive(true);
            }

            if (missionData.weeklyMissionStateData.weeklyMissionStates[3].isAchieved
                && missionData.weeklyMissionStateData.weeklyMissionStates[4].isAchieved
                && missionData.weeklyMissionStateData.weeklyMissionStates[5].isAchieved)
            {
                Find(string.Format("Weekly/Bingo/Circle{0}", 4)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Circle{0}", 5)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Circle{0}", 6)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Line{0}", 2)).SetActive(true);
            }

            if (missionData.weeklyMissionStateData.weeklyMissionStates[6].isAchieved
                && missionData.weeklyMissionStateData.weeklyMissionStates[7].isAchieved
                && missionData.weeklyMissionStateData.weeklyMissionStates[8].isAchieved)
            {
                Find(string.Format("Weekly/Bingo/Circle{0}", 7)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Circle{0}", 8)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Circle{0}", 9)).SetActive(true);
                Find(string.Format("Weekly/Bingo/Line{0}", 3)).SetActive(true);
            }
        }
    
        /// <summary>
        /// Draws the final daily reward: gauge, percent, reward item and claim button. It expects
        /// an entry with clearMission, and Find takes the first such entry.
        /// </summary>
        private void DrawDailyFinalMission(List<DailyMissionState> dailyMissions)
        {
            dailyFinalMission = missionData.dailyMissionStates.Find(p => { return p.clearMission; });
            bool isFinalGainable = true;

            UILabel label = dailyObj.Find<UILabel>("ReceiveFinalRewardBtn/Label");

            Item item = dailyMissions.Find(p => { return p.clearMission; }).reward;

            // Fraction of regular missions that are both achieved and claimed. For example, 3 of 5
            // claimed gives 0.6, shown as gauge value 0.6 and as 60 after Math.Round.
            float achievedCount = (float)dailyMissions.FindAll(p => { return p.isAchieved && p.hasReceivedReward && !p.clearMission; }).Count / dailyMissions.FindAll(p => { return !p.clearMission; }).Count;
            dailyObj.Find<UISlider>("Gauge").value = achievedCount;

            dailyObj.Find<UILabel>("Percent").Text(Localization.Get("mission_daily_text05"), Math.Round(achievedCount * 100));
            dailyObj.Find<UITexture>("Item").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", item.resourceInfo.imageBigFileName);
            // ASSET rewards show "name amount", while other item types show "name xamount".
            dailyObj.Find<UILabel>("Reward").text = (item.itemType == "ASSET") ? string.Format("{0} {1}", item.resourceInfo.itemNameJp, item.amount) : string.Format("{0} x{1}", item.resourceInfo.itemNameJp, item.amount);
            
            // Because && binds tighter than ||, this reads (a regular entry is not both achieved
            // and claimed) || (the final entry is already achieved and claimed). The button is
            // enabled only when every regular mission is claimed and the final reward is not; for
            // example, 4 of 5 claimed keeps it disabled.
            dailyMissions.ForEach(q => { if ((!q.isAchieved || !q.hasReceivedReward) && !q.clearMission || (dailyFinalMission.isAchieved && dailyFinalMission.hasReceivedReward)) { isFinalGainable = false; } });

            // The label text depends only on whether the final reward was claimed, while the
            // grayed style follows isFinalGainable.
            label.text = dailyFinalMission.hasReceivedReward ? Localization.Get("mission_daily_text01") : Localization.Get("mission_daily_text06");

            dailyObj.Find<UIButton>("ReceiveFinalRewardBtn").isEnabled = isFinalGainable;
            dailyObj.Find<EffectManager>("ReceiveFinalRewardBtn").Set(isFinalGainable);
            LableStyles.ButtonGrayed3(label, isFinalGainable);
        }

        /// <summary>
        /// RenderItem callback for one daily row; value is the row's DailyMissionState, taken from
        /// the list assigned in OnShow or after a claim.
        /// </summary>
        private void DrawDailyMission(GameObject go, object value)
        {
            DailyMissionState mission = value as DailyMissionState;
            go.Find<UITexture>("Icon").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", mission.reward.resourceInfo.imageSmallFileName);
            go.Find<UILabel>("Title").text = mission.missionContent;
            go.Find<UILabel>("Reward").text = (mission.reward.itemType == "ASSET") ? string.Format("[00AEFF]{0} {1}",mission.reward.resourceInfo.itemNameJp, mission.reward.amount) : string.Format("[00AEFF]{0} x{1}", mission.reward.resourceInfo.itemNameJp, mission.reward.amount);
            SetDailyReceiveBtn(go, mission);
        }

        /// <summary>
        /// Hides both button children first so a redrawn row doesn't keep its earlier look. It then
        /// picks one of three states: achieved and unclaimed (claimable and highlighted), achieved
        /// and claimed (received and disabled), or not achieved (progress only and disabled).
        /// </summary>
        private void SetDailyReceiveBtn(GameObject go, DailyMissionState mission)
        {
            go.Find("GetBtn/Other").SetActive(false);
            go.Find("GetBtn/Received").SetActive(false);

            if (mission.isAchieved)
            {
                if (!mission.hasReceivedReward)
                {
                    go.Find("GetBtn/Other").SetActive(true);
                    go.Find<UILabel>("GetBtn/Other/Count").Text("[FF5A00]{0}[00AEFF]/{1}", mission.achieveConditionProgress, mission.achieveCondition);
                    go.Find<UILabel>("GetBtn/Other/Title").text = Localization.Get("mission_daily_text03");
                    go.Find<UIButton>("GetBtn").isEnabled = true;
                    go.Find<EffectManager>("GetBtn").Set(true);
                    go.Find<UISprite>(string.Empty).spriteName = "MissionPannel_on";
                    LableStyles.ButtonGrayed3(go.Find<UILabel>("GetBtn/Other/Title"), true);
                }
                else
                {
                    go.Find("GetBtn/Received").SetActive(true);
                    go.Find<UILabel>("GetBtn/Other/Count").Text("[7B7B7B]{0}/{1}", mission.achieveConditionProgress, mission.achieveCondition);
                    go.Find<UILabel>("GetBtn/Received/Title").text = Localization.Get("mission_daily_text01");
                    go.Find<UIButton>("GetBtn").isEnabled = false;
                    go.Find<EffectManager>("GetBtn").Set(false);
                    go.Find<UISprite>(string.Empty).spriteName = "MissionPannel_off";
                }
            }
            else
            {
                go.Find("GetBtn/Other").SetActive(true);
                go.Find<UILabel>("GetBtn/Other/Count").Text("{0}[00AEFF]/{1}", mission.achieveConditionProgress, mission.achieveCondition);
                go.Find<UILabel>("GetBtn/Other/Title").text = Localization.Get("mission_daily_text02");
                go.Find<UIButton>("GetBtn").isEnabled = false;
                go.Find<EffectManager>("GetBtn").Set(false);
                go.Find<UISprite>(string.Empty).spriteName = "MissionPannel_off";
                LableStyles.ButtonGrayed3(go.Find<UILabel>("GetBtn/Other/Title"), false);
            }
        }
    
        /// <summary>
        /// The caller passes true while progress differs from the target, so unfinished missions
        /// get the dark blue color and finished ones get white.
        /// </summary>
        private void SetWeeklyMainLabel(UILabel label, bool isDisable)
        {
            if (isDisable)
            {
                label.color = new Color32(11, 108, 154, 255);
            }
            else
            {
                label.color = Color.white;
            }
        }

        /// <summary>
        /// Draws the nine weekly cells and the three totals from the given data. It runs on show
        /// and again with the server's response after a weekly claim. The bottom buttons are
        /// enabled here, and DrawBadge runs last because it reads those buttons.
        /// </summary>
        private void DrawWeeklyMission(WeeklyMissionStateData weeklyMissionData)
        {
            int achievedCount = 0;
            int hasReceiveCount = 0;

            for (var i = 0; i < 9; i++)
            {
                MissionState m = weeklyMissionData.weeklyMissionStates[i];
                if (m.isAchieved)
                {
                    weeklyObj.Find<UISprite>("Main/Mission{0}", i+1).spriteName = "MissionPannel_on";
                    achievedCount++;
                    // hasReceiveCount counts achieved missions whose reward is still unclaimed; it
                    // feeds the Achieved total's claimable count and button.
                    if (!m.hasReceivedReward)
                    {
                        hasReceiveCount++;
                    }
                    weeklyObj.Find<EffectManager>("Main/Mission{0}", i + 1).Set(true);
                }
                else
                {
                    weeklyObj.Find<UISprite>("Main/Mission{0}", i + 1).spriteName = "MissionPannel_off";
                    weeklyObj.Find<EffectManager>("Main/Mission{0}", i + 1).Set(false);
                }

                // Here completion means progress equals the target, which is separate from the
                // isAchieved flag that picks the panel sprite.
                SetWeeklyMainLabel(weeklyObj.Find<UILabel>("Main/Mission{0}/Name", i + 1), !(m.achieveConditionProgress == m.achieveCondition));
                weeklyObj.Find<UILabel>("Main/Mission{0}/Name", i + 1).text = m.missionContent;
                // The [FF5A00] tag colors the progress number only when it equals the target.
                weeklyObj.Find<UILabel>("Main/Mission{0}/Count", i + 1).Text("{0}{1}[00AEFF]/{2}", m.achieveConditionProgress != m.achieveCondition ? string.Empty : "[FF5A00]", m.achieveConditionProgress, m.achieveCondition);
            }

            // The totals are out of 9 missions, 8 bingo lines and 1 full clear, and each count is
            // colored once it reaches its maximum.
            weeklyObj.Find<UILabel>("Total/Achieved/Count").Text("{0}{1}[00AEFF]/9", achievedCount != 9 ? string.Empty : "[FF5A00]", achievedCount);
            weeklyObj.Find<UILabel>("Total/Bingo/Count").Text("{0}{1}[00AEFF]/8", weeklyMissionData.achievedBingoLineCount != 8 ? string.Empty : "[FF5A00]", weeklyMissionData.achievedBingoLineCount);
            weeklyObj.Find<UILabel>("Total/All/Count").Text("{0}{1}[00AEFF]/1", weeklyMissionData.achievedBingoClearCount != 1? string.Empty : "[FF5A00]", weeklyMissionData.achievedBingoClearCount);

            weeklyObj.Find<UILabel>("Total/Achieved/HasReceive").Text(Localization.Get("mission_weekly_text01"), hasReceiveCount);
            weeklyObj.Find<UILabel>("Total/Bingo/HasReceive").Text(Localization.Get("mission_weekly_text01"), weeklyMissionData.gainableBingoLineRewardCount);
            weeklyObj.Find<UILabel>("Total/All/HasReceive").Text(Localization.Get("mission_weekly_text01"), weeklyMissionData.gainableBingoClearRewardCount);

            // Each total's button is enabled only when its claimable count is above zero.
            SetWeeklyBottomMissionBtn(weeklyObj.Find<UILabel>("Total/Achieved/Text"), hasReceiveCount > 0);
            SetWeeklyBottomMissionBtn(weeklyObj.Find<UILabel>("Total/Bingo/Text"), weeklyMissionData.gainableBingoLineRewardCount > 0);
            SetWeeklyBottomMissionBtn(weeklyObj.Find<UILabel>("Total/All/Text"), weeklyMissionData.gainableBingoClearRewardCount > 0);

            SetRemainSecond(weeklyObj.Find<UILabel>("ResetRemain"), weeklyMissionData.remainSeconds);

            DrawBadge();
        }

        /// <summary>
        /// Formats a reset countdown: under one day it shows hours:minutes, otherwise whole days
        /// with a different localized template. For example, 5400 s gives days 0, hours 1 and min
        /// 30, so "01:30"; 200000 s gives days 2, so "2". hours counts total hours, which stays
        /// below 24 whenever the hh:mm branch is taken. Zero or negative input shows "00:00".
        /// </summary>
        private void SetRemainSecond(UILabel label, long remainSecond)
        {
            string result = "00:00";
            if (remainSecond > 0)
            {
                var days = remainSecond / 3600 / 24;
                var hours = remainSecond / 3600;
                var min = remainSecond % 3600 / 60;
                result = (days <= 0) ? hours.ToString("D2") + ":" + min.ToString("D2") : days.ToString();
                label.text = (days <= 0) ? string.Format(Localization.Get("mission_title_text04"), result) : string.Format(Localization.Get("mission_title_text05"), result);
            }
            else
            {
                result = "00:00";
                label.Text(Localization.Get("mission_title_text04"), result);
            }
        }

        /// <summary>
        /// Styles the total's text label, then enables the sibling "Btn" under the same parent
        /// along with its effect; DrawBadge and OnResult read these button states back.
        /// </summary>
        private void SetWeeklyBottomMissionBtn(UILabel label, bool isGainable)
        {
            if (isGainable)
            {
                label.color = new Color32(255, 255, 255, 255);
                label.effectColor = new Color32(0, 174, 255, 255);
                label.effectStyle = UILabel.Effect.Outline;
            }
            else
            {
                label.effectStyle = UILabel.Effect.None;
                label.color = new Color32(123, 123, 123, 255);
            }
            label.transform.parent.Find("Btn").GetComponent<UIButton>().isEnabled = isGainable;
            label.transform.parent.Find("Btn").gameObject.GetComponent<EffectManager>().Set(isGainable);
        }

        /// <summary>
        /// Tab callback registered by SetupTabs: it logs the tab, plays the click sound and
        /// switches the page.
        /// </summary>
        private void OnSelectTab(GameObject go, Tabs tab)
        {
            Debug.Log(tab);
            SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            LayerUtils.SelectTab(this, tab);
        }

        /// <summary>
        /// Claims the final daily reward through the same coroutine as the regular rows;
        /// StartCoroutine by name passes the single argument on.
        /// </summary>
        public void OnClickDailyFinalRewardBtn()
        {
            StartCoroutine("PostReceiveDailyReward", dailyFinalMission);
        }

        /// <summary>
        /// Forwarded from a row's button event. The source is that row's DataHolder, whose Data is
        /// the DailyMissionState the row was drawn from.
        /// </summary>
        private void OnClickDailyRewardBtn(DataEventSource source, GameObject sender)
        {
            DataHolder dataHolder = source as DataHolder;
            DailyMissionState mission = (DailyMissionState)dataHolder.Data;
            StartCoroutine("PostReceiveDailyReward", mission);
        }

        /// <summary>
        /// Posts the claim, then in the response callback marks the matching local entry as
        /// achieved and claimed instead of reading new data from the response. Entries are matched
        /// by missionEnum, and if none matches, dailyFinalMission is updated. The final section,
        /// the list and the badges are then redrawn. Loading is cleared in finally, so it is reset
        /// when the iterator completes or is disposed.
        /// </summary>
        private IEnumerator PostReceiveDailyReward(DailyMissionState mission)
        {
            try
            {
                using (HttpRequest request = HttpApi.PostMissionReward(mission))
                {
                    yield return HttpApi.Send(request, (HttpRequest p) =>
                    {
                        DailyMissionState receivedMission = missionData.dailyMissionStates.Find(q => { return q.missionEnum == mission.missionEnum; });
                        if (receivedMission == null)
                        {
                            receivedMission = dailyFinalMission;
                        }
                        receivedMission.isAchieved = true;
                        receivedMission.hasReceivedReward = true;

                        DrawDailyFinalMission(missionData.dailyMissionStates);
                        Find<DataHolder>("Daily/List/Scroll/Data").Data = missionData.dailyMissionStates.FindAll(q => { return !q.clearMission; });
                        DrawBadge();
                    });
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Maps the clicked total group's name to a reward type; any other name starts nothing.
        /// </summary>
        public void OnClickWeeklyRewardBtn(GameObject sender)
        {
            switch (sender.name)
            {
                case "Achieved":
                    StartCoroutine(PostReceiveWeeklyReward(WeeklyMissionRewardType.ACHIEVE));
                    break;
                case "Bingo":
                    StartCoroutine(PostReceiveWeeklyReward(WeeklyMissionRewardType.BINGO_LINE));
                    break;
                case "All":
                    StartCoroutine(PostReceiveWeeklyReward(WeeklyMissionRewardType.BINGO_ALL));
                    break;
            }
        }

        /// <summary>
        /// Posts the weekly claim and redraws the whole weekly section from the
        /// WeeklyMissionStateData in the response, which also refreshes the total buttons and both
        /// badges.
        /// </summary>
        private IEnumerator PostReceiveWeeklyReward(WeeklyMissionRewardType type)
        {
            try
            {
                using (HttpRequest request = HttpApi.PostWeeklyMissionReward(type))
                {
                    yield return HttpApi.Send(request, (HttpRequest p) =>
                    {
                        DrawWeeklyMission(HttpApiUtils.GetResponse<WeeklyMissionStateData>(request));
                    });
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Opens the reward info popup with the weekly reward list from the data loaded when the
        /// popup was opened.
        /// </summary>
        public void OnClickWeeklyRewardInfoBtn()
        {
            UIManager.Instance.Popup<MissionRewardInfoPopup>().Open(missionData.weeklyMissionStateData.missionWeeklyRewards);  
        }
    }
}
