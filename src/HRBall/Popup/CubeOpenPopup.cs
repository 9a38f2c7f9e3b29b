/*
 * Shows the items received from a cube. Open stops the BGM, resets the view, lays out and fills
 * the item grid, and starts the Cube_01 animation. CubeEffect's onShow2D fades in the grid and
 * close button, and its onFinished hides the cube effect; Skip calls both directly. When Open gets
 * a null list, the grid is filled from the testAsset JSON instead.
 */
using HRBall.Components;
using HRBall.DataModel;
using Valvador.Data;
using Valvador.LitJson;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
    public class CubeOpenPopup : NGUIPopup
    {
        /// <summary>
        /// Parsed with LitJson as a List&lt;Item&gt; whenever Open receives null.
        /// </summary>
        public TextAsset testAsset;

        [SerializeField]
        private Animation cubeAni;
        private CubeEffect cubeEffect;

        /// <summary>
        /// ResetPopup runs first so the grid and close button start at alpha 0. With a null list
        /// the JSON is parsed twice, once for the layout and once for the grid data.
        /// </summary>
        public PopupState Open(List<Item> items, bool isAllReceived = false)
        {
            SoundManager.Instance.StopBgm();
            ResetPopup(isAllReceived);
            ShowLayer();
            SetGridIndex(items == null ? JsonMapper.ToObject<List<Item>>(testAsset.text) : items);
            if (items != null)
                Find<DataHolder>("ItemGrid/Grid/Data").Data = items;
            else
                Find<DataHolder>("ItemGrid/Grid/Data").Data = JsonMapper.ToObject<List<Item>>(testAsset.text);
            // Runs after the data is set so the scroll view fits the new content.
            Find<UIScrollView>("ItemGrid/Grid").ResetPosition();
            Play();
            return state;
        }

        protected override void OnFirstShow()
        {
            cubeEffect = Find<CubeEffect>("fx_cubeEff/fx_cubeEff_01");
            if (cubeEffect != null)
            {
                cubeEffect.onShow2D = On2DUIShowEvent;
                cubeEffect.onFinished = OnAnimationFinished;
            }

            Find<DataGridPanel>("ItemGrid/Grid/Data").RenderItem = OnDrawGridItem;
            Find<UITexture>("Bg").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("background", "com_bg_005");
        }

        /// <summary>
        /// More than four items get a top-pivoted layout that starts at the top. Four or fewer are
        /// centred, with a 27-unit offset on the data, the grid and its clip. For example, 5 items
        /// take the Top branch and 3 take the Center branch.
        /// </summary>
        private void SetGridIndex(List<Item> items)
        {
            if(items.Count > 4)
            {
                Find<Transform>("ItemGrid/Grid/Data").localPosition = new Vector3(0, 339);
                Find<Transform>("ItemGrid/Grid").localPosition = Vector2.zero;
                Find<UIPanel>("ItemGrid/Grid").clipOffset = Vector2.zero;
                Find<UIGrid>("ItemGrid/Grid/Data").pivot = UIWidget.Pivot.Top;
                Find<UIScrollView>("ItemGrid/Grid").contentPivot = UIWidget.Pivot.Top;
            }
            else
            {
                Find<Transform>("ItemGrid/Grid/Data").localPosition = new Vector3(0, -27);
                Find<Transform>("ItemGrid/Grid").localPosition = new Vector2(0, 27);
                Find<UIPanel>("ItemGrid/Grid").clipOffset = new Vector2(0, -27);
                Find<UIGrid>("ItemGrid/Grid/Data").pivot = UIWidget.Pivot.Center;
                Find<UIScrollView>("ItemGrid/Grid").contentPivot = UIWidget.Pivot.Center;
            }
        }

        private void OnClickClose(GameObject sender)
        {
            SoundManager.Instance.PlayBgmReplay();
            Close();
        }

        /// <summary>
        /// Installed as the DataGridPanel's RenderItem, so value must be an Item. An ASSET item
        /// shows its amount as a plain number, for example "Name 3"; any other type shows "Name
        /// x3".
        /// </summary>
        private void OnDrawGridItem(GameObject go, object value)
        {
            Item item = value as Item;
            if (item.resourceInfo.imageSmallFileName != null)
                go.Find<UITexture>("Item").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", item.resourceInfo.imageSmallFileName);
            else
                go.Find<UITexture>("Item").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", item.resourceInfo.imageSmallFileName);

            go.Find<UILabel>("Name").text = item.itemType == "ASSET" ? item.resourceInfo.itemNameJp + string.Format(" {0}", item.amount) : item.resourceInfo.itemNameJp + string.Format(" x{0}", item.amount);
            go.Find<UILabel>("Desc").text = item.resourceInfo.description;
            go.Find<UITexture>(string.Empty).mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("background", "bg_cube_pannel");
        }
        
        /// <summary>
        /// isAllReceived only toggles the grid's Label.
        /// </summary>
        private void ResetPopup(bool isAllReceived)
        {
            Find("Close").SetActive(false);
            Find("2D").SetActive(false);
            Find("fx_cubeEff").SetActive(true);

            Find("Blur").SetActive(true);
            Find<UIWidget>("ItemGrid").alpha = 0;
            Find<UISprite>("Close").alpha = 0;

            Find("ItemGrid/Label").SetActive(isAllReceived);
        }

        /// <summary>
        /// Stops a running animation first so Cube_01 starts over instead of continuing.
        /// </summary>
        private void Play()
        {
            if(cubeAni.isPlaying)
            {
                cubeAni.Stop();
            }

            cubeAni.Play("Cube_01");
        }
        
        /// <summary>
        /// Calls the same two handlers CubeEffect fires, finish before show, so a skip reaches the
        /// same end state.
        /// </summary>
        public void OnClickSkip(GameObject sender)
        {
            OnAnimationFinished();
            On2DUIShowEvent();
        }

        /// <summary>
        /// TweenAlpha.Begin fades from the current alpha, which ResetPopup set to 0, up to 1 over
        /// one second.
        /// </summary>
        private void On2DUIShowEvent()
        {
            Find("Blur").SetActive(false);
            Find("ItemGrid").SetActive(true);
            Find("Close").SetActive(true);
            TweenAlpha.Begin(Find("ItemGrid"), 1, 1);
            TweenAlpha.Begin(Find("Close"), 1, 1);
        }
        
        private void OnAnimationFinished()
        {
            Find("fx_cubeEff").SetActive(false);
        }
    }
}
