using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Valvador.Data;
using Valvador.Http;
using Valvador.LitJson;

/// <summary>
/// The game server's API. Every call is built by Request: a Valvador.Http.HttpRequest to BuildPhaseSetting's
/// API host, not yet sent, carrying its JSON body; whoever waits on it sends it and maps the reply.
/// </summary>
public static partial class HttpApi
{
    /// <summary>
    /// The API root, "http(s)://host:port/api", as DataSource binds it: CommonData's RestBind reads BuildPhaseSetting's
    /// API host and port (https whenever an https host is set) and puts the API under /api.
    /// </summary>
    public static string ApiUrl
    {
        get { return DataSource.Instance.ToApiUri(string.Empty).ToString().TrimEnd('/'); }
    }

    /// <summary>
    /// The game server's root, "http(s)://host:port".
    /// </summary>
    public static string ServerUrl
    {
        get { return DataSource.Instance.ToApiUri(string.Empty).GetLeftPart(UriPartial.Authority); }
    }

    /// <summary>
    /// A request for path under ApiUrl; a body that is not null goes as JSON (a string as it is).
    /// </summary>
    public static HttpRequest Request(string method, string path, object body = null)
    {
        // Callers write paths under the API root with or without the leading "/".
        return new HttpApiRequest(method, DataSource.Instance.ToApiUri(path.StartsWith("/") ? path : "/" + path), body);
    }

    /// <summary>
    /// The call a method name stands for: its leading verb (Get, Post, Put, Patch, Delete; none is POST) is
    /// the HTTP method, the rest the path in lower-hyphen form. namesAndValues go as the query of a GET and
    /// as a JSON object otherwise.
    /// </summary>
    public static HttpRequest Call(string name, params object[] namesAndValues)
    {
        string method = "POST";
        foreach (var verb in new[] { "Get", "Post", "Put", "Patch", "Delete" })
        {
            if (name.Length > verb.Length && name.StartsWith(verb, StringComparison.Ordinal) && char.IsUpper(name[verb.Length]))
            {
                method = verb.ToUpperInvariant();
                name = name.Substring(verb.Length);
                break;
            }
        }
        string path = RestNamingRules.LowerHyphen.ToUrlPath("/" + name);
        if (method == "GET")
        {
            for (int i = 1; i < namesAndValues.Length; i += 2)
            {
                // A list goes in the query as its items joined by commas.
                if (namesAndValues[i] is IEnumerable && !(namesAndValues[i] is string))
                {
                    var items = new List<string>();
                    foreach (var item in (IEnumerable)namesAndValues[i])
                    {
                        items.Add(Convert.ToString(item, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    namesAndValues[i] = string.Join(",", items);
                }
                else if (namesAndValues[i] != null && !(namesAndValues[i] is string) && !namesAndValues[i].GetType().IsPrimitive && !namesAndValues[i].GetType().IsEnum)
                {
                    // Any other object goes as its JSON.
                    namesAndValues[i] = JsonMapper.ToJson(namesAndValues[i]);
                }
            }
            string query = new KeyValueList(namesAndValues).ToQuery();
            return Request(method, query.Length > 0 ? path + "?" + query : path);
        }
        return Request(method, path, Body(namesAndValues));
    }

    /// <summary>
    /// A POST to path under ApiUrl with namesAndValues as a JSON object.
    /// </summary>
    public static HttpRequest Post(string path, params object[] namesAndValues)
    {
        return Request("POST", path, Body(namesAndValues));
    }

    /// <summary>
    /// Calls onResponse with the reply mapped to T once request ends OK; returns request.
    /// </summary>
    public static HttpRequest OnResponse<T>(HttpRequest request, Action<T> onResponse)
    {
        request.OnStateChange += r =>
        {
            if (r.ResultState.IsOK())
            {
                onResponse(r.ResponseJson<T>());
            }
        };
        return request;
    }

    /// <summary>
    /// A JSON object of names and values.
    /// </summary>
    public static Dictionary<string, object> Body(params object[] namesAndValues)
    {
        var body = new Dictionary<string, object>();
        for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
        {
            body[(string)namesAndValues[i]] = namesAndValues[i + 1];
        }
        return body;
    }

    /// <summary>
    /// Sends request and, when the server answers OK, gives onResponse the reply mapped to T; otherwise the
    /// request goes to onError, or is logged when there is none.
    /// </summary>
    public static IEnumerator Send<T>(HttpRequest request, Action<T> onResponse, Action<HttpRequest> onError = null)
    {
        using (request)
        {
            yield return request.Send();
            if (request.ResultState.IsOK())
            {
                if (onResponse != null)
                {
                    onResponse(typeof(T) == typeof(HttpRequest) ? (T)(object)request : request.ResponseJson<T>());
                }
            }
            else if (onError != null)
            {
                onError(request);
            }
            else
            {
                Debug.LogWarningFormat("API error : {0} {1} {2} {3}", request.Method, request.Url, request.StatusCode, request.ResponseText);
            }
        }
    }
}

/// <summary>
/// A request to the game server with the headers HttpRequestFactory keeps for its host. It carries its body until it
/// is sent, by whichever Send form starts it (a body given to that Send goes instead), or by yielding the request
/// itself in a coroutine. A body that is not null goes as JSON, a string as it is.
/// </summary>
public class HttpApiRequest : HttpRequest, IEnumerator
{
    public object Body;
    IEnumerator sending;

    public HttpApiRequest(string method, Uri uri, object body) : base(method, uri)
    {
        Body = body;
        SetHostHeaders();
        OnStateChange += ApplyDataSync;
    }

    /// <summary>
    /// A reply's sync records ("snc") reach the data tree, as DataSource's own requests apply theirs.
    /// </summary>
    static void ApplyDataSync(HttpRequest request)
    {
        if (request.State.IsFinal() && request.ResultState.IsOK() && DataSource.HasInstance
            && request.ResponseText != null && request.ResponseText.TrimStart().StartsWith("{"))
        {
            DataSource.Instance.HandleDataSyncResponse(request.Url, null, request.ResponseJson<DataSyncResponse>());
        }
    }

    protected void SetHostHeaders()
    {
        if (Uri != null)
        {
            foreach (var header in HttpRequestFactory.GetHeaders(Uri))
            {
                SetHeader(header.Key, header.Value);
            }
        }
    }

    protected override void InternalOpen(byte[] data, string temporaryFile)
    {
        if (data == null && Body != null)
        {
            SetHeader("Content-Type", "application/json");
            data = Encoding.UTF8.GetBytes(Body as string ?? JsonMapper.ToJson(Body));
        }
        base.InternalOpen(data, temporaryFile);
    }

    object IEnumerator.Current
    {
        get { return sending == null ? null : sending.Current; }
    }

    /// <summary>
    /// Yielded in a coroutine, the request is sent (unless it already was) and waited for.
    /// </summary>
    bool IEnumerator.MoveNext()
    {
        if (sending == null)
        {
            sending = State == HttpRequestStates.Unsent ? Send() : WaitForCompletion();
        }
        return sending.MoveNext();
    }

    void IEnumerator.Reset()
    {
    }
}

/// <summary>
/// A named call whose reply maps to TResponse. The class name less "Request" is the call's name, as for
/// HttpApi.Call: ClanHomeSummaryRequest is POST /api/clan-home-summary.
/// </summary>
public class HttpApiRequest<TResponse> : HttpApiRequest
{
    public HttpApiRequest() : base("POST", (Uri)null, null)
    {
        HttpRequest call = HttpApi.Call(GetType().Name.Replace("Request", string.Empty));
        Method = call.Method;
        Uri = call.Uri;
        SetHostHeaders();
    }

    public new TResponse Response
    {
        get { return ResponseJson<TResponse>(); }
    }
}
