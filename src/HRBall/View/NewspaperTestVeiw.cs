/*
 * Shows a test view whose Play button restarts the "Newspapaer" animation state from its beginning
 * on layer 0. The Animator lookup and the button binding happen on first show.
 */
using UnityEngine;
using Valvador.UI;

namespace HRBall.View
{
    public class NewspaperTestVeiw : UIView
    {
        private Animator paperAni;

        public void Show()
        {
            ShowLayer();
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Add(Find<UIButton>("PlayBtn").onClick, OnClick_PlayBtn);
            paperAni = GetComponent<Animator>();
            
        }

        private void OnClick_PlayBtn()
        {
            paperAni.Play("Newspapaer", 0, 0);
        }

        public void NewsPapaerAniEnd()
        {
        }
    }
}
