/*
 * Lets the user pick a sort direction and a sort field for a player list by editing a private copy
 * of the given option. That copy becomes the popup result only when the popup ends with OK. Clicks
 * on the order and field buttons write into the copy and update which button looks selected.
 * OnShow replays the stored values through the same handlers, so the buttons match the option each
 * time the popup appears. Open must run before the popup shows, because OnShow reads the copy.
 */
using UnityEngine;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.Popup
{
    public class PlayerSortPopup : NGUIPopup
    {
        /// <summary>
        /// Working copy of the caller's option; the click handlers change it, and it is handed back
        /// only on OK.
        /// </summary>
        PlayerSortOption sortOption;

        public PopupState<PlayerSortOption> Open(PlayerSortOption sortOption)
        {
            // Copying means a cancelled popup leaves the caller's object untouched; a null input
            // starts from a default option.
            this.sortOption = sortOption != null ? sortOption.Copy() : new PlayerSortOption();
            return ShowPopup<PlayerSortOption>();
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Set(Find<UIButton>("Guide").onClick, () => 
            {
                UIManager.Instance.Popup<GuidePopup>().Open("PlayerSort");
            });
            EventDelegate.Set(Find<UIButton>("Order/Ascending").onClick, () => OnClickOrder(true));
            EventDelegate.Set(Find<UIButton>("Order/Descending").onClick, () => OnClickOrder(false));
            EventDelegate.Set(Find<UIButton>("SortBy/Grade").onClick, () => OnClickSortBy(PlayerSortField.Grade));
            EventDelegate.Set(Find<UIButton>("SortBy/Level").onClick, () => OnClickSortBy(PlayerSortField.Level));
            EventDelegate.Set(Find<UIButton>("SortBy/Ability").onClick, () => OnClickSortBy(PlayerSortField.Ability));
            EventDelegate.Set(Find<UIButton>("SortBy/CreateTime").onClick, () => OnClickSortBy(PlayerSortField.CreateTime));
            // These are added after the Set calls above, which would otherwise clear them, so each
            // order and field button runs its action and then plays the click sound; the Guide
            // button gets no sound.
            EventDelegate.Add(Find<UIButton>("Order/Ascending").onClick, () => { SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"); });
            EventDelegate.Add(Find<UIButton>("Order/Descending").onClick, () => { SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"); });
            EventDelegate.Add(Find<UIButton>("SortBy/Grade").onClick, () => { SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"); });
            EventDelegate.Add(Find<UIButton>("SortBy/Level").onClick, () => { SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"); });
            EventDelegate.Add(Find<UIButton>("SortBy/Ability").onClick, () => { SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"); });
            EventDelegate.Add(Find<UIButton>("SortBy/CreateTime").onClick, () => { SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"); });
        }

        protected override void OnShow()
        {
            // Reusing the click handlers writes the same values back into sortOption and brings
            // the button visuals in line with them.
            OnClickOrder(sortOption.ascending);
            OnClickSortBy(sortOption.sortBy);
        }

        protected override void OnResult(PopupResults result)
        {
            if (result == PopupResults.OK)
            {
                // Only OK publishes the edited copy; other results do not set ResultParam here.
                state.ResultParam = sortOption;
            }
            base.OnResult(result);
        }

        /// <summary>
        /// A selected button is disabled so it can't be pressed again, and its label style gets the
        /// opposite flag (not selected means not grayed).
        /// </summary>
        void SelectButton(UIButton button, bool selected)
        {
            button.isEnabled = !selected;

            LableStyles.ButtonGrayed2(
                button.gameObject.Find<UILabel>("Label"),
                !selected,
                true
            );
        }

        /// <summary>
        /// One of the two order buttons is always left selected: true disables Ascending and
        /// enables Descending, false does the reverse.
        /// </summary>
        void OnClickOrder(bool ascending)
        {
            sortOption.ascending = ascending;
            SelectButton(Find<UIButton>("Order/Ascending"), ascending);
            SelectButton(Find<UIButton>("Order/Descending"), !ascending);
        }

        /// <summary>
        /// The field is compared against each of the four buttons, so one is selected when the
        /// field matches one of them; any other value leaves all four enabled.
        /// </summary>
        void OnClickSortBy(PlayerSortField field)
        {
            sortOption.sortBy = field;
            SelectButton(Find<UIButton>("SortBy/Grade"), field == PlayerSortField.Grade);
            SelectButton(Find<UIButton>("SortBy/Level"), field == PlayerSortField.Level);
            SelectButton(Find<UIButton>("SortBy/Ability"), field == PlayerSortField.Ability);
            SelectButton(Find<UIButton>("SortBy/CreateTime"), field == PlayerSortField.CreateTime);
        }

    }
}
