/*
 * Supplies the ERS message generator, data access object and client list for this integration,
 * creating each lazily and caching it for the factory's lifetime. All three use double-checked
 * locking on one shared lock, so concurrent first calls build a single instance. Dispose closes a
 * held service host if one is open.
 */
using System;
using System.Collections.Generic;

using Meldanix.Core.ERS;
using Meldanix.Core.ERS.Data;
using Meldanix.Core.ERS.Messaging;
using Meldanix.Integrations.TPE.Data;

namespace Meldanix.Integrations.TPE
{
    public class Factory : ERSFactoryBase, IDisposable
    {
        private object _lock = new object();
        private bool _disposed = false;
        private MessageGenerator _generator;
        private DataAccess _data;
        private IList<IERSClient> _clients;

        public override IMessageGenerator GetGenerator(ERSConfig config)
        {
            // Only the first call's config is used; later calls return the cached generator
            // whatever config they pass.
            if (_generator == null)
            {
                lock (_lock)
                {
                    if (_generator == null)
                    {
                        System.Threading.Thread.MemoryBarrier();
                        _generator = new MessageGenerator(config);
                    }
                }
            }
            return _generator;
        }

        public override ERSDataAccessBase GetDataAccess(String dsname)
        {
            // Cached per factory, not per data source: a later call with a different dsname still
            // gets the instance built for the first one.
            if (_data == null)
            {
                lock (_lock)
                {
                    if (_data == null)
                    {
                        _data = new DataAccess(dsname);
                    }
                }
            }
            return _data;
        }

        public override IList<IERSClient> GetClients(ERSConfig config)
        {
            if (_clients == null)
            {
                lock (_lock)
                {
                    if (_clients == null)
                    {
                        // One Client per configured server, built into a local list and published
                        // only when complete, so no caller receives a partly filled list.
                        List<IERSClient> clients = new List<IERSClient>();
                        foreach (ERSServerInfo server in config.ServerInfo)
                        {
                            clients.Add(new Client(config, server));
                        }
                        System.Threading.Thread.MemoryBarrier();
                        _clients = clients;
                    }
                }
            }
            return _clients;
        }

        #region IDisposable

        /// <summary>
        /// IDisposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protects from non-deterministic finalization, also possible object-resurrect/double-dispose
        private System.ServiceModel.ServiceHost _svcHost = null;
        protected virtual void Dispose(bool isDisposing)
        {
            // The flag makes a second Dispose a no-op; the host is closed only when disposing
            // explicitly.
            if (!_disposed)
            {
                if (isDisposing)
                {
                    if (_svcHost != null && _svcHost.State != System.ServiceModel.CommunicationState.Closed)
                    {
                        _svcHost.Close();
                        _svcHost = null;
                    }
                }
                _disposed = true;
            }
        }

        #endregion
    }
}
