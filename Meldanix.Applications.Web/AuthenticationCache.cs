using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Timers;
using Meldanix.Logging;

namespace Meldanix.Applications.Web
{
  /// <summary>
  /// Static Cache for containing SAML request session
  /// information
  /// </summary>
  public static class AuthenticationCache
  {
    private static readonly System.Timers.Timer timer;
    private const long timerInterval = 60000;
    private static TimeSpan _maxAge = new TimeSpan(0, 5, 0);
    private static TimeSpan _defaultMaxAge = new TimeSpan(0, 5, 0);

    /// <summary>
    /// A zero age falls back to the five-minute default, so entries are never all dropped at once.
    /// </summary>
    private static TimeSpan maxAge
    {
      get
      {
        if (_maxAge.Ticks == 0)
          _maxAge = _defaultMaxAge;
        return _maxAge;
      }
    }


    static AuthenticationCache()
    {
      _maxAge = new TimeSpan(0, 5, 0);
      _cache = new ConcurrentDictionary<string, SsoSession>();
      timer = new System.Timers.Timer(timerInterval);
      timer.AutoReset = true;
      timer.Elapsed += cleanCache;
      timer.Start();
    }

    private static ConcurrentDictionary<string, SsoSession> _cache;

    /// <summary>
    /// Gets the SSO session cached under the given key
    /// </summary>
    public static SsoSession GetSession(string key)
    {
      // Check and read are two steps; if the sweep removes the entry in between, the indexer
      // throws KeyNotFoundException.
      if (!string.IsNullOrEmpty(key) && _cache.ContainsKey(key))
        return _cache[key];
      return null;
    }

    /// <summary>
    /// Reads the SSO session id from the request's query string or form
    /// </summary>
    public static string GetSessionId(System.Web.HttpRequest request)
    {
      return MeldanixWebUtility.QueryStringOrForm(request, "ssosessionid");
    }

    /// <summary>
    /// Creates an SSO session for the request, caches it and returns its id
    /// </summary>
    public static string Add(System.Web.HttpRequest request)
    {
      string id;

      var session = new SsoSession(request, out id);
      // The id is a fresh GUID, so this never replaces an existing session.
      _cache[id] = session;

      return id;
    }

    /// <summary>
    /// Merges information from request based on the request's cache session
    /// </summary>
    public static void Update(string ssoSessionId, System.Web.HttpRequest httpRequest)
    {
      var cacheRequest = GetSession(ssoSessionId);
      if (cacheRequest == null)
        return;

      // Old values come first; new keys are added, and a key is only taken from the new request
      // when it was empty before.
      cacheRequest["originalForm"] = combine(cacheRequest["originalForm"] as NameValueCollection, httpRequest.Form);
      cacheRequest["originalHeaders"] = combine(cacheRequest["originalHeaders"] as NameValueCollection, httpRequest.Headers);
      cacheRequest["originalParams"] = combine(cacheRequest["originalParams"] as NameValueCollection, httpRequest.Params);
    }

    private static NameValueCollection combine(NameValueCollection coll1, NameValueCollection coll2)
    {
      if (coll1 == null)
      {
        // The names given differ from the parameter names.
        throw new ArgumentNullException("nvc1");
      }

      if (coll2 == null)
      {
        throw new ArgumentNullException("nvc2");
      }

      var result = new NameValueCollection();

      foreach (var key in coll1.Keys)
      {
        result.Add((string)key, coll1[(string)key]);
      }

      foreach (var key in coll2.Keys)
      {
        // Keys with an empty old value are added twice, so the result holds both values under one
        // key.
        if (string.IsNullOrEmpty(coll1[(string)key]))
        {//don't allow duplicate keys, which causes exceptions
          result.Add((string)key, coll2[(string)key]);
        }
      }

      return result;
    }

    /// <summary>
    /// Runs on a thread-pool timer thread, concurrently with requests; ConcurrentDictionary
    /// enumeration allows removal while looping.
    /// </summary>
    private static void cleanCache(object sender, ElapsedEventArgs args)
    {
      DateTime timeNow = DateTime.Now;

      foreach (var key in _cache.Keys)
      {
        SsoSession session;
        if (_cache.TryGetValue(key, out session))
        {
          if (!session.ContainsKey(SsoSession.SsoKeys.RequestStartTime))
          {
            // if the session has no start time, just remove it
            _cache.TryRemove(key, out session);
          }
          else
          {
            // check the dictionary value
            var sessionTime = (DateTime)session[SsoSession.SsoKeys.RequestStartTime];
            if (timeNow - sessionTime > maxAge)
            {
              _cache.TryRemove(key, out session);
            }
          }
        }
      }
    }

    public static void EnumerateAuthCache()
    {
      var keyInfo = new System.Text.StringBuilder();

      foreach (var key in _cache.Keys)
      {
        keyInfo.AppendLine(key);
      }

      ErrorViewerWriter.WriteMessage("Auth Cache Keys:\n" + keyInfo.ToString());
    }

  }
}
