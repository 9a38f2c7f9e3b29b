/*
 * Lists trade records as player cards and gives each created item the long-press action set in the
 * inspector.
 */
using HRBall.DataModel;

namespace HRBall.Components
{
    using UnityEngine;

    public class TradeRecordList : PlayerCardListView<TradeRecord>
    {
        [SerializeField]
        private PlayerRenderer.LongPressActions longPressAction;

        protected override void OnCreateItem(GameObject go)
        {
            // An item without a PlayerRenderer must carry a PlayerCardSlot, whose Card is used
            // instead.
            var player = go.GetComponent<PlayerRenderer>()
                ?? go.GetComponent<PlayerCardSlot>().Card;
            player.LongPressAction = this.longPressAction;
        }
    }
}
