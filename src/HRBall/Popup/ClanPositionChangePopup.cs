/*
 * Chooses a new clan position for one member. Open records the member and its current position and
 * sets the name label. OnShow and all three position buttons go through OnClickPosition, which
 * stores the choice and restyles every child under Position so that only the matching button is
 * disabled and outlined. On OK, choosing MASTER first opens ClanMandatePopup for the member and
 * returns the position only if that popup reports OK. Any other position is returned at once.
 */
using HRBall.DataModel;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class ClanPositionChangePopup : NGUIPopup
    {
        ClanMember clanMember;
        ClanPosition clanPosition;
        UIButton button;

        public PopupState<ClanPosition> Open(ClanMember clanMember)
        {
            this.clanMember = clanMember;
            // The member's current position is the starting selection that OnShow highlights.
            this.clanPosition = clanMember.clanPosition;
            Find<UILabel>("Name").text = clanMember.name;

            return this.ShowPopup<ClanPosition>();
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Add(Find<UIButton>("Position/Master").onClick, () => {
                OnClickPosition(ClanPosition.MASTER);
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01");
            });

            EventDelegate.Add(Find<UIButton>("Position/SubMaster").onClick, () => {
                OnClickPosition(ClanPosition.SUB_MASTER);
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01");
            });

            EventDelegate.Add(Find<UIButton>("Position/Member").onClick, () => {
                OnClickPosition(ClanPosition.MEMBER);
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01");
            });
        }

        protected override void OnShow()
        {
            OnClickPosition(clanPosition);
        }

        protected override void OnResult(PopupResults result)
        {
            if (result == PopupResults.OK) {
                // For MASTER, base.OnResult runs only from the mandate popup's OnOK callback. If
                // that popup is not confirmed, this popup's OK is never completed.
                if (clanPosition == ClanPosition.MASTER) { // 길드장 선택
                    PopupState p = UIManager.Instance.Popup<ClanMandatePopup>().Open(clanMember);
                    p.OnOK = state => {
                        // this.state refers to the field, because the lambda's parameter is also
                        // named state.
                        this.state.ResultParam = clanPosition;
                        // base.OnResult inside the lambda calls the NGUIPopup implementation, not
                        // this override, so the popup does not recurse.
                        base.OnResult(result);
                    };
                }
                else {
                    state.ResultParam = clanPosition;
                    base.OnResult(result);
                }
            }
            else {
                base.OnResult(result);
            }
        }

        private void OnClickPosition(ClanPosition clanPosition)
        {
            // SelectButton must run first, because it sets the button field that the loop below
            // compares against.
            SelectButton(clanPosition);

            // Iterating a Transform yields its direct children, and each child is matched by
            // GameObject name against the chosen button.
            foreach (Transform child in Find<Transform>("Position")) {
                if (button.gameObject.name == child.name) {
                    // The child's name fills {0}, which builds paths such as Position/Master.
                    Find<UIButton>("Position/{0}", child.name).isEnabled = false;
                    Find<UILabel>("Position/{0}/Label", child.name).effectStyle = UILabel.Effect.Outline;
                    Find<UILabel>("Position/{0}/Label", child.name).effectColor = new Color32(48, 200, 255, 255);
                    Find<UILabel>("Position/{0}/Label", child.name).color = new Color32(255, 255, 255, 255);
                }
                else {
                    Find<UIButton>("Position/{0}", child.name).isEnabled = true;
                    Find<UILabel>("Position/{0}/Label", child.name).effectStyle = UILabel.Effect.None;
                    Find<UILabel>("Position/{0}/Label", child.name).color = new Color32(0, 174, 255, 255);
                }
            }
        }

        /// <summary>
        /// Any position other than MASTER or SUB_MASTER, including MEMBER, maps to the Member
        /// button.
        /// </summary>
        void SelectButton(ClanPosition clanPosition)
        {
            if (clanPosition == ClanPosition.MASTER) {
                this.clanPosition = clanPosition;
                button = Find<UIButton>("Position/Master");
            }
            else if (clanPosition == ClanPosition.SUB_MASTER) {
                this.clanPosition = clanPosition;
                button = Find<UIButton>("Position/SubMaster");
            }
            else {
                this.clanPosition = clanPosition;
                button = Find<UIButton>("Position/Member");
            }
        }
    }
}
