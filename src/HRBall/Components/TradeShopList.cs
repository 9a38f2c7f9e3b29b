/*
 * Sets each created list item's long-press behavior from the serialized setting. It takes the
 * renderer on the item itself, or else the card inside the item's slot.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Components
{
	public class TradeShopList : PlayerCardListView<Trade>
	{
		[SerializeField]
		PlayerRenderer.LongPressActions longPressAction;

		protected override void OnCreateItem (GameObject go)
		{
			PlayerRenderer pc = go.GetComponent<PlayerRenderer>();
			if (pc == null)
				pc = go.GetComponent <PlayerCardSlot>().Card;
			pc.LongPressAction = longPressAction;
		}
	}
}
