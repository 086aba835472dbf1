using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Meldanix.Applications.Web
{
  /// <summary>
  /// Class that retains the request data for a single sign-on session,
  /// independently of HttpSessionState based session management.
  /// </summary>
  public class SsoSession : IDictionary<string, object>
  {
    /// <summary>
    /// Constant string keys that are present in every SsoSession.
    /// </summary>
    public static class SsoKeys
    {
      /// <summary>
      /// The time at which the session was created.
      /// </summary>
      public const string RequestStartTime = "requestStartTicks";

      /// <summary>
      /// The request that created this SSO session.
      /// </summary>
      public const string OriginalRequest = "originalRequest";

      /// <summary>
      /// The URL of the request that created this SSO session.
      /// </summary>
      public const string Url = "originalUrl";

      /// <summary>
      /// The form data of the request that created this SSO session.
      /// </summary>
      public const string Form = "originalForm";

      /// <summary>
      /// The query string of the request that created this SSO session.
      /// </summary>
      public const string Query = "originalQuery";

      /// <summary>
      /// The parameters of the request that created this SSO session.
      /// </summary>
      public const string Params = "originalParams";

      /// <summary>
      /// The headers of the request that created this SSO session.
      /// </summary>
      public const string Headers = "originalHeaders";

      /// <summary>
      /// The key for the id associated with this SSO session.
      /// </summary>
      public const string SsoSessionId = "ssosessionid";

      /// <summary>
      /// The key for the SSO session itself.
      /// </summary>
      public const string SsoSession = "ssosession";

      /// <summary>
      /// The key that marks that SSO authentication is to be bypassed.
      /// </summary>
      public const string BypassSSO = "bypassSSO";
    }

    /// <summary>
    /// Gets a new session and generates a new SSO session ID that can be saved as
    /// an authentication key
    /// </summary>
    public SsoSession(HttpRequest request, out string ssoSessionId)
    {
      // The "N" format is 32 hex digits with no hyphens, so the id can go in a query string
      // without escaping.
      ssoSessionId = Guid.NewGuid().ToString("N");
      _sessionCache[SsoKeys.SsoSessionId] = ssoSessionId;
      // Local time; AuthenticationCache ages sessions against DateTime.Now, so both sides have to
      // use the same clock.
      _sessionCache[SsoKeys.RequestStartTime] = DateTime.Now;
      // Keeps a live HttpRequest reference past the request's lifetime; later reads depend on what
      // that object still allows.
      _sessionCache[SsoKeys.OriginalRequest] = request;

      _sessionCache[SsoKeys.Form] = request.Form;
      _sessionCache[SsoKeys.Url] = request.Url;
      _sessionCache[SsoKeys.Query] = request.QueryString;

      _sessionCache[SsoKeys.Headers] = request.Headers;
      _sessionCache[SsoKeys.Params] = request.Params;
    }

    // backing store for the session values
    private Dictionary<string, object> _sessionCache = new Dictionary<string, object>();

    #region IDictionary<string, object> Members

    public bool ContainsKey(string key)
    {
      return _sessionCache.ContainsKey(key);
    }

    /// <summary>
    /// Missing keys return null instead of throwing, unlike the backing dictionary.
    /// </summary>
    public object this[string key]
    {
      get
      {
        if (_sessionCache.ContainsKey(key))
          return _sessionCache[key];
        return null;
      }
      set { _sessionCache[key] = value; }
    }

    /// <summary>
    /// Overwrites an existing key instead of throwing, unlike Dictionary.Add.
    /// </summary>
    public void Add(string key, object value)
    {
      this[key] = value;
    }

    public ICollection<string> Keys
    {
      get { return _sessionCache.Keys; }
    }

    public bool Remove(string key)
    {
      return _sessionCache.Remove(key);
    }

    public bool TryGetValue(string key, out object value)
    {
      return _sessionCache.TryGetValue(key, out value);
    }

    public ICollection<object> Values
    {
      get { return _sessionCache.Values; }
    }

    #endregion

    #region ICollection<KeyValuePair<string,object>> Members

    public void Add(KeyValuePair<string, object> item)
    {
      this[item.Key] = item.Value;
    }

    public void Clear()
    {
      _sessionCache.Clear();
    }

    public bool Contains(KeyValuePair<string, object> item)
    {
      return _sessionCache.Contains(item);
    }

    public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
    {
      ((ICollection<KeyValuePair<string, object>>)_sessionCache).CopyTo(array, arrayIndex);
    }

    public int Count
    {
      get { return _sessionCache.Count; }
    }

    public bool IsReadOnly
    {
      get { return false; }
    }

    public bool Remove(KeyValuePair<string, object> item)
    {
      return ((ICollection<KeyValuePair<string, object>>)_sessionCache).Remove(item);
    }

    #endregion

    #region IEnumerable<KeyValuePair<string,object>> Members

    public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
    {
      return _sessionCache.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return _sessionCache.GetEnumerator();
    }

    #endregion
  }
}
