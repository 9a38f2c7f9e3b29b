/*
 * Shows the player's achievements as a row of category tabs and a scrolling list of the
 * achievements in the selected category, all fetched from the server over HTTP. Show resets the
 * session state and starts GetAchievement. That coroutine sorts the categories, fills the tab
 * panel, and then loads the first category's achievements through GetAchievementCategories. The
 * panel callbacks wired in OnFirstShow attach click handlers and draw each row. A tab click
 * reloads the list for its category. An achievement click opens a detail popup or a reward popup,
 * and claiming a reward posts to the server and reloads everything.
 */
using Valvador;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Valvador.NGUI;
using Valvador.Http;
using Valvador.UI;
using Valvador.Data;
using Valvador.Resource;
using HRBall.DataModel;
using HRBall.Common;
using HRBall.Popup;

namespace HRBall.View
{

    public class AchievementView : UIView
    {
        //----------------------------------------------------
        // Private field
        //----------------------------------------------------
        GameObject beforeTabBtn;
        // セッション内でサーバーからとってきた実績を保持しておく
        private List<UserAchievement> userAchievements;

        public AchievementView()
        {           
        }

        #region Protected Methods

        /// <summary>
        /// Binds callbacks for the tab panel and the achievement panel. Click handlers are added in
        /// the create callbacks, once per row object, while all per-data visuals are set in the
        /// draw callbacks.
        /// </summary>
        protected override void OnFirstShow()
        {
            var panel = Find<DataScrollPanel>("TabList/Scroll/Data");
            panel.OnCreateItem = OnCreateTabList;
            panel.RenderItem = OnDrawTabList;

            panel = Find<Valvador.NGUI.DataScrollPanel>("AchievementList/Scroll/Data");
            panel.OnCreateItem = OnCreateAchievementList;
            panel.RenderItem = OnDrawAchievementList;
        }

        #endregion

        #region Public Methods

        public void Show()
        {
            // Clearing these means a reopened view treats the first tab drawn in this session as
            // the selected one, not a row object left over from an earlier showing.
            beforeTabBtn = null;
            userAchievements = null;
            SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(BgmKey);
            ShowLayer();
            // 実績取得
            UIManager.Instance.StartCoroutine(GetAchievement());
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// 各タブボタン初期化
        /// </summary>
        void OnCreateTabList(GameObject go)
        {
            // Two separate delegates go on the same onClick list: this one switches the category,
            // the next one plays the button sound.
            EventDelegate.Add(go.GetComponent<UIButton>().onClick, () =>
            {
                OnClickTabBtn(go);
            });

            EventDelegate.Add(go.GetComponent<UIButton>().onClick, () =>
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03");
            });
        }

        /// <summary>
        /// 各タブボタン描画
        /// </summary>
        void OnDrawTabList(GameObject go,object value)
        {
            // value must be a UserAchievementCategory; the as-cast yields null for any other type,
            // and the next line would then throw.
            var userAchievementCategory = value as UserAchievementCategory;

            UIUtils.Find<UISprite>(go, "Icon").spriteName = userAchievementCategory.achievementCategory.asset;
            UIUtils.Find<UILabel>(go, "Label").text = userAchievementCategory.achievementCategory.title;
            // Every tab is drawn with the normal enabled look; OnClickTabBtn restores a previously
            // selected tab to this same label color.
            UIUtils.Find<UILabel>(go, "Label").color = new Color32(0x30, 0xc8, 0xff, 0xff);
            UIUtils.Find<UIButton>(go, string.Empty).isEnabled = true;
            // The Spot marker appears only for categories the server flags with hasNewAchievement.
            UIUtils.Find(go, "Spot").SetActive(userAchievementCategory.hasNewAchievement);

            // Only the first tab drawn after Show cleared the field is recorded. It stands as the
            // initially selected tab that OnClickTabBtn re-enables on the first click.
            if (beforeTabBtn == null)
            {
                beforeTabBtn = go;
            }
        }

        /// <summary>
        /// 各実績ボタン初期化
        /// </summary>
        void OnCreateAchievementList(GameObject go)
        {
            EventDelegate.Add(go.GetComponent<UIButton>().onClick, () =>
            {
                OnClickAchievementBtn(go);
            });
        }

        /// <summary>
        /// 各実績ボタン描画
        /// </summary>
        void OnDrawAchievementList(GameObject go, object value)
        {
            var userAchievement = value as UserAchievement;

            // rewardItemの画像指定(item-icon)
            UIUtils.Find<UITexture>(go, "RewardItem").mainTexture
                = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>(
                    "item", userAchievement.achievement.rewardItem.resourceInfo.imageSmallFileName);

            // Rewardで取得できる各アイテム名
            var achievementTitlePrefix 
                = userAchievement.achievement.rewardItem.itemType == "TITLE" ? Localization.Get("achievement_nextLevel_subtitle02") : string.Empty;
            // A TITLE reward gets the localized prefix before the item name. An ASSET reward uses
            // the "{0} {1}" pattern, name and amount separated by a space. Every other type uses
            // "{0} x{1}", so an item named Ball with amount 3 reads "Ball x3".
            Valvador.NGUI.NGUIUtils.Text(UIUtils.Find<UILabel>(go, "Reward")
                                        , userAchievement.achievement.rewardItem.itemType ==  "ASSET" ?  "{0} {1}" : "{0} x{1}"
                                        , achievementTitlePrefix + userAchievement.achievement.rewardItem.resourceInfo.itemNameJp
                                        , userAchievement.achievement.rewardItem.amount);
           
            // 実績タイトル
            UIUtils.Find<UILabel>(go, "Des").text = userAchievement.achievement.title;
            // These defaults are overridden below for achieved rows.
            UIUtils.Find<UILabel>(go, "Des").color = Color.white;

            UIUtils.Find<UILabel>(go, "Reward").color = Color.cyan;

            // 実績ボタン画像指定
            UIUtils.Find<UIButton>(go, string.Empty).normalSprite = "MissionPannel_off";
            // The row's click sound key depends on whether the achievement is achieved.
            go.GetComponent<CustomPlaySound>().key = userAchievement.achieved ? "ACHIEVEMENT_CLEAR" : "COMMON_BTN_02";
            // Rows are re-enabled on every draw because only achieved, already-claimed rows are
            // disabled below.
            go.GetComponent<UIButton>().isEnabled = true;

            // There are three looks. Achieved but unclaimed shows the on sprite and Spot, and
            // stays clickable. Achieved and claimed shows Complete and has its button disabled.
            // Not achieved shows progress or "not yet" text.
            if (userAchievement.achieved)
            {
                UIUtils.Find<UILabel>(go, "Value").text = Localization.Get("achievement_main_complete");
                UIUtils.Find<UILabel>(go, "Value").color = new Color32(0xff, 0x40, 0x40, 0xff);
                UIUtils.Find<UILabel>(go, "Reward").color = new Color32(0xff, 0x40, 0x40, 0xff);

                // A null rewardDtm means the reward has not been received; OnClickAchievementBtn
                // uses the same test.
                if (userAchievement.rewardDtm == null)
                {
                    UIUtils.Find(go, "Complete").SetActive(false);
                    UIUtils.Find(go, "Spot").SetActive(true);
                    UIUtils.Find<UIButton>(go, string.Empty).normalSprite = "MissionPannel_on";

                    if (userAchievement.achievement.valueAccumulating)
                    {
                        // Progress is shown in NGUI color markup with thousands separators. For
                        // example, value 1234 and achieveValue 5000 render as (1,234/5,000), with
                        // the current value in its own color.
                        UIUtils.Find<UILabel>(go, "Value").text = string.Format("[00B0FFFF]([-][FFFFFFFF]{0:#,##0}[00B0FFFF]/{1:#,##0})", userAchievement.value, userAchievement.achievement.achieveValue);
                        UIUtils.Find<UILabel>(go, "Value").color = Color.white;
                    }
                }
                else
                {
                    UIUtils.Find(go, "Complete").SetActive(true);
                    UIUtils.Find(go, "Spot").SetActive(false);
                    UIUtils.Find<UILabel>(go, "Des").color = new Color32(0xff, 0x40, 0x40, 0xff);
                    // Disabling the button leaves claimed rows unclickable.
                    go.GetComponent<UIButton>().isEnabled = false;
                }
            }
            else
            {
                // An accumulating achievement shows its progress count; any other achievement
                // shows the localized "not yet" text.
                if (userAchievement.achievement.valueAccumulating)
                {
                    UIUtils.Find<UILabel>(go, "Value").text = string.Format("[00B0FFFF]([-][FFFFFFFF]{0:#,##0}[00B0FFFF]/{1:#,##0})", userAchievement.value, userAchievement.achievement.achieveValue);
                    UIUtils.Find<UILabel>(go, "Value").color = new Color32(0xff, 0xff, 0xff, 0xff);
                }
                else
                {
                    UIUtils.Find<UILabel>(go, "Value").text = Localization.Get("achievement_main_notyet");
                    UIUtils.Find<UILabel>(go, "Value").color = new Color32(0x00, 0xb0, 0xff, 0xff);
                }

                UIUtils.Find(go, "Complete").SetActive(false);
                UIUtils.Find(go, "Spot").SetActive(false);
            }
        }

        /// <summary>
        /// タブボタンがクリックされた時、カテゴリIDにジャンプする
        /// </summary>
        void OnClickTabBtn(GameObject go)
        {
            // The clicked tab's category comes from the DataHolder on the row object itself.
            var userAchievementCategory = go.GetComponent<DataHolder>().Data as UserAchievementCategory;

            // 前回選択したタブを有効にして
            UIUtils.Find<UIButton>(beforeTabBtn, string.Empty).isEnabled = true;
            UIUtils.Find<UILabel>(beforeTabBtn, "Label").color = new Color32(0x30, 0xc8, 0xff, 0xff);
            // 今選択しているタブを無効化にする
            UIUtils.Find<UIButton>(go, string.Empty).isEnabled = false;
            UIUtils.Find<UILabel>(go, "Label").color = new Color32(0xff, 0xff, 0xff, 0xff);
            // Recording the clicked tab lets the next click restore it. Because the clicked tab is
            // disabled, it cannot trigger a reload of itself.
            beforeTabBtn = go;

            // Reloads only the achievement list, not the tabs. Unlike the initial load in Show,
            // this coroutine is started on this view.
            StartCoroutine(GetAchievementCategories(userAchievementCategory.achievementCategory.name));             
        }

        /// <summary>
        /// 実績ボタンがクリックされた時の処理
        /// </summary>
        void OnClickAchievementBtn(GameObject go)
        {
            // Only rows without a rewardDtm react. An achieved row opens the reward popup, whose
            // OK posts the claim; an unachieved row opens the detail popup.
            var userAchievement = go.GetComponent<DataHolder>().Data as UserAchievement;

            if (userAchievement.rewardDtm == null)
            {
                if (userAchievement.achieved)
                {
                    // 報酬受け取り
                    PopupState popup = UIManager.Instance.Popup<AchievementRewardPopup>().Open(userAchievement);
                    popup.OnOK = (PopupState p) =>
                    {
                        // The id comes from this row's data, captured when the popup opened.
                        StartCoroutine(PostRewardAchievement(userAchievement.achievement.id));
                    };
                }
                else
                {
                    UIManager.Instance.Popup<AchievementPopup>().Open(userAchievement);
                }
            }
        }

        /// <summary>
        /// Opens the detail popup only when the achievement has no rewardDtm and is not achieved;
        /// otherwise it does nothing.
        /// </summary>
        void NextAchievement(UserAchievement userAchievement)
        {
            if (userAchievement.rewardDtm == null && !userAchievement.achieved)
            {
                UIManager.Instance.Popup<AchievementPopup>().Open(userAchievement);
            }
        }


        #endregion

        #region Coroutine

        // HTTPリクエスト実行。実績一覧を取得する
        IEnumerator GetAchievement()
        {
            // The finally clears Loading when the iterator ends, after either a successful load or
            // the error popup.
            try
            {
                using (HttpRequest request = HttpApi.Request("GET", "/user/achievement"))
                {
                    // Yielding the nested coroutine suspends this one until the request has
                    // finished.
                    yield return StartCoroutine(request.Send());

                    if (request.IsSuccess)
                    {
                        var userAchievementCategories = request.ResponseJson<UserAchievementCategories>();
                        // Sorts in place by achievementCategory.order ascending, so tab 0 has the
                        // lowest order; orders 3, 1, 2 become 1, 2, 3.
                        userAchievementCategories.userAchievementCategories.Sort(
                                                 (UserAchievementCategory x, UserAchievementCategory y) => { return x.achievementCategory.order.CompareTo(y.achievementCategory.order); });
                        // Binds the sorted list to the DataHolder on the same object whose
                        // DataScrollPanel was wired in OnFirstShow.
                        Find<DataHolder>("TabList/Scroll/Data").Data = userAchievementCategories.userAchievementCategories;

                        // Loads the lowest-order category, waiting for it before Loading is
                        // cleared; with no categories an empty name is sent.
                        yield return StartCoroutine(GetAchievementCategories(userAchievementCategories.userAchievementCategories.Count > 0 ? userAchievementCategories.userAchievementCategories[0].achievementCategory.name : string.Empty));
                    }
                    else
                    {
                        // On failure, closing the error popup sends the user to the home screen.
                        HRBallUIManager.OpenHttpErrorMessage(request).OnClose = delegate { HRBallUIManager.Instance.GoToHome(); };
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        // HTTPリクエスト実行。カテゴリ毎の実績一覧を取得する
        IEnumerator GetAchievementCategories(string categoryName)
        {
            try
            {
                // Sends the category name and binds the returned achievements to the achievement
                // list.
                using (HttpRequest request = HttpApi.Request("GET", "/user/achievement/sub"))
                {
                    request.AddParam("category", categoryName);

                    yield return StartCoroutine(request.Send());

                    if (request.IsSuccess)
                    {
                        // This local shadows the userAchievements field, which this coroutine
                        // leaves unchanged.
                        UserAchievements userAchievements = request.ResponseJson<UserAchievements>();
                        Find<DataHolder>("AchievementList/Scroll/Data").Data = userAchievements.userAchievement;
                    }
                    else
                    {
                        HRBallUIManager.OpenHttpErrorMessage(request).OnClose = delegate { HRBallUIManager.Instance.GoToHome(); };
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        // HTTPリクエスト実行。実績受け取り報酬
        IEnumerator PostRewardAchievement(int achievementId)
        {
            try
            {
                using (HttpRequest request = HttpApi.Request("POST", "/user/achievement/reward"))
                {
                    // The achievement_id parameter names the achievement whose reward is being
                    // claimed.
                    request.AddParam("achievement_id", achievementId);

                    yield return StartCoroutine(request.Send());

                    if (request.IsSuccess)
                    {
                        // Parsed before the reload so that the claimed achievement and its
                        // successor, as returned by the server, are kept.
                        RewardAchievement rewardAchievement = request.ResponseJson<RewardAchievement>();

                        // 報酬受け取り後に他の実績で達成しているものはたくさんある可能性があるので実績情報を取り直す
                        yield return StartCoroutine(GetAchievement());

                        // 取り直した実績情報から次の実績が達成しているが報酬受け取りが終わっていない場合は
                        // AchievementPopupを表示して次の報酬受け取りへとつなげる
                        userAchievements = new List<UserAchievement> { rewardAchievement.userAchievement, rewardAchievement.userNextAchievement }.FindAll(a => a != null);
                        // userAchievements now holds the claimed achievement and its next one,
                        // with nulls dropped. The first entry that is achieved with no rewardDtm
                        // goes to NextAchievement, and the loop stops there.
                        foreach (UserAchievement userAchievement in userAchievements)
                        {
                            if (userAchievement.achieved && userAchievement.rewardDtm == null)
                            {
                                NextAchievement(userAchievement);
                                break;
                            }
                        }
                    }
                    else
                    {
                        HRBallUIManager.OpenHttpErrorMessage(request).OnClose = delegate { HRBallUIManager.Instance.GoToHome(); };
                    }
                }
            }
            finally
            {
                // Runs after the nested reloads, which have each cleared Loading themselves.
                Loading = false;
            }
        }

        #endregion
    }
}
