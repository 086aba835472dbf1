/*
 * Base for proxies that keep a local object in one AppDomain and own a paired RemoteObjectBase in
 * another. CreateRemoteObjects builds the pair, and Dispose releases only this side's lease
 * manager.
 */
using System;
using Meldanix.WebBrowser.HtmlObjects;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
    public abstract class RemoteObjectProxyBase : AppDomainProxyBase, IDisposable
    {
        public abstract void Dispose();
    }

    public abstract class RemoteObjectProxyBase<TRemoteObject>: RemoteObjectProxyBase where TRemoteObject : RemoteObjectBase
    {
        protected TRemoteObject _remoteObject;
        private LeaseManagerForRemoteObjects _leaseManager;

        /// <summary>
        /// Example: for a call in domain 1 with orignalDomainId 2, the remote object is created in
        /// domain 2. Domain 2 then creates thisType in domain 1 and parks it under a new guid. The
        /// retrieve returns the direct reference in domain 1, and its fields are set here. thisType
        /// must derive from RemoteObjectProxyBase&lt;TRemoteObject&gt;, or the cast throws.
        /// </summary>
        protected static RemoteObjectProxyBase<TRemoteObject> CreateRemoteObjects(int orignalDomainId, Type thisType, Type remoteObjectType)
        {
            AppDomain appDomainDefault = AppDomainUtil.GetAppDomainFromId(orignalDomainId);
            TRemoteObject remoteObject = (TRemoteObject)appDomainDefault.CreateInstanceFromAndUnwrap(remoteObjectType.Assembly.CodeBase, remoteObjectType.FullName);
            LeaseManagerForRemoteObjects leaseManager = new LeaseManagerForRemoteObjects(remoteObject);
            string trackingGuid = Guid.NewGuid().ToString();
            remoteObject.InjectProxyIntoOtherDomain(AppDomain.CurrentDomain.Id, trackingGuid, thisType.Assembly.CodeBase, thisType.FullName);
            RemoteObjectProxyBase<TRemoteObject> remoteObjectProxy = Slave_RetreiveAndRemoveDictionaryEntry<RemoteObjectProxyBase<TRemoteObject>>(trackingGuid);
            remoteObjectProxy._remoteObject = remoteObject;
            remoteObjectProxy._leaseManager = leaseManager;
            return remoteObjectProxy;
        }

        public override void Dispose()
        {
            _leaseManager.Dispose();
        }
    }
}
