/*
 * Public entry point that hands out one broker per configured data source. The static Initialize
 * sets the logger and loads configuration once under a lock, and can create a broker for every
 * defined data source. GetBroker creates each broker lazily under that data source's own lock and
 * stores it on the data source. Instance methods forward to a BrokerImpl and log any exception
 * before rethrowing it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace Meldanix.Integrations.LOBBroker
{
    public class LOBBroker : ILOBBroker
    {
        const string YES_STRING = "Yes";
        const string NO_STRING = "No";
        const char SEGMENTPATH_SEPARATOR = '.';

        /// <summary>
        /// Built by the constructor from the shared settings; every instance operation goes through
        /// it.
        /// </summary>
        BrokerImpl _brokerImpl;

        static object _lockObject = new object();
        /// <summary>
        /// Stays null until Initialize loads the configuration. DataSourceNames and GetBroker use
        /// null here and in _dataSourceMgr to detect that Initialize has not run.
        /// </summary>
        static ConfigSettings _settings = null;
        static DataSourceMgr _dataSourceMgr = null;
        static bool _isInitialized = false;

        /// <summary>
        /// Instances are created only by GetBroker. The constructor reads the static _settings, so
        /// configuration must already be loaded.
        /// </summary>
        LOBBroker(IDataSource ds)
        {
            _brokerImpl = new BrokerImpl(_settings);
            _brokerImpl.Initialize(ds);
        }

        public static void Initialize(ILogger logger, bool loadAllDataSources = true)
        {
            // The outer test skips the lock once initialization is done. The inner test stops a
            // thread that was waiting on the lock from loading a second time.
            if (false == _isInitialized)
            {
                lock (_lockObject)
                {
                    if (false == _isInitialized)
                    {
                        LOBBrokerLogger.SetILoggerInstance(logger);
                        loadDatasourceDefinitions(loadAllDataSources);
                        // Set only after loading succeeds, so if loading throws, a later call runs
                        // it again.
                        _isInitialized = true;
                        if (_settings.TracingOn)
                            LOBBrokerLogger.Instance.LogTrace(Strings.GetString("STR_RC_LOBBR_INITIALIZED"));
                    }
                }
            }
        }

        static private void loadDatasourceDefinitions(bool bLoadAllDataSources)
        {
            _settings = new ConfigSettings();
            _dataSourceMgr = new DataSourceMgr(_settings);
            if (bLoadAllDataSources)
            {
                // With eager loading, every broker is built now, so a bad definition throws from
                // Initialize instead of from the first GetBroker call.
                foreach (DataSourceDefinition ds in _settings.DataSourceDefinitions)
                {
                    GetBroker(ds.Name);
                }
            }
        }

        public static IEnumerable<string> DataSourceNames
        {
            get
            {
                if (null != _settings)
                {
                    List<string> dataSourceNames = new List<string>();
                    foreach (DataSourceDefinition ds in _settings.DataSourceDefinitions)
                    {
                        dataSourceNames.Add(ds.Name);
                    }
                    return dataSourceNames;
                }

                throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_NOT_INITIALIZED"), ErrorCode.ERRC_BASE_INIT_GENERAL_ERROR);
            }
        }

        public static ILOBBroker GetBroker(string dataSourceName)
        {
            if (null != _dataSourceMgr)
            {
                IDataSource ds = _dataSourceMgr.GetDataSource(dataSourceName);
                // The check is repeated under the data source's own lock, so brokers for different
                // data sources do not wait on each other.
                if (null == ds.LOBBroker)
                {
                    lock (ds.Lock)
                    {
                        if (null == ds.LOBBroker)
                        {
                            ds.LOBBroker = new LOBBroker(ds);
                        }
                    }
                }
                return ds.LOBBroker;
            }

            throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_NOT_INITIALIZED"), ErrorCode.ERRC_BASE_INIT_GENERAL_ERROR);
        }

        public IEnumerable<string> GetDataSourceNameList()
        {
            return DataSourceNames;
        }

        public string PerformOperation(IOperationContext opContext, string operationID, string requestMessage)
        {
            try
            {
                return _brokerImpl.PerformXmlOperation(opContext, operationID, requestMessage);

            }
            catch (Exception ex)
            {
                // The exception is logged here, and throw without an argument rethrows it with its
                // original stack trace.
                LOBBrokerLogger.Instance.LogError(ex.Message, ex);
                throw;
            }
        }

        public object PerformOperation(IOperationContext opContext, string operationID, object requestMessage)
        {
            try
            {
                return _brokerImpl.PerformObjectOperation(opContext, operationID, requestMessage);
            }
            catch (Exception ex)
            {
                LOBBrokerLogger.Instance.LogError(ex.Message, ex);
                throw;
            }
        }

        public IEnumerable<string> GetOperationList()
        {
            return _brokerImpl.GetOperationList();
        }

        public Type GetOperationRequestType(string operationID)
        {
            try
            {
                return _brokerImpl.GetOperationRequestType(operationID);
            }
            catch (Exception ex)
            {
                LOBBrokerLogger.Instance.LogError(ex.Message, ex);
                throw;
            }
        }

        public Type GetOperationResponseType(string operationID)
        {
            try
            {
                return _brokerImpl.GetOperationResponseType(operationID);
            }
            catch (Exception ex)
            {
                LOBBrokerLogger.Instance.LogError(ex.Message, ex);
                throw;
            }
        }
    }
}
