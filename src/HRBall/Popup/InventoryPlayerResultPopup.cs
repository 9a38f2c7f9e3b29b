using Valvador.NGUI;
using Valvador.UI;
using HRBall.Components;
using HRBall.DataModel;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
    /// <summary>
    /// The players after a sale or a lock change, as the server gave them back (PlayerBigCardPopup's Release and Lock).
    /// </summary>
    public class InventoryPlayerResultPopup : NGUIPopup
    {
        public enum MenuType
        {
            Release = 0,    // 売却
            LockOff         // ロック設定
        }

        [SerializeField]
        private PlayerCardList resultList = null;

        public PopupState Open(MenuType type, List<Player> playerList)
        {
            this.ShowLayer();

            Find<UILabel>("Frame/TopFrame/Title").text = Localization.Get(type == MenuType.Release ? "inventory_popup_release_title" : "inventory_popup_lockSetting_title");
            this.resultList.Init(playerList, PlayerFilterType.All, null, null, true, true);

            return this.state;
        }
    }
}
