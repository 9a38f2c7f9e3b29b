/*
 * Runs the gacha opening popup. Open resets the panels, stores the drawn players and prepares
 * either CardOpenAniController for several cards or GachaBigCardRenderPage for one. Start slides
 * the start button away, and when that tween ends ChipAnimationStart plays the box animation.
 * CardChipEffect's onFinished then calls OnAnimationFinished, which starts the multi-card reveal
 * or shows the big card. Skip cuts to the end of whichever path isMultiSelect chose.
 */
using HRBall.Components;
using HRBall.DataModel;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
    public class CardOpenPopup : NGUIPopup
    {
        [SerializeField]
        private UnityEngine.Gradient graTest;

        [SerializeField]
        private Animator aniCardModel;

        private CardChipEffect cardChipComp;
        /// <summary>
        /// Set by InitPopup from the player count and read by OnAnimationFinished and OnClickSkip.
        /// </summary>
        private bool isMultiSelect;

        private List<UnityEngine.Vector3> cardOriginPosition = new List<UnityEngine.Vector3>();

        private List<Player> playerList;

        /// <summary>
        /// Expects a non-empty list, because InitPopup reads playerList[0] for a single card.
        /// ResetPopup runs before InitPopup so the panels are hidden and the big-card effects
        /// cleared before new data arrives.
        /// </summary>
        public PopupState Open(List<Player> playerList, ItemResourceInfo info)
        {
            SoundManager.Instance.PlayBgm("BGM_INTRO");
            ResetPopup();
            this.playerList = playerList;
            InitPopup(playerList);
            SetCardChipTexture(info);
            ShowLayer();
            return state;
        }

        private void ResetPopup()
        {
            Find("SkipBtn").SetActive(false);
            Find("CardAniPanel").SetActive(false);
            Find("BigCardPanel").SetActive(false);
            Find("Blur").SetActive(true);
            // Undoes the slide-out from OnClickStartBtn, which tweens the button to (1500, 0, 0).
            Find<Transform>("StartBlur/StartBtn").localPosition = Vector3.zero;

            Find("StartBlur/Label").SetActive(true);
            HideCloseBtn();

            Find<GachaBigCardRenderPage>("BigCardPanel").ResetEffect();
        }

        private void HideCloseBtn()
        {
            Find<UILabel>("BigCardLabel").alpha = 0;
            Find<UISprite>("Close").alpha = 0;

            Find("BigCardLabel").SetActive(false);
            Find("Close").SetActive(false);
        }

        /// <summary>
        /// Wires the card backs, the chip-effect finish callback and the background. Without a
        /// CardChipEffect, no finish callback is set.
        /// </summary>
        protected override void OnFirstShow()
        {
            SetCardBackTexture();

            cardChipComp = Find<CardChipEffect>("CardModelObj/AniCamera");
            if (cardChipComp != null)
            {
                cardChipComp.onFinished = OnAnimationFinished;
            }
            
            Find<UITexture>("Bg").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("background", "com_bg_005");
        }

        /// <summary>
        /// The texture is loaded under the file name prefixed with 3d_ and applied to both the
        /// start button's chip and the box model's chip.
        /// </summary>
        private void SetCardChipTexture(ItemResourceInfo info)
        {
            if(ResourceLoader.Instance.LoadFrom<Texture>("common", info.imageSmallFileName) != null)
            {
                Find<MeshRenderer>("StartBlur/StartBtn/StartChip").material.mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("common", "3d_" + info.imageSmallFileName);
                Find<MeshRenderer>("CardModelObj/gachabox_appear/chip").material.mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("common", "3d_" + info.imageSmallFileName);
            }
            else
            {
                Find<MeshRenderer>("StartBlur/StartBtn/StartChip").material.mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("common", "3d_" + info.imageSmallFileName);
                Find<MeshRenderer>("CardModelObj/gachabox_appear/chip").material.mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("common", "3d_" + info.imageSmallFileName);
            } 
        }

        /// <summary>
        /// For example, 1 player goes to the big-card page, and 2 or more go to CardAniPanel.
        /// </summary>
        private void InitPopup(List<Player> playerList)
        {
            if(playerList.Count > 1)
            {
                isMultiSelect = true;
                Find<CardOpenAniController>("CardAniPanel").Init(playerList);
            }
            else
            {
                isMultiSelect = false;
                Find<GachaBigCardRenderPage>("BigCardPanel").Init(playerList[0]);
            }
        }

        /// <summary>
        /// Shows the box model and starts gachabox_ani on its Animator.
        /// </summary>
        public void Play(bool isMultiSelect)
        {
            Find("CardModelObj").SetActive(true);
            aniCardModel.Play("gachabox_ani");
        }

        /// <summary>
        /// The single-card Show receives two callbacks: one hides Blur, and the other calls
        /// PlayBgmReplay and closes.
        /// </summary>
        private void OnAnimationFinished()
        {
            Find("CardModelObj").SetActive(false);

            if (isMultiSelect)
            {
                Find<CardOpenAniController>("CardAniPanel").PlayAnimation();
            }
            else
            {
                Find<GachaBigCardRenderPage>("BigCardPanel").Show(
                    ()=> 
                    {
                        Find("Blur").SetActive(false);
                    }, 
                    ()=> 
                    {
                        SoundManager.Instance.PlayBgmReplay();
                        Close();
                    });
            }
        }

        public override void Close()
        {
            SoundManager.Instance.PlayBgmReplay();
            base.Close();
        }

        /// <summary>
        /// The sender must carry a DataHolder whose Data is a Player; otherwise player is null.
        /// </summary>
        public void OnClickPlayer(GameObject sender)
        {
            Player player = sender.GetComponent<DataHolder>().Data as Player;
            UIManager.Instance.Popup<PlayerBigCardPopup>().OpenReadOnly(player, false);
        }

        /// <summary>
        /// NGUI calls ChipAnimationStart by name on this GameObject when the tween finishes, so
        /// renaming that method breaks the start flow.
        /// </summary>
        public void OnClickStartBtn(GameObject sender)
        {
            TweenPosition tp = TweenPosition.Begin(Find("StartBlur/StartBtn"), 0.3f, new Vector3(1500, 0, 0));
            tp.eventReceiver = gameObject;
            tp.callWhenFinished = "ChipAnimationStart";
        }

        private void ChipAnimationStart()
        {
            Find("StartBlur/Label").SetActive(false);
            // Passes the same test InitPopup used for isMultiSelect.
            Play(playerList.Count > 1);
            Find("SkipBtn").SetActive(true);
        }

        /// <summary>
        /// Hides the box model and blur before handing off, so a skip during the box animation also
        /// ends it on screen.
        /// </summary>
        public void OnClickSkip(GameObject sender)
        {
            StopAllCoroutines();
            Find("CardModelObj").SetActive(false);
            Find("Blur").SetActive(false);
            Find("BigCardLabel").SetActive(true);
            Find("SkipBtn").SetActive(false);

            if (isMultiSelect)
            {
                Find<CardOpenAniController>("CardAniPanel").SkipAnimation();
            }
            else
            {
                Find<GachaBigCardRenderPage>("BigCardPanel").SkipBigCardAnimation(() => 
                {
                    SoundManager.Instance.PlayBgmReplay();
                    Close();
                });
            }
        }

        /// <summary>
        /// Fills all ten slot backs regardless of draw size, matching the ten slots ResetEffect
        /// handles.
        /// </summary>
        private void SetCardBackTexture()
        {
            for (int i = 0; i < 10; i++)
            {
                Find<UITexture>("CardAniPanel/Slot{0:00}/Back", i + 1).mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("common", "gacha_scard");
            }
        }

        private void OnClickClosePopup(GameObject sender)
        {
            SoundManager.Instance.PlayBgmReplay();
            Close();
        }
    }
}
