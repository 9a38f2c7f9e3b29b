using UnityEngine;
using System.Collections;
using Valvador;
using HRBall.DataModel;

namespace HRBall.Components
{
    /// <summary>
    /// 	스킬 주입 시 인게임 뷰 중앙에서 어떤 서브스킬을 주입했는지 정보를 보여줌.
    /// </summary>
    public class CurrentPlayerSubSkillController : MonoBehaviour
    {
        [SerializeField]
        protected CurrentPlayerSubSkillInfo[] subSkillSlots;

        [SerializeField]
        protected TweenPosition tween_LeftStart;

        [SerializeField]
        protected TweenPosition tween_RightStart;

        [SerializeField]
        protected UILabel PP;

        [SerializeField]
        protected UILabel AddPP;

        // 애니메이션 동작 끝났는지
        public bool bTweenEnd;

        // 현재 스킬 행사하는 선수.
        protected IngamePlayer	player;
        protected HomeAway offense;
        protected HomeAway myTeam;

        /// <summary>
        /// 	정보 셋팅 !
        /// </summary>
        public void SetSubSkillInfos (IngamePlayer player, HomeAway offense, HomeAway myTeam, bool isMySkill)
        {
            this.player = player;
            this.offense = offense;
            this.myTeam = myTeam;

            // Both labels stay hidden until the slide-in tween finishes, then SetPlayerPower shows
            // them.
            PP.gameObject.SetActive (false);
            AddPP.gameObject.SetActive (false);

            bTweenEnd = false;
         
            // Both tweens share one finish handler, and only one of them is played, so the power
            // count-up runs once per card.
            tween_LeftStart.SetOnFinished	(TweenEnd_SubSkill);
            tween_RightStart.SetOnFinished	(TweenEnd_SubSkill);

            // Slot numbers passed to SetInfo are 1-based, so slot array index 0 gets number 1 and
            // index 2 gets number 3.
            for (int i = 1; i <= subSkillSlots.Length; ++i)
                subSkillSlots[i - 1].SetInfo (player, i);

            // 스킬 + 슬롯종류따라 좌/우 나옴.
            SetTweenState (isMySkill);
        }

        /// <summary>
        /// 	서브 - 스킬 슬롯 정보 셋팅 ! ( 어떤 스킬인지 )
        /// </summary>
        public void SetDataEvent (Valvador.Data.DataEvents dataEvent)
        {
            for (int i = 1; i <= subSkillSlots.Length; ++i)
                subSkillSlots[i - 1].SetDataEvent(dataEvent);
        }

        /// <summary>
        /// 	스킬 종류에 따라 플레이할 트윈 셋팅.
        /// </summary>
        protected virtual void SetTweenState (bool isMySkill)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("INGAME_CARD");
            // 우리팀이가?
            if (isMySkill)
            {
                // 우리가 홈이면서 공격할 때 OR 어웨이일때 수비할 때 --> 왼쪽에서 나옴.
                if (myTeam == HomeAway.HOME)
                {
                    // Own skill: the card enters from the left when we are home and attacking or
                    // away and defending, and from the right otherwise.
                    if (offense == myTeam)
                        tween_LeftStart.Play (true);
                    else
                        tween_RightStart.Play (true);
                }
                // 반대.
                else
                {
                    if (offense == myTeam)
                        tween_RightStart.Play (true);
                    else
                        tween_LeftStart.Play (true);
                }
            }
            // 반대.
            else
            {
                // 우리가 홈이면서 수비할 때 OR 어웨이일때 공격할 때 --> 오른쪽에서 나옴.
                if (myTeam == HomeAway.HOME)
                {
                    // Opponent skill mirrors the own-skill case, so the two sides never come in
                    // from the same edge in the same situation.
                    if (offense == myTeam)
                        tween_RightStart.Play (true);
                    else
                        tween_LeftStart.Play (true);
                }
                // 반대.
                else
                {
                    if (offense == myTeam)
                        tween_LeftStart.Play (true);
                    else
                        tween_RightStart.Play (true);
                }
            }
        }

        /// <summary>
        /// 	능력치 타치값 셋팅해줌.
        /// </summary>
        IEnumerator SetPlayerPower ()
        {
            PP.gameObject.SetActive (true);
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("INGAME_TPUP");
            // The 0.5 second count-up matches the wait below, so the bonus label starts only after
            // the total has finished counting.
            TweenValue.Begin(PP.gameObject, 0.5f, "{0:#,##0}", player.currentAbility.Total);

            yield return new WaitForSeconds(0.5f);
            // The extra frame wait lets the parent's finish callback run before the bonus shows.
            yield return new WaitForEndOfFrame();
            // 서브-스킬 능력치 	>	부모 객체인 CurrentPlayerSkillController에서 SetOnFinished를 통해 함수를 받기때문에 약간 딜레이 넣어줌 함.
            if (player.SubSkillAbility != null)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("INGAME_TPUP");
                AddPP.gameObject.SetActive(true);
                TweenValue.Begin(AddPP.gameObject, 0.5f, "+{0:#,##0}", player.SubSkillAbility.Total);
            }

            // bTweenEnd is set only after the whole sequence, so callers polling it see true once
            // both counts have started.
            bTweenEnd = true;
        }

        /// <summary>
        /// 	표시 상태 및 트윈 위치 리셋
        /// </summary>
        public void Reset()
        {
            PP.gameObject.SetActive(false);
            AddPP.gameObject.SetActive(false);
            bTweenEnd = false;
            // Rewinding both tweens lets either side play again from its start position on the
            // next skill.
            tween_LeftStart.ResetToBeginning();
            tween_RightStart.ResetToBeginning();
        }

        /// <summary>
        /// 	스킬 트윈 끝나면 능력치 뜸.
        /// </summary>
		public void TweenEnd_SubSkill ()
        {
            StartCoroutine(SetPlayerPower());
        }
    }
}
