/*
 * Base for objects created in one AppDomain that reach a matching proxy object back in the domain
 * that created them. The non-generic class lets CreateRemoteObjects call
 * InjectProxyIntoOtherDomain without knowing the proxy type. The generic class builds the proxy in
 * the creating domain, holds it with a lease manager, and parks it under the tracking guid for
 * pickup.
 */
using System;
using Meldanix.WebBrowser.HtmlObjects;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
    public abstract class RemoteObjectBase : AppDomainProxyBase, IDisposable
    {
        internal abstract void InjectProxyIntoOtherDomain(int createdFromDomainId, string trackingGuid, string remoteObjectCodeBase, string remoteObjectFullName);
        public abstract void Dispose();
    }

    public abstract class RemoteObjectBase<TRemoteObjectProxy> : RemoteObjectBase where TRemoteObjectProxy : RemoteObjectProxyBase
    {
        protected TRemoteObjectProxy _proxyToDefaultDomain;
        private LeaseManagerForRemoteObjects _leaseManager;

        internal sealed override void InjectProxyIntoOtherDomain(int createdFromDomainId, string trackingGuid, string remoteObjectCodeBase, string remoteObjectFullName)
        {
            // Runs in this object's domain. It creates the proxy in the creating domain and then,
            // through Master_CreateDictionaryEntry, parks that proxy in that domain's guid map.
            // The registration comes last, so the proxy is fully set up when it is retrieved.
            AppDomain appDomain = AppDomainUtil.GetAppDomainFromId(createdFromDomainId);
            _proxyToDefaultDomain = (TRemoteObjectProxy)appDomain.CreateInstanceFromAndUnwrap(remoteObjectCodeBase, remoteObjectFullName);
            _leaseManager = new LeaseManagerForRemoteObjects(_proxyToDefaultDomain);
            _leaseManager.OnRenewal = OnLeaseManagerRenewal;
            _proxyToDefaultDomain.Master_CreateDictionaryEntry(trackingGuid);
        }

        /// <summary>
        /// Hook that runs on lease renewal; it does nothing unless a subclass overrides it.
        /// </summary>
        protected virtual void OnLeaseManagerRenewal()
        {
        }

        public override void Dispose()
        {
            // Disposes the partner across the boundary first, then the local lease manager.
            _proxyToDefaultDomain.Dispose();
            _leaseManager.Dispose();
        }
    }
}
