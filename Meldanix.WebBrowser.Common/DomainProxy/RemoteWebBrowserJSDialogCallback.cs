/*
 * Stands in for a JavaScript dialog callback and passes each Continue call unchanged to the proxy
 * held by RemoteObjectBase.
 */
namespace Meldanix.WebBrowser.Common.DomainProxy
{
  internal class RemoteWebBrowserJSDialogCallback : RemoteObjectBase<RemoteWebBrowserJSDialogCallbackProxy>,
                                                  IWebBrowserJSDialogCallback
  {
    #region IWebBrowserJSDialogCallback Members

    public void Continue(bool success)
    {
      _proxyToDefaultDomain.Continue(success);
    }

    public void Continue(bool success, string userInput)
    {
      _proxyToDefaultDomain.Continue(success, userInput);
    }

    #endregion
  }
}
