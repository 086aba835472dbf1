using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol;
using Meldanix.ThirdPartyConversionFramework.Common.Pipe.Implementation;
using Meldanix.ThirdPartyConversionFramework.Common.Pipe.Interfaces;
using Meldanix.ThirdPartyConversionFramework.Subprocess;
using System;

namespace Meldanix.ThirdPartyConversionFramework
{
    /// <summary>
    /// Creates the dispatcher and the named-pipe endpoints, all built from the same worker
    /// settings.
    /// </summary>
    internal class TPCFFactory : ITPCFFactory
    {
        private string _dataSourceName;
        private string _workerDirectory;
        private IF3WorkerSettings _settings;
        private Lazy<Dispatcher> _dispatcher;

        internal TPCFFactory(string dataSourceName, string workerDirectory, IF3WorkerSettings settings, ITPCFLogger logger)
        {
            _dataSourceName = dataSourceName;
            _workerDirectory = workerDirectory;
            _settings = settings;

            // exposed via an interface method that is only used when local conversion should be used
            // (i.e. config or heuristic determine that worker running is disabled or not supported)
            // Lazy means it will be initialized to point to the worker exe, but the worker code will not
            // be executed unless a differnet interface method is called requiring the worker.
            _dispatcher = new Lazy<Dispatcher>(() =>
            {
                return new Dispatcher(_dataSourceName, _workerDirectory, _settings, logger);
            });
        }

        public Dispatcher GetDispatcher()
        {
            return _dispatcher.Value;
        }

        public IPacketTransportClient<TPCFMessage> GetClientConnection(string connectionIdentifier)
        {
            // Each call returns a new, unconnected client, so the caller owns it and must dispose
            // it.
            return new LocalPipeClient<TPCFMessage>(connectionIdentifier, _settings);
        }

        public IPacketTransportServer<TPCFMessage> GetServerConnection(string connectionIdentifier)
        {
            return new LocalPipeServer<TPCFMessage>(connectionIdentifier, _settings);
        }
    }
}
