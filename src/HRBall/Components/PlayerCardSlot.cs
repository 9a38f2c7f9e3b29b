/*
 * Wraps a player card that is created on first use inside a list slot, and turns whatever data the
 * slot receives into something that card can draw. OnDataChange passes the four drawable player
 * types through unchanged and looks up a LineupPlayer by its player id. For any other object it
 * reads the configured id fields through cached FieldAccessors, then builds or looks up the card's
 * data from them. Selected and Grayed are forwarded to the card, so assigning them also creates
 * it.
 */
using UnityEngine;
using Valvador.UI;
using Valvador.Data;
using HRBall.DataModel;
using Valvador;

namespace HRBall.Components
{
  /// <summary>
  /// 選手カードスロットクラス
  /// </summary>
  public class PlayerCardSlot : ListItem
  {
    [SerializeField] private GameObject playerCardPrefab;
    [SerializeField] private GameObject slot;

    [SerializeField] private string playerIdFieldName;
    [SerializeField] private string playerOriginIdFieldName;
    private PlayerRenderer card;
    private FieldAccessor playerIdAccessor;
    private FieldAccessor playerOriginIdAccessor;

    /// <summary>
    /// カード
    /// </summary>
    public PlayerRenderer Card
    {
      get
      {
        if (card == null)
        {
          // The card is instantiated under slot on the first access only, and every later access
          // returns that same instance; its collider is switched on or off once here from
          // enableCollider.
          card = UIUtils.Instantiate(playerCardPrefab, slot.transform).GetComponent<PlayerRenderer>();
          card.GetComponent<Collider>().enabled = enableCollider;
        }
        return card;
      }
    }

    /// <summary>
    /// 選択されているか
    /// </summary>
    public override bool Selected
    {
      set
      {
        Card.Selected = value;
      }
    }

    /// <summary>
    /// グレイ表示
    /// </summary>
    public override bool Grayed
    {
      set
      {
        Card.Grayed = value;
      }
    }

    [SerializeField] private bool enableCollider = true;

    /// <summary>
    /// Returns null when no field name is configured or when no accessor could be created for the
    /// value's type.
    /// </summary>
    private object GetPlayerId(object value)
    {
      if (!string.IsNullOrEmpty(playerIdFieldName))
      {
        if (playerIdAccessor == null)
        {
          // The accessor is built from the type of the first value seen and cached, so later
          // values of any type are read through that same accessor.
          playerIdAccessor = FieldAccessor.Create(value.GetType(), playerIdFieldName);
        }
        if (playerIdAccessor != null)
        {
          return playerIdAccessor.GetValue(value);
        }
      }
      return null;
    }

    private object GetPlayerOriginId(object value)
    {
      if (!string.IsNullOrEmpty(playerOriginIdFieldName))
      {
        if (playerOriginIdAccessor == null)
        {
          playerOriginIdAccessor = FieldAccessor.Create(value.GetType(), playerOriginIdFieldName);
        }
        if (playerOriginIdAccessor != null)
        {
          return playerOriginIdAccessor.GetValue(value);
        }
      }
      return null;
    }

    internal override void OnDataChange(object value)
    {
      if (value != null)
      {
        object v = null;
        if (value is Player || value is PlayerOrigin || value is IngamePlayer || value is UnknownPlayer)
        {
          v = value;
        }
        else if (value is LineupPlayer)
        {
          // ラインナップ
          v = CommonData.FindPlayer((value as LineupPlayer).playerId);
        }
        else
        {
          var playerId = GetPlayerId(value);
          var playerOriginId = GetPlayerOriginId(value);

          // Id only: a Player object is used as is and a long id is looked up, while any other id
          // type leaves v null. Both ids: an UnknownPlayer is built from the two, cast to long.
          // Origin id only: the master entry is looked up. Neither: v stays null.
          if (playerId != null && playerOriginId == null)
          {
            // 選手のIDしかない
            if (playerId is Player)
            {
              v = playerId;
            }
            else if (playerId.GetType() == typeof(long))
            {
              v = CommonData.FindPlayer((long)playerId);
            }
          }
          else if (playerId != null && playerOriginId != null)
          {
            // 未所持選手のIDがある
            v = new UnknownPlayer((long)playerId, (long)playerOriginId);
          }
          else if (playerOriginId != null)
          {
            // 選手マスターのIDがある
            v = CommonData.FindPlayerOrigin((long)playerOriginId);
          }
        }

        // v is null when no case matched, so the card shows its empty state.
        Card.GetComponent<DataHolder>().Data = v;
      }
      else
      {
        Card.GetComponent<DataHolder>().Data = null;
      }
    }

    private void OnLongPress()
    {
      // The long press is relayed to the card only when the card's collider was disabled at
      // creation; DontRequireReceiver keeps SendMessage quiet if nothing on the card handles it.
      if (!enableCollider)
      {
        Card.SendMessage("OnLongPress", SendMessageOptions.DontRequireReceiver);
      }
    }
  }
}
