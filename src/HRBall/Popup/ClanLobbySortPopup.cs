/*
 * Lets the player pick a sort order and a sort field for the clan list, and returns the choice.
 * Open stores a working ClanSort and OnShow syncs the four buttons to it. Each click updates that
 * field and redraws both buttons of its group. Only an OK result hands that ClanSort back.
 */
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class ClanLobbySortPopup : NGUIPopup
    {
        private HRBall.DataModel.ClanSort clanSort;

        /// <summary>
        /// Open 
        /// </summary>
        /// <returns>
        /// OK : 정렬
        /// </returns>
        public PopupState<HRBall.DataModel.ClanSort> Open(HRBall.DataModel.ClanSort clanSort)
        {
            // Edits go to the object returned by Copy(), not to the caller's argument, and a null
            // argument starts from a new default ClanSort.
            this.clanSort = clanSort != null ? clanSort.Copy() : new HRBall.DataModel.ClanSort();
            return ShowPopup<HRBall.DataModel.ClanSort>();
        }

        protected override void OnFirstShow()
        {
            // Each button gets two click handlers, with the selection change registered before the
            // click sound.
            EventDelegate.Add(Find<UIButton>("Order/Ascending").onClick, () => OnClickOrder(HRBall.DataModel.ClanSortOrder.ASC));
            EventDelegate.Add(Find<UIButton>("Order/Descending").onClick, () => OnClickOrder(HRBall.DataModel.ClanSortOrder.DESC));
            EventDelegate.Add(Find<UIButton>("SortBy/Date").onClick, () => OnClickSortBy(HRBall.DataModel.ClanSortOption.CREATED_DATE));
            EventDelegate.Add(Find<UIButton>("SortBy/Count").onClick, () => OnClickSortBy(HRBall.DataModel.ClanSortOption.MEMBER_COUNT));
            // Sfx 버튼 사운드
            EventDelegate.Add(Find<UIButton>("Order/Ascending").onClick, () => SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"));
            EventDelegate.Add(Find<UIButton>("Order/Descending").onClick, () => SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"));
            EventDelegate.Add(Find<UIButton>("SortBy/Date").onClick, () => SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"));
            EventDelegate.Add(Find<UIButton>("SortBy/Count").onClick, () => SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"));
        }

        protected override void OnShow()
        {
            // Calling the click handlers here re-applies the stored values and sets every button's
            // look to match them.
            OnClickOrder(clanSort.sortOrder);
            OnClickSortBy(clanSort.sortOption);
        }

        protected override void OnResult(PopupResults result)
        {
            // Any other result leaves ResultParam as it was.
            if (result == PopupResults.OK)
            {
                state.ResultParam = clanSort;
            }

            base.OnResult(result);
        }

        //
        // Core
        //
        private void OnClickOrder(HRBall.DataModel.ClanSortOrder clanSortOrder)
        {
            clanSort.sortOrder = clanSortOrder;
            // Both buttons are updated so that exactly one in the group shows as selected.
            SelectButton(Find<UIButton>("Order/Ascending"), clanSortOrder == HRBall.DataModel.ClanSortOrder.ASC);
            SelectButton(Find<UIButton>("Order/Descending"), clanSortOrder == HRBall.DataModel.ClanSortOrder.DESC);
        }

        private void OnClickSortBy(HRBall.DataModel.ClanSortOption clanSortOption)
        {
            clanSort.sortOption = clanSortOption;
            SelectButton(Find<UIButton>("SortBy/Date"), clanSortOption == HRBall.DataModel.ClanSortOption.CREATED_DATE);
            SelectButton(Find<UIButton>("SortBy/Count"), clanSortOption == HRBall.DataModel.ClanSortOption.MEMBER_COUNT);
        }

        private void SelectButton(UIButton button, bool selected)
        {
            // A selected button is disabled so it can't be pressed again, and its label turns
            // white with an outline; unselected buttons get a colored label with no effect.
            button.isEnabled = !selected;
            UIUtils.Find<UILabel>(button.transform, "Label").color = !selected ? new Color32(0, 174, 255, 255) : new Color32(255, 255, 255, 255);
            // The effect color is set on every call but shows only when the outline effect is on.
            UIUtils.Find<UILabel>(button.transform, "Label").effectColor = new Color32(0x30, 0xC8, 0xff, 0xff);
            UIUtils.Find<UILabel>(button.transform, "Label").effectStyle = !selected ? UILabel.Effect.None : UILabel.Effect.Outline;
        }
    }
}
