/*
 * Shows a detail box for one item next to a tapped point. DrawItem fills in the texture, name and
 * description, puts the box at the given world y with x reset to 0, lifts it by addMove in local
 * space and clamps it under a top limit. Finally it moves the arrow to the tapped x so that it
 * points at the source.
 */
using HRBall.Common;
using HRBall.DataModel;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class EventItemDetailPopup : NGUIPopup
    {
        /// <summary>
        /// Local-space lift that is applied above the tapped point and is added again in the
        /// top-limit test.
        /// </summary>
        private Vector3 addMove = new Vector3(0, 150);

        public PopupState Open(ItemResourceInfo itemInfo, Vector3 position)
        {
            DrawItem(itemInfo, position);
            return ShowPopup();
        }

        private void DrawItem(ItemResourceInfo itemInfo, Vector3 position)
        {
            Find<UITexture>("Detail/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", itemInfo.imageSmallFileName);
            Find<UILabel>("Detail/Name").text = itemInfo.itemNameJp;
            Find<UILabel>("Detail/Des").text = itemInfo.description;
            Find<Transform>("Detail").position =
                new Vector3(0, position.y);
            Find<Transform>("Detail").localPosition += addMove;

            Vector3 nowSide = Find<Transform>("Detail").localPosition;
            // The limit is 640 minus half the frame height; e.g. a frame height of 200 gives 540,
            // so a local y of 400 (400 + 150 = 550) is pulled down to 540.
            if (nowSide.y + addMove.y > 640 - Find<UISprite>("Detail/Frame").localSize.y / 2)
            {
                Find<Transform>("Detail").localPosition =
                    new Vector3(Find<Transform>("Detail").localPosition.x,
                    640 - Find<UISprite>("Detail/Frame").localSize.y / 2);
            }

            // The world-space x follows the tapped point, and the arrow keeps its current y.
            Find<Transform>("Detail/Arrow").position = 
                new Vector3(position.x, Find<Transform>("Detail/Arrow").position.y);
        }
    }
}
