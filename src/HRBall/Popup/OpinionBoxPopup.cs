/*
 * Shows a given message in a scrollable box and posts that same message to the server when the
 * send button is pressed. Open stores the text and lays it out. A coroutine sends it, shows the
 * loading state while sending, and closes with an OK result.
 */
using UnityEngine;
using System.Collections;
using Valvador.NGUI;
using Valvador.Http;
using Valvador.UI;


namespace HRBall.Popup
{
	public class OpinionBoxPopup : NGUIPopup
	{
		private string msg;

		public OpinionBoxPopup()
		{
		}


		/// <summary>
		/// The message is kept in a field so that PostOpinion sends exactly the text that was
		/// displayed.
		/// </summary>
		public PopupState Open(string msg)
		{
			this.msg = msg;
			ShowPopup();

			Find<UILabel>("Text/Scroll/Label").text = msg;
			var size = Find<UILabel>("Text/Scroll/Label").localSize;
			// Text taller than the visible panel is pinned to the top so that it reads from its
			// start, and shorter text is centered. ResetPosition then applies the chosen pivot.
			if (size.y > (Find<UIPanel>("Text/Scroll").GetViewSize().y))
			{
				Find<UIScrollView>("Text/Scroll").contentPivot = UIWidget.Pivot.TopLeft;
			}else
			{
				Find<UIScrollView>("Text/Scroll").contentPivot = UIWidget.Pivot.Center;
			}
			Find<UIScrollView>("Text/Scroll").ResetPosition();

			// ShowPopup's own return value is ignored, and the state field is returned instead.
			return state;
		}


		protected override void OnFirstShow()
		{
			// The send handler is registered on first show, so repeated opens do not add it again.
			EventDelegate.Add(Find<UIButton>("SendBtn").onClick, OnClickSendBtn);
		}


		private void OnClickSendBtn()
		{
			StartCoroutine(PostOpinion());
		}


		private IEnumerator PostOpinion()
		{
			try
			{
				// The stored message is sent as the "message" field.
				using (HttpRequest req = HttpApi.Post("/questionnaire/submission", "message", msg))
				{
					Loading = true;

					yield return req.Send();
				}
			}
			finally
			{
				// The finally block clears Loading even if the send throws. OnResult below runs
				// only when no exception occurred.
				Loading = false;
			}

			OnResult(PopupResults.OK);
		}
	}
}
