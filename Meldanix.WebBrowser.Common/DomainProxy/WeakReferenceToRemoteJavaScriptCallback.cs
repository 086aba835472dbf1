/*
 * Gives out one RemoteJavaScriptCallback whose invocations are forwarded, under a task id, to the
 * proxy held by RemoteObjectBase, and returns the awaited result. Only a weak reference to that
 * callback is kept. On each lease renewal, this object disposes itself once the callback has been
 * garbage collected.
 */
using System;
using System.Threading.Tasks;
using Meldanix.WebBrowser.HtmlObjects;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
  public class WeakReferenceToRemoteJavaScriptCallback : RemoteObjectBase<RemoteJavaScriptCallbackProxy>
  { 
    private WeakReference _weakReference;

    private async Task<object?> ExecuteJavaScriptCallbackAsync(object[] parameters)
    {
      void method(string taskId)
      {
        // The scope returned by PrepareToUseMeldanixWebBrowser is disposed when the local function
        // returns, so it spans only the start call on the proxy.
        using var _ = WebBrowserUtils.PrepareToUseMeldanixWebBrowser();
        _proxyToDefaultDomain.StartExecuteJavaScriptCallbackAsync(taskId, parameters);
      }
      return await Master_ExecuteAsyncMethodBase<object?>(method).ConfigureAwait(false);
    }

    public RemoteJavaScriptCallback CreateRemoteJavaScriptCallback()
    {
      // A non-null weak reference marks that the callback was already created, so a second call
      // throws.
      if (_weakReference != null)
      {
        throw new Exception("CreateRemoteJavaScriptCallback should only be called once per WeakReferenceToRemoteJavaScriptCallback.");
      }
      var remoteCallback = new RemoteJavaScriptCallback(ExecuteJavaScriptCallbackAsync);
      _weakReference = new WeakReference(remoteCallback);
      return remoteCallback;
    }

    protected override void OnLeaseManagerRenewal()
    {
      // Before CreateRemoteJavaScriptCallback is called the reference is null, and renewal does
      // nothing. After the callback has been collected, renewal disposes this object.
      if (_weakReference != null && !_weakReference.IsAlive)
      {
        Dispose();
      }
    }
  }
}
