/*
 * Creates and caches SAP .NET Connector destinations for SAPDestination settings.
 * GetRFCDestination keeps one lazily built RfcDestination per SAPDestination key. The connection
 * parameters are therefore assembled by GetConfiguration and registered with RfcDestinationManager
 * only on first use of a key. Pool size, peak connections and idle timeout come from appSettings
 * and fall back to fixed defaults.
 */
using SAP.Middleware.Connector;
using System;
using System.Collections.Concurrent;
using System.Configuration;
using Microsoft.Extensions.Logging;
using Meldanix.Logging;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Common;

namespace Meldanix.SAPIntegration
{
    /// <summary>
    /// Destination Factory to create RfcDestination object
    /// </summary>
    public static class RfcDestinationFactory
    {
        /// <summary>
        /// Each value is wrapped in Lazy, so when two threads race in GetOrAdd only the stored
        /// instance is ever evaluated and a destination is built once per key; keys match by
        /// SAPDestination's own equality.
        /// </summary>
        static ConcurrentDictionary<SAPDestination, Lazy<RfcDestination>> _repository = new ConcurrentDictionary<SAPDestination, Lazy<RfcDestination>>();

        static string POOL_SIZE_KEY = "PoolSize";
        static string POOL_SIZE_DEFAULT_VALUE = "10";

        static string PEAK_CONNECTIONS_LIMIT_KEY = "PeakConnectionsLimit";
        static string PEAK_CONNECTIONS_LIMIT_DEFAULT_VALUE = "10";

        static string CONNECTION_IDLE_TIMEOUT_KEY = "ConnectionIdleTimeout";
        static string CONNECTION_IDLE_TIMEOUT_DEFAULT_VALUE = "600";
        /// <summary>
        /// This method provides the factory method to create RfcDestination object with lazy evaluation
        /// </summary>
        /// <param name="sapDestination">SAPDestination object</param>
        /// <returns>RfcDestination object</returns>
        public static RfcDestination GetRFCDestination(SAPDestination sapDestination)
        {
            if (sapDestination == null)
                return null;

            // A null returned for a BSP gateway is cached like any other value. An exception
            // thrown while building is cached by the Lazy and rethrown on later calls with the
            // same key.
            Lazy<RfcDestination> destination = _repository.GetOrAdd(sapDestination, new Lazy<RfcDestination>(() =>
            {
                return CreateNewRfcDesintation(sapDestination);

            }));

            return destination.Value;
        }

        internal static RfcDestination CreateNewRfcDesintation(SAPDestination sapDestination)
        {
            // Creation is skipped only for XI destinations whose gateway host is BSP, ignoring
            // case and surrounding spaces, so " bsp " qualifies; a null host compares as null and
            // does not.
            if (sapDestination.Type == SAPDestination.DestinationType.XI)
            {
                if (sapDestination.GatewayHost?.Trim().ToUpper() == "BSP")
                {
                    // Issue with BSP
                    // SAP .NET RFC Connector not allowing connection with BSP as directly as done with XI.
                    // Added a fix for the BSP to avoid the RfcDestination object creation, RfcDestination is not of use in BSP case.
                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Selected connection type is BSP return empty RfcDestination object");
                    return null;
                }
            }
          
            return RfcDestinationManager.GetDestination(GetConfiguration(sapDestination)); 
        }

        private static RfcConfigParameters GetConfiguration(SAPDestination sapDestination)
        {
            RfcConfigParameters connectionParams = new RfcConfigParameters();
            // Direct targets one application server by host and system number, and LoadBalanced
            // goes through a message server and logon group. Any other type, such as XI, adds
            // neither set and gets only the common parameters below.
            if (sapDestination.Type == SAPDestination.DestinationType.Direct)
            {
                connectionParams.Add(RfcConfigParameters.AppServerHost, sapDestination.HostName);
                connectionParams.Add(RfcConfigParameters.SystemNumber, sapDestination.System);
            }
            else if (sapDestination.Type == SAPDestination.DestinationType.LoadBalanced)
            {
                connectionParams.Add(RfcConfigParameters.MessageServerHost, sapDestination.MessageServer);
                connectionParams.Add(RfcConfigParameters.LogonGroup, sapDestination.LoginGroup);
                connectionParams.Add(RfcConfigParameters.SystemID, sapDestination.TargetSystem);
            }

            connectionParams.Add(RfcConfigParameters.Name, sapDestination.Name);
            connectionParams.Add(RfcConfigParameters.User, sapDestination.User);
            connectionParams.Add(RfcConfigParameters.Password, ALUtils.ConvertToString(sapDestination.DecryptedPassword));
            connectionParams.Add(RfcConfigParameters.Client, sapDestination.Client);
            connectionParams.Add(RfcConfigParameters.Language, sapDestination.Language);
            connectionParams.Add(RfcConfigParameters.GatewayHost, sapDestination.GatewayHost);
            connectionParams.Add(RfcConfigParameters.GatewayService, sapDestination.GatewayService);
            connectionParams.Add(RfcConfigParameters.PoolSize, GetPoolSize());
            connectionParams.Add("MAX_POOL_SIZE", GetPeakConnectionsLimit());
            connectionParams.Add("IDLE_TIMEOUT", GetConnectionIdleTimeout());
           
            return connectionParams;
        }

        /// <summary>
        /// Keeps the configured string only when it parses as an int, so "20" is passed on, while a
        /// missing, blank or "abc" value becomes "10"; zero or negative numbers are not rejected.
        /// The two helpers below follow the same rule with their own keys and defaults.
        /// </summary>
        private static string GetPoolSize()
        {
            int result = 0;
            string value = ConfigurationManager.AppSettings[POOL_SIZE_KEY];

            if (string.IsNullOrWhiteSpace(value) || !int.TryParse(value, out result))
                value = POOL_SIZE_DEFAULT_VALUE;

            return value;
        }

        private static string GetPeakConnectionsLimit()
        {
            int result = 0;
            string value = ConfigurationManager.AppSettings[PEAK_CONNECTIONS_LIMIT_KEY];

            if (string.IsNullOrWhiteSpace(value) || !int.TryParse(value, out result))
                value = PEAK_CONNECTIONS_LIMIT_DEFAULT_VALUE;

            return value;
        }

        /// <summary>
        /// An unusable ConnectionIdleTimeout setting falls back to "600", which is handed to the
        /// connector as its IDLE_TIMEOUT value.
        /// </summary>
        private static string GetConnectionIdleTimeout()
        {
            int result = 0;
            string value = ConfigurationManager.AppSettings[CONNECTION_IDLE_TIMEOUT_KEY];

            if (string.IsNullOrWhiteSpace(value) || !int.TryParse(value, out result))
                value = CONNECTION_IDLE_TIMEOUT_DEFAULT_VALUE;

            return value;
        }
    }
}
