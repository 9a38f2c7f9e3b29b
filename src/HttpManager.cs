using System;

/// <summary>
/// Hands out the named game-server requests (HttpApiRequest classes), set up by the caller before they are sent.
/// </summary>
public class HttpManager
{
    public static readonly HttpManager Instance = new HttpManager();

    public T Request<T>(Action<T> setUp = null) where T : HttpApiRequest, new()
    {
        T request = new T();
        if (setUp != null)
        {
            setUp(request);
        }
        return request;
    }
}
