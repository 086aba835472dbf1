using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.QueryEngines;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Structs;
using FenteLor;
using Meldanix.Services.Common;
using Meldanix.Types;
using Convert = System.Convert;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.ReportServices.Configuration.Commands.QueryEngines
{

    /// <summary>
    /// Gets a collection of Input Parameters for a Data Provider
    /// </summary>
    [CommandHandler(CommandType.GET_INPUT_PARAMETERS_DEFINITION)]
    internal class GetInputParametersDefinitionCommand : CommandHandler
    {
        private readonly rptdataprovider _dbObject;
        /// <summary>
        /// Null unless the caller sent a non-empty config string; then filled from the stored
        /// configuration in Execute.
        /// </summary>
        private IConfigurationPropertyBag _configProp;
        private bool _configParameters;

        public GetInputParametersDefinitionCommand(Element cmdData)
            : base(cmdData)
        {
            this.RequireLockScope = false;
            _dbObject = ((Element)cmdData["dbObject"]).ToDataObject<rptdataprovider>();
            // True asks for the configuration's own input definitions instead of the query's input
            // definitions.
            _configParameters = Convert.ToBoolean(cmdData["configParams"]);
            var config = Convert.ToString(cmdData["config"]);
            if (!string.IsNullOrEmpty(config))
            {
                var propBagService = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
                // Read-only so the engine cannot change the caller's config while building
                // definitions.
                _configProp = propBagService.Deserialize(config, Utilities.GetDefaultXmlReaderSettings()).AsReadOnly();
            }
        }

        ///<inheritdoc cref="CommandHandler.PreExecute"/>
        internal override void PreExecute(ExecuteCommandArgs args)
        {
            if (_dbObject.rptprovidernum == 0)
            {
                // When testing against a new, unsaved Data Provider, we just make sure the session can create new DPs.
                var session_priv = Module.GetProductPrivilege(args.Session);
                if (!session_priv.IsFlagSet(ProductPrivilegeFlags.ManageQueryEngine)
                    && !session_priv.IsFlagSet(ProductPrivilegeFlags.ManageSharedReports))
                {
                    throw new InsufficientPrivilegeError(Strings.GetString("STR_RS_USER_CAN_NOT_CREATE_DATA_PROVIDER"));
                }
            }
            else if (!ReportingDashboardsProvider.GetRequiredService<IDataProviderService>()
                        .CheckUserPermissions(args.Session, _dbObject.rptprovidernum, DataProviderXUserFlags.FullControl))
            {
                throw new InsufficientPrivilegeError(Strings.GetString("STR_RS_NO_PRIV_TO_DATA_PROVIDER"));
            }
        }

        ///<inheritdoc cref="CommandHandler.Execute"/>
        internal override void Execute(ExecuteCommandArgs args)
        {
            // First, create an IDataProvider from the Caller DBObject.
            IDataProviderProvider provider = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>();
            // Built from the caller's row even when saved, so unsaved edits on the row take
            // effect.
            IDataProvider dp = provider.CreateDataProvider(args.DataSourceName, _dbObject);

            // 2nd, get the Input Definitions for the QueryEngine.
            if (_configProp is null)
            {
                var dataAccess = ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
                var blobAccess = ReportingDashboardsProvider.GetRequiredService<Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.ICoreAbsBlobAccess>();
                _configProp = dp.GetConfiguration(dataAccess, blobAccess);
            }
            IQueryEngine engine = Module.GuardGetQueryEngine(args.Session,
                dp.QueryEngineID, QueryEngineUserAccess.Read);
            string rptds = Module.GetReportingDataSource(args.Session);
            IEnumerable<InputDefinition> inputDefs;
            if (_configParameters)
                inputDefs = engine.GetConfigurationInputDefinitions(args.Session, new DataProviderConfiguration(rptds, dp, _configProp))
                                .OrderBy(o => o.DisplayOrder);
            else
                inputDefs = engine.GetInputDefinitions(args.Session, new DataProviderConfiguration(rptds, dp, _configProp))
                                .OrderBy(o => o.DisplayOrder);

            // Definitions are ordered by DisplayOrder before being wrapped, so the response keeps
            // that order.
            DataProviderInputDefinitions dpInputDefs = new DataProviderInputDefinitions(_dbObject.rptprovidernum, _dbObject.rptdataprovidername, inputDefs);
            // 3rd, set the defaults and add to the return collection.
            if (dp.ID != 0) // Info that does not make sense for new Data Providers.
            {
                // To get the defaults, we query the ext table rptdataproviderxcols filtered on columnmode is input parameters.
                Where columnMode = Where.Column(rptdataproviderxcols.Columns.COLUMNMODE)
                                                        .Equals.ConstantValue(1)
                                                    .End;
                // Only stored columns with column mode 1 (input parameters) are read; their
                // columnalias holds the saved default as text.
                IEnumerable<rptdataproviderxcols> xtableData = args.DataAccess.GetAllDataProviderColumns_New(dp.ID, columnMode.AsEnumerable());
                if (xtableData.Any())
                {
                    // ToDictionary throws on duplicate IDs, so input definitions must have unique
                    // IDs.
                    var inputDefMap = inputDefs.ToDictionary(o => o.ID); // Speed up our lookups.
                    //LINQ mapping our equal input definitions to the defaults.
                    dpInputDefs.Defaults = xtableData.Where(c => inputDefMap.ContainsKey(c.rptcolumnid))
                                                    .Select(c => new { c, def = inputDefMap[c.rptcolumnid] })
                                                    .Where(a => a.def.DataType.IsStringValidValue(a.c.columnalias))
                                                    .Select(a => new InputParameter(a.c.rptcolumnid, a.def.DataType)
                                                    {
                                                        Value = a.def.DataType.ConvertStringToValue(a.c.columnalias)
                                                    }).ToList();
                    // For a certain set of options we want to see if the Value is an original string, in which case
                    // we want the default to be the internal value not the display. The merger will handle this later on.
                    foreach (var param in dpInputDefs.Defaults)
                    {
                        // Defaults is a materialized list, so the Value set here reaches the
                        // response.
                        InputDefinition current = inputDefMap[param.ID];
                        if (current.DataType == InputDataType.String
                            && current.ValuesDomain.HasItems())
                        {
                            string stringValue = (string)param.Value;
                            // Matching ignores trailing spaces on the domain value, for example
                            // "ABC  " matches a saved "ABC".
                            LabeledValue labled = current.ValuesDomain.FirstOrDefault(lv => Convert.ToString(lv.Value).TrimEnd() == stringValue);
                            // LabeledValue is compared with its default, so a domain item equal to
                            // the default value counts as no match.
                            if (!labled.Equals(default(LabeledValue)))
                            {
                                param.Value = labled.Value;
                            }
                        }
                    }
                }
            }
            args.Result.SetResponse(this, dpInputDefs.ToElement());
        }
    }
}
