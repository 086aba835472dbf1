/*
 * Keeps a remoting object and itself alive by acting as sponsor on both leases. The constructor
 * registers on the remote object's lease. InitializeLifetimeService, called by the remoting
 * runtime, registers on this object's own lease. Each Renewal grants another InitialLeaseTime
 * until Dispose clears the remote lease, after which it returns zero.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// This class manages the lifetime of .net remoting objects such that they don't timeout after 5 minutes.
    /// It is similar to https://msdn.microsoft.com/en-us/library/bb397772(v=vs.110).aspx which doesn't work.
    /// </summary>
    public class LeaseManagerForRemoteObjects : MarshalByRefObject, ISponsor, IDisposable
    {
        private ILease _leaseForRemoteObject;
        private ILease _leaseForSelf;
        private object _lock = new object();

        public LeaseManagerForRemoteObjects(MarshalByRefObject remoteObject)
        {
            _leaseForRemoteObject = (ILease) RemotingServices.GetLifetimeService(remoteObject);

            // Register sponsor
            _leaseForRemoteObject.Register(this);
        }

        public void Dispose()
        {
            if (_leaseForRemoteObject != null)
            {
                lock (_lock)
                {
                    // The second null check inside the lock lets only one of several concurrent
                    // Dispose calls unregister from both leases.
                    if (_leaseForRemoteObject != null)
                    {
                        //Unregister sponsor
                        _leaseForRemoteObject.Unregister(this);
                        _leaseForRemoteObject = null;

                        _leaseForSelf.Unregister(this);
                        _leaseForSelf = null;
                    }
                }
            }
        }

        public Action OnRenewal { get; set; }

        /// <summary>
        /// OnRenewal runs on every renewal request from either lease, before renewal is decided.
        /// </summary>
        TimeSpan ISponsor.Renewal(ILease lease)
        {
            if (OnRenewal != null)
            {
                OnRenewal();
            }

            // Once Dispose has cleared the lease, TimeSpan.Zero declines renewal so the lease can
            // expire.
            if (_leaseForRemoteObject == null)
            {
                return TimeSpan.Zero;
            }

            return lease.InitialLeaseTime;
        }

        public override object InitializeLifetimeService()
        {
            _leaseForSelf = (ILease) base.InitializeLifetimeService();
            _leaseForSelf.Register(this);
            return _leaseForSelf;
        }
    }
}
