/*
 * Base class for skill tooltips that point at a UI widget. Open places the Popup frame and its
 * Arrow next to the widget and shows the popup, and subclasses fill Icon, Name, Level and
 * Description in their OnShow.
 */
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    using DataModel;

    public abstract class PlayerSkillPopup : NGUIPopup
    {
        /// <summary>
        /// Local x range the arrow may take inside the frame; past either end, the frame moves
        /// instead of the arrow.
        /// </summary>
        [SerializeField]
        private float arrowMinX;
        [SerializeField]
        private float arrowMaxX;
        
        protected PopupState Open(UIWidget widget)
        {
            Transform pop = Find<Transform>("Popup");
            Transform arrow = Find<Transform>("Popup/Arrow");
            Vector3[] corners = widget.worldCorners;
            // The target starts at the midpoint of the widget's top edge (NGUI corners 1 and 2),
            // then moves to 70% of the way from the widget's centre toward that point.
            Vector3 posInWorld = Vector3.Lerp(corners[1], corners[2], 0.5f);
            posInWorld = Vector3.Lerp(widget.worldCenter, posInWorld, 0.7f);
            pop.localPosition = arrow.localPosition = Vector3.zero;
            pop.position = new Vector3(0, posInWorld.y - arrow.position.y);
            Vector3 posInLocal = arrow.worldToLocalMatrix.MultiplyPoint(posInWorld);
            // E.g. with arrowMinX -200 and the target at local x -260, the frame shifts by -60 and
            // the arrow is pinned at -200.
            if (posInLocal.x < arrowMinX)
            {
                Vector3 localPosition = pop.localPosition;
                pop.localPosition = new Vector3(localPosition.x + posInLocal.x - arrowMinX, localPosition.y, localPosition.z);
                arrow.localPosition = new Vector3(arrowMinX, 0, 0);
            }
            else if (posInLocal.x > arrowMaxX)
            {
                Vector3 localPosition = pop.localPosition;
                pop.localPosition = new Vector3(localPosition.x + posInLocal.x - arrowMaxX, localPosition.y, localPosition.z);
                arrow.localPosition = new Vector3(arrowMaxX, 0, 0);
            }
            else
            {
                arrow.localPosition = new Vector3(posInLocal.x, 0, 0);
            }
            return ShowPopup();
        }

        protected UISprite Icon { get { return Find<UISprite>("Popup/Frame/Icon"); } }

        protected string Name { set { Find<UILabel>("Popup/Frame/Name").text = value; } }

        protected string Level { set { Find<UILabel>("Popup/Frame/Level").text = value; } }

        protected string Description { set { Find<UILabel>("Popup/Frame/Description").text = value; } }
    }
}
