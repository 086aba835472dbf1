/*
 * Contract for the CefSharp-based browser framework: the Chromium version, initialization state,
 * initialization from ISettings, and cookie reading, setting and deletion by URL.
 */
using System.Collections.Generic;
using Meldanix.WebBrowser.HtmlObjects;

namespace Meldanix.WebBrowser.Common
{
  internal interface ICefSharpFramework
  {
    string ChromiumVersion
    {
      get;
    }

    bool IsInitialized
    {
      get;
    }
    void InitializeFramework(ISettings settings);
    bool DeleteCookie(string url, string name);
    bool SetCookie(string url, IHttpCookie cookie, CefSharp.Enums.CookieSameSite sameSite);
    IReadOnlyList<IHttpCookie> GetCookies(string url, bool includeHttpOnly);
  }
}
