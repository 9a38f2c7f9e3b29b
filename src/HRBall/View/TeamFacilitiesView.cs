/*
 * Drives a Unity view of team facilities: its public refresh methods call overridable render hooks
 * that are empty here, and ResetFacility hides every state child of one facility slot so a single
 * state can then be turned on.
 */
using UnityEngine;
using Valvador.UI;
using HRBall.Popup;
using HRBall.Game;

namespace HRBall.View
{
	public class TeamFacilitiesView : UIView
	{
		public TeamFacilitiesView () : base ()
		{
		}

		#region implemented abstract members of UIElement

		protected override void OnFirstShow () {
		}

		protected override void OnShow () {
		}
        #endregion

        protected virtual void Refresh(){
		}

		protected virtual void RenderMainFacilities () {
        }

        protected virtual void RenderFacilities()
        {
		}
		protected virtual void RenderTrainingCenter() {
		}
		
		public void RefreshLobby ()
		{
			Refresh ();
		}

		/// <summary>
		/// Draws the facilities again, with the upgrade marks of those whose materials are now enough.
		/// </summary>
		public void UpdateMaterialRedAlarmInfo ()
		{
			// Only the facilities hook runs here, not the main facilities or training center ones.
			RenderFacilities ();
		}

        public void ResetFacility(Transform t)
        {
            // Each named child must exist under t; otherwise Find returns null and this line
            // throws.
            t.Find("Empty").gameObject.SetActive(false);
            t.Find("Enable").gameObject.SetActive(false);
            t.Find("work").gameObject.SetActive(false);
            t.Find("build").gameObject.SetActive(false);
            // Nested children are hidden as well, so later turning on their parent does not show
            // them.
            t.Find("Enable/Up").gameObject.SetActive(false);
            t.Find("Enable/Sprite").gameObject.SetActive(false);
            t.Find("build/Help").gameObject.SetActive(false);
            t.Find("build/RequestHelpBtn").gameObject.SetActive(false);
        }
    }
}
