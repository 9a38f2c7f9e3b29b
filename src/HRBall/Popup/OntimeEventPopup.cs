/*
 * Shows a grid of items, each with an icon, a name and an "x{amount}" label. Open first hides
 * every pooled row, then shows the popup and renders the list, reusing row objects by index. New
 * rows are built from prefab only when the list is longer than any list shown before. Rows past
 * the end of the current list stay hidden, and the grid is repositioned once after all rows are
 * filled.
 */
using Valvador.Data;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using HRBall.Common;

namespace HRBall.Popup
{
    public class OntimeEventPopup : NGUIPopup
    {
        /// <summary>
        /// Row template that is instantiated under the Grid node.
        /// </summary>
        public GameObject prefab;

        /// <summary>
        /// The pool grows but never shrinks, and index i maps to the same row object on every open.
        /// </summary>
        private List<GameObject> itemPool = new List<GameObject>();
        private List<DataModel.Item> backup;

        public PopupState Open(List<DataModel.Item> items)
        {
            ResetGrid();
            ShowPopup();
            RenderPopup(items);

            return state;
        }

        private void RenderPopup(List<DataModel.Item> items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                var go = GetItemObj(i);

                UIUtils.Find<UITexture>(go, "Item", i + 1).mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", item.resourceInfo.imageSmallFileName);
                UIUtils.Find<UILabel>(go, "Name", i + 1).text = item.resourceInfo.itemNameJp;
                // e.g. an amount of 3 shows "x3".
                UIUtils.Find<UILabel>(go, "Amount", i + 1).text = string.Format("x{0}", item.amount);
                UIUtils.Find<UITexture>(go, string.Empty).mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("background", "bg_cube_pannel");
                go.SetActive(true);
            }
            // Runs once after all rows are active, so the grid lays them out together.
            this.Find<UIGrid>("Grid").Reposition();
        }

        private GameObject GetItemObj(int index)
        {
            if (itemPool == null)
            {
                itemPool = new List<GameObject>();
            }
            // Indices arrive in order from 0, so each miss adds exactly one row at position index;
            // e.g. with 2 pooled rows, index 2 creates the third.
            if (itemPool.Count < (index + 1))
            {
                GameObject go = NGUITools.AddChild(Find("Grid"), prefab);
                itemPool.Add(go);
                return itemPool[index];
            }
            else
            {
                return itemPool[index];
            }
        }

        private void ResetGrid()
        {
            if (itemPool != null)
            {
                itemPool.ForEach(p => p.SetActive(false));
            }
        }
    }
}
