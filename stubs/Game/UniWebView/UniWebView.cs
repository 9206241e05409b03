// Stand-in for UniWebView 1.x/2.x (UniWebView, UniWebViewMessage, UniWebViewEdgeInsets), with the
// project's own 3-header Load. There is no page on a screen: a load requests the url over HTTP in
// the background and follows its redirects by hand; a redirect to a uniwebview:// address is the
// page's message to the game (OnReceivedMessage), a page that arrives completes the load, a failure
// completes it with the error. The events are raised from Update, on the frame loop's thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void LoadBeginDelegate(UniWebView webView, string loadingUrl);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

    private const int MaxRedirects = 10;

    public event LoadCompleteDelegate OnLoadComplete;
    public event LoadBeginDelegate OnLoadBegin;
    public event ReceivedMessageDelegate OnReceivedMessage;
#pragma warning disable 0067
    /// <summary>Raised when evaluated JavaScript ends; the stand-in runs no JavaScript.</summary>
    public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
    /// <summary>Raised by a device's back button, which the stand-in does not have.</summary>
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;
#pragma warning restore 0067

    public bool autoShowWhenLoadComplete = true;

    private readonly ConcurrentQueue<Action> raised = new ConcurrentQueue<Action>();
    private readonly List<string> javaScripts = new List<string>();
    private CookieContainer cookies = new CookieContainer();
    private CancellationTokenSource loading;
    private bool shown;
    private string spinnerLabelText;

    public string url { get; set; }

    public UniWebViewEdgeInsets insets { get; set; }

    public bool bouncesEnable { get; set; }

    public void Load()
    {
        Load(null, null, null);
    }

    /// <summary>Loads url with the headers Authentication, X-Origin and Authorization (those not null).</summary>
    public void Load(string authentication, string origin, string authorization)
    {
        Stop();
        var headers = new Dictionary<string, string>();
        if (authentication != null) headers["Authentication"] = authentication;
        if (origin != null) headers["X-Origin"] = origin;
        if (authorization != null) headers["Authorization"] = authorization;
        javaScripts.Clear();
        var address = url;
        var cancel = loading = new CancellationTokenSource();
        raised.Enqueue(() => { if (OnLoadBegin != null) OnLoadBegin(this, address); });
        var jar = cookies;
        Task.Run(() => Fetch(address, headers, jar, cancel.Token));
    }

    private async Task Fetch(string address, Dictionary<string, string> headers, CookieContainer jar, CancellationToken token)
    {
        Action outcome;
        try
        {
            using (var handler = new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = jar })
            using (var client = new HttpClient(handler))
            {
                var current = new Uri(address);
                for (int hop = 0; ; hop++)
                {
                    if (current.Scheme == "uniwebview")
                    {
                        var message = new UniWebViewMessage(current);
                        outcome = () => { if (OnReceivedMessage != null) OnReceivedMessage(this, message); };
                        break;
                    }
                    if (hop > MaxRedirects) throw new HttpRequestException("Too many redirects from " + address);
                    var request = new HttpRequestMessage(HttpMethod.Get, current);
                    // Like a browser, the load's own headers go with its first request only.
                    if (hop == 0)
                    {
                        foreach (var header in headers) request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                    using (var response = await client.SendAsync(request, token))
                    {
                        int status = (int)response.StatusCode;
                        if (status >= 300 && status < 400 && response.Headers.Location != null)
                        {
                            current = new Uri(current, response.Headers.Location);
                            continue;
                        }
                        string error = response.IsSuccessStatusCode ? null : status + " " + response.ReasonPhrase;
                        outcome = () => Complete(error);
                        break;
                    }
                }
            }
        }
        catch (OperationCanceledException) when (token.IsCancellationRequested)
        {
            return;
        }
        catch (Exception exception)
        {
            var error = exception.Message;
            outcome = () => Complete(error);
        }
        raised.Enqueue(() => { if (!token.IsCancellationRequested) outcome(); });
    }

    private void Complete(string error)
    {
        if (error == null && autoShowWhenLoadComplete) Show();
        if (OnLoadComplete != null) OnLoadComplete(this, error == null, error);
    }

    private void Update()
    {
        Action next;
        while (raised.TryDequeue(out next)) next();
    }

    private void OnDestroy()
    {
        Stop();
    }

    public void Show()
    {
        shown = true;
    }

    /// <summary>Stops the load under way; none of its events are raised any more.</summary>
    public void Stop()
    {
        if (loading != null) loading.Cancel();
        loading = null;
        Action dropped;
        while (raised.TryDequeue(out dropped)) { }
    }

    /// <summary>Forgets the cookies the pages set.</summary>
    public void CleanCache()
    {
        cookies = new CookieContainer();
    }

    /// <summary>Adds a script to the page; the stand-in keeps it but runs no JavaScript.</summary>
    public void AddJavaScript(string javaScript)
    {
        javaScripts.Add(javaScript);
    }

    public void SetSpinnerLabelText(string text)
    {
        spinnerLabelText = text;
    }
}

/// <summary>A uniwebview:// address the page went to: path is its host part, args its query.</summary>
public struct UniWebViewMessage
{
    internal UniWebViewMessage(Uri address) : this()
    {
        path = address.Host;
        args = new Dictionary<string, string>();
        foreach (var pair in address.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = pair.Split(new[] { '=' }, 2);
            args[Decode(parts[0])] = parts.Length > 1 ? Decode(parts[1]) : string.Empty;
        }
    }

    private static string Decode(string text)
    {
        return Uri.UnescapeDataString(text.Replace('+', ' '));
    }

    public string path { get; private set; }

    public Dictionary<string, string> args { get; private set; }
}

/// <summary>The margins between the web view and the screen's edges, in points.</summary>
public class UniWebViewEdgeInsets
{
    public int top, left, bottom, right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
}
