/*
 * Saves a data provider's configuration together with its display columns and input parameters.
 * The constructor deserializes the configuration and builds the column and parameter lists from
 * the request. PreExecute validates the columns and requires full control of the provider. Execute
 * wraps everything in a DataProviderConfigurationEx, runs UpdateConfiguration, stamps and updates
 * the data provider row, and replies with the serialized provider and its columns.
 * UpdateConfiguration and ValidateColumns are static and internal, so they can be called without
 * an instance.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Logging.Legacy;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Services;
using FenteLor;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Core.ReportServices.Audit;
using CoreAbsBlob = Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.ICoreAbsBlobAccess;
using Localization = Meldanix.Localization.Strings;

namespace Meldanix.Core.ReportServices.Configuration.Commands.QueryEngines
{
    [CommandHandler(CommandType.SaveConfigurationCommand)]
    class SaveConfigurationCommand : CommandHandler
    {
        private readonly rptdataprovider _dbObject;
        private readonly IConfigurationPropertyBag _configProp;
        /// <summary>
        /// Built from "rptdataproviderxcols"; each row is wrapped as a DataProviderDisplayColumn,
        /// kept in request order.
        /// </summary>
        private readonly List<IDataProviderDisplayColumn> _displayColumns;
        private readonly List<InputParameter> _inputValues;

        public SaveConfigurationCommand(Element cmdData)
            : base(cmdData)
        {
            _dbObject = ((Element)cmdData["dbObject"]).ToDataObject<rptdataprovider>();

            string configurationString = Convert.ToString(cmdData["configuration"]);

            IConfigurationPropertyBagService configPropService = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
            // Unlike the other query engine commands here, the bag is kept without AsReadOnly.
            _configProp = configPropService.Deserialize(configurationString, Utilities.GetDefaultXmlReaderSettings());

            _displayColumns = new List<IDataProviderDisplayColumn>(from Element e in (ElementList)cmdData["rptdataproviderxcols"]
                                                                   let col = e.ToDataObject<rptdataproviderxcols>()
                                                                   select new DataProviderDisplayColumn(col));

            // Each element of "inputparameters" becomes one InputParameter; Execute later turns
            // them into input columns.
            _inputValues = new List<InputParameter>(from Element e in (ElementList)cmdData["inputparameters"]
                                                    select new InputParameter(e));
        }

        /// <summary>
        /// Rejects an empty column set, any column whose ID or display name is blank or whitespace,
        /// and duplicates; the first failure throws a DataProviderConfigurationError.
        /// </summary>
        internal static void ValidateColumns(IEnumerable<IDataProviderDisplayColumn> columns)
        {
            if (!columns.Any())
                throw new DataProviderConfigurationError(Localization.Strings.GetString("STR_RS_DATAPROVIDER_NO_DISPLAY_COLUMNS_SELECTED"));

            foreach (IDataProviderDisplayColumn dcol in columns)
            {
                if (string.IsNullOrWhiteSpace(dcol.ColumnID) ||
                    string.IsNullOrWhiteSpace(dcol.DisplayName))
                    throw new DataProviderConfigurationError(Localization.Strings.GetString("STR_RS_DATAPROVIDER_COLUMN_ID_AND_NAME_CANNOT_BE_EMPTY"));
            }

            //Uniqueness validation
            var displayNames = new HashSet<string>();
            // displayNames collects column IDs and columnNames collects display names.
            var columnNames = new HashSet<string>();
            foreach (IDataProviderDisplayColumn dcol in columns)
            {
                // A repeated column ID is an error at once; a display name is only recorded when
                // it differs from the column's ID.
                bool error = !displayNames.Add(dcol.ColumnID);
                if (!error && dcol.DisplayName != dcol.ColumnID)
                    error = !columnNames.Add(dcol.DisplayName);

                // Example: columns (ID a, name Total) and (ID b, name Total): b's ID is new, but
                // Total is already recorded, so the error names Total.
                if (error)
                    throw new DataProviderConfigurationError(Localization.Strings.GetString("STR_RS_DATAPROVIDER_COLUMN_NAME_ALREADY_EXISTS", dcol.DisplayName));
            }
        }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            // Validation runs before the permission check, so invalid columns are reported even to
            // a user without full control.
            ValidateColumns(_displayColumns);
            // Check dataprovider rights. User needs full control of the dataprovider
            IDataProviderService dataProviderService = ReportingDashboardsProvider.GetRequiredService<IDataProviderService>();
            bool hasAccess = dataProviderService.CheckUserPermissions(args.Session, _dbObject.rptprovidernum, DataProviderXUserFlags.FullControl);

            if (!hasAccess)
            {
                string reason = Localization.Strings.GetString("STR_RS_USER_DOES_NOT_HAVE_FULL_CONTROL");
                throw new InsufficientPrivilegeError(reason);
            }
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            IDataProviderProvider dataProviderProvider = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>();
            IDataProvider dataProvider = dataProviderProvider.CreateDataProvider(args.DataSourceName, _dbObject);
            string reportingDataSource = Module.GetReportingDataSource(args.Session);
            var config = new DataProviderConfigurationEx(reportingDataSource, dataProvider, _configProp)
            {
                DisplayColumns = new ReadOnlyCollection<IDataProviderDisplayColumn>(_displayColumns),
                InputColumns = new ReadOnlyCollection<IDataProviderInputColumn>(UtilityMethods.ConvertToDataProviderInputColumn(_inputValues, dataProvider.ID))
            };
            UpdateConfiguration(args.Session, _dbObject, config, QueryEngineUserAccess.AdminRights);
            //update last modified
            _dbObject.lastmodified = DataSource.GetDataSourceTime(args.DataSourceName);
            args.DataAccess.Update(_dbObject);

            // The reply re-reads the provider by rptprovidernum, limited to the rptdataprovider
            // and rptdataproviderxcols tables.
            args.Result.SetResponse(this, ConfigurationSerializer.SerializeDataProvider(args.Session, args.DataAccess,
                _dbObject.rptprovidernum, new[] { "rptdataprovider", "rptdataproviderxcols" }));
        }

        /// <summary>
        /// The steps run in order: the engine picks a caching option from the new configuration and
        /// SetCachingOption is given the row and that option, the engine sees the configuration
        /// through OnSavingConfiguration, the service stores it, and an audit entry is written.
        /// rights is nullable with AdminRights as default.
        /// </summary>
        internal static void UpdateConfiguration(ISession session, rptdataprovider dbObject, DataProviderConfigurationEx dpConfig, QueryEngineUserAccess? rights = QueryEngineUserAccess.AdminRights)
        {
            var queryEngineId = Guid.Parse(dbObject.queryengineid);
            IQueryEngine queryEngine = Module.GuardGetQueryEngine(session, queryEngineId, rights);

            DataProviderCachingOption caching = queryEngine.GetCachingOption(session, dpConfig);
            UtilityMethods.SetCachingOption(dbObject, caching);

            queryEngine.OnSavingConfiguration(session, dpConfig);

            IDataProviderService dataProviderService = ReportingDashboardsProvider.GetRequiredService<IDataProviderService>();
            dataProviderService.UpdateConfiguration(session, dpConfig);

            // The audit uses its own DatabaseContext on the session's data source rather than a
            // context from the caller.
            var dbc = new Meldanix.Data.DatabaseContext(session.DataSourceName);
            DataProviderUpdatedConfigurationArgs args = new DataProviderUpdatedConfigurationArgs(dbObject.rptprovidernum, queryEngine.Name, queryEngine.ID);
            DataProviderLogAuditEntry.Log(session, args, dbc);
        }
    }
}
