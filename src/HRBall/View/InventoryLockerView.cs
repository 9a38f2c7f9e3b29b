/*
 * Shows the players held in a locker and lets the user move a chosen group into the player
 * inventory. Show stores the list and opens the layer. OnShow sorts the list newest first, wires
 * the selection and render callbacks, and computes possibleCount from free inventory space. Every
 * selection change runs OnClickPlayer, which enforces that limit and refreshes the preview and
 * button. The get button opens a confirmation popup, and its OK posts the selected ids, updates
 * CommonData.players from the response, and hides the view once the result popup closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valvador;
using Valvador.UI;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Data;
using HRBall.Components;
using HRBall.DataModel;
using HRBall.Popup;

namespace HRBall.View
{
    public class InventoryLockerView : UIView
    {
        [SerializeField] PlayerCardList inventoryList;
        [SerializeField] GameObject Prefabs = null;
        /// <summary>
        /// Upper bound on how many players may be selected at once. OnShow sets it and
        /// OnClickPlayer reads it.
        /// </summary>
        int possibleCount;

        /// <summary>
        /// <para>로커에 있는 선수들의 일괄 인벤토리 입고 처리 화면</para>
        /// <para>한 번에 입고할 수 있는 선수는 10명 이하이며, base.maxPlayerLocker(선수 인벤토리 최대 제한)을 초과하지 않아야 한다.</para>
        /// </summary>
        /// <param name="inventoryLockerPlayers">인벤토리로 옮겨질(일괄입고처리) 선수들</param>

        public void Show(List<Player> inventoryLockerPlayers)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(BgmKey);

            inventoryList.Players = inventoryLockerPlayers;

            ShowLayer();
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Add(Find<UIButton>("GetBtn").onClick, OnClickGetBtn);
        }

        protected override void OnShow()
        {
            // Sorts by createDtm in descending order, so the newest players come first.
            inventoryList.Players.Sort((x, y) => y.createDtm.CompareTo(x.createDtm));
            inventoryList.Init(inventoryList.Players, PlayerFilterType.All, null, null);
            inventoryList.OnSelectionChange = OnClickPlayer;
            inventoryList.RenderItem = DrawPlayer;

            Find<DataHolder>("BottomFrame/Selection").Data = null;
            Find<UILabel>("Frame/Count").text = Localization.Get("cardbox_main_text01") + " " + inventoryList.Players.Count;

            // Players with status BEFORE_CREATED do not count toward inventory capacity.
            int playersInInventory = CommonData.players.FindAll(p => p.status != PlayerStatus.BEFORE_CREATED).Count;
            int maxPlayerCount = CommonData.user.maxPlayerLocker - playersInInventory; 
            // Example: with maxPlayerLocker 50 and 45 counted players the limit is 5. With 30
            // counted it is 20, clamped to 10. With 52 counted it is -2, clamped to 0.
            possibleCount = Mathf.Clamp(maxPlayerCount, 0, 10);
            Find<UILabel>("BottomFrame/SelectPlayerInfo").text = Localization.Get("cardbox_main_text06") + " " + possibleCount;

            DrawMessgae();
            // Runs the selection handler once so the preview, message and button match the
            // selection as soon as the view opens.
            OnClickPlayer();
        }

        void OnClickGetBtn()
        {
            var p = UIManager.Instance.Popup<InventoryLockerPopup>().Open(inventoryList.Selections);
            // The ids are collected only when the popup's OK fires, not when it opens.
            p.OnOK = p2 =>
            {
                GetPlayerCard();
            };
        }

        void GetPlayerCard()
        {
            // The ids keep the order of the current selection.
            long[] ids = new long[inventoryList.Selections.Count];

            for (int i = 0; i < inventoryList.Selections.Count; i++)
            {
                ids[i] = inventoryList.Selections[i].id;
            }

			StartCoroutine(PostPlayerLockerToInventory(ids));			
        }

        void DrawPlayer(GameObject go, object value)
        {
            Player p = value as Player;
            go.Find<UILabel>("BottomInfo/Path").text = p.createReasonBadge;
            go.Find<UILabel>("BottomInfo/Date").text = string.Format("{0:yy.MM.dd}", p.createDtm);

            // Selected players are matched with ==, so the highlight follows the selection list on
            // every redraw.
            if (inventoryList.Selections.Find(s => s == p) != null)
            {
                go.GetComponent<PlayerRenderer>().Selected = true;
            }
            else
            {
                go.GetComponent<PlayerRenderer>().Selected = false;
            }
        }

        void DrawMessgae()
        {
            // Picks one of three messages: the locker is empty, the inventory is already at
            // maxPlayerLocker, or the default hint.
            if (inventoryList.Players.Count <= 0)
            {
                Find<UILabel>("BottomFrame/Message").text = Localization.Get("cardbox_main_text03");
            }
            else if (CommonData.players.FindAll(p => p.status != PlayerStatus.BEFORE_CREATED).Count >= CommonData.user.maxPlayerLocker)
            {
                Find<UILabel>("BottomFrame/Message").text = Localization.Get("cardbox_main_text05");
            }
            else
            {
                Find<UILabel>("BottomFrame/Message").text = Localization.Get("cardbox_main_text04");
            }
        }

        void OnClickPlayer()
        {
            // If a new pick pushes the count past possibleCount, the most recent entry is removed
            // again, and the preview and redraw are skipped. With possibleCount 0, any pick is
            // undone.
            if (inventoryList.Selections.Count > possibleCount)
            {
                inventoryList.ClearSelection(inventoryList.Selections[inventoryList.Selections.Count - 1]);
            }
            else
            {                
                if (inventoryList.Selections.Count > 0)
                {
                    // The preview shows the last selected player, and the hint message is hidden
                    // while anything is selected.
                    Find<DataHolder>("BottomFrame/Selection").Data = inventoryList.Selections[inventoryList.Selections.Count - 1];
                    Find("BottomFrame/Message").SetActive(false);
                }
                else
                {
                    Find<DataHolder>("BottomFrame/Selection").Data = null;
                    Find("BottomFrame/Message").SetActive(true);
                }

                Find<DataScrollPanel>("PlayerList/Scroll/Data").Redraw();
            }

            // In both branches, the button and its label styling are enabled only when at least
            // one player is selected.
            Find<UIButton>("GetBtn").isEnabled = inventoryList.Selections.Count > 0;
            LableStyles.ButtonGrayed3(Find<UILabel>("GetBtn/Label"), inventoryList.Selections.Count > 0);
        }

        /// <summary>
        /// Requests locker players sorted by creation time. It keeps only players whose
        /// createReason is one of the six cases listed, then sorts the result newest first.
        /// </summary>
        IEnumerator GetPlayerLockerList()
        {
            this.Loading = true;

            try
            {
                PlayerFilterParam param = new PlayerFilterParam();
                param.locker = true;
                param.sortOrder = PlayerSortField.CreateTime;

                using (var str = HttpApi.Call("RequestPlayerList", "locker", param.locker, "sortOrder", param.sortOrder))
                {
                    yield return str.Send();

                    if (str.IsSuccess)
                    {
                        Player[] playerLocker = str.DictPrm<Player[]>("items");

                        List<Player> onList = new List<Player>();

                        foreach (var p in playerLocker)
                        {
                            switch (p.createReason)
                            {
                                case PlayerCreateReason.FIRSTCONTRACT_SELECTED:
                                case PlayerCreateReason.RECONTRACT_SELECTED:
                                case PlayerCreateReason.TRADE_EXCHANGE_INCOME:
                                case PlayerCreateReason.PLAYER_COMPENSATION:
                                case PlayerCreateReason.TOURNAMENT_BEAST_TEAMEVENT_1ST:
                                case PlayerCreateReason.TOURNAMENT_BEAST_TEAMEVENT_2ND:
                                    onList.Add(p);
                                    break;
                                default:
                                    break;
                            }
                        }
                        inventoryList.Players = onList;
                        inventoryList.Players.Sort((x, y) => y.createDtm.CompareTo(x.createDtm));
                    }
                }
            }
            finally
            {
                // Runs when the coroutine finishes or its iterator is disposed, so Loading is
                // cleared whether or not the request succeeded.
                Loading = false;
            }
        }

        IEnumerator PostPlayerLockerToInventory(long[] playerIds)
        {
            this.Loading = true;

            try
            {
                using (var str = HttpApi.Call("InventoryLockerPlayers", "playerIds", playerIds))
                {
                    yield return str.Send();

                    if (str.IsSuccess)
                    {
                        // The message shown depends on whether the response contains a
                        // crushedPlayer list.
                        PopupState p = UIManager.Instance.Popup<MessagePopup>().Open(
                            str.DictPrm<List<Player>>("crushedPlayer") != null ? Localization.Get("cardbox_main_popup05") : Localization.Get("cardbox_main_popup04"));
                        // OnClose hides the layer and empties the list. OnClosed then broadcasts
                        // OnSyncPlayers to any layer that handles it.
                        p.OnClose = p2 => { HideLayer(); inventoryList.Init(null, PlayerFilterType.All, null, null); };
                        p.OnClosed = p2 => { UIManager.Instance.SendMessageToLayers("OnSyncPlayers", null, SendMessageOptions.DontRequireReceiver); };

                        // CommonData.players is updated right after the popup opens, before it is
                        // closed. Moved players are removed by id, then movedCards and created
                        // entries are appended.
                        foreach (var moved in str.DictPrm<Player[]>("movedPlayers")) CommonData.players.RemoveAll(x => x.id == moved.id);
                        CommonData.players.AddRange(str.DictPrm<Player[]>("movedCards"));
                        CommonData.players.AddRange(str.DictPrm<Player[]>("created"));

                        // Starts a ReadBadge request; its result is not handled here.
                        StartCoroutine(HttpApi.Send<HttpRequest>(HttpApi.Call("ReadBadge", "player", true, "item", false), null));
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }
    }
}
