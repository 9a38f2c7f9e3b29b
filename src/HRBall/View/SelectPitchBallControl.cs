/*
 * Presents pitch-type buttons for one page of a pitcher's abilities at a time and reports a click
 * as a direction plus a 1-based page. SetInfo(IngameState) finds the highest page. UpdateState
 * then hides every button, star and arrow and re-shows only those whose ability is on the current
 * page, filling in name and difficulty labels. The page button cycles through pages and spins a
 * rotating transform by 360 / maxPage degrees per page.
 */
using UnityEngine;
using Valvador;
using HRBall.DataModel;
using System;
using Valvador.UI;

namespace HRBall.View
{
	public class SelectPitchBallControl : UILayer
	{
		public delegate void OnClickSelected(PitchTypeDirection dir, int page);
		public OnClickSelected onClickSelected;

		[SerializeField] private Transform rotate;

		private const float tweenDuration = 0.2f;

		/// <summary>
		/// maxPage and ability.page count from 1, while curPage counts from 0.
		/// </summary>
		private int maxPage = 1, rotAngle = 0;

		private bool bStarEffect;
        private PlayerOrigin origin;
        private IngameState ingameState;
		private int curPage = 0;

		public override UILayerTypes LayerType
		{
            get { return UILayerTypes.Default; }
		}

		protected override void OnAwakeLayer()
		{
			var onClickPitchBallEvent = new EventDelegate(this, "OnClickSelectBall");
			foreach (PitchTypeDirection direction in Enum.GetValues(typeof(PitchTypeDirection)))
			{
				var btn = Find<UIButton>("Buttons/{0}", direction.ToString());

				onClickPitchBallEvent.parameters[0] = new EventDelegate.Parameter();
				onClickPitchBallEvent.parameters[0].value = direction;

				EventDelegate.Add(btn.onClick, onClickPitchBallEvent);
			}
			
			EventDelegate.Add(Find<UIButton>("BallChangeButton").onClick, OnClickChangePageBtn);
		}

        public void SetInfo(PlayerOrigin origin)
		{
            this.origin = origin;
			bStarEffect = false;
			curPage = 0;
			maxPage = 1;
		}

        public void SetInfo(IngameState ingameState) {
            this.ingameState = ingameState;
            this.origin = ingameState.Pitcher.PlayerOrigin;
            curPage = 0;
            maxPage = 1;

			// maxPage stays at 1 when the list is empty or no ability has a higher page.
			foreach (var ability in origin.pitchingAbilities)
			{
				if (ability.page > maxPage)
				{
					maxPage = ability.page;
				}
			}
            // Integer division: 3 pages give 120 degrees, and 7 give 51.
            rotAngle = 360 / maxPage;
			UpdateState();
		}

		private void UpdateState()
		{
			Find<UILabel>("Number").text = (curPage+1).ToString();
			Find<UILabel>("BallChangeButton/Number").text = (curPage+1).ToString();

			Find("BallChangeButton").SetActive(maxPage <= 1 ? false : true);
			foreach (PitchTypeDirection direction in Enum.GetValues(typeof(PitchTypeDirection)))
			{
				Find("Buttons/{0}", direction.ToString()).SetActive(false);
				Find<EffectManager>("Buttons/{0}/Frame/Star", direction.ToString()).Set(false);
				Find("Arrows/{0}", direction.ToString()).SetActive(false);
			}

            // Because page numbers are 1-based, page index 0 shows abilities with page 1.
            var abilitiesByPage = origin.pitchingAbilities.FindAll(p => p.page == curPage + 1);
            if (abilitiesByPage != null && abilitiesByPage.Count > 0)
			{
				foreach (PitchingAbility ability in abilitiesByPage)
				{
					PitchTypeDirection direction = PitchTypeUtils.GetDirection(ability.type, origin.pitchHand);

					Find("Buttons/{0}", direction.ToString()).SetActive(true);
					Find<EffectManager>("Buttons/{0}/Frame/Star", direction.ToString()).Set(bStarEffect);

					Find("Arrows/{0}", direction.ToString()).SetActive(true);
					// The page number is zero-padded to two digits, e.g. page 1 uses
					// bg_pitcher_arrow_01.
					Find<UISprite>("Arrows/{0}", direction.ToString()).spriteName = "bg_pitcher_arrow_" + (curPage + 1).ToString("D2");

					Find<UILabel>("Buttons/{0}/Label", direction.ToString()).text = I18nUtils.ToLocalization(ability.type);
                    Find<UILabel>("Buttons/{0}/Diff", direction.ToString()).text = ingameState.GetPitchDifficulty(ability.type).ToString();
				}
			}
		}

		private void RotateChangePageBtn(int fromPage, int toPage)
		{
			// With 3 pages, going from index 2 back to 0 tweens from 240 to 0 degrees; a from-page
			// of 0 starts at -1 degree. When the object is inactive, the angle is set directly
			// with no tween.
			Vector3 from = new Vector3(0, 0, Mathf.Min(rotAngle * fromPage, -1));
			Vector3 to = new Vector3(0, 0, rotAngle * toPage);
			if (gameObject.activeInHierarchy) {
				rotate.eulerAngles = from;
				TweenRotation.Begin(rotate.gameObject, tweenDuration, Quaternion.Euler(to));
			} else {
				rotate.eulerAngles = to;
			}
		}

        public GameObject GetHighDiffBtn() {
            int Diff = 0;
            GameObject highDiffBtn = null;
            // Only page 1 is searched. A strictly greater difficulty is needed to replace the
            // pick, so ties keep the earlier ability, and null is returned when no difficulty
            // exceeds 0.
            var abilitiesByPage = origin.pitchingAbilities.FindAll(p => p.page == 1);
            if (abilitiesByPage != null && abilitiesByPage.Count > 0) {
                foreach (PitchingAbility ability in abilitiesByPage) {
                    int nextDiff = ingameState.GetPitchDifficulty(ability.type);
                    if (nextDiff > Diff) {
                        Diff = nextDiff;
                        PitchTypeDirection direction = PitchTypeUtils.GetDirection(ability.type, origin.pitchHand);
                        highDiffBtn = Find("Buttons/{0}", direction.ToString());
                    }
                }
            }
            return highDiffBtn;
        }

		public void ShowStarEffect(bool show)
		{
			this.bStarEffect = show;
			UpdateState();
		}

		private void OnClickSelectBall(PitchTypeDirection dir)
		{
			if (onClickSelected != null)
			{
				// Converts the 0-based page index to the 1-based page that the abilities use.
				onClickSelected(dir, curPage+1);
			}
		}

		private void OnClickChangePageBtn()
		{
			// Cycles through pages: with maxPage 3 the index goes 0, 1, 2, 0. The rotation runs
			// before curPage changes because it needs the old page.
			if (maxPage == 1)	return;

			int changePage = 0;
			if ((curPage+1) < maxPage)
			{
				changePage = curPage+1;
			}
			else
			{
				changePage = 0;
			}
			RotateChangePageBtn(curPage, changePage);
			curPage = changePage;
			UpdateState();
		}
	}
}
