using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Valvador.LitJson;

namespace Valvador.Http
{
	/// <summary>
	/// One HTTP exchange. Send starts it on a worker (HttpClient here; a platform subclass such as
	/// AndroidHttpRequest overrides InternalOpen/InternalAbort and reports through the OnInternal*
	/// calls), the state moves on the main thread in the player loop, and OnStateChange fires there
	/// on every change. A coroutine waits on it by yielding Send() or WaitForCompletion().
	/// </summary>
	public partial class HttpRequest : IDisposable
	{
		public delegate void StateChangeHandler(HttpRequest request);
		public delegate string SignatureFunc(HttpRequest request, Dictionary<string, string> requestHeaders, byte[] data);

		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = true }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
		static readonly ConcurrentQueue<Action> mainThreadQueue = new ConcurrentQueue<Action>();
		static Dispatcher dispatcher;

		[ThreadStatic]
		static HttpRequest currentRequest;

		protected readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
		Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		MemoryStream responseBody = new MemoryStream();
		string downloadPath;
		Stream downloadFile;
		IncrementalHash hash;
		CancellationTokenSource cancel;
		HttpRequestStates state = HttpRequestStates.Unsent;
		volatile bool finished;
		object parsedResponse;

		public HttpRequest() : this("GET", (Uri)null)
		{
		}

		public HttpRequest(string method, string url) : this(method, string.IsNullOrEmpty(url) ? null : new Uri(url))
		{
		}

		public HttpRequest(string method, Uri uri)
		{
			Method = method;
			Uri = uri;
		}

		/// <summary>
		/// The request whose response is being parsed on this thread (JsonDynamic types read it).
		/// </summary>
		public static HttpRequest CurrentRequest {
			get { return currentRequest; }
		}

		public string Method { get; set; }
		public Uri Uri { get; set; }
		public string Url {
			get { return Uri == null ? null : Uri.AbsoluteUri; }
		}
		/// <summary>
		/// Milliseconds; 0 waits without limit.
		/// </summary>
		public int Timeout { get; set; }
		public bool UseCaches { get; set; }
		public bool ComputeHash { get; set; }
		public bool DecompressGZip { get; set; }
		public object Tag { get; set; }
		public Hashtable Tags { get; set; }
		/// <summary>
		/// When set, the response body is parsed to this type on the worker, before the request
		/// becomes final.
		/// </summary>
		public Type ExpectedResponseJsonType { get; set; }
		public string SignatureHeaderName { get; set; }
		public SignatureFunc SignatureHandler { get; set; }
		public event StateChangeHandler OnStateChange;

		public HttpRequestStates State {
			get { return state; }
		}

		/// <summary>
		/// NotFinished until the state is final; then the status class of the reply, or how it failed.
		/// </summary>
		public HttpResultStates ResultState {
			get {
				switch (state) {
				case HttpRequestStates.Done:
					var statusClass = StatusCode / 100;
					return statusClass >= 2 && statusClass <= 5 ? (HttpResultStates)statusClass : HttpResultStates.Exception;
				case HttpRequestStates.Aborted:
					return HttpResultStates.Aborted;
				case HttpRequestStates.TimedOut:
					return HttpResultStates.TimedOut;
				case HttpRequestStates.Error:
					return HttpResultStates.Exception;
				default:
					return HttpResultStates.NotFinished;
				}
			}
		}

		public int StatusCode { get; private set; }
		public Exception Exception { get; private set; }
		public long ExpectedResponseLength { get; private set; }
		public long TotalRead { get; private set; }
		public string ResponseHash { get; private set; }

		public byte[] ResponseBytes {
			get { return responseBody.ToArray(); }
		}

		public string ResponseText {
			get { return Encoding.UTF8.GetString(responseBody.GetBuffer(), 0, (int)responseBody.Length); }
		}

		public string GetResponseHeader(string name)
		{
			string value;
			return responseHeaders.TryGetValue(name, out value) ? value : null;
		}

		public void SetHeader(string name, string value)
		{
			lock (requestHeaders) {
				requestHeaders[name] = value;
			}
		}

		/// <summary>
		/// The reply parsed as T; a reply already parsed on the worker to that type is reused.
		/// </summary>
		public T ResponseJson<T>()
		{
			return (T)ResponseJson(typeof(T));
		}

		public object ResponseJson(Type type)
		{
			if (parsedResponse != null && type.IsInstanceOfType(parsedResponse)) {
				return parsedResponse;
			}
			var previous = currentRequest;
			currentRequest = this;
			try {
				return JsonMapper.ToObject(type, ResponseText);
			} finally {
				currentRequest = previous;
			}
		}

		public IEnumerator Send()
		{
			return Send(null, null);
		}

		/// <summary>
		/// A byte[] is sent as it is (a url-encoded form), anything else as JSON.
		/// </summary>
		public IEnumerator SendObject(object value)
		{
			if (value == null) {
				return Send();
			}
			var bytes = value as byte[];
			if (bytes != null) {
				return Send(bytes, "application/x-www-form-urlencoded");
			}
			return Send(Encoding.UTF8.GetBytes(JsonMapper.ToJson(value)), "application/json");
		}

		/// <summary>
		/// Writes the reply body to path instead of keeping it in memory.
		/// </summary>
		public IEnumerator DownloadTo(string path)
		{
			downloadPath = path;
			return Send();
		}

		/// <summary>
		/// Starts the request at once; the enumerator returned waits until it is final.
		/// </summary>
		public IEnumerator Send(byte[] data, string contentType)
		{
			if (state != HttpRequestStates.Unsent) {
				if (!state.IsFinal()) {
					return WaitForCompletion();
				}
				// A finished request sent again goes out again, with the parameters added since.
				lock (responseBody) {
					responseBody.SetLength(0);
					finished = false;
				}
				responseHeaders.Clear();
				parsedResponse = null;
				StatusCode = 0;
				Exception = null;
				TotalRead = 0;
				ResponseHash = null;
			}
			EnsureDispatcher();
			data = TakeParameters(data, ref contentType);
			lock (requestHeaders) {
				if (contentType != null) {
					requestHeaders["Content-Type"] = contentType;
				}
				if (!CanKeepAlive) {
					requestHeaders["Connection"] = "close";
				}
				if (SignatureHandler != null && !string.IsNullOrEmpty(SignatureHeaderName)) {
					requestHeaders[SignatureHeaderName] = SignatureHandler(this, requestHeaders, data ?? new byte[0]);
				}
			}
			state = HttpRequestStates.Opened;
			if (ComputeHash) {
				hash = IncrementalHash.CreateHash(HashAlgorithmName.MD5);
			}
			string temporaryFile = null;
			if (downloadPath != null) {
				temporaryFile = downloadPath + ".download";
				downloadFile = File.Create(temporaryFile);
			}
			InternalOpen(data, temporaryFile);
			return WaitForCompletion();
		}

		public IEnumerator WaitForCompletion()
		{
			while (!state.IsFinal()) {
				yield return null;
			}
		}

		public void Abort()
		{
			if (!finished && state != HttpRequestStates.Unsent) {
				InternalAbort();
				OnInternalFailWithError(new OperationCanceledException("Aborted"), HttpRequestStates.Aborted, true);
			}
		}

		public void Dispose()
		{
			Abort();
			OnStateChange = null;
			if (downloadFile != null) {
				downloadFile.Dispose();
			}
		}

		protected virtual bool CanCache {
			get { return false; }
		}

		protected virtual bool CanKeepAlive {
			get { return true; }
		}

		/// <summary>
		/// Starts the exchange on a worker. data is the body (null for none); temporaryFile is where
		/// a download is written until it finishes.
		/// </summary>
		protected virtual void InternalOpen(byte[] data, string temporaryFile)
		{
			cancel = Timeout > 0 ? new CancellationTokenSource(Timeout) : new CancellationTokenSource();
			var message = new HttpRequestMessage(new HttpMethod(Method), Uri);
			if (data != null) {
				message.Content = new ByteArrayContent(data);
			}
			lock (requestHeaders) {
				foreach (var header in requestHeaders) {
					if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null) {
						message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
				}
			}
			if (!UseCaches || !CanCache) {
				message.Headers.TryAddWithoutValidation("Cache-Control", "no-cache");
			}
			if (DecompressGZip) {
				message.Headers.TryAddWithoutValidation("Accept-Encoding", "gzip");
			}
			var token = cancel.Token;
			Task.Run(async () => {
				try {
					using (var response = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, token)) {
						OnInternelSent();
						var headers = response.Headers.Concat(response.Content.Headers).ToDictionary(h => h.Key, h => string.Join(",", h.Value));
						string contentEncoding;
						bool keepAlive;
						OnInternalHeaderReceived((int)response.StatusCode, headers, (int)(response.Content.Headers.ContentLength ?? -1), out contentEncoding, out keepAlive);
						using (var raw = await response.Content.ReadAsStreamAsync(token)) {
							var counting = new CountingStream(raw);
							var stream = contentEncoding == "gzip" ? new System.IO.Compression.GZipStream(counting, System.IO.Compression.CompressionMode.Decompress) : (Stream)counting;
							var buffer = new byte[0x1000];
							int read;
							while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, token)) > 0) {
								OnInternalReceiveData(buffer, read, counting.TakeCount());
							}
						}
					}
					OnInternalFinishLoading("");
				} catch (OperationCanceledException e) {
					OnInternalFailWithError(e, cancel.IsCancellationRequested && !finished && Timeout > 0 ? HttpRequestStates.TimedOut : HttpRequestStates.Aborted, true);
				} catch (Exception e) {
					OnInternalFailWithError(e, HttpRequestStates.Error, true);
				}
			});
		}

		protected virtual void InternalAbort()
		{
			if (cancel != null) {
				cancel.Cancel();
			}
		}

		protected void OnInternelSent()
		{
			PostState(HttpRequestStates.Sent);
		}

		/// <summary>
		/// Keeps the status and headers; contentEncoding tells the caller how to decode the body
		/// ("gzip" or ""), keepAlive whether the connection may be reused.
		/// </summary>
		protected void OnInternalHeaderReceived(int statusCode, Dictionary<string, string> headers, int contentLength, out string contentEncoding, out bool keepAlive)
		{
			StatusCode = statusCode;
			responseHeaders = new Dictionary<string, string>(headers, StringComparer.OrdinalIgnoreCase);
			ExpectedResponseLength = contentLength;
			contentEncoding = (GetResponseHeader("Content-Encoding") ?? "").ToLowerInvariant();
			keepAlive = CanKeepAlive && !string.Equals(GetResponseHeader("Connection"), "close", StringComparison.OrdinalIgnoreCase);
			PostState(HttpRequestStates.HeaderReceived);
		}

		/// <summary>
		/// Takes count decoded bytes of buffer; rawCount is what they took on the wire.
		/// </summary>
		protected void OnInternalReceiveData(byte[] buffer, int count, int rawCount)
		{
			TotalRead += rawCount;
			if (hash != null) {
				hash.AppendData(buffer, 0, count);
			}
			(downloadFile ?? responseBody).Write(buffer, 0, count);
		}

		/// <summary>
		/// hash is the body's MD5 when the platform computed it, else empty.
		/// </summary>
		protected void OnInternalFinishLoading(string hash)
		{
			if (this.hash != null) {
				ResponseHash = string.IsNullOrEmpty(hash) ? Convert.ToHexString(this.hash.GetHashAndReset()).ToLowerInvariant() : hash;
			}
			if (downloadFile != null) {
				downloadFile.Dispose();
				downloadFile = null;
				File.Move(downloadPath + ".download", downloadPath, true);
			}
			if (ExpectedResponseJsonType != null && StatusCode / 100 == 2) {
				try {
					parsedResponse = ResponseJson(ExpectedResponseJsonType);
				} catch (Exception e) {
					OnInternalFailWithError(e, HttpRequestStates.Error, true);
					return;
				}
			}
			Finish(HttpRequestStates.Done);
		}

		/// <summary>
		/// Records the failure; with finish the request ends in failState, else it may go on.
		/// </summary>
		protected void OnInternalFailWithError(Exception exception, HttpRequestStates failState, bool finish)
		{
			if (finished) {
				return;
			}
			Exception = exception;
			if (finish) {
				Finish(failState);
			}
		}

		void Finish(HttpRequestStates finalState)
		{
			lock (responseBody) {
				if (finished) {
					return;
				}
				finished = true;
			}
			PostState(finalState);
		}

		void PostState(HttpRequestStates newState)
		{
			mainThreadQueue.Enqueue(() => {
				if (!state.IsFinal()) {
					state = newState;
					if (OnStateChange != null) {
						OnStateChange(this);
					}
				}
			});
		}

		static void EnsureDispatcher()
		{
			if (dispatcher == null) {
				var go = new GameObject("HttpRequestDispatcher");
				UnityEngine.Object.DontDestroyOnLoad(go);
				dispatcher = go.AddComponent<Dispatcher>();
			}
		}

		/// <summary>
		/// Moves request states and fires their events on the main thread, once a frame.
		/// </summary>
		class Dispatcher : MonoBehaviour
		{
			void Update()
			{
				Action action;
				while (mainThreadQueue.TryDequeue(out action)) {
					try {
						action();
					} catch (Exception e) {
						Debug.LogException(e);
					}
				}
			}
		}

		/// <summary>
		/// Counts the bytes read through it, for TotalRead of a compressed body.
		/// </summary>
		class CountingStream : Stream
		{
			readonly Stream inner;
			int count;

			public CountingStream(Stream inner) { this.inner = inner; }
			public int TakeCount() { var n = count; count = 0; return n; }
			public override int Read(byte[] buffer, int offset, int length) { var n = inner.Read(buffer, offset, length); count += n; return n; }
			public override bool CanRead { get { return true; } }
			public override bool CanSeek { get { return false; } }
			public override bool CanWrite { get { return false; } }
			public override long Length { get { throw new NotSupportedException(); } }
			public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
			public override void Flush() { }
			public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
			public override void SetLength(long value) { throw new NotSupportedException(); }
			public override void Write(byte[] buffer, int offset, int length) { throw new NotSupportedException(); }
		}
	}
}
