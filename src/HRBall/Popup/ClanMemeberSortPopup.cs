/*
 * Edits a ClanMemberSorting value. Open stores the given sorting and OnShow highlights the buttons
 * that match its order and key. Each click writes the new order or key into the stored sorting and
 * restyles that button group. On OK the stored sorting is handed back as the state's ResultParam.
 * Every button carries two click handlers: one updates the sorting and one plays the click sound.
 */
using HRBall.DataModel;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class ClanMemeberSortPopup : NGUIPopup
    {
        private ClanMemberSorting clanMemberSorting;

        public PopupState<ClanMemberSorting> Open(ClanMemberSorting clanMemberSorting)
        {
            this.clanMemberSorting = clanMemberSorting;
            return ShowPopup<ClanMemberSorting>();
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Add(Find<UIButton>("Order/Ascending").onClick, () => { OnClickOrder(ClanSortOrder.ASC); });
            EventDelegate.Add(Find<UIButton>("Order/Descending").onClick, () => { OnClickOrder(ClanSortOrder.DESC); });
            EventDelegate.Add(Find<UIButton>("SortBy/Position").onClick, () => { OnClickSortBy(ClanMemberSort.POSITION); });
            EventDelegate.Add(Find<UIButton>("SortBy/Date").onClick, () => { OnClickSortBy(ClanMemberSort.JOIN_DATE); });
            EventDelegate.Add(Find<UIButton>("SortBy/TP").onClick, () => { OnClickSortBy(ClanMemberSort.TP); });
            EventDelegate.Add(Find<UIButton>("SortBy/Total").onClick, () => { OnClickSortBy(ClanMemberSort.TOTAL_ATTENDANCE); });

            EventDelegate.Add(Find<UIButton>("Order/Ascending").onClick, () => { SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"); });
            EventDelegate.Add(Find<UIButton>("Order/Descending").onClick, () => { SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"); });
            EventDelegate.Add(Find<UIButton>("SortBy/Position").onClick, () => { SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"); });
            EventDelegate.Add(Find<UIButton>("SortBy/Date").onClick, () => { SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"); });
            EventDelegate.Add(Find<UIButton>("SortBy/TP").onClick, () => { SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"); });
            EventDelegate.Add(Find<UIButton>("SortBy/Total").onClick, () => { SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"); });
        }

        protected override void OnShow()
        {
            // The click handlers are called with the stored values. This writes the same values
            // back and paints the starting button states.
            OnClickOrder(clanMemberSorting.clanSortOrder);
            OnClickSortBy(clanMemberSorting.clanMemberSort);
        }

        protected override void OnResult(PopupResults result)
        {
            if (result == PopupResults.OK) {
                // Only OK publishes the edited sorting. Any other result closes without setting
                // ResultParam.
                state.ResultParam = clanMemberSorting;
            }

            base.OnResult(result);
        }

        private void OnClickOrder(ClanSortOrder clanSortOrder)
        {
            clanMemberSorting.clanSortOrder = clanSortOrder;
            // Each button is compared against the value, so at most one button in the group shows
            // as selected.
            SelectButton(Find<UIButton>("Order/Ascending"), clanSortOrder == ClanSortOrder.ASC);
            SelectButton(Find<UIButton>("Order/Descending"), clanSortOrder == ClanSortOrder.DESC);
        }

        private void OnClickSortBy(ClanMemberSort clanMemberSort)
        {
            clanMemberSorting.clanMemberSort = clanMemberSort;
            SelectButton(Find<UIButton>("SortBy/Position"), clanMemberSort == ClanMemberSort.POSITION);
            SelectButton(Find<UIButton>("SortBy/Date"), clanMemberSort == ClanMemberSort.JOIN_DATE);
            SelectButton(Find<UIButton>("SortBy/TP"), clanMemberSort == ClanMemberSort.TP);
            SelectButton(Find<UIButton>("SortBy/Total"), clanMemberSort == ClanMemberSort.TOTAL_ATTENDANCE);
        }

        void SelectButton(UIButton button, bool selected)
        {
            // The selected button is disabled so it cannot be clicked again, and its label turns
            // white with an outline. Unselected labels are blue with no effect. The effect color
            // is the same in both cases and is only drawn when the outline is on.
            button.isEnabled = !selected;
            // Every button must have a child named Label. Otherwise transform.Find returns null
            // and GetComponent throws.
            button.transform.Find("Label").GetComponent<UILabel>().color = selected ? new Color32(255, 255, 255, 255) : new Color32(0, 174, 255, 255);
            button.transform.Find("Label").GetComponent<UILabel>().effectColor = new Color32(48, 200, 255, 255);
            button.transform.Find("Label").GetComponent<UILabel>().effectStyle = selected ? UILabel.Effect.Outline : UILabel.Effect.None;
        }
    }
}
