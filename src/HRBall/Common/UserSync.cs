/*
 * Refreshes the user, team and player records from the server into the shared DataSource, and
 * keeps the user record fresh around the ball generation timer. Each sync runs as a named
 * coroutine guarded by an in-progress flag, so another start is ignored until the running one's
 * finally clears the flag. Each attempt waits a delay from ExponentialBackoff and retries until a
 * response arrives or the backoff reports invalid. If the UI confirms network errors, a failure is
 * shown instead and the sync ends. SyncFirst is a separate one-shot load of the home screen data,
 * run by the caller as a coroutine.
 */
using System.Collections;

using UnityEngine;

using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.UI;
using Valvador.LitJson;

using HRBall.DataModel;

namespace HRBall.Common
{
	public class UserSync : SingletonMonoBehaviour<UserSync>
	{
		bool inSyncUser;
		bool inSyncTeam;
		bool inSyncPlayers;
		
		public bool IsPlayersSynced { get; private set; }
		
		protected override void OnAwakeSingleton()
		{
			DontDestroyOnLoad(this);
		}

		void OnEnable()
		{
			OnSyncUser();
		}

		void OnDisable()
		{
			// Clearing the flags lets a new sync start once the component is enabled again.
			inSyncUser = false;
			inSyncTeam = false;
			inSyncPlayers = false;
		}
		
		public void OnLogin()
		{
			IsPlayersSynced = false;
		}
		
		public void OnLogout()
		{
			// Stops the ball timer and every sync, clearing their flags so the next login starts
			// from scratch.
			StopCoroutine("AutoGenerateBall");
			StopSyncUser();
			StopSyncTeam();
			StopSyncPlayers();
		}
		
		public void OnSyncUser()
		{
			StopCoroutine("AutoGenerateBall");
			if (CommonData.user != null) {
				int remainSeconds = CommonData.user.ballGenerateRemainSeconds;
						
				// A remaining time of 0 syncs at once, a positive one waits for it to reach 0, and
				// a negative one does neither.
				if (remainSeconds == 0) {
					StartSyncUser();
				} else if (0 < remainSeconds) {
					StartCoroutine("AutoGenerateBall");
				}
						
				// Schedules the ball-full local notification after the remaining seconds;
				// ToyManager skips it when those notifications are turned off.
				if( CommonData.user.ballFullGenerateRemainSeconds > 0){
					SingletonMonoBehaviour<ToyManager>.Instance.DispatchLocalPush(ToyManager.PushType.Ball, Localization.Get("settings_push_text01_1"), CommonData.user.ballFullGenerateRemainSeconds,string.Empty);
				}
   			}
		}
		
		IEnumerator AutoGenerateBall()
		{
			// Checks once a second; nothing in this class lowers ballGenerateRemainSeconds, so the
			// wait ends only when the user record changes elsewhere, and a null user ends it
			// without a sync.
			while (CommonData.user != null && 0 < CommonData.user.ballGenerateRemainSeconds) {
				yield return new WaitForSeconds(1);
			}
			if (CommonData.user != null && CommonData.user.ballGenerateRemainSeconds == 0) {
				StartSyncUser();
			}
		}
		
		public void Resync()
		{
			// Marks team and player syncs as in progress before refreshing the user; only the Stop
			// methods, OnDisable or those coroutines' finally blocks clear these flags again.
			inSyncTeam = true;
			inSyncPlayers = true;
			StartSyncUser();
		}
			
		void StartSyncUser()
		{
			// The flag makes this a no-op while SyncUser runs; SyncUser's finally clears it.
			if (!inSyncUser) {
				inSyncUser = true;
				StartCoroutine("SyncUser");
			}
		}
		 
		void StopSyncUser()
		{
			StopCoroutine("SyncUser");
			inSyncUser = false;
		}
		
		void StopSyncTeam()
		{
			StopCoroutine("SyncTeam");
			inSyncTeam = false;
		}
		
		void StopSyncPlayers()
		{
			StopCoroutine("SyncPlayers");
			inSyncPlayers = false;
		}
		
		public IEnumerator SyncFirst(UILayer layer, System.Action onSuccess)
		{
			layer.Loading = true;

			string path = "/v1/users/home_app";
			try {
				using (HttpRequest request = HttpRequestFactory.CreateApiGetRequest(path)) {
					request.Timeout = 60000; // 60s
					// There is no retry here: a failed or error response just clears loading and
					// skips onSuccess.
					yield return StartCoroutine(request.Send());
					if (request.Error == null && request.Status == HttpStatusCode.OK) {
						var text = request.Text;
						if (Valvador.Net.NetUtils.ProcessRequestError<HomeAppData>(text)) {
							var data = request.GetObject<HomeAppData>();

							// Each part is stored and broadcast only when present, so a missing
							// part leaves the earlier value in DataSource; the user goes last.
							if(data.userBalls != null ){
								SingletonMonoBehaviour<DataSource>.Instance.SetDataValue("/api/v1/users/:id/balls", data.userBalls);
								SingletonMonoBehaviour<DataSource>.Instance.FireDataSync("/api/v1/users/:id/balls", data.userBalls);
							}

							if(data.featureFlags != null ){
								SingletonMonoBehaviour<DataSource>.Instance.SetDataValue("/api/v1/feature_flags", data.featureFlags);
								SingletonMonoBehaviour<DataSource>.Instance.FireDataSync("/api/v1/feature_flags", data.featureFlags);
							}

							if(data.ranking != null ){
								SingletonMonoBehaviour<DataSource>.Instance.SetDataValue("/api/v1/teams/ranking", data.ranking);
								SingletonMonoBehaviour<DataSource>.Instance.FireDataSync("/api/v1/teams/ranking", data.ranking);
							}

							if(data.team != null ){
								SingletonMonoBehaviour<DataSource>.Instance.SetDataValue("/team", data.team);
								SingletonMonoBehaviour<DataSource>.Instance.FireDataSync("/team", data.team);
							}

							if(data.players != null ){
								SingletonMonoBehaviour<DataSource>.Instance.SetDataValue("/players", data.players);
								SingletonMonoBehaviour<DataSource>.Instance.FireDataSync("/players", data.players);
							}

							if(data.user != null ){
								SingletonMonoBehaviour<DataSource>.Instance.SetDataValue("/user", data.user);
								SingletonMonoBehaviour<DataSource>.Instance.FireDataSync("/user", data.user);
							}

							if (onSuccess != null) {
								onSuccess.Invoke();
							}
						}
					}
				}
			} finally {
				layer.Loading = false;
			}
		}
		
		UnityEngine.WWW CreateSyncWWW(string dataPath)
		{
			var uri = SingletonMonoBehaviour<DataSource>.Instance.ToApiUri(dataPath);
			var headers = HttpRequestFactory.GetHeaders(uri);
			
			return new UnityEngine.WWW(uri.ToString(), null, headers);
		}
		
		/// <summary>
		/// Returns 1 when the JSON body was stored under dataPath, 2 when the server's error action
		/// was handled, and 0 otherwise, including an unfinished request, a non-JSON or empty body,
		/// an error without an action, or any exception.
		/// </summary>
		int ProcessSync<T>(UnityEngine.WWW www, string dataPath, bool processError = false)
		{
			try {
				string contentType;
				if (www.isDone && www.responseHeaders.TryGetValue("CONTENT-TYPE", out contentType) && contentType.Contains("json")) {
					var text = www.text;
					if (!string.IsNullOrEmpty(text)) {
						if (string.IsNullOrEmpty(www.error)) {
							var obj = JsonMapper.ToObject<T>(text);
							SingletonMonoBehaviour<DataSource>.Instance.SetDataValue(dataPath, obj);
							SingletonMonoBehaviour<DataSource>.Instance.FireDataSync(dataPath, obj);
							return 1;
						} else if (processError) {
							var result = JsonMapper.ToObject<ErrorResult>(text);
							if (result != null && result.errorAction != ErrorAction.NONE)
							{
								switch (result.errorAction) {
									case ErrorAction.MARKET:
									case ErrorAction.MAINTENANCE: {
											// メッセージ表示後の処理
											PopupState messageBox = HRBallUIManager.OpenApiErrorMessage(result);
											// For market and maintenance actions, the handling
											// waits until the player closes the message.
											messageBox.OnClose  = delegate(PopupState p){
												HRBallUIManager.HandleErrorResult(result);
											};
										}
										break;
									default:
										HRBallUIManager.HandleErrorResult(result);
										break;
								}
								
								return 2;
							}
						}
					}
				}
			} catch (System.Exception e) {
				Debug.LogException(e);
			}
			return 0;
		}
		
		/// <summary>
		/// A failed sync: an error action the server sent is carried out; any other failure shows
		/// the general network message.
		/// </summary>
		void ProcessError(UnityEngine.WWW www)
		{
			// ProcessError is reached only with a WWW error, so the null dataPath is never stored
			// to.
			if (ProcessSync<ErrorResult>(www, null, true) != 2)
				HRBallUIManager.Instance.GetMessagePopup(true).Open("warning_message_text04", false);
		}
		
		IEnumerator SyncUser()
		{
			var backoff = new ExponentialBackoff();
			
			try {
				while (true) {
					bool valid = true;
					// The backoff gives milliseconds; e.g. 2000 becomes a 2 s wait before this
					// attempt.
					float delay = backoff.GetDelayMillSec(out valid) / 1000f;
					if (!valid) {
						yield break;
					}
					yield return new WaitForSeconds(delay);
					
					using (WWW www = CreateSyncWWW("/v1/users/:id/basic")) {
						yield return www;
						if (string.IsNullOrEmpty(www.error)) {
							backoff.UpdatePrevTime();
							ProcessSync<User>(www, "/user");
							// Re-arms the ball timer from the new data; inSyncUser is still true
							// here, so even a remaining time of 0 cannot start another SyncUser
							// from this call.
							OnSyncUser();
							break;
						} else {
							// Without the confirmation setting, the loop retries after the next
							// backoff delay until the backoff reports invalid.
							if(HRBallUIManager.Instance.IsConfirmNetError) {
								ProcessError(www);
								yield break;
							}
						}
					}
				}
			} finally {
				inSyncUser = false;
			}
		}
		
		IEnumerator SyncTeam()
		{
			var backoff = new ExponentialBackoff();
			
			try {
				while (true) {
					bool valid = true;
					float delay = backoff.GetDelayMillSec(out valid) / 1000f;
					if (!valid) {
						yield break;
					}
					yield return new WaitForSeconds(delay);
					
					using (WWW www = CreateSyncWWW("/v1/teams")) {
						yield return www;
						if (string.IsNullOrEmpty(www.error)) {
							backoff.UpdatePrevTime();
							// The return value is not checked: any response without a WWW error
							// ends the loop, whether or not it was stored.
							ProcessSync<Team>(www, "/team");
							break;
						} else {
							if(HRBallUIManager.Instance.IsConfirmNetError) {
								ProcessError(www);
								yield break;
							}
						}
					}
				}
			} finally {
				inSyncTeam = false;
			}
		}
		
		IEnumerator SyncPlayers()
		{
			var backoff = new ExponentialBackoff();
			
			try {
				while (true) {
					bool valid = true;
					float delay = backoff.GetDelayMillSec(out valid) / 1000f;
					if (!valid) {
						yield break;
					}
					yield return new WaitForSeconds(delay);
					
					using (WWW www = CreateSyncWWW("/v1/players")) {
						yield return www;
						if (string.IsNullOrEmpty(www.error)) {
							backoff.UpdatePrevTime();
							// Same pattern as SyncTeam, stored as a list under /players.
							ProcessSync<System.Collections.Generic.List<Player>>(www, "/players");
							break;
						} else {
							if(HRBallUIManager.Instance.IsConfirmNetError) {
								ProcessError(www);
								yield break;
							}
						}
					}
				}
			} finally {
				inSyncPlayers = false;
			}
		}
	}
}
