using System;
using System.Configuration;
using System.Collections.Generic;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Internal class used to create a child AppDomain for EIS service executions
    /// </summary>
    internal class EISDomainManager:IDisposable
    {
        #region static members

        // The executor is built into this assembly, whatever its name.
        private static readonly string EIS_ASSEMBLY = typeof(EISDataServicesExecutor).Assembly.FullName;
        private const string EIS_DATASERVICES_EXECUTOR = "Meldanix.Integrations.Server.EISDataServicesExecutor";
        private const string EIS_DOMAIN = "EISLiteDomain";
        private const string APPDOMAIN_CONFIG = @"APP_CONFIG_FILE";
        private static AppDomain _eisDomain;
        
        /// <summary>
        /// One child domain exists per process. It is created with a copy of the current domain's
        /// evidence and setup.
        /// </summary>
        static EISDomainManager()
        {
            _eisDomain = AppDomain.CreateDomain(EIS_DOMAIN, new System.Security.Policy.Evidence(AppDomain.CurrentDomain.Evidence), AppDomain.CurrentDomain.SetupInformation);
            // The child domain reads its configuration file path from this value.
            _eisDomain.SetData(APPDOMAIN_CONFIG, EISExternalDataHandler.EISConfigPath);
        }
        #endregion

        internal static EISDataServicesExecutor GetEISExecutor()
        {
            // Each call creates a new executor object in the child domain and returns a proxy to
            // it.
            EISDataServicesExecutor eisExecutor = (EISDataServicesExecutor)_eisDomain.CreateInstanceAndUnwrap(EIS_ASSEMBLY, EIS_DATASERVICES_EXECUTOR);
            // Connection strings are copied into the child domain only on the first call. Later
            // changes in this domain are not forwarded.
            if (!_connectionStringsAdded)
            {
                List<SerializableConnectionString> serializedConnectionStrings = new List<SerializableConnectionString>();
                foreach (ConnectionStringSettings connectionString in ConfigurationManager.ConnectionStrings)
                {

                    SerializableConnectionString serializedConnectionString = new SerializableConnectionString(connectionString.Name, connectionString.ConnectionString, connectionString.ProviderName);

                    serializedConnectionStrings.Add(serializedConnectionString);
                }
                eisExecutor.AddConnectionStrings(serializedConnectionStrings);
                _connectionStringsAdded = true;
            }
            
            return eisExecutor;
        }

        public void Dispose()
        {
        }

        private static bool _connectionStringsAdded = false;
    }

    /// <summary>
    /// Class that describes a connection string that can be serialized across AppDomains.
    /// </summary>
    [Serializable]
    public class SerializableConnectionString
    {
        /// <summary>
        /// The name of the connection string.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The connection string.
        /// </summary>
        public string ConnectionString { get; private set; }

        /// <summary>
        /// The provider for the connection string.
        /// </summary>
        public string Provider { get; private set; }

        /// <summary>
        /// Constructs a new serializable connection string with the specified name, connection string, and provider.
        /// </summary>
        /// <param name="name">The name of the connection string.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="provider">The connection string provider.</param>
        public SerializableConnectionString(string name, string connectionString, string provider)
        {
            // Instances of this class are copied by value when passed across domains.
            Name = name;
            ConnectionString = connectionString;
            Provider = provider;
        }
    }
}
