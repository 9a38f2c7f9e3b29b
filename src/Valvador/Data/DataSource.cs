/*
 * Holds the data tree as a scene singleton and keeps it in step with a REST server. A root
 * DataMember is created lazily from the type named in a serialized field. Named temporary trees
 * live under "/__temp__/", and every path-based call first picks one of these roots and a path
 * relative to it. The Http methods map data paths to API URLs through a RestBinding and send
 * requests. On success they write results into the tree, and non-GET responses may carry sync
 * entries that are replayed as puts or deletes and announced through events. Update prunes unused
 * members and refreshes when flagged.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Valvador.Http;
using UnityEngine;

namespace Valvador.Data {

public class DataSource : SingletonMonoBehaviour<DataSource> {
	
	const string tempPrefix = "/__temp__/";

	/// <summary>
	/// Keyed by bare name, not full path; an entry can outlive DeleteTempData while something still
	/// uses it.
	/// </summary>
	Dictionary<string, DataMember> tempData = new Dictionary<string, DataMember>();
	
	[SerializeField]
	string typeName;
	Type dataType;
	DataMember root;
	RestBinding restBinding;
	
	public string PostActionFieldName = "action";
	public delegate void HttpErrorHandler(HttpRequest request);
	public delegate void DataSyncHandler(DataSync sync);
	public delegate void EndDataSyncHandler(List<DataSync> syncs);
	public event HttpErrorHandler OnHttpError;
	public event DataSyncHandler OnDataSync;
	public event EndDataSyncHandler OnEndDataSync;

	/// <summary>
	/// The REST mapping is read from the data type at initialization, so TypeName must resolve by
	/// then or DataType throws.
	/// </summary>
	protected override void OnInitialize() {
		restBinding = new RestBinding(DataType);
	}
	
	internal bool IsDirty { get; set; }
	internal bool IsMemberChanged { get; set; }

	public string TypeName {
		get { return typeName; }
	}
	
	/// <summary>
	/// Resolved once and cached; an unknown name throws on every access.
	/// </summary>
	public Type DataType {
		get {
			if (dataType == null) {
				dataType = Valvador.Data.DataType.GetType(TypeName);
				if (dataType == null) {
					throw new Exception(string.Format("Invalid type name : {0}", TypeName));
				}
			}
			return dataType;
		}
	}
	
	public object Data {
		get {
			return Root.Value;
		}
		set {
			Root.Value = value;
		}
	}
	
	/// <summary>
	/// Casts the whole root value; a T that does not match the data type throws
	/// InvalidCastException.
	/// </summary>
	public static T Value<T>() {
		return (T)Instance.Data;
	}
	
	public DataMember Root {
		get {
			if (root == null) {
				object data = null;
				// Activator.CreateInstance needs a public parameterless constructor on the data
				// type.
				data = Activator.CreateInstance(DataType);
				root = new DataMember(DataType, data);
			}
			return root;
		}
	}
	
	void ValidatePath(string path) {
		if (!path.StartsWith("/")) {
			throw new ArgumentException("Invalid path : " + path);
		}
	}

	/// <summary>
	/// Name "popup" gives path "/__temp__/popup". Creating it again with the same type revives the
	/// entry and replaces its value; a different type throws.
	/// </summary>
	public string CreateTempData(string name, object value, Type dataType) {
		var path = tempPrefix + name;
		if (tempData.ContainsKey(name)) {
			var temp = tempData[name];
			if (temp.Type != dataType) {
				throw new ArgumentException("Temp data already exists : " + name);
			}
			temp.Live = true;
			temp.Value = value;
		} else {
			tempData[name] = new DataMember(name, tempPrefix + name, dataType, value);
		}
		return path;
	}

	public void DeleteTempData(string name) {
		DataMember temp;
		if (tempData.TryGetValue(name, out temp)) {
			// Unused members are pruned first, so only remaining members or subscribers keep the
			// entry. It then stays as an empty, non-live placeholder that Refresh skips.
			temp.RemoveUnusedMembers();
			if (temp.HasMember || temp.HasSubscriber) {
				temp.Value = null;
				temp.Live = false;
			} else {
				tempData.Remove(name);
			}
		}
	}

	/// <summary>
	/// "/__temp__/popup/title" splits into "", "__temp__", "popup", "title" and picks temp "popup",
	/// whose Path "/__temp__/popup" is 15 characters, so Substring(16) gives "title".
	/// "/__temp__/popup" alone gives an empty relative path. Any other path, such as
	/// "/player/name", gives "player/name" on the main root.
	/// </summary>
	DataMember GetRoot(string path, out string relativePath) {
		ValidatePath(path);
		if (path.StartsWith(tempPrefix)) {
			DataMember temp;
			var name = path.Split('/')[2];
			if (!tempData.TryGetValue(name, out temp)) {
				throw new ArgumentException("Invalid path : " + path);
			}
			if (path.Length == temp.Path.Length) {
				relativePath = string.Empty;
			} else {
				relativePath = path.Substring(temp.Path.Length + 1);
			}
			return temp;
		}
		relativePath = path.Substring(1);
		return Root;
	}
	
	public DataMember GetDataMember(string path) {
		string relativePath;
		return GetRoot(path, out relativePath).GetMember(relativePath, true, false);
	}
		
	public Type GetDataType(string path) {
		string relativePath;
		return GetRoot(path, out relativePath).GetType(relativePath);
	}
		
	public bool TryGetValue<T>(string path, out T value) {
		string relativePath;
		return GetRoot(path, out relativePath).TryGetValue<T>(relativePath, out value);
	}
	
	public bool SetDataValue(string path, object value) {
		// DataModel values learn their own path before they are stored.
		var model = value as DataModel;
		if (model != null) {
			model.DataPath = path;
		}
		string relativePath;
		return GetRoot(path, out relativePath).SetValue(relativePath, value);
	}
	
	public bool DeleteDataValue(string path) {
		string relativePath;
		return GetRoot(path, out relativePath).DeleteValue(relativePath);
	}
	
	/// <summary>
	/// Returns the member so the caller can later unsubscribe from it directly.
	/// </summary>
	public DataMember Subscribe(string path, DataMemberDelegate callback, int priority = 1) {
		var member = GetDataMember(path);
		member.Subscribe(callback, priority);
		return member;
	}

	public void UnsubscribeAll(DataMemberDelegate callback) {
		// Matches from the main and temp trees are collected first and unsubscribed afterwards, so
		// no subscription changes while the trees are walked.
		var members = new List<DataMember>();
		Root.CollectSubscribedMembers(callback, members);
		foreach (var temp in tempData.Values) {
			temp.CollectSubscribedMembers(callback, members);
		}
		members.ForEach(m => m.Unsubscribe(callback));
	}

	public void Refresh() {
		// The flag is cleared before refreshing, so anything that marks the source dirty during
		// the refresh schedules another pass on a later Update.
		IsDirty = false;
		Root.Refresh();
		foreach (var temp in tempData.Values) {
			if (temp.Live) {
				temp.Refresh();
			}
		}
	}
	
	public void SetApiPath(string memberName, string apiPath) {
		restBinding.SetApiPath(memberName, apiPath);
	}
	
	/// <summary>
	/// An empty or "." API path keeps the base path. An absolute one is matched against the REST
	/// bindings and may yield null. A relative one such as "item-count" becomes "itemCount"
	/// appended to the base path, or null when there is no base path.
	/// </summary>
	public string ToDataPath(Uri uri, string baseDataPath, string apiPath) {
		string dataPath = null;
		if (string.IsNullOrEmpty(apiPath) || apiPath == ".") {
			return baseDataPath;
		} else if (apiPath.StartsWith("/")) {
			dataPath = restBinding.ToDataPath(uri, apiPath);
		} else if (!string.IsNullOrEmpty(baseDataPath)) {
			dataPath = DataPath.Combine(baseDataPath, RestNamingRules.LowerHyphen.ToDataPath(apiPath));
		}
		return dataPath;
	}
	
	internal void HandleDataSyncResponse(string url, string baseDataPath, DataSyncResponse response) {
		var uri = new Uri(url);
		// Entries whose path maps to nothing are skipped and not reported to OnDataSync.
		// OnEndDataSync still gets the whole list, in which those entries keep their server path.
		if(response != null && response.sync != null) {
			foreach (var sync in response.sync) {
				var fullPath = ToDataPath(uri, baseDataPath, sync.path);
				if (fullPath != null) {
					sync.path = fullPath;
					switch(sync.method) {
					case DataSyncMethods.DELETE:
						DeleteDataValue(fullPath);
						break;
					case DataSyncMethods.PUT:
						SetDataValue(fullPath, sync.value);
						break;
					// EXPIRE leaves the data untouched but is still announced.
					case DataSyncMethods.EXPIRE:
						break;
					}
					if (OnDataSync != null) {
						OnDataSync(sync);
					}
				}
			}
			if (OnEndDataSync != null) {
				OnEndDataSync(response.sync);
			}
		}
	}
	
	/// <summary>
	/// Acts only once the request is final. Success on a non-GET request parses the body as T and
	/// replays its sync entries, using the request's Tag as base data path. Failure goes to
	/// OnHttpError. Exceptions are logged, not rethrown.
	/// </summary>
	void CommonRestRequestHandler<T>(HttpRequest req) where T : DataSyncResponse {
		try {
			if (req.State.IsFinal()) {
				if (req.ResultState.IsOK()) {
					if (req.Method != "GET") {
						var data = req.ResponseJson<T>();
						HandleDataSyncResponse(req.Url, req.Tag as string, data);
					}
				} else if (OnHttpError != null) {
					OnHttpError(req);
				}
			}
		} catch (System.Exception e) {
			Debug.LogException(e);
		}
	}

	public Uri ToApiUri(string apiPath) {
		return new Uri(restBinding.ToUrl(apiPath));
	}
	
	/// <summary>
	/// Announces a local put as a one-entry batch without changing the data.
	/// </summary>
	public void FireDataSync(string dataPath, object value) {
		var syncs = new List<DataSync>();
		var sync = new DataSync {
			method = DataSyncMethods.PUT,
			path = dataPath,
			value = value
		};
		syncs.Add(sync);
		if (OnDataSync != null) {
			OnDataSync(sync);
		}
		if (OnEndDataSync != null) {
			OnEndDataSync(syncs);
		}
	}

	/// <summary>
	/// With a data path, a successful response is parsed as the type found at that path, stored
	/// there and announced via FireDataSync.
	/// </summary>
	public HttpRequest HttpGet(Uri uri, string dataPath, Type expectedResponseJsonType = null) {
		var req = HttpRequestFactory.Open("GET", uri, dataPath);
		req.ExpectedResponseJsonType = expectedResponseJsonType;
		req.OnStateChange += CommonRestRequestHandler<DataSyncResponse>;
		if (!string.IsNullOrEmpty(dataPath)) {
			req.OnStateChange += r => {
				if (r.ResultState.IsOK()) {
					var value = r.ResponseJson(GetDataType(dataPath));
					SetDataValue(dataPath, value);
					FireDataSync(dataPath, value);
				}
			};
		}
		req.Send();
		return req;
	}
	
	/// <summary>
	/// The data path becomes an API path and then a full URL. The expected response type is passed
	/// only when parserThread is true.
	/// </summary>
	public HttpRequest HttpGet(string dataPath, bool parserThread = false) {
		return HttpGet(ToApiUri(restBinding.ToApiPath(dataPath)), dataPath, parserThread ? GetDataType(dataPath) : null);
	}

	/// <summary>
	/// On success the sent value, not the response body, is stored at dataPath; sync entries in the
	/// response go through the common handler.
	/// </summary>
	public HttpRequest HttpPut<T>(Uri uri, string dataPath, object value) where T : DataSyncResponse {
		var req = HttpRequestFactory.Open("PUT", uri, dataPath);
		req.OnStateChange += CommonRestRequestHandler<T>;
		if (!string.IsNullOrEmpty(dataPath)) {
			req.OnStateChange += r => {
				if (r.ResultState.IsOK()) {
					SetDataValue(dataPath, value);
				}
			};
		}
		req.SendObject(value);
		return req;
	}

	public HttpRequest HttpPut(Uri uri, string dataPath, object value) {
		return HttpPut<DataSyncResponse>(uri, dataPath, value);
	}

	public HttpRequest HttpPut(string dataPath, object value) {
		return HttpPut(ToApiUri(restBinding.ToApiPath(dataPath)), dataPath, value);
	}

	public HttpRequest HttpPut<T>(string dataPath, object value) where T : DataSyncResponse {
		return HttpPut<T>(ToApiUri(restBinding.ToApiPath(dataPath)), dataPath, value);
	}

	public HttpRequest HttpDelete(Uri uri, string dataPath) {
		var req = HttpRequestFactory.Open("DELETE", uri, dataPath);
		req.OnStateChange += CommonRestRequestHandler<DataSyncResponse>;
		if (!string.IsNullOrEmpty(dataPath)) {
			req.OnStateChange += r => {
				if (r.ResultState.IsOK()) {
					DeleteDataValue(dataPath);
				}
			};
		}
		req.Send();
		return req;
	}

	public HttpRequest HttpDelete(string dataPath) {
		return HttpDelete(ToApiUri(restBinding.ToApiPath(dataPath)), dataPath);
	}

	public HttpRequest HttpPost(Uri uri, string dataPath, string method, params object[] parameters) {
		return HttpPost<DataSyncResponse>(uri, dataPath, method, parameters);
	}

	/// <summary>
	/// For JSON the action travels as a query parameter: method "buy" gives "?action=buy" with the
	/// default field name, and the body is the lone parameter or a hashtable of name/value pairs.
	/// For forms the action becomes the first form field. With null parameters no action is sent
	/// and the body is null. Only response sync entries change local data.
	/// </summary>
	public HttpRequest HttpPost<T>(Uri uri, string dataPath, string method, params object[] parameters) where T : DataSyncResponse {
		object value = null;
		if (parameters != null) {
			var kv = new KeyValueList(parameters);
			if (restBinding.PostContentType == PostContentTypes.Json) {
				uri = new Uri(uri.ToString() + "?" + PostActionFieldName + "=" + WWW.EscapeURL(method));
				if (parameters.Length == 1) {
					value = parameters[0];
				} else {
					value = kv.ToHashtable();
				}
			} else {
				kv.Insert(0, PostActionFieldName, method);
				value = kv.ToForm();
			}
		}
		var req = HttpRequestFactory.Open("POST", uri, dataPath);
		// A typed response is requested only when DataSync.ValueTypeDelegate is set.
		if (DataSync.ValueTypeDelegate != null) {
			req.ExpectedResponseJsonType = typeof(T);
		}
		req.OnStateChange += CommonRestRequestHandler<T>;
		req.SendObject(value);
		return req;
	}
	
	public HttpRequest HttpPost(string dataPath, string method, params object[] parameters) {
		return HttpPost(ToApiUri(restBinding.ToApiPath(dataPath)), dataPath, method, parameters);
	}
	
	public HttpRequest HttpPost<T>(string dataPath, string method, params object[] parameters) where T : DataSyncResponse {
		return HttpPost<T>(ToApiUri(restBinding.ToApiPath(dataPath)), dataPath, method, parameters);
	}

	public Coroutine HttpGet(bool nullDataOnly, params string[] dataPaths) {
		return StartCoroutine(HttpGetCoroutine(nullDataOnly, dataPaths));
	}

	/// <summary>
	/// Keeps at most four requests in flight, disposing finished ones and topping up from the path
	/// list each frame. With nullDataOnly, paths already holding a non-null value are skipped. Ends
	/// once every path is consumed and no request remains, without yielding at all if every path
	/// was skipped.
	/// </summary>
	IEnumerator HttpGetCoroutine(bool nullDataOnly, params string[] dataPaths) {
		int index = 0;
		var requests = new List<HttpRequest>();
		Predicate<HttpRequest> isFinal = req => req.State.IsFinal();
		while (index < dataPaths.Length || requests.Count > 0) {
			if (requests.FindIndex(isFinal) >= 0) {
				requests.FindAll(isFinal).ForEach(req => req.Dispose());
				requests.RemoveAll(isFinal);
			}
			while (requests.Count < 4 && index < dataPaths.Length) {
				var dataPath = dataPaths[index++];
				object value;
				if (!nullDataOnly || !TryGetValue(dataPath, out value) || value == null) {
					requests.Add(HttpGet(dataPath));
				}
			}
			if (requests.Count > 0) {
				yield return null;
			}
		}
	}

	/// <summary>
	/// Pruning runs before the refresh, so members dropped this frame are not refreshed.
	/// </summary>
	void Update() {
		if (IsMemberChanged) {
			IsMemberChanged = false;
			Root.RemoveUnusedMembers();
			foreach (var temp in tempData.Values) {
				temp.RemoveUnusedMembers();
			}
		}
		if (IsDirty) {
			Refresh();
		}
	}
	
}

}
