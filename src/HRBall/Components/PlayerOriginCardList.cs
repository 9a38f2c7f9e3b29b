/*
 * Card list of player master entries that applies a set long-press action to each created card and
 * filters entries with PlayerFilter.MatchesPlayerOrigin. Its filter and sort buttons open popups
 * whose OK results replace the list's Filter and SortOption.
 */
using System;
using HRBall.DataModel;
using HRBall.Popup;
using HRBall.View;
using Valvador;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Components
{
  public class PlayerOriginCardList : PlayerCardListView<PlayerOrigin>
  {
    [SerializeField] private PlayerRenderer.LongPressActions longPressAction = PlayerRenderer.LongPressActions.BigCard;

    protected override void OnCreateItem(GameObject go)
    {
      // The item may be a card itself or a slot wrapping one; the slot's card is used when the
      // object has no PlayerRenderer.
      var playerCard = go.GetComponent<PlayerRenderer>() ?? go.GetComponent<PlayerCardSlot>().Card;
      playerCard.LongPressAction = longPressAction;
    }

    protected override Predicate<PlayerOrigin> GetFilterPredicate(PlayerFilter filter)
    {
      return filter.MatchesPlayerOrigin;
    }

    protected override void OnClickFilter()
    {
      // With no filter set yet, the popup starts from a new filter of this list's filterType.
      var popup = UIManager.Instance.Popup<PlayerFilterPopup>().Open(Filter ?? new PlayerFilter(filterType), AvailableFilterValues, false);
      popup.OnOK = p =>
        {
          Filter = popup.ResultParam;
        };
    }

    protected override void OnClickSort()
    {
      var popup = UIManager.Instance.Popup<PlayerSortPopup>().Open(SortOption);
      popup.OnOK = p =>
      {
        SortOption = popup.ResultParam;
      };
    }
  }
}
