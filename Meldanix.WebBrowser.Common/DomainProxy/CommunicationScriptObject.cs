/*
 * Receives a script-object method call in this domain and forwards it to the browser object in the
 * original domain. Before forwarding, it turns JavaScript callbacks in the arguments into wrappers
 * that live in that domain.
 */
namespace Meldanix.WebBrowser.Common.DomainProxy
{
    internal class CommunicationScriptObject<TRemoteWebBrowserInternal, TRemoteWebBrowserInternalProxy>
        where TRemoteWebBrowserInternal : RemoteWebBrowserInternalBase<TRemoteWebBrowserInternal, TRemoteWebBrowserInternalProxy>
        where TRemoteWebBrowserInternalProxy : RemoteWebBrowserInternalProxyBase<TRemoteWebBrowserInternalProxy, TRemoteWebBrowserInternal>
    {
        private int _originalDomainId;
        private TRemoteWebBrowserInternal _originalDomainProxy;

        public CommunicationScriptObject(int originalDomainId, TRemoteWebBrowserInternal originalDomainProxy)
        {
            _originalDomainId = originalDomainId;
            _originalDomainProxy = originalDomainProxy;
        }

        public object MethodCalled(string scriptObjectName, string method, params object[] parameters)
        {
            // _originalDomainId tells the filter which domain to create the callback wrappers in,
            // so the original domain receives objects it can call back through. The forwarded
            // call's return value is passed straight back to the script caller.
            object[] remappedParameters = ParameterFilterUtil.FilterParametersOnDefaultDomain(parameters, _originalDomainId);
            return _originalDomainProxy.SetScriptObjectCalled(scriptObjectName, method, remappedParameters);
        }
    }
}
