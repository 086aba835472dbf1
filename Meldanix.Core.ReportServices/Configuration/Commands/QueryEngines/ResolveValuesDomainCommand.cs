/*
 * Resolves the list of allowed values for one column of a data provider. The request names the
 * provider either by a full "dbObject" row or by a "dpID". It also carries the column ID, the
 * value data type, input parameters and an optional serialized configuration. PreExecute checks
 * that the user may use the provider. Execute builds the provider, loads its configuration when
 * none was sent, asks the query engine for the column's domain values and returns them converted
 * to the requested data type.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Structs;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using CoreAbsBlob = Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.ICoreAbsBlobAccess;
using Meldanix.Core.ReportServices.ServiceErrors;

using Localization = Meldanix.Localization.Strings;

namespace Meldanix.Core.ReportServices.Configuration.Commands.QueryEngines
{
    [CommandHandler(CommandType.ResolveValuesDomainCommand)]
    class ResolveValuesDomainCommand : CommandHandler
    {
        readonly rptdataprovider _dbObject;
        readonly long _dataProviderID;
        /// <summary>
        /// Not readonly because Execute may pass it by ref to PrepareInputParametersForResolution,
        /// which can replace it.
        /// </summary>
        string _columnID;
        readonly InputParameter[] _parameters;
        readonly InputDataType _dataType;
        IConfigurationPropertyBag _configProp;

        public ResolveValuesDomainCommand(Element cmdData)
            : base(cmdData)
        {
            RequireLockScope = false;

            if (cmdData.ContainsProperty("dbObject"))
            {
                _dbObject = ((Element)cmdData["dbObject"]).ToDataObject<rptdataprovider>();
                // With a dbObject the ID comes from its rptprovidernum and any dpID is ignored.
                _dataProviderID = _dbObject.rptprovidernum;
            }
            else
            {
                _dataProviderID = Convert.ToInt64(cmdData["dpID"]);
            }

            _columnID = Convert.ToString(cmdData["columnid"]);
            // Enum.Parse throws when dataType does not name an InputDataType member, so the
            // command fails while being built.
            _dataType = (InputDataType)Enum.Parse(typeof(InputDataType), Convert.ToString(cmdData["dataType"]));

            // Each element of "parameters" becomes one InputParameter, kept in request order.
            _parameters = (from Element e in (ElementList)cmdData["parameters"] select new InputParameter(e)).ToArray();

            string configString = Convert.ToString(cmdData["config"]);
            if (!string.IsNullOrEmpty(configString))
            {
                IConfigurationPropertyBagService configPropService = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
                _configProp = configPropService.Deserialize(configString, Utilities.GetDefaultXmlReaderSettings()).AsReadOnly();
            }
        }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            // Check dataprovider rights.
            IDataProviderService dataProviderService = ReportingDashboardsProvider.GetRequiredService<IDataProviderService>();
            // DataProviderXUserFlags.None is passed, asking for access without a specific flag;
            // SaveConfigurationCommand asks for FullControl instead.
            bool hasAccess = dataProviderService.CheckUserPermissions(args.Session, _dataProviderID, DataProviderXUserFlags.None);

            if (!hasAccess)
            {
                string reason = Localization.Strings.GetString("STR_RS_USER_DOES_NOT_HAVE_ACCESS_TO_DATA_PROVIDER");
                throw new InsufficientPrivilegeError(reason);
            }
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            IDataProvider dataProvider;
            List<InputParameter> inputs;
            if (_dbObject != null)
            {
                var dpProvider = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>();
                dataProvider = dpProvider.CreateDataProvider(args.DataSourceName, _dbObject);
                // The parameters are passed on as given, copied into a new list.
                inputs = new List<InputParameter>(_parameters);
            }
            else
            {
                // Without a dbObject, only an ID of -1 goes on to resolution; any other ID returns
                // here without setting a response.
                if (_dataProviderID != -1)
                    return;

                // This call returns the data provider, fills inputs and may change _columnID
                // through ref.
                dataProvider = UtilityMethods.PrepareInputParametersForResolution(args.Session, ref _columnID, _parameters, out inputs);
            }

            // A configuration sent by the client wins; only when none came is the stored one
            // loaded through the provider.
            if (_configProp == null)
            {
                var dataAccess = ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
                var blobAccessHandler = ReportingDashboardsProvider.GetRequiredService<CoreAbsBlob>();
                _configProp = dataProvider.GetConfiguration(dataAccess, blobAccessHandler);
            }

            // Only CanLoadToDashboard rights on the engine are required here, less than the admin
            // rights asked by the configuration commands.
            IQueryEngine queryEngine = Module.GuardGetQueryEngine(args.Session,
                dataProvider.QueryEngineID, QueryEngineUserAccess.CanLoadToDashboard);
            string reportingDataSource = Module.GetReportingDataSource(args.Session);

            var columnInfo = new GetColumnParams
            {
                // this is the reporting data source, NOT datasource
                ReportingDataSource = reportingDataSource,
                ColumnID = _columnID,
                DataProviderID = dataProvider.ID,
                DynamicParameters = inputs.ToArray(),
                Configuration = _configProp
            };
            IEnumerable<LabeledValue> result = queryEngine.GetColumnDomainValues(args.Session, columnInfo);

            var resultElement = new Element("Result");
            // Values are converted using the data type taken from the request and sent under
            // "ValuesDomain".
            resultElement["ValuesDomain"] = Utilities.ConvertToElementList(result, _dataType);

            args.Result.SetResponse(this, resultElement);
        }
    }
}
