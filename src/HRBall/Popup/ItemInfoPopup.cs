/*
 * Opens a speech-bubble popup beside a given widget that describes one minigame reward: its icon,
 * name, description, and either a target score or a fixed bonus text. Open stores the mode and the
 * selection, places the popup and its arrow against the widget, and fills the labels before
 * showing the layer.
 */
using Valvador;
using Valvador.NGUI;
using UnityEngine;
using HRBall;
using HRBall.DataModel;

namespace HRBall.Popup
{
    /// <summary>各レベルの情報ポップアップ </summary>
    public class ItemInfoPopup : NGUIPopup
    {

        /// <summary>Arrowのデフォルト位置X </summary>
        [SerializeField]
        private float arrowMinX;
        /// <summary>ArrowのMAX位置X</summary>
        [SerializeField]
        private float arrowMaxX;

        // ポップアップ状態
        public Valvador.UI.PopupState Open(MiniGameMode mode, MiniGameSelectedReward selected, UIWidget widget)
        {
            this.mode = mode;
            this.selected = selected;

            SetArrowPosition(widget);
            SetInfo();
            ShowLayer();
            return state;
        }

        /// <summary>
        /// ポップアップの表示位置変更
        /// </summary>
        /// <param name="widget">ポップアップが表示される位置</param>
        private void SetArrowPosition(UIWidget widget)
        {

            UnityEngine.Transform transform = this.Find<UnityEngine.Transform>("Popup");
            UnityEngine.Transform arrow = this.Find<UnityEngine.Transform>("Popup/Arrow");

            // 吹き出し先をウィジェット上辺の中間地点と中心の間に
            Vector3[] corners = widget.worldCorners;
            // The target point is the midpoint of the widget's top edge (NGUI world corners 1 and
            // 2). It is then moved to 70% of the way from the widget's center toward that
            // midpoint.
            Vector3 t = Vector3.Lerp(corners[1], corners[2], 0.5f);
            t = Vector3.Lerp(widget.worldCenter, t, 0.7f);

            // 吹き出しのY位置を吹き出し先と同じにする
            transform.localPosition = Vector3.zero;
            arrow.localPosition = Vector3.zero;
            // Both transforms are zeroed first so that arrow.position is read from a known start.
            // The popup's world Y is then set from the gap between the target and that arrow Y,
            // with world X at 0.
            transform.position = new Vector3(0, t.y - arrow.position.y, 0);

            // This is the target in the arrow's local space; only its x is used to slide the arrow
            // sideways.
            Vector3 a = arrow.worldToLocalMatrix.MultiplyPoint(t);
            if (a.x < arrowMinX)
            {
                // Arrow位置がminを下回ったのでずらす
                Vector3 p = transform.localPosition;
                // The arrow is pinned at its minimum and the popup moves by the overshoot instead.
                // For example, with arrowMinX -100 and a.x -150, the popup moves by -50 and the
                // arrow sits at -100.
                transform.localPosition = new Vector3(p.x + a.x - arrowMinX, p.y, p.z);
                arrow.localPosition = new Vector3(arrowMinX, 0, 0);
            }
            else if (a.x > arrowMaxX)
            {
                // Arrow位置がmaxを上回ったのでずらす
                Vector3 p = transform.localPosition;
                transform.localPosition = new Vector3(p.x + a.x - arrowMaxX, p.y, p.z);
                arrow.localPosition = new Vector3(arrowMaxX, 0, 0);
            }
            else
            {
                // そのままの位置で大丈夫
                arrow.localPosition = new Vector3(a.x, 0, 0);
            }
        }

        /// <summary>情報設定</summary>
        private void SetInfo()
        {
            this.Find<UITexture>("Popup/Frame/Icon").mainTexture =
                SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("item", this.selected.reward.item.resourceInfo.imageSmallFileName);

            if (this.selected.diff != MiniGameDifficultyEnum.BONUS)
            {
                // Non-bonus rewards show the target score with group separators ("N0"), such as
                // 12345 shown as 12,345 under a comma culture.
                this.Find<UILabel>("Popup/Frame/Score").text = string.Format(Localization.Get("mini_reward_text16"), this.selected.reward.targetScore.ToString("N0"));
            }
            else
            {
                // Bonus rewards show no score, and the fixed text depends on whether the mode is
                // GiftCard.
                this.Find<UILabel>("Popup/Frame/Score").text = this.mode == MiniGameMode.GiftCard ? Localization.Get("mini_reward_text18") : Localization.Get("mini_reward_text14");
            }
            this.Find<UILabel>("Popup/Frame/Name").text = this.selected.reward.item.resourceInfo.itemNameJp;
            this.Find<UILabel>("Popup/Frame/Description").text = this.selected.reward.item.resourceInfo.description;
        }

        /// <summary>選択状態</summary>
        private DataModel.MiniGameSelectedReward selected;
        /// <summary>ミニゲームモード</summary>
        private DataModel.MiniGameMode mode;

    }
}
