/*
 * Shows a scrollable list of in-game items with a detail panel for the selected one. Open with a
 * list binds it to the scroll panel's DataHolder. The panel creates row objects through
 * OnCreateIngameItem, which wires their clicks, and draws them through OnDrawIngameItem, which
 * dims empty items and remembers the row showing the first list entry as selectItem.
 * OnClickIngameItem moves the Select highlight from selectItem to the clicked row and fills the
 * detail panel. The parameterless Open runs a coroutine on the UIManager that downloads the item
 * list into ingameItems.
 */
using UnityEngine;
using HRBall.DataModel;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using System.Collections;
using System.Collections.Generic;

namespace HRBall.Popup
{
    public class TeamInfoIngameItemPopup : NGUIPopup
    {

        private List<IngameItem> ingameItems;
        /// <summary>
        /// Row currently highlighted; drawing sets it to the row for ingameItems[0], and each click
        /// replaces it.
        /// </summary>
        GameObject selectItem;

        public void Open ()
        {
            // Runs on UIManager rather than this component, so the coroutine does not depend on
            // this popup's object being active.
            UIManager.Instance.StartCoroutine (GetItemList ());
        }

        public PopupState Open(List<IngameItem> ingameItems)
        {
            this.ingameItems = ingameItems;
            ShowPopup ();
            Find<Valvador.Data.DataHolder>("List/Scroll/Data").Data = ingameItems;
            // Selecting selectItem right after binding relies on drawing having set it to the
            // first entry's row.
            OnClickIngameItem(selectItem);
            return state;
        }

        protected override void OnFirstShow()
        {
            Find<DataScrollPanel>("List/Scroll/Data").OnCreateItem = OnCreateIngameItem;
            Find<DataScrollPanel>("List/Scroll/Data").RenderItem = OnDrawIngameItem;
        }

        protected override void OnShow()
        {
            Find<Valvador.Data.DataHolder>("List/Scroll/Data").Data = ingameItems;
            OnClickIngameItem(selectItem);
        }

        void OnCreateIngameItem(GameObject go)
        {
            EventDelegate.Add(go.GetComponent<UIButton>().onClick, () =>
                {
                    OnClickIngameItem(go);
                });
        }

        void OnDrawIngameItem (GameObject go, System.Object value)
        {
            IngameItem ingameItem = value as IngameItem;
            // Reference comparison: only the row drawing that exact first list instance becomes
            // the default selection.
            if (ingameItems [0] == ingameItem) {
                selectItem = go;
            }

            go.GetComponent<UITexture> ().mainTexture = ResourceLoader.Instance.LoadFrom<Texture> ("item", ingameItem.resourceInfo.imageSmallFileName);
            // Items with an amount of zero or below drop to 0.3 alpha, and the button colours
            // below use alpha 77 (about 0.3 of 255) so hover and press keep the same dimmed look.
            go.GetComponent<UITexture> ().alpha = ingameItem.amount <= 0 ? 0.3f : 1f;
            go.Find<UILabel> ("Count").text = ingameItem.amount.ToString ();
            go.GetComponent<UIButton> ().defaultColor = ingameItem.amount <= 0 ? new Color32 (255, 255, 255, 77) : new Color32 (255, 255, 255, 255);
            go.GetComponent<UIButton> ().hover = go.GetComponent<UIButton>().defaultColor;
            go.GetComponent<UIButton> ().pressed = go.GetComponent<UIButton>().defaultColor;
            // Every drawn row starts unhighlighted; the click handler turns Select back on for the
            // chosen row.
            go.Find ("Select").SetActive (false);
        }

        void OnClickIngameItem(GameObject go)
        {
            IngameItem ingameItem = go.GetComponent<Valvador.Data.DataHolder> ().Data as IngameItem;
            // The previous row's highlight is turned off before moving it, so only one row shows
            // Select; this needs selectItem to be set.
            selectItem.Find ("Select").SetActive (false);
            selectItem = go;
            selectItem.Find ("Select").SetActive (true);
            Find<UITexture> ("Select/Item").mainTexture = ResourceLoader.Instance.LoadFrom<Texture> ("item", ingameItem.resourceInfo.imageSmallFileName);
            Find<UILabel> ("Select/Name").text = ingameItem.resourceInfo.itemNameJp;
            Find<UILabel> ("Select/Des").text = ingameItem.resourceInfo.description;
            Find<UILabel> ("Select/Mode").text = Localization.Get ("singleLeague_ingameitem_text02") + InGameItemMode (ingameItem.gameModes);
        }

        /// <summary>
        /// Joins the localized mode names with ", " and no trailing separator; e.g. two modes give
        /// "A, B", and an empty list gives an empty string.
        /// </summary>
        string InGameItemMode(List<GameMode> gameModes)
        {
            string enableGameModes = string.Empty;
            for (var i = 0; i < gameModes.Count; i++) {
                enableGameModes += Localization.Get (GameModeUtils.GetText (gameModes [i]));
                if (i < gameModes.Count - 1) {
                    enableGameModes += ", ";
                }
            }

            return enableGameModes;
        }

        IEnumerator GetItemList()
        {
            Loading = true;
            try {
                using (var req = HttpApi.GetItemList ()) {
                    yield return req.Send ();

                    // Reads the list stored under "ingameItems" in the response.
                    var res = req.DictPrm<List<IngameItem>> ("ingameItems");
                    ingameItems = res;
                }
            } finally {
                Loading = false;
            }
        }
    }
}
