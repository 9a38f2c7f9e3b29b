/*
 * Pages through a six-page guide, each page with an image and a typewriter message. The page
 * numbers live in fields that Open does not reset, so a reopened guide resumes on its last page.
 * OnShow redraws that page's image and buttons with an empty message, then Open's DrawGuide
 * updates the page dots and types the text.
 */
using Valvador.UI;
using Valvador.NGUI;
using UnityEngine;
using HRBall.DataModel;
using System.Collections;
using Valvador.Resource;

namespace HRBall.Popup
{
	public class AttendanceSpecialGuidePopup : NGUIPopup
	{
		/// <summary>
		/// guidePage runs from 1 to 6. imagePage follows it for pages 1 to 3, stays 3 on page 4,
		/// and is 4 on pages 5 and 6.
		/// </summary>
		int guidePage = 1;
		int imagePage = 1;

		public AttendanceSpecialGuidePopup() : base()
		{
		}

		public Valvador.UI.PopupState Open()
		{
			ShowPopup();
			DrawGuide();
			return state;
		}
				
		protected override void OnFirstShow()
		{
			EventDelegate.Add(Find<UIButton>("Back").onClick, OnClickGuideBackBtn);
			EventDelegate.Add(Find<UIButton>("Next").onClick, OnClickGuideNextBtn);
			EventDelegate.Add(Find<UIButton>("Back").onClick, () => {
				SoundManager.Instance.PlaySoundByKey("COMMON_RADIO_BTN");
			});
			EventDelegate.Add(Find<UIButton>("Next").onClick, () => {
				SoundManager.Instance.PlaySoundByKey("COMMON_RADIO_BTN");
			});
		}
		
		protected override void OnShow()
		{
			Find<UITexture>("Guide").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("common", "Special_login_0" + imagePage);
			Find<UILabel>("Message/Label").text = string.Empty;
			
			SetButtons();
		}
						
		private void OnClickGuideBackBtn()
		{
			if (guidePage > 1)
			{
				guidePage--;
				imagePage = guidePage;

				if (guidePage == 4)
				{
					imagePage = 3;
				}

				if (guidePage >= 5)
				{
					imagePage = 4;
				}
				DrawGuide();
			}
		}

		private void OnClickGuideNextBtn()
		{
			if (guidePage < 6)
			{
				guidePage++;
				imagePage = guidePage;

				if (guidePage == 4)
				{
					imagePage = 3;
				}

				if (guidePage >= 5)
				{
					imagePage = 4;
				}
				DrawGuide();
			}
		}

		private void DrawGuide()
		{
			for (int i = 0; i < Find<Transform>("Page").childCount; i++)
			{
				Find<UISprite>("Page/{0}", i + 1).spriteName = guidePage == i + 1 ? "page_on" : "page_off";
			}

			Find<UITexture>("Guide").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("common", "Special_login_0" + imagePage);
			SetButtons();
			// Stopping first keeps a quick page change from leaving two coroutines writing the
			// label at once.
			StopCoroutine("WriteMessage");
			StartCoroutine("WriteMessage");
		}

		private void SetButtons()
		{
			Find<UIButton>("Back").IsEnabled(guidePage > 1);
			Find<UIButton>("Next").IsEnabled(guidePage < 6);
		}

		private IEnumerator WriteMessage()
		{
			string message = Localization.Get("dailySpecial_help_text0" + guidePage);
			string text = string.Empty;

			// Adds one character every 0.03 seconds, so a 40-character message takes about 1.2
			// seconds. An empty message skips the loop.
			for (int i = 0; text.Length < message.Length; i++)
			{
				text = text + message[i];
				Find<UILabel>("Message/Label").text = text;
				
				yield return new WaitForSeconds(0.03f);
			}

			Find<UILabel>("Message/Label").text = message;
			yield return new WaitForSeconds(0.1f);
		}
	}
}
