using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Services;
using FenteLor;
using Meldanix.Types;
using Microsoft.Extensions.Logging;
using Convert = System.Convert;
using Strings = Meldanix.Localization.Strings;
using ConfigurationPropertyBag = Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;

namespace Meldanix.Core.ReportServices.Configuration.Commands.QueryEngines
{
    /// <summary>
    /// Retrieves the result-set of executing a Data Provider
    /// </summary>
    [CommandHandler(CommandType.GET_DATA_PROVIDER_RESULTS_XML)]
    internal class GetPreviewDataCommand : Core.ReportServices.Configuration.CommandHandler
    {
        /// <summary>
        /// Cap used when the caller sends no limit; also the ceiling when a module override is set.
        /// </summary>
        private const long DEFAULT_ROW_LIMIT = 100;
        private readonly rptdataprovider _dbObject;
        private readonly ConfigurationPropertyBag.IConfigurationPropertyBag _configProp;
        private readonly List<InputParameter> _inputParameters;
        private long? _limit;
        private Guid _queryEngineID;

        public GetPreviewDataCommand(Element cmdData)
            : base(cmdData)
        {
            _dbObject = ((Element)cmdData["dbObject"]).ToDataObject<rptdataprovider>();
            if (cmdData.ContainsProperty("limit"))
            {
                // A caller limit is used as is, even zero or above the default cap.
                _limit = Convert.ToInt64(cmdData["limit"]);
            }
            // Guid.Parse throws if the row's engine id is null or malformed, so the command fails
            // at build time.
            _queryEngineID = Guid.Parse(_dbObject.queryengineid);
            string strconfig = Convert.ToString(cmdData["configuration"]);
            var propBagService = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
            _configProp = propBagService
                .Deserialize(strconfig, Utilities.GetDefaultXmlReaderSettings()).AsReadOnly();
            ElementList paramList = (ElementList)cmdData["inputparameters"];
            _inputParameters = new List<InputParameter>(paramList.OfType<Element>().Select(o => new InputParameter(o)));
            // Lock scope only for saved providers, as in the configuration command.
            this.RequireLockScope = _dbObject.rptprovidernum != 0;
        }

        ///<inheritdoc cref="CommandHandler.PreExecute"/>
        internal override void PreExecute(ExecuteCommandArgs args)
        {
            // Get the Query Engine
            IQueryEngine engine = Module.GuardGetQueryEngine(args.Session, _queryEngineID, QueryEngineUserAccess.AdminRights);
            // Checks admin access again for the session's data source, logging the engine's
            // message before rejecting.
            if (!engine.CheckUserAccess(args.Session, args.Session.DataSourceName, QueryEngineUserAccess.AdminRights, out string error))
            {
                Module.Trace.Write(LogLevel.Error,
                    new LazyTraceMsg("User does not have admin rights to query engine {0}{1}Message: {2}",
                        new object[] { engine, Environment.NewLine, error }));
                throw new InsufficientPrivilegeError(error);
            }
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
                throw new InsufficientPrivilegeError(Strings.GetString("STR_RS_USER_DOES_NOT_HAVE_FULL_CONTROL"));
            }
        }

        /// <summary>
        /// DP query must return an XML response element.
        /// "resultxml" prop containing the first N rows returned from executing the query.
        /// "totalof" prop containing the total count result from the query.
        /// The row limit check for the total count query must be "greater than or equal".
        /// ie row 100 might be the 101st row to allow ensuring there are more rows.
        /// </summary>
        internal override void Execute(ExecuteCommandArgs args)
        {
            string rptds = Module.GetReportingDataSource(args.Session);
            // Worked numbers: no caller limit and override 500 gives 100; override 40 gives 40; no
            // override gives 100.
            long rowLimit = GetRowLimit(args.Session);

            IDataProvider dp = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>()
                               .CreateDataProvider(args.DataSourceName, _dbObject);
            IQueryEngine engine = Module.GuardGetQueryEngine(args.Session, _queryEngineID, QueryEngineUserAccess.AdminRights);
            var param = new ExecuteQueryParams(rptds, dp, _configProp)
            {
                DynamicParameters = _inputParameters.ToArray(),
                QueryRowLimit = rowLimit
            };
            var results = engine.GetPreviewData(args.Session, param);

            // Now we can serialize it.
            StringBuilder strResult = new StringBuilder(256);
            using (var xmlwriter = XmlWriter.Create(strResult, Utilities.GetDefaultXmlWriterSettings()))
            {
                // Do not dispose of the enumerable (results), under the hood, everything it is disposed.
                RSDataTable.ExportToXml(xmlwriter, results, results.Columns, rowLimit);
            }

            // If the Provider has not yet counted records, trigger a count that factors in our row limit.
            var totalOf = results.CountFromEnumerator;
            // A count from the enumeration is reliable only if it is below the limit; reaching it,
            // for example 100 of 100, may mean more rows, so a count query runs. With a limit of
            // zero or less, only a missing count triggers it.
            if (!totalOf.HasValue || (param.QueryRowLimit > 0 && totalOf >= param.QueryRowLimit))
            {
                totalOf = engine.ExecuteQueryCount(args.Session, param);
            }

            // And finally the response.
            Element response = new Element("Response");
            response["resultXml"] = strResult.ToString();
            // totalOf.Value assumes ExecuteQueryCount always returns a value; a null here throws.
            response["totalOf"] = totalOf.Value;
            args.Result.SetResponse(this, response);
        }

        private long GetRowLimit(ISession session)
        {
            if (_limit.HasValue)
                return _limit.Value;

            var moduleSettings = ReportingDashboardsProvider.GetRequiredService<Meldanix.ReportingDashboards.Providers.IModuleSettingsProvider>().GetModuleSettings(session.DataSourceName);
            if (moduleSettings.OverrideMaxRowLimit > 0)
                return Math.Min(DEFAULT_ROW_LIMIT, moduleSettings.OverrideMaxRowLimit);

            return DEFAULT_ROW_LIMIT;
        }
    }
}
