/*
 * Handles the get-configuration command for a data provider. PreExecute resolves the provider, and
 * Execute then builds its configuration, serializes it, and returns it with the provider's display
 * columns and input parameters. PreExecute must run first, because it sets _dataProvider and, when
 * copying, _copyFromDataProvider, which Execute and the helpers read. A provider number of zero
 * means an unsaved provider built from the command's dbObject. Its configuration comes from the
 * query engine, either freshly initialized or copied from the provider named by copiedFrom. A
 * saved provider is loaded by ID and returns its stored configuration.
 */
using System;
using System.Linq;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Providers;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Structs;
using FenteLor;
using Meldanix.Types;
using Convert = System.Convert;
using ConfigurationPropertyBag = Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;

namespace Meldanix.Core.ReportServices.Configuration.Commands.QueryEngines
{
    /// <summary>
    /// Implemenation of the GetConfiguration Command.
    /// </summary>
    [CommandHandler(CommandType.GET_CONFIGURATION)]
    class GetConfigurationCommand : Core.ReportServices.Configuration.CommandHandler
    {
        /// <summary>
        /// Provider record sent with the command; an rptprovidernum of 0 marks a provider that has
        /// not been saved.
        /// </summary>
        private readonly rptdataprovider _dbObject;
        /// <summary>
        /// ID of the provider to copy the configuration from; 0 means no copy is requested.
        /// </summary>
        private readonly long _copiedFromID;
        private IDataProvider _dataProvider;
        /// <summary>
        /// Set only when copying into an unsaved provider; it then stands in for _dataProvider when
        /// the column lists are built.
        /// </summary>
        private IDataProvider _copyFromDataProvider;

        /// <summary>
        /// Instantiates a new instance of the <see cref="GetConfigurationCommand"/> class.
        /// </summary>
        /// <param name="cmdData">The data we will get from the through the soap command</param>
        public GetConfigurationCommand(Element cmdData)
            : base(cmdData)
        {
            _dbObject = ((Element)cmdData["dbObject"]).ToDataObject<rptdataprovider>();
            _copiedFromID = Convert.ToInt64(cmdData["copiedFrom"]);
            // A lock scope is requested only for a saved provider, which has a non-zero number.
            this.RequireLockScope = _dbObject.rptprovidernum != 0;
        }

        ///<inheritdoc cref="CommandHandler.PreExecute"/>
        internal override void PreExecute(ExecuteCommandArgs args)
        {
            IDataProviderProvider provider = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>();
            if (_dbObject.rptprovidernum == 0)
            {
                _dataProvider = provider.CreateDataProvider(args.DataSourceName, _dbObject);
            }
            else
            {
                // A saved provider is looked up for the session, and a null result becomes
                // ItemNotFoundError.
                _dataProvider = provider.FromID(args.Session, _dbObject.rptprovidernum);
                if (_dataProvider is null)
                {
                    throw new ItemNotFoundError(ConfigLockType.DataProvider, _dbObject.rptprovidernum);
                }
            }

            // The copy source is looked up only when the target has ID 0, so copiedFrom is ignored
            // for a saved provider. A null lookup result here is reported as
            // InsufficientPrivilegeError rather than not-found.
            if (_copiedFromID != 0 && _dataProvider.ID == 0)
            {
                _copyFromDataProvider = provider.FromID(args.Session, _copiedFromID);
                if (_copyFromDataProvider is null)
                {
                    throw new InsufficientPrivilegeError(ConfigLockType.DataProvider, _copiedFromID);
                }
            }
        }

        ///<inheritdoc cref="CommandHandler.Execute"/>
        internal override void Execute(ExecuteCommandArgs args)
        {
            var dataAccess = ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            var blobAccess = ReportingDashboardsProvider.GetRequiredService<Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.ICoreAbsBlobAccess>();

            ConfigurationPropertyBag.IConfigurationPropertyBag config;
            // ID 0 means nothing is stored yet, so the engine must produce the configuration.
            if (_dataProvider.ID == 0)
            {
                config = getNewConfiguration(args);
            }
            else
            {
                config = _dataProvider.GetConfiguration(dataAccess, blobAccess);
            }

            string strConfig = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>()
                .Serialize(config, Utilities.GetDefaultXmlWriterSettings());
            // When a copy source is set, it supplies both lists. For example, a new provider
            // copied from provider 42 gets provider 42's display columns. A new provider with no
            // copy source gets two empty lists, because its ID is 0.
            var rptdataproviderxcols = createDisplayColumnElemList(args, _copyFromDataProvider ?? _dataProvider);
            // The configuration passed here is the newly built one, even when the copy source's
            // columns are being read.
            var inputparameters = createInputParameterElemList(args, _copyFromDataProvider ?? _dataProvider, config);

            Element response = new Element("Response");
            response["configuration"] = strConfig;
            response["rptdataproviderxcols"] = rptdataproviderxcols;
            response["inputparameters"] = inputparameters;
            args.Result.SetResponse(this, response);
        }

        private ConfigurationPropertyBag.IConfigurationPropertyBag getNewConfiguration(ExecuteCommandArgs args)
        {
            // Building a new configuration needs admin rights on the provider's query engine.
            IQueryEngine engine = Module.GuardGetQueryEngine(args.Session,
                _dataProvider.QueryEngineID, QueryEngineUserAccess.AdminRights);
            string rptds = Module.GetReportingDataSource(args.Session);
            IConfigurationPropertyBagProvider propBagProvider =
                ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagProvider>();
            DataProviderConfiguration dpConfig = new DataProviderConfiguration(rptds, _dataProvider, propBagProvider.CreateConfigurationPropertyBag());
            // With no copy source, the engine fills in its defaults. Otherwise, the source's
            // stored configuration is loaded and the engine copies it into the new bag.
            if (_copiedFromID == 0)
            {
                engine.OnInitNewConfiguration(args.Session, dpConfig);
            }
            else
            {
                var dataAccess = ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
                var blobAccess = ReportingDashboardsProvider.GetRequiredService<Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.ICoreAbsBlobAccess>();

                ConfigurationPropertyBag.IConfigurationPropertyBag configFrom 
                    = _copyFromDataProvider.GetConfiguration(dataAccess, blobAccess);
                DataProviderConfiguration from = new DataProviderConfiguration(rptds, _copyFromDataProvider, configFrom);
                engine.CopyConfiguration(args.Session, from, dpConfig);
            }
            // Returns the bag as the engine left it after initializing or copying.
            return dpConfig.Configuration;
        }

        private static ElementList createDisplayColumnElemList(ExecuteCommandArgs args, IDataProvider dataProvider)
        {
            IDataProviderDataAccess dataAccess = ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            ElementList rptdataproviderxcols = new ElementList("rptdataproviderxcols");
            // An unsaved provider has no stored display columns, so the named but empty list is
            // returned.
            if (dataProvider.ID == 0)
            {
                return rptdataproviderxcols;
            }
            foreach (var disCol in dataProvider.GetDisplayColumns(dataAccess))
            {
                rptdataproviderxcols.AddFast(disCol.ToElement());
            }
            return rptdataproviderxcols;
        }

        private static ElementList createInputParameterElemList(ExecuteCommandArgs args, IDataProvider dataProvider,
            ConfigurationPropertyBag.IConfigurationPropertyBag config)
        {
            ElementList inputparameters = new ElementList("inputparameters");
            if (dataProvider.ID == 0)
            {
                return inputparameters;
            }
            // This lookup passes null for the access level, unlike the admin-rights check in
            // getNewConfiguration.
            IQueryEngine engine = Module.GuardGetQueryEngine(args.Session,
                dataProvider.QueryEngineID, null);
            string rptds = Module.GetReportingDataSource(args.Session);
            GetColumnParams columnParams = new GetColumnParams()
            {
                DataProviderID = dataProvider.ID,
                ReportingDataSource = rptds,
                Configuration = config,
                ColumnMode = DataProviderColumnMode.InputColumn
            };
            IDataProviderDataAccess dataAccess = ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            foreach (IDataProviderInputColumn inputCol in dataProvider.GetInputColumns(dataAccess))
            {
                // The same parameter object is reused, and only ColumnID changes for each input
                // column.
                columnParams.ColumnID = inputCol.ColumnID;
                // An input column is added only when the engine resolves the column and the stored
                // value fits its input definition. Any other input column is skipped without an
                // error.
                if (engine.TryGetColumn(args.Session, columnParams, out IQueryColumn col)
                    && inputCol.TryGetValue(col.GetInputDefinition(), out var inputParam))
                {
                    inputparameters.AddFast(inputParam.ToElement());
                }
            }
            return inputparameters;
        }
    }
}
