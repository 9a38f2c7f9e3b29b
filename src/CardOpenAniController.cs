/*
 * Drives the multi-card reveal for a draw. Init stores the drawn players, picks an opening clip,
 * sorts the players into three grade groups and picks the strongest one for a possible big card.
 * It hands that data to the "AnimationType" child and resets all ten slots. PlayAnimation then
 * shows a card back for each player and plays the chosen clip, and OnFinishAnimationEvent passes
 * control to the effect child. SkipAnimation jumps the clip forward and tells the child to skip;
 * SkipNShowFinishEffect turns every card face up and then calls FinishCardAnimation to reveal the
 * close controls. Init must run before PlayAnimation or SkipAnimation, because both read
 * playerList and playOpenAnimationType.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Valvador.UI;
using HRBall.Popup;
using HRBall.DataModel;

public class CardOpenAniController : UILayer
{
    public TextAsset gachaText;

    /// <summary>
    /// Set by Init. Its count decides the opening clip and how many slots PlayAnimation prepares.
    /// </summary>
    protected List<Player> playerList = null;

    /// <summary>
    /// Pairs a player with its position in the drawn list. index + 1 is the slot number used in
    /// paths such as Slot01.
    /// </summary>
    public class DevidedPlayer
    {
        public int index;
        public Player player;
    }  

    /// <summary>
    /// The bundle handed to the effect child: the full list, the three grade groups built by
    /// DevidePlayerList, and the big-card player and flag set by SetBigCardTexture.
    /// </summary>
    public class AnimationPlayersData
    {
        public List<Player> playerList;

        public List<DevidedPlayer> lowGradePlayerList;

        public List<DevidedPlayer> midGradePlayerList;

        public List<DevidedPlayer> highGradePlayerList;

        public bool isShowBigCard;

        public Player BigCardPlayer;
    }

    /// <summary>
    /// Maps an open-animation type to a clip name. Keys 0 to 6 cover the random range used in Init,
    /// and key 999 is a prefix that is completed with the player count. Keys 4 and 5 name the same
    /// clip, so those two random results play the same opening.
    /// </summary>
    protected Dictionary<int, string> animationClipDic;

    /// <summary>
    /// Keeps the default of 1 until Init chooses the real value.
    /// </summary>
    private int playOpenAnimationType = 1;

    /// <summary>
    /// Chooses which effect component the three switches use. Init sets it to 2, so after Init the
    /// CardAnimationType2 branch runs, and the default branch falls back to the same type.
    /// </summary>
    private int playEffectAnimationType = 1;

    /// <summary>
    /// Scratch holder for the highest-grade player. It is cleared and refilled on each
    /// SetBigCardTexture call.
    /// </summary>
    private Player tempPlayer = null;

    /// <summary>
    /// Fills the clip table once per instance so PlayAnimation and SkipAnimation can index it
    /// directly. A key missing from the table would throw KeyNotFoundException.
    /// </summary>
    public CardOpenAniController()
    {
        animationClipDic = new Dictionary<int, string>();
        animationClipDic.Add(0, "cardani_center_000");
        animationClipDic.Add(1, "cardani_center_001");
        animationClipDic.Add(2, "cardani_center_002");
        animationClipDic.Add(3, "cardani_center_003");
        animationClipDic.Add(4, "cardani_out_002");
        animationClipDic.Add(5, "cardani_out_002");
        animationClipDic.Add(6, "cardani_out_003");
        animationClipDic.Add(999, "cardani_chip_00");
    }
    public override UILayerTypes LayerType { get { return UILayerTypes.Default; } }

    /// <summary>
    /// Must run before PlayAnimation. It stops and rewinds the panel's Animation so nothing from a
    /// previous reveal carries over, and ResetEffect returns all ten slots to their starting state.
    /// </summary>
    public void Init(List<Player> playerList)
    {
        this.playerList = playerList;

        // A count of 2 to 9 selects the chip clip. For example, 5 players give type 999, which
        // later becomes the clip name cardani_chip_005. A count of 1, or 10 and above, picks a
        // random type.
        if (this.playerList.Count > 1 && this.playerList.Count < 10)
        {
            playOpenAnimationType = 999;
        }
        else
        {
            // Unity's integer Random.Range excludes the upper bound, so the result is 0 to 6,
            // matching the table keys.
            playOpenAnimationType = UnityEngine.Random.Range(0, 7);
        }
        playEffectAnimationType = 2;

        // Must come after playEffectAnimationType is set, because InitPlayersData switches on it.
        InitPlayersData();
        GetComponent<Animation>().Stop();
        GetComponent<Animation>().Rewind();
        ResetEffect();
    }

    /// <summary>
    /// Splits players into HERO and above, ELITE through SUPER_ELITE, and everything else, keeping each
    /// player's original index for slot lookup.
    /// </summary>
    private AnimationPlayersData DevidePlayerList(List<Player> playerList)
    {
        AnimationPlayersData animationPlayersData = new AnimationPlayersData();

        List<DevidedPlayer> high = new List<DevidedPlayer>();
        List<DevidedPlayer> mid = new List<DevidedPlayer>();
        List<DevidedPlayer> low = new List<DevidedPlayer>();

        // An empty list gives three empty groups, and each player lands in exactly one group.
        for (int i = 0; i < playerList.Count; i++)
        {
            DevidedPlayer player = new DevidedPlayer();
            player.index = i;
            player.player = playerList[i];

            // The order of the checks matters: anything at HERO or above is taken before the ELITE
            // range test.
            if (playerList[i].PlayerOrigin.grade >= PlayerGrade.HERO) high.Add(player);
            else if (playerList[i].PlayerOrigin.grade >= PlayerGrade.ELITE && playerList[i].PlayerOrigin.grade <= PlayerGrade.SUPER_ELITE) mid.Add(player);
            else low.Add(player);
        }

        // The list reference passed in is stored, not a copy.
        animationPlayersData.playerList = playerList;
        animationPlayersData.highGradePlayerList = high;
        animationPlayersData.midGradePlayerList = mid;
        animationPlayersData.lowGradePlayerList = low;

        return animationPlayersData;
    }

    /// <summary>
    /// Only the first playerList.Count slots are touched: their back is shown and their face
    /// hidden. Slots beyond the count keep what ResetEffect left.
    /// </summary>
    public void PlayAnimation()
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            Find("Slot{0:00}/Back", i + 1).SetActive(true);
            Find("Slot{0:00}/Slot", i + 1).SetActive(false);
        }

        GetComponent<Animation>().Stop();
        GetComponent<Animation>().Rewind();
        // Activating the object here is what makes the panel visible, because CardOpenPopup's
        // ResetPopup hides CardAniPanel.
        gameObject.SetActive(true);
        // The clip name is built the same way in SkipAnimation, so the two expressions must stay
        // in step.
        GetComponent<Animation>().Play(
            playOpenAnimationType != 999 ? animationClipDic[playOpenAnimationType] : string.Format("{0}{1}", animationClipDic[playOpenAnimationType], playerList.Count));
    }

    /// <summary>
    /// All three effect types look up the same child path, AnimationType; only the component type
    /// differs.
    /// </summary>
    private void InitPlayersData()
    {
        AnimationPlayersData animationPlayerData = DevidePlayerList(playerList);
        animationPlayerData.isShowBigCard = SetBigCardTexture(animationPlayerData, playerList);

        switch (playEffectAnimationType)
        {
            case 1:
                Find<CardAnimationType1>("AnimationType").Init(this, animationPlayerData);
                break;
            case 2:
                Find<CardAnimationType2>("AnimationType").Init(this, animationPlayerData);
                break;
            case 3:
                Find<CardAnimationType3>("AnimationType").Init(this, animationPlayerData);
                break;
            default:
                Find<CardAnimationType2>("AnimationType").Init(this, animationPlayerData);
                break;
        }
    }

    /// <summary>
    /// Keeps the earliest player on a tie, because a swap happens only when CompareTo reports the
    /// held grade as lower. For the grades ELITE, HERO, HERO, the HERO at index 1 is kept.
    /// </summary>
    private bool SetBigCardTexture(AnimationPlayersData data, List<Player> playerList)
    {
        tempPlayer = null;

        // Expects at least one player, because tempPlayer is dereferenced after the loop.
        for (int i = 0; i < playerList.Count; i++)
        {
            if (tempPlayer == null)
            {
                tempPlayer = playerList[i];
                continue;
            }
            if (tempPlayer.PlayerOrigin.grade.CompareTo(playerList[i].PlayerOrigin.grade) == -1)
            {
                tempPlayer = playerList[i];
                continue;
            }
        }

        // Only HERO or better gets the big card, which is prepared through PlayerBigCardPopup
        // before the reveal runs.
        if (tempPlayer.PlayerOrigin.grade >= PlayerGrade.HERO)
        {
            UIManager.Instance.Popup<PlayerBigCardPopup>().AlreadyDownload(tempPlayer);
            data.BigCardPlayer = tempPlayer;
            return true;
        }
        data.BigCardPlayer = null;
        return false;
    }

    /// <summary>
    /// Starts the selected effect component's own sequence. With the type that Init sets, this
    /// calls CardAnimationType2.PlayAnimation.
    /// </summary>
    public void OnFinishAnimationEvent()
    {
        switch (playEffectAnimationType)
        {
            case 1:
                Find<CardAnimationType1>("AnimationType").PlayAnimation();
                break;
            case 2:
                Find<CardAnimationType2>("AnimationType").PlayAnimation();
                break;
            case 3:
                Find<CardAnimationType3>("AnimationType").PlayAnimation();
                break;
            default:
                Find<CardAnimationType2>("AnimationType").PlayAnimation();
                break;
        }
    }

    /// <summary>
    /// The clip name must match the clip PlayAnimation started, so Init must have run.
    /// </summary>
    public void SkipAnimation()
    {
        string currClipName = playOpenAnimationType != 999 ? animationClipDic[playOpenAnimationType] : string.Format("{0}{1}", animationClipDic[playOpenAnimationType], playerList.Count);

        // time값으로 해당 frame으로 이동하는 기능이므로, 마지막 time값을 사용해본다.
        GetComponent<Animation>()[currClipName].time = 50f;
        // Enabling the state at full weight, sampling once and disabling it again poses the object
        // at that time without leaving the clip playing.
        GetComponent<Animation>()[currClipName].enabled = true;
        GetComponent<Animation>()[currClipName].weight = 1f;
        GetComponent<Animation>().Sample();
        GetComponent<Animation>()[currClipName].enabled = false;

        switch (playEffectAnimationType)
        {
            case 1:
                Find<CardAnimationType1>("AnimationType").Skip();
                break;
            case 2:
                Find<CardAnimationType2>("AnimationType").Skip();
                break;
            case 3:
                Find<CardAnimationType3>("AnimationType").Skip();
                break;
            default:
                Find<CardAnimationType2>("AnimationType").Skip();
                break;
        }

        // A skip can arrive while the chip animation is still running, before PlayAnimation has
        // activated the panel, so the panel is switched on here.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Puts every card into its final face-up state. Low-grade slots only lose their back. Mid and
    /// high slots also get a GradeEffect whose card_line_1 particle takes the group colour. A last
    /// pass over all players shows each face and moves the New marker in from where ResetEffect
    /// parked it.
    /// </summary>
    public void SkipNShowFinishEffect(GameObject target, AnimationPlayersData animationData)
    {
        Find<EffectManager>("HighBUCKEffect").Set(false);

        // A null or empty group is skipped.
        if (animationData.lowGradePlayerList != null && animationData.lowGradePlayerList.Count > 0)
        {
            for (int i = 0; i < animationData.lowGradePlayerList.Count; i++)
            {
                target.Find("Slot{0:00}/Back", animationData.lowGradePlayerList[i].index + 1).SetActive(false);
            }
        }

        if (animationData.midGradePlayerList != null && animationData.midGradePlayerList.Count > 0)
        {
            for (int i = 0; i < animationData.midGradePlayerList.Count; i++)
            {
                target.Find<EffectManager>("Slot{0:00}/Effects/GradeEffect", animationData.midGradePlayerList[i].index + 1).Set(true, (obj) =>
                {
                    obj.Find<ParticleSystem>("card_line_1").startColor = midEffectColor;
                });
                target.Find("Slot{0:00}/Back", animationData.midGradePlayerList[i].index + 1).SetActive(false);
            }
        }

        if (animationData.highGradePlayerList != null && animationData.highGradePlayerList.Count > 0)
        {
            for (int i = 0; i < animationData.highGradePlayerList.Count; i++)
            {
                target.Find<EffectManager>("Slot{0:00}/Effects/GradeEffect", animationData.highGradePlayerList[i].index + 1).Set(true, (obj) =>
                {
                    obj.Find<ParticleSystem>("card_line_1").startColor = highEffectColor;
                });

                target.Find("Slot{0:00}/Back", animationData.highGradePlayerList[i].index + 1).SetActive(false);
            }
        }

        // This pass covers every slot regardless of group, so each drawn card ends face up.
        for (int i = 0; i < animationData.playerList.Count; i++)
        {
            target.Find("Slot{0:00}/Back", i + 1).SetActive(false);
            target.Find("Slot{0:00}/Slot", i + 1).SetActive(true);
            target.Find<Transform>("Slot{0:00}/New", i + 1).localPosition = new Vector3(0, 110, 0);
        }

        FinishCardAnimation();
    }

    /// <summary>
    /// Works on siblings under the parent, which must contain Blur, SkipBtn, BigCardLabel and
    /// Close. Setting from to 0 after Begin makes each 0.5-second fade start at 0 rather than at
    /// the current alpha.
    /// </summary>
    public void FinishCardAnimation()
    {
        transform.parent.Find("Blur").gameObject.SetActive(false);
        transform.parent.Find("SkipBtn").gameObject.SetActive(false);
        transform.parent.Find("BigCardLabel").gameObject.SetActive(true);
        transform.parent.Find("Close").gameObject.SetActive(true);

        TweenAlpha ta = TweenAlpha.Begin(transform.parent.Find("BigCardLabel").gameObject, 0.5f, 1);
        ta.from = 0;
        ta.to = 1;

        TweenAlpha ta2 = TweenAlpha.Begin(transform.parent.Find("Close").gameObject, 0.5f, 1);
        ta2.from = 0;
        ta2.to = 1;
    }

    /// <summary>
    /// The mid and high colours become the card_line_1 particle start colours in
    /// SkipNShowFinishEffect.
    /// </summary>
    private Color lowEffectColor = new Color(0, 255, 255); // 엔비 : 하늘
    private Color midEffectColor = new Color(255, 255, 0); // 앰비 : 노랑
    private Color highEffectColor = new Color(255, 0, 0);

    /// <summary>
    /// Always resets all ten slots, whatever the player count, so a larger earlier draw leaves
    /// nothing behind. Each slot is activated, its grade effect is turned off, and its New marker's
    /// tween is rewound, the marker moved to (2000, 2000) and made opaque.
    /// </summary>
    private void ResetEffect()
    {
        for (int i = 0; i < 10; i++)
        {
            Find("Slot{0:00}", i+1).SetActive(true);
            Find<EffectManager>("Slot{0:00}/Effects/GradeEffect", i+1).Set(false);
            Find<TweenAlpha>("Slot{0:00}/New", i+1).ResetToBeginning();
            Find<Transform>("Slot{0:00}/New", i + 1).localPosition = new Vector3(2000, 2000, 0);
            Find<UISprite>("Slot{0:00}/New", i + 1).alpha = 1;
        }

        Find<EffectManager>("HighBUCKEffect").Set(false);
    }

    #region Sound
    /// <summary>
    /// Each sound method plays one fixed key through SoundManager, and several keys repeat across
    /// methods.
    /// </summary>
    private void PlayCenter000_1()
    {
        SoundManager.Instance.PlaySoundByKey("GACHA_PARADE_11");
    }

    private void PlayCenter000_2()
    {
        SoundManager.Instance.PlaySoundByKey("GACHA_PARADE_11");
    }

    private void PlayCenter001_1()
    {
        SoundManager.Instance.PlaySoundByKey("GACHA_PARADE_01");
    }

    private void PlayCenter001_2()
    {
        SoundManager.Instance.PlaySoundByKey("GACHA_PARADE_11");
    }

    private void PlayCenter002_1()
    {
        SoundManager.Instance.PlaySoundByKey("GACHA_ALL_LIGHTUP");
    }

    private void PlayCenter002_2()
    {
        SoundManager.Instance.PlaySoundByKey("GACHA_SEVERAL_SHOWRANK");
    }

    private void PlayCenter003_1()
    {
        SoundManager.Instance.PlaySoundByKey("GACHA_PARADE_03");
    }

    private void PlayOut002_1()
    {
        SoundManager.Instance.PlaySoundByKey("GACHA_PARADE_11");
    }

    private void PlayOut002_2()
    {
        SoundManager.Instance.PlaySoundByKey("GACHA_PARADE_11");
    }

    private void PlayOut003_1()
    {
        SoundManager.Instance.PlaySoundByKey("GACHA_PARADE_06");
    }

    private void PlayOut003_2()
    {
        SoundManager.Instance.PlaySoundByKey("GACHA_PARADE_10");
    }

    private void PlayOut003_3()
    {
        SoundManager.Instance.PlaySoundByKey("GACHA_PARADE_11");
    }
    #endregion;
}
