namespace Meldanix.WebBrowser.Common.DomainProxy
{
  /// <summary>
  /// Created in the original domain and holds the real callback; the returned remote object is what
  /// crosses the boundary.
  /// </summary>
  internal class RemoteWebBrowserJSDialogCallbackProxy : RemoteObjectProxyBase<RemoteWebBrowserJSDialogCallback>
  {
    private IWebBrowserJSDialogCallback _dialogCallback;
    public static RemoteWebBrowserJSDialogCallback CreateRemoteWebBrowserJSDialogCallbackObjectInOriginalDomain(
      int originalDomainId, IWebBrowserJSDialogCallback dialogCallback)
    {
      // The callback is assigned after creation, so Continue must not run before this method
      // returns.
      var proxy = (RemoteWebBrowserJSDialogCallbackProxy)CreateRemoteObjects(
        originalDomainId, typeof(RemoteWebBrowserJSDialogCallbackProxy), typeof(RemoteWebBrowserJSDialogCallback));
      proxy._dialogCallback = dialogCallback;
      return proxy._remoteObject;
    }

    #region IWebBrowserJSDialogCallback Members

    public void Continue(bool success)
    {
      _dialogCallback.Continue(success);
    }

    public void Continue(bool success, string userInput)
    {
      _dialogCallback.Continue(success, userInput);
    }

    #endregion
  }
}
