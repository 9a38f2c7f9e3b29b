/*
 * Draws a small player card for a Player, PlayerOrigin, IngamePlayer or UnknownPlayer, while null
 * or any other type shows the off state. DrawCommon toggles the on and off panels and fills the
 * rarity frame, season, position and silhouette from the player's master entry. Each DrawCard
 * overload then sets the name and card texture and decides the status, lock, leader and
 * limit-break overlays, which a Player alone can turn on. Selection, selection colour and gray
 * state are set through separate properties. A long press opens a big card popup chosen by
 * LongPressAction and by the data held.
 */
using UnityEngine;
using Valvador;
using Valvador.Data;
using Valvador.UI;
using HRBall.DataModel;
using HRBall.Popup;
using HRBall.View;
using Valvador.NGUI;

namespace HRBall.Components
{
  /// <summary>
  /// 選手カードレンダラクラス
  /// </summary>
  public class PlayerRenderer : ListItem
  {
    /// <summary>
    /// 長押しアクション
    /// </summary>
    public enum LongPressActions
    {
      None,
      BigCard,
      /// <summary>
      /// Only passed on to the big card popup for an owned Player; this class treats it the same as
      /// BigCard.
      /// </summary>
      UnreleasableBigCard,
    }

    /// <summary>
    /// 選択状態
    /// </summary>
    public enum SelectionMarks
    {
      Green,
      Yellow,
    }

    //-- Prefab Attributes
    [SerializeField] private GameObject on;
    [SerializeField] private GameObject off;
    [SerializeField] private UISprite frame;
    [SerializeField] private UISprite grade;
    [SerializeField] private UITexture card;
    [SerializeField] private UILabel season;
    [SerializeField] private UILabel position;
    [SerializeField] private UILabel playerName;
    [SerializeField] private UIProgressBar health;
    [SerializeField] private UISprite status;
    [SerializeField] private UILabel statusLabel;
    [SerializeField] private GameObject limitBreak;
    [SerializeField] private UILabel limitBreakLabel;
    [SerializeField] private GameObject locked;
    [SerializeField] private GameObject silhouette;
    [SerializeField] private GameObject leader;
    [SerializeField] private GameObject selection;
    [SerializeField] private GameObject selectionEffect;
    [SerializeField] private GameObject grayed;
    [SerializeField] private EffectManager first;
    private SelectionMarks selectionMark;
    /// <summary>
    /// Indexed by the SelectionMarks value, so its order must match the enum: Green uses the first
    /// sprite and Yellow the second.
    /// </summary>
    private readonly string[] selectionMarkSprites = new string[2]{"com_select", "com_select_yellow"};




    /// <summary>
    /// プレイヤーステータスを表示する
    /// </summary>
    public bool PlayerStatusVisible
    {
      get;
      set;
    }

    /// <summary>
    /// プレイヤーステータスが新しいかどうか
    /// </summary>
    public bool PlayerNewStatusVisible
    {
      get;
      set;
    }

    /// <summary>
    /// 長押し時に起動する処理
    /// </summary>
    private LongPressActions longPressAction = LongPressActions.BigCard;
    public LongPressActions LongPressAction
    {
      get
      {
        return longPressAction;
      }
      set
      {
        longPressAction = value;
      }
    }

    /// <summary>
    /// 選択枠の色
    /// </summary>
    public SelectionMarks SelectionMark
    {
      get
      {
        return selectionMark;
      }
      set
      {
        // Only a real change updates anything; selectionMark starts as Green, so first assigning
        // Green leaves the sprite and effect as the prefab set them.
        if (selectionMark != value)
        {
          selectionMark = value;
          // The colour's sprite is set on the selection object, whose visibility is controlled by
          // Selected.
          selection.GetComponent<UISprite>().spriteName = selectionMarkSprites[(int)value];
          if (selectionEffect != null)
          {
            // The effect object is shown only for the Green mark.
            selectionEffect.SetActive(value == SelectionMarks.Green);
          }
        }
      }
    }

    /// <summary>
    /// グレイ表示されているかどうか
    /// </summary>
    public override bool Grayed
    {
      set
      {
        if (grayed != null)
        {
          grayed.SetActive(value);
        }
      }
    }

    /// <summary>
    /// 選択状態
    /// </summary>
    public override bool Selected
    {
      set
      {
        if (selection != null)
        {
          selection.SetActive(value);
        }
      }
    }

    internal override void OnDataChange(object value)
    {
      if (value != null)
      {
        if (value is Player)
        {
          DrawCard(value as Player);
        }
        else if (value is PlayerOrigin)
        {
          DrawCard(value as PlayerOrigin);
        }
        else if (value is IngamePlayer)
        {
          DrawCard(value as IngamePlayer);
        }
        else if (value is UnknownPlayer)
        {
          DrawCard(value as UnknownPlayer);
        }
        else
        {
          // An unsupported data type is drawn as an empty card, the same as null.
          DrawCommon(null);
        }
      }
      else
      {
        // nullだと選手は不明
        DrawCommon(null);
      }
    }

    private void DrawCommon(PlayerOrigin playerOrigin)
    {
      // The on and off panels are exclusive, and a null master entry fills no further fields.
      on.SetActive(playerOrigin != null);
      off.SetActive(playerOrigin == null);

      if (playerOrigin != null)
      {
        // レアリティ枠
        SpriteStyles.PlayerSmallFrame(grade, playerOrigin);
        // シーズン
        season.text = SeasonUtils.GetText(playerOrigin.season);
        // ポジション
        position.text = I18nUtils.GetPositionText(playerOrigin);
        // シルエット
        if (silhouette != null)
        {
          // The silhouette is shown whenever the master entry has a non-empty alias.
          silhouette.SetActive(!string.IsNullOrEmpty(playerOrigin.alias));
        }
      }
    }

    private void DrawCard(Player player)
    {
      // バリエーション
      var playerOrigin = player.PlayerOrigin;

      // When the master entry is null only the off panel is shown, and the name, texture and
      // overlays keep their previous values.
      DrawCommon(playerOrigin);

      if (playerOrigin != null)
      {
        LableStyles.PlayerName(playerName, player);
        // 選手
        TextureStyles.SmallPlayerCard(card, player);

        // With PlayerStatusVisible false, toDraw stays false and the status label is hidden.
        bool toDraw = PlayerStatusVisible;
        if (PlayerStatusVisible)
        {
          string statusText = null;
          // The lineup type comes from the player, or is otherwise looked up by id, and takes
          // precedence over player.status: a player in the MAIN lineup shows the MAIN label even
          // while training.
          var lineupType = player.lineupType ?? LineupView.GetPlayerLineupType(player.id);
          if (lineupType != null)
          {
            switch (lineupType.Value)
            {
              case LineupType.MAIN:    statusText = "inventory_locker_frame01"; break;
              case LineupType.EVENT:   statusText = "inventory_locker_frame05"; break;
              case LineupType.ALL:     statusText = "inventory_locker_frame06"; break;
            }
          }
          else
          {
            // Statuses not listed here leave statusText null, so toDraw becomes false and no label
            // is shown.
            switch (player.status)
            {
              case PlayerStatus.TRADE_REGISTERED:
              case PlayerStatus.TRADE_CONFIRM_WAIT:   statusText = "inventory_locker_frame02"; break;
              case PlayerStatus.TRAINING:             statusText = "inventory_locker_frame03"; break;
              case PlayerStatus.GROWTH_LEAGUE:        statusText = "inventory_locker_frame04"; break;
              case PlayerStatus.VETERAN:              statusText = "inventory_locker_frame07"; break;
            }
          }
          toDraw = !string.IsNullOrEmpty(statusText);
          if (toDraw)
          {
            statusLabel.text = Localization.Get(statusText);
          }
        }
        // The text is rewritten only for a positive count, e.g. 3 gives "+3"; for zero the old
        // text stays but the badge is hidden below.
        if (player.limitPassCount > 0)
        {
          limitBreakLabel.text = string.Format("+{0}", player.limitPassCount);
        }

        // ステータスラベル
        status.gameObject.SetActive(toDraw);
        // ロック時表示
        locked.SetActive(player.locked && player.IsMyPlayer);
        // リーダー
        leader.SetActive(player.mainPlayer);
        limitBreak.SetActive(player.limitPassCount > 0);
      }
    }

    private void DrawCard(PlayerOrigin playerOrigin)
    {
      DrawCommon(playerOrigin);

      // A master entry has no owner, lineup or limit break, so every overlay is turned off.
      if (playerOrigin != null)
      {
        LableStyles.PlayerName(playerName, playerOrigin);
        // 選手
        TextureStyles.SmallPlayerCard(card, playerOrigin);
        // ステータスラベル
        status.gameObject.SetActive(false);
        // ロック時表示
        locked.SetActive(false);
        // リーダー
        leader.SetActive(false);
        // 限界突破
        limitBreak.SetActive(false);
      }
    }

    private void DrawCard(UnknownPlayer player)
    {
      // An unowned player is drawn exactly like its master entry.
      DrawCard(player.PlayerOrigin);
    }

    private void DrawCard(IngamePlayer player)
    {
      var playerOrigin = player.PlayerOrigin;

      DrawCommon(playerOrigin);

      // Frame, season and position come from the master entry, while the name and texture are
      // drawn from the in-game player; every overlay is hidden.
      if (playerOrigin != null)
      {
        LableStyles.PlayerName(playerName, player);
        // 選手
        TextureStyles.SmallPlayerCard(card, player);
        // ステータスラベル
        status.gameObject.SetActive(false);
        // ロック時表示
        locked.SetActive(false);
        // リーダー
        leader.SetActive(false);
        // 限界突破
        limitBreak.SetActive(false);
      }
    }

    private void OnLongPress()
    {
      if (longPressAction == LongPressActions.None)
      {
        return;
      }
      var holder = GetComponent<DataHolder>();
      // An owned Player opens the popup with LongPressAction and another user's Player opens it
      // read-only. A PlayerOrigin opens the master view, and any other data, including an
      // UnknownPlayer or IngamePlayer, opens nothing.
      if (holder.Data is Player)
      {
        if ((holder.Data as Player).IsMyPlayer)
        {
          UIManager.Instance.Popup<PlayerBigCardPopup>().Open(holder.Data as Player, LongPressAction);
        }
        else
        {
          UIManager.Instance.Popup<PlayerBigCardPopup>().OpenReadOnly(holder.Data as Player, false);
        }
      }
      else if (holder.Data is PlayerOrigin)
      {
        UIManager.Instance.Popup<PlayerBigCardPopup>().Open(holder.Data as PlayerOrigin);
      }
    }
  }
}
