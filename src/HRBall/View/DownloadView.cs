/*
 * Runs the boot sequence behind the download screen as one coroutine that walks a small state
 * machine. It reloads local initial data, polls the server-setting download, fetches the initial
 * data from the API, downloads missing asset bundles, then rebuilds game data and moves on to
 * login. Player-origin JSON is parsed on thread-pool workers that the coroutine polls each frame.
 * Whatever state the coroutine is in when it exits picks the error popup, and closing that popup
 * starts the whole sequence again from the first state.
 */
using HRBall.Common;
using HRBall.DataModel;
using HRBall.Simulation;
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace HRBall.View
{

	public class DownloadView : UIView
	{
		/// <summary>
		/// Boot stages in the order Init steps through them; the finally block reads the stage held
		/// at exit to choose the error text.
		/// </summary>
		private enum InitStatusCodes
		{
			ToyEnter,
			InitSetting,
			GetInit,
			Download,
			LoadData,
			Done,
			Error
		}

		/// <summary>
		/// One background parse of a player-origin JSON text, written by a pool thread and read by
		/// the main thread.
		/// </summary>
		private class ParseJob
		{
			public string json;
			public PlayerOriginContainer result;
			/// <summary>
			/// Volatile so the main thread's per-frame poll sees the flag set on the worker thread.
			/// </summary>
			public volatile bool done;
			public Exception ex;

			/// <summary>
			/// An empty list counts as done.
			/// </summary>
			public static bool IsDone(List<ParseJob> jobs)
			{
				for (int i = 0, n = jobs.Count; i < n; ++i) {
					if (!jobs[i].done) {
						return false;
					}
				}
				return true;
			}

			/// <summary>
			/// done is set in finally, so a failed parse still counts as finished and leaves its
			/// exception in ex instead of result.
			/// </summary>
			public void Process()
			{
				try {
					result = JsonUtility.FromJson<PlayerOriginContainer>(json);
				} catch (Exception ex) {
					this.ex = ex;
				} finally {
					done = true;
				}
			}
		}

		private const int donwloadNoticeFileSize = 1048576; // 1MB
		/// <summary>
		/// Index of the shown tip in tips; the Prev and Next buttons step it by one.
		/// </summary>
		private int tipNum;
		private static readonly string[] tips = new string[] {
			"tip_B_01.jpg",
			"tip_B_02.jpg",
			"tip_B_03.jpg",
			"tip_B_04.jpg",
			"tip_B_05.jpg",
			"tip_B_06.jpg",
			"tip_B_08.jpg",
			"tip_B_09.jpg",
		};

		protected override void OnFirstShow()
		{
			EventDelegate.Set(Find<UIButton>("Tip/Prev").onClick, () => {
				SetTip(tipNum - 1);
			});
			EventDelegate.Set(Find<UIButton>("Tip/Next").onClick, () => {
				SetTip(tipNum + 1);
			});
			NGUIUtils.Text(Find<UILabel>("Version"), "Ver {0}", BuildPhaseSetting.Instance.appVersion);
		}

		protected override void OnShow()
		{
		}

		/// <summary>
		/// Starts BGM, logs out of the ticker, drops the user sync singleton and shows the layer
		/// before the boot coroutine begins.
		/// </summary>
		public void Show()
		{
			SoundManager.Instance.PlayBgm(BgmKey);
			TickerClient.Instance.OnLogout();
			UserSync.DestroySingleton();
			ShowLayer();
			StartCoroutine(Init());
		}

		/// <summary>
		/// Starts a fresh Init, which begins again at ToyEnter; the error popup calls this when it
		/// is closed.
		/// </summary>
		public void Retry()
		{
			StartCoroutine(Init());
		}

		/// <summary>
		/// Wraps by one step only, so -1 becomes 7 (the last of the eight tips) and 8 becomes 0,
		/// then loads the tip image from the CDN under assetPath/game_tip/.
		/// </summary>
		private void SetTip(int tipNum)
		{
			if (tipNum < 0) {
				tipNum = tips.Length - 1;
			} else if (tipNum >= tips.Length) {
				tipNum = 0;
			}
			this.tipNum = tipNum;
			string url = string.Format("{0}{1}/game_tip/{2}", BuildPhaseSetting.Instance.cdnUrl, BuildPhaseSetting.Instance.assetPath, tips[tipNum]);
			NGUIUtils.Load(Find<UITexture>("Tip/Texture"), url, true);
		}

		private IEnumerator Init()
		{
			var infoLabel = Find<UILabel>("ProgressBar/Label");
			// This exit comes before the try, so no error popup is shown and no retry follows.
			if (string.IsNullOrEmpty(BuildPhaseSetting.Instance.appVersion)) {
				yield break;
			}
			// Init
			var status = InitStatusCodes.ToyEnter;
			int errorPopupOpenCount = 1;
			NPListener listener = null;
			PopupState errorPopup = null;
			try {
				while (true) {
					switch (status) {
						case InitStatusCodes.ToyEnter:
							//データロード時に要求するのでCDNをセット (every CDN reader reads BuildPhaseSetting.Instance.cdnUrl)
							// Unloading before loading makes repeated runs through Retry begin
							// from freshly loaded initial data.
							ResourceLoader.ClearServerSettingWWW();
							UnloadInitialData();
							LoadInitialData();
							status = InitStatusCodes.InitSetting;
							break;
						// The break on failure leaves status unchanged, so the outer loop
						// re-enters this stage and polls a new server-setting request after a
						// 5-second pause.
						case InitStatusCodes.InitSetting:
							var serverSetting = new ServerSetting();
							var request = HttpApi.Request("GET", string.Empty);
							var www = ResourceLoader.ServerSettingWWW;
							while (!www.isDone) {
								ShowLoading(SP(713, "今日もHRBALLガチャを回して遊ぼう！"));
								// The progress runs 0 to 1, so 0.42 shows as 42%.
								infoLabel.SetText(SP(1446, "サーバー設定 {0:F0}%"), www.progress * 100);
								yield return null;
							}

							// A download error and a body that fails IsServerSettingValid both
							// lead to the same wait-and-retry path; only the label differs.
							if (www.error != null || !IsServerSettingValid(www.text)) {
								if (www.error != null) {
									infoLabel.SetText(SP(1447, "サーバー設定の取得に失敗しました"));
								} else {
									infoLabel.SetText(SP(1448, "サーバー設定が無効です"));
								}
								yield return new WaitForSeconds(5);
								ResourceLoader.ClearServerSettingWWW();
								errorPopupOpenCount = 0;
								break;
							} else {
								bool forceUpdate;

								BuildPhaseSetting.ParseJson(www.text, true, out forceUpdate);
								var setting = BuildPhaseSetting.Instance;
								if (setting != null && setting.NeedUpdateUrlGETParam()) {
									// URLにGETパラメータを付与する処理を行った場合
									// 付与前だった場合と挙動を合わせるためにリセットして再度読込する
									ResourceLoader.ClearServerSettingWWW();
									ResourceLoader.ClearServerSettingWWW();
									yield return null;
								}
								serverSetting.version = www.text;
							}
							status = InitStatusCodes.GetInit;
							break;
						// HttpApi.Send is stepped by hand with MoveNext so the label can show
						// bytes read between steps; the response reaches result through the
						// callback.
						case InitStatusCodes.GetInit:
							ShowLoading();
							infoLabel.SetText(SP(1449, "初期設定取得中…"));
							yield return null;
							HrballInitData result = null;
							request = HttpApi.Request("GET", "/initial/");
							// With the shared handler off, a failure is seen only through
							// IsSucceeded below.
							request.DisableErrorHandler();
							IEnumerator responseEnumerator = HttpApi.Send<HrballInitData>(request, r => result = r);
							while (responseEnumerator.MoveNext()) {
								if (listener != null) {
									listener.Unregist();
								}
								// Progress appears only when the length is known, for example
								// 524288 of 2097152 bytes shows (512.0KB/2.0MB).
								if (request.ExpectedResponseLength > 0) {
									string progress = string.Format("({0}/{1})", CheckFileSize(request.TotalRead), CheckFileSize(request.ExpectedResponseLength));
									infoLabel.SetText(Localization.Get("progress_notConnect02") + progress);
								}
								yield return null;
							}
							// status stays GetInit, so the loop resends the request; the listener
							// from ToyEnter is unregistered inside the next request's wait loop.
							if (!request.IsSucceeded) {
								// エラー発生
								listener = ToyManager.Instance.ToyEnter();
								errorPopupOpenCount = 1;
								break;
							}
							DataSource.Instance.SetDataValue("/hrballInit", result);
							status = InitStatusCodes.Download;
							break;
						case InitStatusCodes.Download:
							ShowLoading();
							infoLabel.SetText(SP(1450, "アセットファイルの取得準備中…"));
							var assetGroups = CommonData.hrballInit.assets;
							var dataAssetDownloader = SingletonMonoBehaviour<AssetBundleDownloader>.Instance;
							var downloadList = new List<string>();
							var additionalDownloadList = new List<AssetData>();
							yield return null;
							// CollectDownload gives the bundles still needed for the groups named
							// in the initial data; their names fill downloadList.
							additionalDownloadList.AddRange(dataAssetDownloader.CollectDownload(assetGroups));
							downloadList.AddRange(additionalDownloadList.ConvertAll(d => d.bundleName));

							PopupState downloadPopup = null;
							if (downloadList.Count > 0) {
								var total = 0L;
								if (additionalDownloadList.Count > 0) {
									// The coroutine waits here until the downloader is idle before
									// it shows the size of what was fetched.
									dataAssetDownloader.Download(additionalDownloadList);
									while (dataAssetDownloader.IsDownloading) {
										yield return null;
									}
									var text = string.Format("{0}\n\n{1}", SP(430, "通信環境には十分注意してください。"), SP(1452, "ゲームをプレイするにはもう少し時間がかかります。"));

									var popup = HRBallUIManager.Instance.MessagePopup.Open(text, true);

									popup.Close();

									if (listener != null) {
										listener.Unregist();
									}
									// Sum of the byte sizes of all bundles fetched in this run,
									// shown with CheckFileSize.
									var resultProgress = additionalDownloadList.Sum(d => d.fileSize);
									if (resultProgress > 0) {
										string progress = string.Format("（予備 {0}）", CheckFileSize(resultProgress));
										infoLabel.SetText(Localization.Get("progress_notConnect02") + progress);
									}
									yield return null;
									
								}
								additionalDownloadList.Sort((x, y) => x.fileSize.CompareTo(y.fileSize));
								additionalDownloadList.ForEach(d => total += d.fileSize);
							

								if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
									errorPopupOpenCount = 0;
									yield break;
								}
							}
							while (dataAssetDownloader.IsDownloading) {
								yield return null;
							}
							status = InitStatusCodes.LoadData;
							break;
						case InitStatusCodes.LoadData:
							// Waits out any download still running so that Exceptions below is
							// final.
							while (true) {
								if (!SingletonMonoBehaviour<AssetBundleDownloader>.Instance.IsDownloading) {
									break;
								}
								ShowLoading();
								infoLabel.SetText(SP(1453, "アセットファイルの読込中…"));
								yield return null;
							}
							var singleAssetDownloader = SingletonMonoBehaviour<AssetBundleDownloader>.Instance;
							// Any download exception skips the data build and exits with status
							// LoadData, which shows the data-build error popup.
							if (singleAssetDownloader.Exceptions.Count == 0) {
								// The partial-download directory and the new catalog must be in
								// place before dependencies are added and the initial data is
								// reloaded against them.
								// ResourceLoader reads each bundle from its AssetBundleInfo record in the download folder (an
								// AssetData names no dependencies); names missing before the download are looked up again.
								ResourceLoader.ClearMissingAssetBundles();
								BuildPhaseSetting.ClearCachedSettings();
								LoadInitialData();
								// Settings reloaded from the new bundles can ask for an app
								// update; the update popup is shown and status is set to Done, so
								// the finally block opens no error popup.
								if (BuildPhaseSetting.Instance.needUpdate) {
									// アプリの更新が必要
									HRBallUIManager.Instance.Popup<HRBall.Popup.UpdatePopup>(true).Open();
									status = InitStatusCodes.Done;
									yield break;
								}

								// Starts one parse job per text asset in the playerorigin bundle;
								// they run while the loop below keeps the progress display alive.
								var playerOriginContainers = BeginLoadPlayerOrigin();
								while (true) {
									if (playerOriginContainers.Count == 0 || ParseJob.IsDone(playerOriginContainers)) {
										EndLoadPlayerOrigin(playerOriginContainers);
										break;
									}
									ShowLoading();
									// The percentage is downloaded bundles over bundles to
									// download, for example 3 of 12 shows 25%.
									infoLabel.SetText(SP(1454, "データ構築中…{0:F0}%"), (float)singleAssetDownloader.Downloaded * 100 / singleAssetDownloader.TotalDownload);
									yield return null;
								}
								// Game data is announced before the login screen opens, and both
								// come after the player origins have been stored.
								HRBallUIManager.OnGameDataLoad(); HRBallUIManager.Instance.GoToLogin();
								//念のため、修正祭な時のエラーがでないように現在日時を申請して、メンテの時間のチェックでメンテ状態をチェックしておく。
								// そしてスタンバイバージョンと現在のバージョンが一致するかをチェックしてダメならアプリ更新画面だす。
								ApiCommonParameters param = CreateParam();
								param.currentDatetime = SystemTime.ApproximateNow;
								// Passes the current time to the maintenance check.
								MaintenanceChecker.UpdateCurrentTiming(param);
								status = InitStatusCodes.Done;
								yield break;
							}
							errorPopupOpenCount = 2;
							yield break;
						case InitStatusCodes.Done:
							yield break;
					}
				}
			} finally {
				// Runs on every exit from the loop, including exceptions; Done sets no message, so
				// a finished boot opens no popup.
				string message = null;
				string cause = null;
				switch (status) {
					case InitStatusCodes.ToyEnter:
						message = "warning_message_text05"; // システムエラー
						break;
					case InitStatusCodes.InitSetting:
						message = "warning_message_text06";
						cause = Localization.Get("warning_message_cause02"); // サーバー設定情報の取得失敗
						break;
					case InitStatusCodes.GetInit:
						message = "warning_message_text06";
						cause = Localization.Get("warning_message_cause03"); // 初期設定情報の取得失敗
						break;
					case InitStatusCodes.Download:
						message = "warning_message_text06";
						// The cause names the first failed bundle only when its info is present;
						// otherwise the generic message stands alone.
						if (SingletonMonoBehaviour<AssetBundleDownloader>.Instance.Exceptions.Count > 0 && SingletonMonoBehaviour<AssetBundleDownloader>.Instance.Exceptions[0].info != null) { // アセットファイルの取得失敗
							cause = string.Format(Localization.Get("warning_message_cause05"), SingletonMonoBehaviour<AssetBundleDownloader>.Instance.Exceptions[0].info.Name);
						}
						break;
					case InitStatusCodes.LoadData:
						message = "warning_message_text06";
						cause = Localization.Get("warning_message_cause04"); // データ構築失敗
						break;
				}
				if (!string.IsNullOrEmpty(message)) {
					var errorMessage = Localization.Get(message);
					if (!string.IsNullOrEmpty(cause)) {
						errorMessage += "\n\n" + cause;
					}
					// Closing the popup retries, so the boot repeats until it reaches Done or the
					// app is closed.
					errorPopup = HRBallUIManager.Instance.MessagePopup.Open(errorMessage, true);
					errorPopup.OnClose = p => {
						Retry();
					};
				}
			}
		}

		/// <summary>
		/// A text of the string pool: the pool is not in the project, so the text the caller gives
		/// (the pool's entry for id) is used as it is.
		/// </summary>
		private string SP(int id, string text)
		{
			return text;
		}

		/// <summary>
		/// Keeps the progress display up while the boot waits; a message goes to its tip line.
		/// </summary>
		private void ShowLoading(string message = null)
		{
			Find("ProgressBar").SetActive(true);
			if (message != null) {
				Find<UILabel>("ProgressBar/Message").SetText(message);
			}
		}

		/// <summary>
		/// A server setting is usable when it maps to ServerSetting and names the API.
		/// </summary>
		private bool IsServerSettingValid(string text)
		{
			try {
				// Any mapping exception counts as invalid, as does a setting with an empty apiUrl.
				var setting = Valvador.LitJson.JsonMapper.ToObject<ServerSetting>(text);
				return setting != null && !string.IsNullOrEmpty(setting.apiUrl);
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>
		/// Clears the text assets, the list of missing bundles and the simulator before
		/// LoadInitialData reads them again.
		/// </summary>
		private void UnloadInitialData()
		{
			SingletonMonoBehaviour<TextAssetLoader>.Instance.Unload();
			ResourceLoader.ClearMissingAssetBundles();
			Simulator.DestroySingleton();
		}

		/// <summary>
		/// The text loader is loaded before the build setting and game data that are read through
		/// it, and the sound table comes last.
		/// </summary>
		private void LoadInitialData()
		{
			SingletonMonoBehaviour<TextAssetLoader>.Instance.Load();
			BuildPhaseSetting.Load(true);
			SingletonMonoBehaviour<TextAssetLoader>.Instance.LoadGameData();
			SingletonMonoBehaviour<SoundManager>.Instance.LoadSoundTable();
		}

		/// <summary>
		/// The common parameters of the boot's server calls.
		/// </summary>
		private ApiCommonParameters CreateParam()
		{
			return new ApiCommonParameters();
		}

		/// <summary>
		/// A byte count for the progress text, e.g. 1536 is "1.5KB".
		/// </summary>
		private static string CheckFileSize(long size)
		{
			// The switch to MB is at exactly 1048576 bytes, so 1048575 shows 1024.0KB and 3145728
			// shows 3.0MB.
			return size >= 1048576 ? string.Format("{0:F1}MB", size / 1048576f) : string.Format("{0:F1}KB", size / 1024f);
		}

		private ParseJob ParsePlayerOrigin(string json)
		{
			var job = new ParseJob();
			job.json = json;
			// The job is returned at once; the caller polls done rather than blocking on the pool
			// thread.
			ThreadPool.QueueUserWorkItem(param => job.Process());
			return job;
		}

		private List<ParseJob> BeginLoadPlayerOrigin()
		{
			var jobs = new List<ParseJob>();
			if (jobs.Count == 0) {
				var bundle = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadAssetBundle("playerorigin");
				var originAssets = bundle.LoadAllAssets<TextAsset>();
				for (int i = 0; i < originAssets.Length; ++i) {
					jobs.Add(ParsePlayerOrigin(originAssets[i].text));
				}
			}
			return jobs;
		}

		/// <summary>
		/// Failed jobs are logged and skipped; when two jobs hold the same playerOriginId, the one
		/// later in the list wins.
		/// </summary>
		private void EndLoadPlayerOrigin(List<ParseJob> jobs)
		{
			var playerOrigins = new Dictionary<long, PlayerOrigin>();
			foreach (var job in jobs) {
				if (job.ex != null) {
					Debug.LogException(job.ex);
				} else {
					job.result.playerOrigins.ForEach(p => playerOrigins[p.playerOriginId] = p);
				}
			}
			DataSource.Instance.SetDataValue("/playerOrigins", playerOrigins);
			// The count is read back through CommonData, which shows what the data source now
			// holds under /playerOrigins.
			Debug.LogFormat("PlayerOrigin Count={0}", CommonData.playerOrigins.Count);
		}

		internal override void OnEscapePressed()
		{
			// Closing the message quits the app only through OK; any other close leaves the boot
			// running.
			var popup = HRBallUIManager.Instance.MessagePopup.Open(Localization.Get("info_popup_gameClose"), false);
			popup.OnOK = p => {
				Application.Quit();
			};
		}
	}
}
