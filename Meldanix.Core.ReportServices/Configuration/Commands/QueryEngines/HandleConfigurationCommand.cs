/*
 * Passes a configuration command from the client to the query engine of a data provider and
 * returns the engine's reply. The constructor builds the data provider row from "dbObject" and
 * keeps "configCommand". When "config" is not empty, it also deserializes that into a read-only
 * configuration bag. PreExecute requires admin rights on the query engine. Execute builds the data
 * provider, loads its stored configuration if none was sent, hands both to the engine and returns
 * the result, adding the serialized configuration only when it was loaded from storage.
 */
using System;
using Microsoft.Extensions.Logging;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Structs;
using FenteLor;
using Meldanix.Types;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.ReportingDashboards.Data;
using CoreAbsBlob = Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.ICoreAbsBlobAccess;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Services;
using Meldanix.Core.ReportServices.ServiceErrors;

namespace Meldanix.Core.ReportServices.Configuration.Commands.QueryEngines
{
    [CommandHandler(CommandType.HandleConfigurationCommand)]
    class HandleConfigurationCommand : CommandHandler
    {
        private readonly rptdataprovider _dbObject;
        private readonly Element _configCommand;
        private IConfigurationPropertyBag _configProp;
        /// <summary>
        /// Parsed from queryengineid in the constructor; Guid.Parse throws if the value is not a
        /// GUID, so a malformed row fails before PreExecute.
        /// </summary>
        private Guid _queryEngineID;

        public HandleConfigurationCommand(Element cmdData)
            : base(cmdData)
        {
            RequireLockScope = false;
            _dbObject = ((Element)cmdData["dbObject"]).ToDataObject<rptdataprovider>();
            _configCommand = (Element)cmdData["configCommand"];
            _queryEngineID = Guid.Parse(_dbObject.queryengineid);
            string configString = Convert.ToString(cmdData["config"]);
            if (!string.IsNullOrEmpty(configString))
            {
                IConfigurationPropertyBagService configPropService = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
                _configProp = configPropService.Deserialize(configString, Utilities.GetDefaultXmlReaderSettings()).AsReadOnly();
            }
        }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            // GuardGetQueryEngine is given AdminRights, and CheckUserAccess then tests the same
            // right, logging the reason before throwing it to the caller.
            IQueryEngine queryEngine = Module.GuardGetQueryEngine(args.Session, _queryEngineID, QueryEngineUserAccess.AdminRights);
            string reason;
            // Checks for admin rights
            if (!queryEngine.CheckUserAccess(args.Session, args.Session.DataSourceName, QueryEngineUserAccess.AdminRights, out reason))
            {
                Module.Trace.Write(LogLevel.Error, new LazyTraceMsg("User does not have admin rights to query engine {0}{1}Message: {2}", queryEngine, Environment.NewLine, reason));
                throw new InsufficientPrivilegeError(reason);
            }
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            IDataProviderProvider dataProviderProvider = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>();
            // The engine is fetched again here with the same admin rights rather than kept from
            // PreExecute.
            IQueryEngine queryEngine = Module.GuardGetQueryEngine(args.Session, _queryEngineID, QueryEngineUserAccess.AdminRights);
            string reportingDataSource = Module.GetReportingDataSource(args.Session);
            IDataProvider currentProvider = dataProviderProvider.CreateDataProvider(args.DataSourceName, _dbObject);
            // Stays null when the client sent a configuration; it is set only when the
            // configuration is loaded here, and that decides whether it is returned.
            IConfigurationPropertyBag updatedConfigProp = null;
            if (_configProp == null)
            {
                IDataProviderDataAccess dataProviderDA = ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
                CoreAbsBlob blobAccessHandler = ReportingDashboardsProvider.GetRequiredService<CoreAbsBlob>();
                // The loaded bag is also kept in _configProp, so that field is no longer null once
                // this runs.
                _configProp = updatedConfigProp = currentProvider.GetConfiguration(dataProviderDA, blobAccessHandler);
            }
            DataProviderConfiguration dpConfig = new DataProviderConfiguration(reportingDataSource, currentProvider, _configProp);
            // The engine fills result through the out parameter; the code below adds to it and
            // sends it as the response.
            queryEngine.HandleConfigurationCommand(args.Session, _configCommand, dpConfig, out Element result);
            if (updatedConfigProp != null) // if GetConfiguration was called, in other words "updatedConfigProp" is null if the input config prop bag is not null
            {                                                  // , so we need to send back the configuration
                // Serialize configuration
                IConfigurationPropertyBagService configPropService = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
                result["config"] = configPropService.Serialize(updatedConfigProp, Utilities.GetDefaultXmlWriterSettings());
            }

            args.Result.SetResponse(this, result);
        }
    }
}
