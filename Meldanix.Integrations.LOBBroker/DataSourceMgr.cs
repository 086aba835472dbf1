/*
 * Creates data source objects and caches them by name. GetDataSource returns a cached source or
 * builds one from the settings definition. CreateDataSource picks a DLL-backed source when
 * LOBDllPath is set, otherwise a relay-backed source when LOBRelayEndpoint is set, and throws when
 * neither is set.
 */
using System.Collections.Generic;

namespace Meldanix.Integrations.LOBBroker
{
    internal class DataSourceMgr
    {
        ConfigSettings _settings;
        Dictionary<string, IDataSource> _dataSources = new Dictionary<string, IDataSource>();

        internal DataSourceMgr(ConfigSettings settings)
        {
            _settings = settings;
        }

        internal IDataSource GetDataSource(string dsName)
        {
            IDataSource ds = null;
            // A repeated name returns the cached object, so an existing data source is not
            // initialized again.
            if (_dataSources.TryGetValue(dsName, out ds))
                return _dataSources[dsName];

            return CreateDataSource(_settings.GetDataSourceDef(dsName));
        }

        internal IDataSource CreateDataSource(DataSourceDefinition definition)
        {
            IDataSource dataSource = null;
            if (false == string.IsNullOrWhiteSpace(definition.LOBDllPath))
            {
                dataSource = CreateDllDataSource(definition);
            }
            else if (false == string.IsNullOrWhiteSpace(definition.LOBRelayEndpoint))
            {
                dataSource = CreateWebDataSource(definition); 
            }

            if (null == dataSource)
                throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_UNDEFINED_DATASOURCE", definition.Name), ErrorCode.ERRC_EC_DATA_UNKNOWN);

            dataSource.Definition = definition;
            return dataSource;
        }

        IDataSource CreateDllDataSource(DataSourceDefinition definition)
        {
            DllInterface ds = new DllInterface();
            ds.Initialize(definition, _settings);
            // The source is cached under definition.Name before CreateDataSource assigns its
            // Definition. Dictionary.Add throws if that name is already cached.
            _dataSources.Add(definition.Name, ds);
            return ds;
        }

        IDataSource CreateWebDataSource(DataSourceDefinition definition)
        {
            WebServiceInterface ds = new WebServiceInterface();
            ds.Initialize(definition, _settings);
            _dataSources.Add(definition.Name, ds);
            return ds;
        }
    }
}
