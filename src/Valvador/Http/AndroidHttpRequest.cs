/*
 * Runs one HTTP request on Android by driving HttpURLConnection through JNI on a Java thread.
 * InternalOpen adjusts the shared headers, stores the body and starts a Java Thread whose runnable
 * is Worker. Worker calls JniWorker up to five times and retries only when opening the response
 * stream fails with an EOFException. JniWorker sends headers and body, collects the response
 * headers, then reads the body in chunks, unpacking gzip when reported, and passes each step to
 * the base-class callbacks. InternalAbort sets the interrupted flag before interrupting the
 * thread, so the resulting failure is reported as Aborted rather than Error.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Valvador.Http
{
    using System.Threading;

    public class AndroidHttpRequest : HttpRequest
    {
        /// <summary>
        /// These are the read chunk sizes in bytes: 2048 for plain bodies and 4096 for gzip. The
        /// gzip size also sizes the BufferedInputStream and GZIPInputStream buffers.
        /// </summary>
        private const int DefaultReceiveBufferSize = 0x800;
        private const int GZipReceiveBufferSize = 0x1000;
        /// <summary>
        /// This is the number of JniWorker attempts Worker makes before it reports a closed
        /// connection.
        /// </summary>
        private const int MaxKeepAliveFailRetry = 5;
        private byte[] requestBody;
        /// <summary>
        /// It is written by InternalAbort and read on the Java worker thread, and volatile lets the
        /// worker see the new value when it classifies a failure.
        /// </summary>
        private volatile bool interrupted;
        private AndroidJavaObject thread;

        public AndroidHttpRequest()
        : base()
        {
        }

        public AndroidHttpRequest(string method, string url)
        : base(method, url)
        {
        }

        public AndroidHttpRequest(string method, Uri uri)
        : base(method, uri)
        {
        }

        private void DisposeJavaObject(AndroidJavaObject obj)
        {
            if (obj != null)
            {
                obj.Dispose();
            }
        }

        protected override void InternalAbort()
        {
            if (this.thread != null)
            {
                // Only a live thread is interrupted. The flag is set first, so a failure caused by
                // the interrupt already sees it.
                if (this.thread.Call<bool>("isAlive", new object[0]))
                {
                    this.interrupted = true;
                    this.thread.Call("interrupt", new object[0]);
                }
                // The handle is released whether or not the thread was alive, and clearing the
                // field makes a second abort do nothing.
                this.DisposeJavaObject(this.thread);
                this.thread = null;
            }
        }

        protected override void InternalOpen(byte[] data, string temporaryFile)
        {
            // The same lock is held by JniWorker while it copies these headers on the worker
            // thread.
            lock (this.requestHeaders)
            {
                // With keep-alive off, the server is asked to close the connection after this
                // response.
                if (!AndroidHttpKeepAlive.Enabled)
                {
                    base.requestHeaders["Connection"] = "Close";
                }
                if (!base.UseCaches)
                {
                    base.requestHeaders["Cache-Control"] = "no-cache";
                }
            }
            this.requestBody = data;
            // Resetting the flag keeps an abort of an earlier run from marking this run as
            // aborted.
            this.interrupted = false;
            // Worker runs on the new Java thread, not on the calling thread.
            this.thread = new AndroidJavaObject("java.lang.Thread", new object[] { new AndroidJavaRunnable(this.Worker) });
            this.thread.Call("start", new object[0]);
        }

        private bool JniWorker()
        {
            // Every handle starts null so the finally block releases only what this attempt
            // created.
            AndroidJavaObject url = null;
            AndroidJavaObject inputStream = null;
            AndroidJavaObject connection = null;
            AndroidJavaObject inflater = null;
            IntPtr buffer = IntPtr.Zero;
            try
            {
                url = new AndroidJavaObject("java.net.URL", new object[] { base.Url });
                connection = url.Call<AndroidJavaObject>("openConnection", new object[0]);
                connection.Call("setRequestMethod", new object[] { base.Method });
                // Both timeouts get 1000 added before they reach Java, which takes milliseconds; a
                // Timeout of 5000 passes 6000. With a Timeout of 0 or less, the connection keeps
                // its defaults.
                if (base.Timeout > 0)
                {
                    connection.Call("setConnectTimeout", new object[] { base.Timeout + 0x3e8 });
                    connection.Call("setReadTimeout", new object[] { base.Timeout + 0x3e8 });
                }
                connection.Call("setUseCaches", new object[] { base.UseCaches });
                lock (this.requestHeaders)
                {
                    foreach (KeyValuePair<string, string> pair in base.requestHeaders)
                    {
                        connection.Call("setRequestProperty", new object[] { pair.Key, pair.Value });
                    }
                    // This is set after the caller's headers, so it replaces any Accept-Encoding
                    // they supplied. Because gzip is requested explicitly, the body arrives
                    // compressed and is unpacked below.
                    connection.Call("setRequestProperty", new object[] { "Accept-Encoding", "gzip" });
                }
                if (this.requestBody != null)
                {
                    connection.Call("setDoOutput", new object[] { true });
                    // Fixed-length mode sends a Content-Length equal to the array length, so the
                    // single write below must supply exactly that many bytes.
                    connection.Call("setFixedLengthStreamingMode", new object[] { this.requestBody.Length });
                    using (AndroidJavaObject outputStream = connection.Call<AndroidJavaObject>("getOutputStream", new object[0]))
                    {
                        outputStream.Call("write", new object[] { this.requestBody, 0, this.requestBody.Length });
                    }
                }
                try
                {
                    // HttpURLConnection throws here for error statuses, and the error body is then
                    // read from getErrorStream instead.
                    inputStream = connection.Call<AndroidJavaObject>("getInputStream", new object[0]);
                }
                catch (Exception exception)
                {
                    if (exception.Message.Contains("EOFException"))
                    {
                        Debug.LogException(exception);
                        // Returning false makes Worker open a fresh connection and try again. The
                        // finally block still disconnects this one.
                        return false;
                    }
                    inputStream = connection.Call<AndroidJavaObject>("getErrorStream", new object[0]);
                    if (inputStream == null)
                    {
                        // With no error body either, the exception goes to the outer catch and is
                        // reported as a failure without a retry.
                        throw exception;
                    }
                }
                // The request counts as sent only once a response stream, normal or error, has
                // been obtained.
                base.OnInternelSent();
                Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
                for (int i = 0; true; i++)
                {
                    // getHeaderField returns null at the first index past the end. Index 0 is
                    // often the status line with a null key, which is skipped.
                    string key = connection.Call<string>("getHeaderFieldKey", new object[] { i });
                    if (key == null)
                    {
                        if (connection.Call<string>("getHeaderField", new object[] { i }) == null)
                        {
                            break;
                        }
                        continue;
                    }
                    // Looking up by key gives one value per name, and the dictionary keeps one
                    // entry for each key.
                    string value = connection.Call<string>("getHeaderField", new object[] { key });
                    responseHeaders[key] = value;
                }
                string contentEncoding = "";
                bool keepAlive = false;
                // The base class gets the status, the headers and the length (-1 when unknown),
                // and returns the encoding it decided on.
                base.OnInternalHeaderReceived(connection.Call<int>("getResponseCode", new object[0]), responseHeaders, connection.Call<int>("getContentLength", new object[0]), out contentEncoding, out keepAlive);
                int bufferSize = DefaultReceiveBufferSize;
                // Gzip is detected either from the base class's result or from the connection's
                // own Content-Encoding.
                if ((inputStream != null) && ((contentEncoding == "gzip") || (connection.Call<string>("getContentEncoding", new object[0]) == "gzip")))
                {
                    bufferSize = GZipReceiveBufferSize;
                    // Disposing these C# proxies does not close the Java streams, which stay
                    // chained inside the new GZIPInputStream. The old inputStream proxy is
                    // released before the variable is reassigned.
                    using (AndroidJavaObject bufferedStream = new AndroidJavaObject("java.io.BufferedInputStream", new object[] { inputStream, bufferSize }))
                    {
                        this.DisposeJavaObject(inputStream);
                        inputStream = new AndroidJavaObject("java.util.zip.GZIPInputStream", new object[] { bufferedStream, bufferSize });
                        // This reads the protected Inflater field of the Java stream, whose
                        // running count of compressed bytes is used for progress below.
                        inflater = inputStream.Get<AndroidJavaObject>("inf");
                    }
                }
                if (inputStream != null)
                {
                    long lastBytesRead = 0L;
                    // One Java byte array and one method ID serve every read, and the arguments
                    // stay fixed as buffer, offset 0 and length bufferSize.
                    buffer = AndroidJNI.NewByteArray(bufferSize);
                    IntPtr readMethod = AndroidJNI.GetMethodID(inputStream.GetRawClass(), "read", "([BII)I");
                    jvalue[] args = new jvalue[3];
                    args[0].l = buffer;
                    args[1].i = 0;
                    args[2].i = bufferSize;
                    while (true)
                    {
                        int readCount = 0;
                        try
                        {
                            // A raw JNI call leaves a Java exception pending instead of throwing
                            // in C#, so the finally block checks for one after each read.
                            readCount = AndroidJNI.CallIntMethod(inputStream.GetRawObject(), readMethod, args);
                        }
                        finally
                        {
                            IntPtr throwable = AndroidJNI.ExceptionOccurred();
                            if (throwable != IntPtr.Zero)
                            {
                                // The pending exception must be cleared before any further JNI
                                // call. It is then rethrown as a C# exception carrying the Java
                                // toString text, and both local references are deleted either way.
                                AndroidJNI.ExceptionClear();
                                IntPtr throwableClass = AndroidJNI.FindClass("java/lang/Throwable");
                                try
                                {
                                    string message = AndroidJNI.CallStringMethod(throwable, AndroidJNI.GetMethodID(throwableClass, "toString", "()Ljava/lang/String;"), new jvalue[0]);
                                    throw new Exception(message);
                                }
                                finally
                                {
                                    if (throwableClass != IntPtr.Zero)
                                    {
                                        AndroidJNI.DeleteLocalRef(throwableClass);
                                    }
                                    if (throwable != IntPtr.Zero)
                                    {
                                        AndroidJNI.DeleteLocalRef(throwable);
                                    }
                                }
                            }
                        }
                        // read returns -1 at the end of the stream, and 0 also ends the loop.
                        if (readCount <= 0)
                        {
                            break;
                        }
                        if (inflater == null)
                        {
                            // The whole Java array is copied each time, and readCount marks its
                            // valid prefix. For a plain body, the bytes received on the wire equal
                            // readCount.
                            base.OnInternalReceiveData(AndroidJNI.FromByteArray(buffer), readCount, readCount);
                        }
                        else
                        {
                            // For gzip, the third argument is the compressed bytes consumed since
                            // the last read. With inflater totals of 1200 and then 2600, it is
                            // 1400, while readCount may be up to 4096.
                            long totalBytesRead = inflater.Call<long>("getBytesRead", new object[0]);
                            base.OnInternalReceiveData(AndroidJNI.FromByteArray(buffer), readCount, (int) (totalBytesRead - lastBytesRead));
                            lastBytesRead = totalBytesRead;
                        }
                    }
                }
                // This is reached at the end of the stream, or at once when there was no stream to
                // read.
                base.OnInternalFinishLoading("");
                return true;
            }
            catch (Exception exception2)
            {
                // Any other failure is reported here, and returning true stops Worker from
                // retrying.
                base.OnInternalFailWithError(exception2, !this.interrupted ? HttpRequestStates.Error : HttpRequestStates.Aborted, true);
                return true;
            }
            finally
            {
                // This runs on every path, including the EOF retry, so each attempt disconnects
                // before its proxies are disposed.
                if (connection != null)
                {
                    connection.Call("disconnect", new object[0]);
                }
                if (buffer != IntPtr.Zero)
                {
                    AndroidJNI.DeleteLocalRef(buffer);
                }
                this.DisposeJavaObject(inflater);
                this.DisposeJavaObject(inputStream);
                this.DisposeJavaObject(url);
                this.DisposeJavaObject(connection);
            }
        }

        private void Worker()
        {
            // Allows at most 5 attempts. If all of them hit EOF, the failure is reported to the
            // base class.
            int retries = MaxKeepAliveFailRetry;
            while (retries-- > 0)
            {
                if (this.JniWorker())
                {
                    return;
                }
            }
            // This is reached only when all five attempts returned false.
            base.OnInternalFailWithError(new Exception("Connection closed before a response was received"), !this.interrupted ? HttpRequestStates.Error : HttpRequestStates.Aborted, true);
        }

        /// <summary>
        /// Caching and keep-alive follow the two Android-wide switches, not per-request state.
        /// </summary>
        protected override bool CanCache
        {
            get
            {
                return AndroidHttpResponseCache.Enabled;
            }
        }

        protected override bool CanKeepAlive
        {
            get
            {
                return AndroidHttpKeepAlive.Enabled;
            }
        }
    }
}
