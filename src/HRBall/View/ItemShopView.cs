/*
 * Shop screen: Show starts the view's background music and displays its layer. The first display
 * wires three menu buttons to shop popups. The diamond shop opens through the UI manager's popup
 * lookup, and the ball and item shops open through static Open calls.
 */
using Valvador;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;
using HRBall.DataModel;
using HRBall.Layer;
using HRBall.View;
using HRBall.Popup;

namespace HRBall.View {
  public class ItemShopView : UIView {

    public void Show() {
      SoundManager.Instance.PlayBgm(BgmKey);
      ShowLayer();
    }

    protected override void OnFirstShow() {
      EventDelegate.Add(Find<UIButton>("Menu/DiamondShop").onClick, OnClickDiamondShop);
      EventDelegate.Add(Find<UIButton>("Menu/BallShop").onClick, OnClickBallShop);
      EventDelegate.Add(Find<UIButton>("Menu/ItemShop").onClick, OnClickItemShop);
    }

    private void OnClickDiamondShop() {
      UIManager.Instance.Popup<GoodsShopDiamondPopup>().Open();
    }

    private void OnClickBallShop() {
      GoodsShopBallPopup.Open();
    }

    private void OnClickItemShop() {
      ItemShopPopup.Open();
    }
  }
}
