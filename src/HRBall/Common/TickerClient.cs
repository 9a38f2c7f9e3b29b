/*
 * Keeps a ticker feed for the logged-in session: one coroutine polls the ticker endpoint and
 * another hands received tickers to the UI one at a time. Each fetched batch is queued in full for
 * display, while all but notice-type tickers also go into a newest-first history capped at thirty.
 * OnLogin restarts both coroutines, and OnLogout clears the history, the queue and LastTicker
 * before stopping them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Valvador;
using Valvador.Http;
using Valvador.UI;

using HRBall.DataModel;

namespace HRBall.Common
{
	public class TickerClient : SingletonMonoBehaviour<TickerClient>
	{
		const float interval = 3f; // second
		const int maxCount = 30;
		const int requestTimeout = 60000;

		List<Ticker> tickers = new List<Ticker>();

		HttpRequest currentRequest = null;
		List<Ticker> pendingTickers = new List<Ticker>();

		/// <summary>
		/// Returns a copy ordered by type; List.Sort is not stable, so the newest-first order
		/// within one type may not survive.
		/// </summary>
		public List<Ticker> Tickers {
			get {
				List<Ticker> list = new List<Ticker>();
				list.AddRange(tickers);
				list.Sort((x, y) => x.type.CompareTo(y.type));
				return list;
			}
		}

		public Ticker LastTicker { get; private set; }

		protected override void OnAwakeSingleton()
		{
			DontDestroyOnLoad(this);
		}

		void OnApplicationPause(bool paused)
		{
			if (currentRequest != null) {
				if (paused) {
					currentRequest.Abort();
				}
			}
		}

		public void OnLogin()
		{
			Stop();
			StartCoroutine("ReceiveTicker");
			StartCoroutine("NotifyTicker");
		}

		public void OnLogout()
		{
			LastTicker = null;
			tickers.Clear();
			pendingTickers.Clear();
			Stop();
		}

		void Stop()
		{
			if (currentRequest != null) {
				currentRequest.Dispose();
				currentRequest = null;
			}
			StopCoroutine("ReceiveTicker");
			StopCoroutine("NotifyTicker");
		}
		
		void OnReceiveTicker(List<Ticker> received)
		{
			if (received != null && received.Count > 0) {
				pendingTickers.AddRange(received);
				foreach (Ticker ticker in received) {
					switch (ticker.type) {
					case TickerType.NOTICE:
					case TickerType.CLAN_NOTICE:
						// skip
						break;
					default:
						// Inserting each at index 0 puts the batch's last item first; e.g. 28 kept
						// plus 5 new gives 33, and the loop below drops the 3 oldest from the end.
						tickers.Insert(0, ticker);
						break;
					}
				}
				while (tickers.Count > maxCount) {
					tickers.RemoveAt(tickers.Count - 1);
				}
			}
		}
		
		IEnumerator ReceiveTicker()
		{
			var backoff = new ExponentialBackoff();
			
			while (true) {
				bool valid = true;
				// Only the valid flag is used here; once the backoff reports invalid, polling ends
				// until the next OnLogin.
				backoff.GetDelayMillSec(out valid);
				if (!valid) {
					yield break;
				}
				
				string dataPath = "/v1/users/ticker";
				bool retry = false;
				try {
					using (HttpRequest request = HttpRequestFactory.CreateApiGetRequest(dataPath)) {
						request.Timeout = requestTimeout;
						currentRequest = request;
						yield return StartCoroutine(request.Send());

						if (request.Error == null && request.Status == HttpStatusCode.OK) {
							backoff.UpdatePrevTime();
							string text = request.Text;
							if (Valvador.Net.NetUtils.ProcessRequestError<TickerResult>(text)) {
								OnReceiveTicker(request.GetObject<TickerResult>().tickers);
							}
						} else {
							if(HRBallUIManager.Instance.IsConfirmNetError) {
								try {
									ProcessError(request);
									// After the UI handles the error, polling stops until the next
									// OnLogin; if handling throws, the loop retries after one
									// interval.
									break;
								} catch (System.Exception e) {
									Debug.Log(e);
									retry = true;
								}
							} else {
								// Without the error confirmation, a failed request is retried
								// every interval seconds.
								yield return new WaitForSeconds(interval);
								continue;
							}
						}
					}
				} finally {
					currentRequest = null;
				}

				if (retry) {
					yield return new WaitForSeconds(interval);
				}
			}
		}

		/// <summary>
		/// A failed ticker request goes to the UI's HTTP error handling.
		/// </summary>
		void ProcessError(HttpRequest request)
		{
			HRBallUIManager.Instance.OnHttpError(request);
		}

		IEnumerator NotifyTicker()
		{
			while (true) {
				if (UIManager.Instance != null && pendingTickers.Count > 0) {
					Ticker ticker = pendingTickers[0];
					pendingTickers.RemoveAt(0);
					LastTicker = ticker;
					UIManager.Instance.SendMessageToLayers("OnTicker", ticker, SendMessageOptions.DontRequireReceiver);
					// Pending tickers go out oldest first, at most one per interval (3 s); with
					// none queued or no UIManager, the loop rechecks each frame.
					yield return new WaitForSeconds(interval);
				} else {
					yield return null;
				}
			}
		}
	}
}
