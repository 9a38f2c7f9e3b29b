/*
 * Shows one named guide, picked from the children of the "Guide" object, and lets the user page
 * through that guide's child pages with the Prev and Next buttons. Open stores the guide name and
 * shows the popup. OnFirstShow sets the atlas replacements and button handlers once. OnShow shows
 * only the matching guide, counts its pages, sets the dim tint and starts at page 1. SetPage is
 * shared by both buttons and keeps page, totalPages and the controls in step.
 */
using UnityEngine;
using Valvador;
using Valvador.UI;
using Valvador.NGUI;
using Valvador.Resource;

namespace HRBall.Popup
{
    public class GuidePopup : NGUIPopup
    {
        private string  guideName;
        private int     page;
        private int     totalPages;


        public PopupState Open(string guideName)
        {
            // Set first because OnShow reads it to decide which guide child stays active.
            this.guideName = guideName;
            return ShowPopup();
        }

        protected override void OnFirstShow()
        {
            Find<UIAtlas>("AtlasGuide1").replacement = (SingletonMonoBehaviour<ResourceLoader>.Instance.GetComponentFrom<UIAtlas>("guide", "guide1"));
            Find<UIAtlas>("AtlasGuide7").replacement = (SingletonMonoBehaviour<ResourceLoader>.Instance.GetComponentFrom<UIAtlas>("guide", "guide7"));

            EventDelegate.Set(Find<UIButton>("Prev").onClick, OnClickPrev);
            EventDelegate.Set(Find<UIButton>("Next").onClick, OnClickNext);
        }

        protected override void OnShow()
        {
            var root = Find<Transform>("Guide");

            var count = root.childCount;
            // Every child except the one whose name equals guideName is deactivated, so exactly
            // the requested guide is visible when one matches.
            for (var i = 0; i < count; ++i)
            {
                var child = root.GetChild(i);
                child.gameObject.SetActive(child.name == guideName);
            }

            // Each direct child of the chosen guide is one page, so the page count is its child
            // count.
            totalPages = Find<Transform>("Guide/{0}", guideName).childCount;

            // HRDerby and SODerby use a lighter dim (alpha 190 of 255); every other guide uses
            // 230.
            switch (guideName)
            {
                case "HRDerby":
                case "SODerby":
                    Find<UISprite>("Dim").color = new Color32(0xff, 0xff, 0xff, 190);
                    break;

                default:
                    Find<UISprite>("Dim").color = new Color32(0xff, 0xff, 0xff, 230);
                    break;
            }

            // Each show restarts at the first page, whatever page was open before.
            SetPage(1);
        }

        private void SetPage(int page)
        {
            if (totalPages > 0)
            {
                var root        = Find<Transform>("Guide/{0}", guideName);
                // Pages are 1-based and clamped, so out-of-range steps from the buttons are
                // harmless: with 3 pages, SetPage(4) gives 3 and SetPage(0) gives 1.
                this.page       = Mathf.Clamp(page, 1, totalPages);
                var childCount  = totalPages;
                for (var i = 0; i < childCount; ++i)
                {
                    // Child i is page i+1, so page 2 activates only child index 1.
                    root.GetChild(i).gameObject.SetActive(this.page == i+1);
                }
                Find<UILabel>("Page").Text("{0}/{1}", this.page, totalPages);
                Find("Page").SetActive(true);

                // Prev is hidden on the first page and Next on the last; a one-page guide shows
                // neither.
                Find("Prev").SetActive(this.page > 1);
                Find("Next").SetActive(this.page < totalPages);
            }
            else
            {
                // A guide with no pages hides the counter and both buttons, and page keeps its old
                // value.
                Find("Page").SetActive(false);
                Find("Prev").SetActive(false);
                Find("Next").SetActive(false);
            }
        }

        private void OnClickPrev()
        {
            SetPage(page - 1);
        }

        private void OnClickNext()
        {
            SetPage(page + 1);
        }
    }
}
