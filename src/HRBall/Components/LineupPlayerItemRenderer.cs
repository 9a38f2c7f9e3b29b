/*
 * Draws one row of a lineup player list from a LineupPlayerListItem: the slot order, the selection
 * state and, when a player is assigned, the card, frame, name, level, growth type, position and
 * five ability values with their gains. Ability values come from the item's LineupBuilder when one
 * is set and otherwise from the player for the lineup type, so rows reflect unsaved lineup edits.
 * A long press opens a big card popup for the row's player. Also declares ListItem, the base for
 * list rows that list views mark as selected or grayed.
 */
using UnityEngine;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;
using HRBall.Popup;


namespace HRBall.Components {
    /// <summary>
    /// Row data: a null player means an empty slot, selectionText shows the selection label, and
    /// colliderEnabled false makes the row ignore taps.
    /// </summary>
    public class LineupPlayerListItem {
        public LineupType lineupType;
        public LineupBuilder lineupBuilder;
        public LineupPlayer lineupPlayer;
        public Player player;
        public bool selected;
        public bool selectionText;
        public bool colliderEnabled = true;
    }

    public class LineupPlayerItemRenderer : ListItem {
#pragma warning disable 649
        [SerializeField]
        GameObject on;
        [SerializeField]
        GameObject off;
        [SerializeField]
        UILabel order;
        [SerializeField]
        GameObject selection;
        [SerializeField]
        GameObject selectionLabel;
#pragma warning restore 649

        /// <summary>
        /// Only toggles the selection object when one is assigned; graying has no visual effect for
        /// this row.
        /// </summary>
        public override bool Selected { set { if (selection) { selection.SetActive(value); } } }
        public override bool Grayed { set {} }

        /// <summary>
        /// The value must be a LineupPlayerListItem with a lineupPlayer, because the slot order is
        /// drawn even for an empty slot.
        /// </summary>
        internal override void OnDataChange(object value) {
            var item = value as LineupPlayerListItem;
            var lineupPlayer = item.lineupPlayer;
            var player = item.player;

            // Exactly one of the filled and empty views is active.
            on.SetActive(player != null);
            off.SetActive(player == null);

            order.text = LineupOrderUtils.GetOrder(lineupPlayer.lineupOrder).ToString();

            Selected = item.selected;
            selectionLabel.SetActive(item.selectionText);
            GetComponent<Collider>().enabled = item.colliderEnabled;

            if (player != null) {
                var position = lineupPlayer.lineupPosition;

                TextureStyles.SmallPlayerCard(on.Find<UITexture>("Card"), player);
                SpriteStyles.PlayerSmallFrame(on.Find<UISprite>("Grade/Sprite"), player.PlayerOrigin);
                LableStyles.PlayerName(on.Find<UILabel>("Name"), player);

                on.Find<UILabel>("Level").Text("Lv.{0}", player.level);
                on.Find<UILabel>("GrowthType").Text(player.growthType.ToLocalizedString());
                // Falls back to "-" when the position has no localized text.
                on.Find<UILabel>("Position/Label").text = position.ToLocalizedString(true) ?? "-";
                // The background style depends on whether the player fits the slot position.
                SpriteStyles.PositionBg(on.Find<UISprite>("Position"), position.IsFit(player));

                var ability = on.Find("Ability");
                // The first five ability types for the player's main position are shown in order,
                // under child objects named "1" to "5", so the list must hold at least five.
                var abilityTypes = PlayerAbilityTypeUtils.AllAbilities(player.PlayerOrigin.mainPosition);

                for (int index = 1; index <= 5; index++) {
                    var abilityType = abilityTypes[index - 1];
                    int original;
                    int abilityValue;

                    // Builder values include the effects of the lineup being edited; without a
                    // builder the player's own values for the lineup type are used.
                    if (item.lineupBuilder == null) {
                        original = abilityType.GetValue(player.GetDefaultAbility(item.lineupType));
                        abilityValue = abilityType.GetValue(player.GetLineupAbility(item.lineupType));
                    } else {
                        original = abilityType.GetValue(item.lineupBuilder.GetDefaultAbility(player));
                        abilityValue = abilityType.GetValue(item.lineupBuilder.GetLineupAbility(player));
                    }

                    SpriteStyles.TableCell2(ability.Find<UISprite>("{0}", index), player.IsBatter);
                    ability.Find<UILabel>("{0}/Value", index).text = abilityValue.ToString();
                    // The gain shows only when the lineup value beats the default; for example, a
                    // default of 60 and a lineup value of 64 shows "(+4)".
                    ability.Find("{0}/Increment", index).SetActive(abilityValue > original);
                    ability.Find<UILabel>("{0}/Increment", index).text = string.Format("(+{0})", abilityValue - original);
                }
            }
        }

        void OnLongPress() {
            // Reads the row data from the DataHolder, since the renderer keeps no copy of the item
            // from OnDataChange.
            var item = GetComponent<DataHolder>().Data as LineupPlayerListItem;

            if (item != null) {
                UIManager.Instance.Popup<PlayerBigCardPopup>().Open(item.player, PlayerRenderer.LongPressActions.UnreleasableBigCard);
            }
        }
    } // class LineupPlayerItemRenderer

    /// <summary>
    /// PlayerCardListView's default drawing sets Selected through this base, so each list item
    /// object needs a ListItem component.
    /// </summary>
    public abstract class ListItem : DataRenderer {
        public abstract bool Selected { set; }
        public abstract bool Grayed { set; }
    } //class ListItem
} //namespace HRBall.Components
