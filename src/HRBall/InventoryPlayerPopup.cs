/*
 * Shows a popup that sells a chosen set of players or sets their locks, depending on the MenuType
 * passed to Open. Open loads the players into the card list, caches their ids in idList and fills
 * the matching UI panel. The button handlers then start coroutines that send those ids to the
 * server. A sale adds the returned gold to the local user and closes the popup. A lock change
 * re-reads the players from CommonData and redraws the list and buttons. isDirty records whether
 * any request succeeded, and OnResult turns that into an OK or Close result.
 */
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using HRBall;
using HRBall.Components;
using HRBall.DataModel;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall
{
    namespace Popup
    {
        /// <summary>人管理POP</summary>
        public class InventoryPlayerPopup : NGUIPopup
        {
            /// <summary>
            /// 人メニュー
            /// </summary>
            public enum MenuType
            {
                /// <summary>
                /// Any value other than Release goes to the lock branch in InitMenuData.
                /// </summary>
                Release = 0,    // 売却
                Lock            // ロック設定
            }

            // ========================================
            // PUBLIC
            // ========================================

            /// <summary>
            /// 開
            /// </summary>
            /// <param name="playerList">選択する人一覧</param>
            /// <param name="type">人メニュータイプ</param>
            public PopupState Open(List<Player> playerList, MenuType type)
            {
                // Cleared on every Open so that a change made during an earlier opening does not
                // make OnResult report OK.
                this.isDirty = false;

                this.ShowLayer();

                // InitPlayer must run before InitMenuData, because the text, the sale total and
                // the button states are all read from managementList.Players, which InitPlayer
                // fills.
                this.InitPlayer(playerList);
                this.InitMenuData(type);

                // InitMenuData takes the type as an argument, but OnSyncPlayers later reads this
                // field to decide whether to refresh.
                this.type = type;

                return this.state;
            }

            // ========================================
            // PRIVATE
            // ========================================

            /// <summary>
            /// 情報更新 
            /// </summary>
            private void OnSyncPlayers()
            {
                // Only the lock menu refreshes; for a sale this callback does nothing.
                if (this.type == MenuType.Lock)
                {
                    List<long> ids = new List<long>();
                    foreach(Player player in this.playerList)
                    {
                        ids.Add(player.id);
                    }
                    // Re-reads each player by id from CommonData so the updated locked flags are
                    // shown. The result then goes through InitPlayer and InitMenuData again, which
                    // rebuilds idList and reruns SetLock.
                    this.playerList = CommonData.FindPlayers(ids);

                    //リスト初期化
                    this.InitPlayer(this.playerList);
                    this.InitMenuData(this.type);
                }
            }

            /// <summary>
            /// 人情報初期化
            /// </summary>
            /// <param name="playerList"></param>
            private void InitPlayer(List<Player> playerList)
            {
                this.playerList = playerList;
                this.managementList.Init(playerList, PlayerFilterType.All, null, null, true, true);
                // idList is sized and filled from managementList.Players rather than from the
                // argument, so the ids sent to the server are those of the players the list holds
                // after Init.
                this.idList = new long[this.managementList.Players.Count];

                for (int i = 0; i < this.managementList.Players.Count; i++)
                {
                    this.idList[i] = this.managementList.Players[i].id;
                }
            }

            /// <summary>
            /// メニュー初期化
            /// </summary>
            /// <param name="type">人メニュータイプ</param>
            private void InitMenuData(MenuType type)
            {
                // 全UI非表示
                Find("LockUI").SetActive(false);
                // Both panels are hidden first so that only the panel chosen below stays visible
                // when the popup is reused with another type.
                Find("ReleaseUI").SetActive(false);

                // Example: three players with levels 1, 2 and 1 and sale prices 100, 200 and 50
                // give a count of 3 and a total of 350. The extra warning line is added because
                // one player is above level 1.
                if (type == MenuType.Release)
                {
                    // 売却
                    int releaseGoldAmount = 0;
                    string strAdd = string.Empty;

                    // LVが２以上のプレイヤー
                    if (managementList.Players.FindAll(p => p.level > 1).Count > 0)
                    {
                        // 文章表示
                        strAdd = "\n" + Localization.Get("inventory_popup_release_text05");
                    }

                    // 人の売却価格合算
                    managementList.Players.ForEach(p => { releaseGoldAmount += p.releaseGoldAmount; });

                    // タイトル
                    Find<UILabel>("Frame/TopFrame/Title").text = Localization.Get("inventory_popup_release_title");

                    // 説明文
                    Find<UILabel>("ReleaseUI/Sprite/Label").text =
                        string.Format(Localization.Get("inventory_popup_release_text01"), managementList.Players.Count) +
                        string.Format(Localization.Get("inventory_popup_release_text04"), releaseGoldAmount) +
                        strAdd;
                    Find("ReleaseUI/SellBtn").SetActive(true);
                    Find("ReleaseUI/Cancel").SetActive(true);
                    Find("ReleaseUI/Close").SetActive(false);
                    Find("ReleaseUI").SetActive(true);
                }
                else
                {
                    // ロック
                    // タイトル
                    Find<UILabel>("Frame/TopFrame/Title").text = Localization.Get("inventory_popup_lockSetting_title");
                    //説明文
                    Find<UILabel>("LockUI/Sprite/Label").text = string.Format(Localization.Get("inventory_popup_lockSetting_text01"), managementList.Players.Count);
                    Find("LockUI").SetActive(true);

                    SetLock();
                }
            }

            /// <summary>
            /// ロック、ロック解除使用可否状態設定
            /// </summary>
            private void SetLock()
            {
                // ロックボタンのグレー制御
                NGUIUtils.IsEnabled(Find<UIButton>("LockUI/LockBtn"), true);
                LableStyles.ButtonGrayed3(Find<UILabel>("LockUI/LockBtn/Label"), true);

                // ロックボタンのグレー制御
                if (managementList.Players.FindAll(p => p.locked).Count > 0)
                {
                    // The lock button is disabled only when every player is already locked. The
                    // unlock button is enabled as soon as one player is locked.
                    if (managementList.Players.FindAll(p => p.locked).Count == managementList.Players.Count)
                    {
                        NGUIUtils.IsEnabled(Find<UIButton>("LockUI/LockBtn"), false);
                        LableStyles.ButtonGrayed3(Find<UILabel>("LockUI/LockBtn/Label"), false);
                    }

                    NGUIUtils.IsEnabled(Find<UIButton>("LockUI/UnLockBtn"), true);
                    LableStyles.ButtonGrayed3(Find<UILabel>("LockUI/UnLockBtn/Label"), true);
                }
                else
                {
                    // Reached when no player is locked, including an empty list. Unlock is
                    // disabled and lock keeps the enabled state set at the top.
                    NGUIUtils.IsEnabled(Find<UIButton>("LockUI/UnLockBtn"), false);
                    LableStyles.ButtonGrayed3(Find<UILabel>("LockUI/UnLockBtn/Label"), false);
                }
            }

            /// <summary>
            /// 売却ボタンタップ
            /// </summary>
            public void OnClickRelease()
            {
                // Starts the Release coroutine by its method name; the lock handlers pass the
                // enumerator directly.
                this.StartCoroutine("Release");
            }

            /// <summary>
            /// ロックボタンタップ
            /// </summary>
            public void OnClickLock()
            {
                // Locks every player in idList.
                this.StartCoroutine(this.Lock(true));
            }

            /// <summary>
            /// ロック解除ボタンタップ
            /// </summary>
            public void OnClickUnLock()
            {
                // Same coroutine with false, which unlocks them.
                this.StartCoroutine(this.Lock(false));
            }

            /// <summary>
            /// ポップアップ閉時のコールバック
            /// </summary>
            /// <param name="result">処理結果</param>
            protected override void OnResult(PopupResults result)
            {
                // The incoming result is ignored. The caller gets OK if any sale or lock request
                // succeeded during this opening, and Close otherwise.
                base.OnResult(this.isDirty ? PopupResults.OK : PopupResults.Close);
            }

            /// <summary>
            /// 売却通信
            /// </summary>
            /// <returns></returns>
            private IEnumerator Release()
            {
                // The finally block turns Loading off even when the request throws.
                this.Loading = true;

                try
                {
                    // Sends the player ids and the user's current gold. On reply, the
                    // releaseGoldAmount of each returned player is summed and added to
                    // CommonData.user.gold; for example, two players worth 100 and 250 add 350.
                    using (HttpRequest http = HttpApi.OnResponse<DataSyncResponse<List<Player>>>(HttpApi.Call("SellingPlayers", "playerIds", this.idList, "gold", CommonData.user.gold), (reply) =>
                    {
                        List<Player> list = reply.result;
                        int releaseGold = 0;
                        list.ForEach(p => { releaseGold += p.releaseGoldAmount; });
                        CommonData.user.gold += releaseGold;
                    }))
                    {
                        yield return http.Send();
                        // On an error the exception leaves the coroutine, so isDirty stays false
                        // and Close is not reached.
                        if (http.IsError) throw new Exception(http.ResponseText);
                    }

                    this.isDirty = true;
                }
                finally
                {
                    this.Loading = false;
                }

                // Reached only after a successful sale, so OnResult then reports OK.
                this.Close();
            }

            /// <summary>
            /// ロック通信
            /// </summary>
            /// <returns></returns>
            private IEnumerator Lock(bool isLock)
            {
                this.Loading = true;

                try
                {
                    // Sends the new lock state for every id. An error throws before the follow-up
                    // call is made.
                    using (HttpRequest http = HttpApi.LockPlayers(this.idList, isLock))
                    {
                        yield return http.Send();
                        if (http.IsError) throw new Exception(http.ResponseText);
                    }

                    // Once the lock call succeeds, UpdatePlayerLocks is requested, and its
                    // response runs OnSyncPlayers to reload the players and redraw the list.
                    using (HttpRequest http = HttpApi.OnResponse<object>(HttpApi.Call("UpdatePlayerLocks"), r => this.OnSyncPlayers()))
                    {
                        yield return http.Send();
                        if (http.IsError) throw new Exception(http.ResponseText);
                    }

                    this.isDirty = true;
                }
                finally
                {
                    // 通信終了
                    this.Loading = false;
                }

                // Button states are recomputed after loading ends, and the popup stays open for
                // further lock or unlock taps.
                SetLock();
            }

            // ========================================
            // PRIVATE property
            // ========================================

            /// <summary>人管理リスト</summary>
            [SerializeField]
            private PlayerCardList managementList = null;
            /// <summary>状態が変更されたか</summary>
            private bool isDirty = false;
            /// <summary>ポップアップタイプ</summary>
            private MenuType type;
            /// <summary>対象の人id</summary>
            private long[] idList;
            /// <summary>対象の人一覧</summary>
            private List<Player> playerList = new List<Player>();
        }
    }
}
