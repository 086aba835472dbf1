/*
 * Stands in for a context menu model and passes Clear and HidePrint to the proxy held by
 * RemoteObjectBase, returning Clear's result.
 */
namespace Meldanix.WebBrowser.Common.DomainProxy
{
  internal class RemoteWebBrowserMenuModel : RemoteObjectBase<RemoteWebBrowserMenuModelProxy>,
                                           IWebBrowserMenuModel
  {
    #region IWebBrowserMenuModel Members

    public bool Clear()
    {
      return _proxyToDefaultDomain.Clear();
    }

    public void HidePrint()
    {
      _proxyToDefaultDomain.HidePrint();
    }

    #endregion
  }
}
