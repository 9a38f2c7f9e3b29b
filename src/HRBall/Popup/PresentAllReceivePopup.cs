/*
 * Lists all items received at once, one label per item, and while the tutorial is unfinished lets
 * the tutorial overlay target the OK button.
 */
using HRBall.DataModel;
using Valvador.NGUI;
using Valvador.UI;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
    public class PresentAllReceivePopup : NGUIPopup
    {
        public PresentAllReceivePopup()
      : base()
    {
    }

        public Valvador.UI.PopupState Open(List<Item> items)
        {
            ShowLayer();

            // The list is filled after the layer is shown, and the scroll is reset so it starts at
            // the top.
            this.Find<Valvador.Data.DataHolder>("List/Scroll/Data").Data = items;
            Find<UIScrollView>("List/Scroll").ResetPosition();

            // The tutorial popup is opened only if it is not already active; in both cases the OK
            // collider is added as its touch target.
            if (CommonData.user.tutorialStep != TutorialStep.FINISH)
            {
                TutorialPopup popup = UIManager.Instance.Popup<TutorialPopup>();
                if (!TutorialPopup.IsActive)
                    popup.Open();
                popup.AddTouch(this.Find<BoxCollider>("OK"));
            }
            return state;
        }

        protected override void OnFirstShow()
        {
            Find<Valvador.NGUI.DataScrollPanel>("List/Scroll/Data").RenderItem = new Valvador.Data.DataPanel.RenderItemDelegate(this.DrawLabel);
        }

        private void DrawLabel(GameObject go, object value)
        {
            Item resource = value as Item;
            // ASSET items show the amount after a space, such as "Name 100"; other items use "x",
            // such as "Name x3".
            if (resource.itemType == "ASSET")
                go.GetComponent<UILabel>().text = resource.resourceInfo.itemNameJp + string.Format(" {0}", resource.amount);
            else
                go.GetComponent<UILabel>().text = resource.resourceInfo.itemNameJp + string.Format(" x{0}", resource.amount);
        }
    }
}
