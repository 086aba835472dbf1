/*
 * Keeps a CefSharp IJavascriptCallback in its own domain and pairs it with a
 * WeakReferenceToRemoteJavaScriptCallback created in the original domain. Calls from that partner
 * arrive as StartExecuteJavaScriptCallbackAsync, run the callback in this domain, and report the
 * outcome to the partner under the given task id.
 */
using System;
using System.Threading.Tasks;
using CefSharp;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
    public class RemoteJavaScriptCallbackProxy : RemoteObjectProxyBase<WeakReferenceToRemoteJavaScriptCallback>
    {
        private IJavascriptCallback _callback;

        public static WeakReferenceToRemoteJavaScriptCallback CreateWeakReferenceToRemoteJavaScriptObjectInOriginalDomain(int orignalDomainId, IJavascriptCallback callback)
        {
            var remoteJavaScriptCallbackProxy = (RemoteJavaScriptCallbackProxy)CreateRemoteObjects(orignalDomainId, typeof(RemoteJavaScriptCallbackProxy), typeof(WeakReferenceToRemoteJavaScriptCallback));
            // Set after CreateRemoteObjects returns the direct reference to this instance, so the
            // field is written on the local object, not through a remoting proxy.
            remoteJavaScriptCallbackProxy._callback = callback;
            return remoteJavaScriptCallbackProxy._remoteObject;
        }

        public void StartExecuteJavaScriptCallbackAsync(string taskId, object[] parameters)
        {
            Func<Task<object>> functionAsync = () =>
            {
                return JavaScriptCallbackUtil.ExecuteJavaScriptCallbackAsync(_callback, parameters);
            };
            // Completion is reported to _remoteObject, so the task id must have been registered by
            // that partner.
            Slave_StartAsyncMethodBase<object>(taskId, functionAsync, _remoteObject);
        }
    }
}
