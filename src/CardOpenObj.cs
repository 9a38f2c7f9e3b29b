/*
 * Controls one card object in a reveal. Init stores the player and two callbacks, binds the player
 * to the Slot's DataHolder, and turns the NEW mark on the first time only. ShowCardFront and
 * FinishPositionAnimation pass the card's GameObject back through those callbacks, running
 * onLastIndexObjFinish first when it is set. Skip puts the card straight into its final pose, and
 * StampEffect shows a grade-dependent effect for one second.
 */
using UnityEngine;
using System.Collections;
using HRBall.DataModel;
using System;
using HRBall.Components;
using System.Collections.Generic;
using Valvador.Data;

public class CardOpenObj : MonoBehaviour
{
    /// <summary>
    /// Lives on the instance, so reusing this object for a later draw does not turn the NEW flag on
    /// again.
    /// </summary>
    private bool isFirstView = true;

    private Action<GameObject> onFinishAnimation;

    private Action<GameObject> onShowCardFront;

    private Player player;

    /// <summary>
    /// Init does not set this, so callers assign it separately. It fires before onFinishAnimation.
    /// </summary>
    public Action onLastIndexObjFinish = null;

    public void Init(Player player, Action<GameObject> onFinishAnimation, Action<GameObject> onShowCardFront)
    {
        this.player = player;
        this.onFinishAnimation = onFinishAnimation;
        this.onShowCardFront = onShowCardFront;


        // NEW 최초에만
        if (isFirstView)
        {
            transform.Find("Slot").GetComponent<PlayerCardSlot>().Card.PlayerNewStatusVisible = true;
            isFirstView = false;
        }
        transform.Find("Slot").GetComponent<DataHolder>().Data = player;
    }

    /// <summary>
    /// Moves the card 800 units left of originPosition, stops its Animation and resets its scale.
    /// The PlayerSmallCard(Clone) child must exist.
    /// </summary>
    public void Skip(Vector3 originPosition)
    {
        transform.Find("Back").gameObject.SetActive(false);
        transform.Find("PlayerSmallCard(Clone)").gameObject.SetActive(true);
        transform.Find("PlayerSmallCard(Clone)").localPosition = new Vector3(-68, 92, 0);
        
        transform.localPosition = new Vector3(originPosition.x-800, originPosition.y, 0);
        GetComponent<Animation>().Stop();
        transform.localScale = new Vector3(1, 1, 1);
    }

    public Player GetCardObjPlayer()
    {
        return player;
    }

    public void ShowCardFront()
    {
        if(onShowCardFront != null)
        {
            onShowCardFront(gameObject);
        }
    }

    private void PlayFrontSound()
    {
        SoundManager.Instance.PlaySoundByKey("GACHA_PARADE_03");
    }

    public void FinishPositionAnimation()
    {
        if(onLastIndexObjFinish != null)
        {
            onLastIndexObjFinish();
        }

        if (onFinishAnimation != null) onFinishAnimation(gameObject);
    }

    /// <summary>
    /// Reads the grade of the player stored by Init, so Init must run first.
    /// </summary>
    public void StampEffect()
    {
        StartCoroutine(StartStampEffect(player.PlayerOrigin.grade));
    }

    /// <summary>
    /// HERO and above use effect 005 and lower grades 003; after one second both are switched off,
    /// whichever was shown.
    /// </summary>
    private IEnumerator StartStampEffect(PlayerGrade grade)
    {
        if (grade >= PlayerGrade.HERO) transform.Find("fx_orderCardSel_005").gameObject.SetActive(true);
        else transform.Find("fx_orderCardSel_003").gameObject.SetActive(true);

        yield return new WaitForSeconds(1);

        transform.Find("fx_orderCardSel_003").gameObject.SetActive(false);
        transform.Find("fx_orderCardSel_005").gameObject.SetActive(false);
    }
}
