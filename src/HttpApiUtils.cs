/*
 * Wraps the shared DataSource HTTP calls and adds per-request options, request signing and error
 * logging. Options such as the error-handler switch, a custom handler and its retry flag live in
 * the request's Tags hashtable under fixed string keys. The hashtable is created on first write,
 * and reads fall back to a default when a key is absent. Signed posts attach OnOpenRequest to the
 * factory's OnOpenRequest event only around one HttpPost call, so the handler sets the signature
 * header and HMAC function on requests opened during that call. GET responses are read as plain
 * JSON, while other methods are unwrapped from a DataSyncResponse envelope.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Valvador.Http;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.UI;
using Valvador.LitJson;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public static class HttpApiUtils
{
    /// <summary>
    /// Keys into HttpRequest.Tags; each is written and read only through the option helpers below,
    /// so a setter and its getter must use the same constant.
    /// </summary>
    const string ErrorHandlerDisabled = "ErrorHandlerDisabled";
    const string CustomErrorHandler = "CustomErrorHandler";
    const string IsRetry = "IsRetry";

    /// <summary>
    /// True only when every request has reached a final state; with no arguments the loop never
    /// runs and the result is true.
    /// </summary>
    public static bool IsFinal(params HttpRequest[] reqs)
    {
        foreach (var r in reqs)
        {
            if (!r.State.IsFinal())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Same all-or-nothing check on ResultState; an empty argument list also yields true.
    /// </summary>
    public static bool IsOK(params HttpRequest[] reqs)
    {
        foreach (var r in reqs)
        {
            if (!r.ResultState.IsOK())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Reads a response header holding JSON, base64 over UTF-8 by default, and maps it to T; a
    /// value that is not valid base64 makes Convert.FromBase64String throw, and nothing here
    /// catches it.
    /// </summary>
    public static T GetResponseHeaderJson<T>(HttpRequest req, string headerName, bool base64 = true)
    {
        var value = req.GetResponseHeader(headerName);

        if (base64)
        {
            value = Encoding.UTF8.GetString(Convert.FromBase64String(value));
        }

        return JsonMapper.ToObject<T>(value);
    }

    /// <summary>
    /// Mirror of GetResponseHeaderJson: serializes to JSON, optionally base64-encodes the UTF-8
    /// bytes, and registers the header by host name through the factory rather than on one request.
    /// </summary>
    public static void SetRequestHeaderJson(string hostName, string headerName, object headerValue, bool base64 = true)
    {
        var value = JsonMapper.ToJson(headerValue);

        if (base64)
        {
            value = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        HttpRequestFactory.SetHeader(hostName, headerName, value);
    }

    public static void SetHttpRequestOption(HttpRequest req, string name, object value)
    {
        // Tags is created lazily, and writing an existing name overwrites the old value.
        if (req.Tags == null)
        {
            req.Tags = new Hashtable();
        }

        req.Tags[name] = value;
    }

    public static T GetHttpRequestOption<T>(HttpRequest req, string name, T defaultValue)
    {
        if (req.Tags != null && req.Tags.ContainsKey(name))
        {
            // The cast unboxes, so a value stored under a different type throws
            // InvalidCastException, for example reading a stored int as bool.
            return (T) req.Tags[name];
        }

        return defaultValue;
    }

    public static void DisableErrorHandler(this HttpRequest req)
    {
        SetHttpRequestOption(req, ErrorHandlerDisabled, true);
    }

    public static bool IsErrorHandlerDisabled(this HttpRequest req)
    {
        return GetHttpRequestOption(req, ErrorHandlerDisabled, false);
    }

    public static void SetCustomErrorHandler(this HttpRequest req, Action<HttpRequest> handler, bool isRetry = false)
    {
        // Handler and retry flag are always set together; a second call replaces both.
        SetHttpRequestOption(req, CustomErrorHandler, handler);
        SetHttpRequestOption(req, IsRetry, isRetry);
    }

    public static Action<HttpRequest> GetCustomErrorHandler(this HttpRequest req)
    {
        // Returns null when no custom handler was set.
        return GetHttpRequestOption<Action<HttpRequest>>(req, CustomErrorHandler, null);
    }

    public static bool IsErrorHandlerRetry(this HttpRequest req)
    {
        return GetHttpRequestOption(req, IsRetry, false);
    }

    /// <summary>
    /// Signature is lowercase hex HMAC-SHA1 over the path and query plus a newline, followed by the
    /// raw body bytes. The key is the current user's id (0 when no user is loaded) with a fixed
    /// suffix, so the result changes with the logged-in user.
    /// </summary>
    public static string SignatureFunction(HttpRequest req, Dictionary<string, string> requestHeaders, byte[] data)
    {
        string g_sessionKey = string.Format("{0}SIGNATURE_SALT_PLACEHOLDER", CommonData.user != null ? CommonData.user.id : 0);
        string message = string.Format("{0}\n", req.Uri.PathAndQuery);
        string value;
        using (HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(g_sessionKey)))
        {
            byte[] bytes = Encoding.UTF8.GetBytes(message);
            // TransformBlock and then TransformFinalBlock hash the prefix and the body as one
            // stream without joining the arrays. The output buffer is the input itself, so the
            // copy leaves the bytes unchanged.
            hmac.TransformBlock(bytes, 0, bytes.Length, bytes, 0);
            hmac.TransformFinalBlock(data, 0, data.Length);
            // Example: hash bytes AB 01 format as "AB-01" and become "ab01"; the 20-byte SHA1 hash
            // gives 40 characters.
            value = BitConverter.ToString(hmac.Hash).Replace("-", string.Empty).ToLower();
        }

        return value;
    }

    /// <summary>
    /// Runs as a factory event handler; it only sets fields, and the signature is computed later
    /// through the handler delegate.
    /// </summary>
    public static void OnOpenRequest(HttpRequest req)
    {
        req.SignatureHeaderName = "X-Hrb-Envelope";
        req.SignatureHandler = SignatureFunction;
    }

    public static Uri ToUri(string path)
    {
        return DataSource.Instance.ToApiUri(path);
    }

    public static Uri ToUri(string fmt, params object[] args)
    {
        // The path goes through string.Format, so literal braces in fmt must be doubled.
        return DataSource.Instance.ToApiUri(string.Format(fmt, args));
    }

    public static HttpRequest Get(string dataPath)
    {
        return DataSource.Instance.HttpGet(dataPath, false);
    }

    public static HttpRequest Get(Uri uri, Type expectedResponseJsonType = null)
    {
        return DataSource.Instance.HttpGet(uri, null, expectedResponseJsonType);
    }

    public static HttpRequest Post<T>(string dataPath, string action, params object[] parameters)
    {
        // The generic overloads expect a DataSyncResponse<T> body, which GetResponse<T> later
        // unwraps through .result.
        return DataSource.Instance.HttpPost<DataSyncResponse<T>>(dataPath, action, parameters);
    }

    public static HttpRequest Post(string dataPath, string action, params object[] parameters)
    {
        return DataSource.Instance.HttpPost<DataSyncResponse>(dataPath, action, parameters);
    }

    public static HttpRequest Post<T>(Uri uri, string action, params object[] parameters)
    {
        return DataSource.Instance.HttpPost<DataSyncResponse<T>>(uri, null, action, parameters);
    }

    public static HttpRequest Post(Uri uri, string action, params object[] parameters)
    {
        return DataSource.Instance.HttpPost<DataSyncResponse>(uri, null, action, parameters);
    }

    public static HttpRequest PostWithSignature<T>(Uri uri, string action, params object[] parameters)
    {
        try
        {
            // The try/finally removes the handler even if HttpPost throws; otherwise every later
            // request opened through the factory would also be signed.
            HttpRequestFactory.OnOpenRequest += OnOpenRequest;
            return DataSource.Instance.HttpPost<DataSyncResponse<T>>(uri, null, action, parameters);
        }
        finally
        {
            HttpRequestFactory.OnOpenRequest -= OnOpenRequest;
        }
    }

    public static HttpRequest PostWithSignature(Uri uri, string action, params object[] parameters)
    {
        try
        {
            HttpRequestFactory.OnOpenRequest += OnOpenRequest;
            return DataSource.Instance.HttpPost<DataSyncResponse>(uri, null, action, parameters);
        }
        finally
        {
            HttpRequestFactory.OnOpenRequest -= OnOpenRequest;
        }
    }


    /// <summary>
    /// The untyped Put forwards no response type, unlike Put&lt;T&gt;, which expects
    /// DataSyncResponse&lt;T&gt;.
    /// </summary>
    public static HttpRequest Put(string dataPath, object value)
    {
        return DataSource.Instance.HttpPut(dataPath, value);
    }

    public static HttpRequest Put(Uri uri, object value)
    {
        return DataSource.Instance.HttpPut(uri, null, value);
    }

    public static HttpRequest Put<T>(string dataPath, object value)
    {
        return DataSource.Instance.HttpPut<DataSyncResponse<T>>(dataPath, value);
    }

    public static HttpRequest Put<T>(Uri uri, object value)
    {
        return DataSource.Instance.HttpPut<DataSyncResponse<T>>(uri, null, value);
    }

    public static HttpRequest Delete(string dataPath)
    {
        return DataSource.Instance.HttpDelete(dataPath);
    }

    public static HttpRequest Delete(Uri uri)
    {
        return DataSource.Instance.HttpDelete(uri, null);
    }

    public static T GetResponse<T>(HttpRequest req)
    {
        // Exact, case-sensitive match on "GET"; every other method is assumed to return the
        // DataSyncResponse envelope.
        if (req.Method == "GET")
        {
            return req.ResponseJson<T>();
        }
        else
        {
            return req.ResponseJson<DataSyncResponse<T>>().result;
        }
    }

    /// <summary>
    /// The error popup and the server's error action for a request that failed (HRBallUIManager.HandleHttpError).
    /// </summary>
    public static void ProcessError(this HttpRequest req)
    {
        HRBall.Common.HRBallUIManager.HandleHttpError(req);
    }

    public static ErrorResult GetErrorResult(HttpRequest req)
    {
        try
        {
            // Any parse failure, such as a non-JSON error page, becomes null, and DumpError then
            // falls back to the transport state.
            return req.ResponseJson<ErrorResult>();
        }
        catch
        {
            return null;
        }
    }

    public static void DumpError(HttpRequest req)
    {
        // A parsed API error body takes precedence over the transport result state.
        var errResult = GetErrorResult(req);
        if (errResult == null)
        {
            // States not listed, such as a successful result, log nothing; a timeout logs at info
            // level, while the others log as warnings.
            switch (req.ResultState)
            {
                case HttpResultStates.Redirected:
                    Debug.LogWarningFormat("HttpRequest redirected : action={0}, url={1}", req.Method, req.Url);
                    break;
                case HttpResultStates.ClientError:
                    Debug.LogWarningFormat("HttpRequest client error : action={0}, url={1}, statusCode={2}, responseText={3}", req.Method, req.Url, req.StatusCode, req.ResponseText);
                    break;
                case HttpResultStates.ServerError:
                    Debug.LogWarningFormat("HttpRequest server error : action={0}, url={1}, statusCode={2}, responseText={3}", req.Method, req.Url, req.StatusCode, req.ResponseText);
                    break;
                case HttpResultStates.Aborted:
                    Debug.LogWarningFormat("HttpRequest aborted : action={0}, url={1}", req.Method, req.Url);
                    break;
                case HttpResultStates.TimedOut:
                    Debug.LogFormat("HttpRequest timed out : action={0}, url={1}", req.Method, req.Url);
                    break;
                case HttpResultStates.Exception:
                    Debug.LogWarningFormat("HttpRequest exception : action={0}, url={1}", req.Method, req.Url);
                    Debug.LogException(req.Exception);
                    break;
            }
        }
        else
        {
            Debug.LogWarningFormat("API error : code={0}, message={1}, action={2}",
                errResult.code,
                errResult.message,
                errResult.errorAction);
        }
    }
}
