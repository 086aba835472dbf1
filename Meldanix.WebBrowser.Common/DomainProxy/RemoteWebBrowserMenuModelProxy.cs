namespace Meldanix.WebBrowser.Common.DomainProxy
{
  /// <summary>
  /// Created in the original domain and holds the real menu model, exposing it through the returned
  /// remote object.
  /// </summary>
  internal class RemoteWebBrowserMenuModelProxy : RemoteObjectProxyBase<RemoteWebBrowserMenuModel>
  {
    private IWebBrowserMenuModel _menuModel;
    public static RemoteWebBrowserMenuModel CreateRemoteWebBrowserMenuModelInOriginalDomain(
      int orignalDomainId, IWebBrowserMenuModel menuModel)
    {
      // The model is assigned after creation, so no call may reach the proxy before this method
      // returns.
      var proxy = (RemoteWebBrowserMenuModelProxy)CreateRemoteObjects(
        orignalDomainId, typeof(RemoteWebBrowserMenuModelProxy), typeof(RemoteWebBrowserMenuModel));
      proxy._menuModel = menuModel;
      return proxy._remoteObject;
    }

    #region IWebBrowserMenuModel Members

    public bool Clear()
    {
      return _menuModel.Clear();
    }

    public void HidePrint()
    {
      _menuModel.HidePrint();
    }

    #endregion
  }
}
