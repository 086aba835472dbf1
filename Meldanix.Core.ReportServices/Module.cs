/*
 * Checks a session's privileges, then reads dashboards, reports, their XML layouts and their
 * data-provider parameters, and runs data providers to return results or write them to workbooks
 * or packaged files. Parameter resolution is the core: ResolveItemParameters gathers the providers
 * of an item and merges supplied values, stored per-user values and provider defaults through
 * ResolveDataProviderParameters and GetDefaultInputParameters. The result is either
 * missing-parameter definitions or ready ExecuteResultParams. Per-session and per-data-source
 * state (trace level, privilege flags, the export lock object, the concurrent-export counter,
 * async export states) lives in a ModuleDictionary fetched from a cache service under
 * CAKey.ModuleData. Export entry points take a slot from a SimpleSemaphore first and hand it back
 * on the early exits and exceptions they handle. When several providers of one query engine opt
 * in, ConsolidateParameters merges same-ID inputs under the pseudo-provider ID -1.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.AdminDashboards;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Common.Core.ReportServices.QueryEngines;
using Meldanix.Core.License;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core;
using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Data;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Impersonation;
using Meldanix.Localization;
using Meldanix.Logging.Legacy;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Data;
using Meldanix.ReportingDashboards.Core;
using static Meldanix.ReportingDashboards.Core.Module;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Providers.Data;
using Meldanix.ReportingDashboards.Shared.Structs;
using FenteLor;
using Meldanix.Types;
using Microsoft.Extensions.Logging;
using static Meldanix.Core.ReportServices.Scheduler.ExcelGenerator;
using CAKey = Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.Enumerations.CoreAbsCacheKey;
// The reporting module's own dictionary (which disposes what it holds), not Meldanix.Core's of the same name.
using ModuleDictionary = Meldanix.ReportingDashboards.Core.Module.DisposableConcurrentDictionary<string, object>;

namespace Meldanix.Core.ReportServices
{
    using DataProviderTuple = Tuple<IDataProvider, rptdashboardxprovider>;

    /// <summary>
    /// The main entry point for ReportServices routines.  A simple interface guard against external
    /// components of the RS API.
    /// </summary>
    public static class Module
    {
        /// <summary>
        /// Whether a dashboard or data provider assignment row (usertype) names a user or a user
        /// group; the numbers are the stored ones, as ChangeControl's DashboardUserType keeps them.
        /// </summary>
        public enum DashboardUserType
        {
            User = 0,
            Group = 1
        }

        /// <summary>
        /// Character class that validateWorksheetName replaces with an underscore: slash, colon,
        /// question mark, asterisk, both square brackets and backslash.
        /// </summary>
        private const string InvalidExcelWorksheetNameRe = @"[/\:\?\*\[\]\\]";
        /// <summary>
        /// Module-data key of the per-session SimpleSemaphore that limits concurrent exports; the
        /// two async exports and both ExportToExcel overloads draw from this same counter, while
        /// ExportDashboardData does not touch it.
        /// </summary>
        private const string REQUEST_KEY = "numConcurrentExportRequests";

        /// <summary>
        /// Runs once, before the first use of any Module member, and writes the default trace level
        /// to the trace; reading DefaultTraceLevel resolves the trace service, so that service has
        /// to be resolvable at that moment.
        /// </summary>
        static Module()
        {
            Trace.Write(LogLevel.Information, new LazyTraceMsg("Default trace level set to '{0}'", DefaultTraceLevel), 0, "", true);
        }

        /// <summary>
        /// Asked of the trace service on every read; no value is kept in this class.
        /// </summary>
        public static LogLevel DefaultTraceLevel => Trace.GetDefaultTraceLevel();

        /// <summary>
        /// Resolved from the service provider on each access rather than held in a field, so every
        /// Trace call goes through the provider lookup.
        /// </summary>
        internal static ITraceService Trace => Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<ITraceService>();

        /// <summary>
        /// Indicates if the license allows for modified settings.
        /// </summary>
        /// <param name="session">connection source</param>
        /// <returns></returns>
        public static bool IsLicensed(ISession session)
        {
            // Licensing is decided per data source, not per user: every session on the same data
            // source gets the same answer, based on whether the Integration product type is
            // licensed.
            return LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.Integration);
        }

        /// <summary>
        /// Determines the <see cref="ProductPrivilegeFlags"/> item access level.
        /// </summary>
        /// <param name="session">connection source</param>
        /// <returns></returns>
        public static ProductPrivilegeFlags GetProductPrivilege(ISession session)
        {
            // Administrators are always privileged
            if (session.User.IsManagerOrAdministrator)
            {
                return ProductPrivilegeFlags.SystemAdministrator;
            }

            // Other users get their flags loaded on first call and kept in the session's module
            // data under "productPrivilege"; later calls for the same session return the stored
            // flags and do not reload them.
            var userService = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<ICoreAbsUserService>();
            return getModuleData(
                session,
                "productPrivilege",
                () => userService.LoadAndGetUserDashboardPermissions(session));
        }
         
        /// <summary>
        /// Indicates if the user has Admin or Product Access (any product access)
        /// </summary>
        /// <param name="session">connection source</param>
        /// <returns></returns>
        public static bool HasAdminPrivilegeOrProductAccess(ISession session)
        {
            var privilege = GetProductPrivilege(session);
            // Either SystemAdministrator or PrivilegeFlag0x1 is enough; managers and
            // administrators always pass because GetProductPrivilege returns SystemAdministrator
            // for them.
            return privilege.IsFlagSet(ProductPrivilegeFlags.SystemAdministrator) || privilege.IsFlagSet(ProductPrivilegeFlags.PrivilegeFlag0x1);
        }

        /// <summary>
        /// Gets the access level for the user on public dashboards.
        /// </summary>
        /// <param name="session">connection source</param>
        /// <returns></returns>
        public static ItemAccessLevel GetAccessLevelToPublicDashboards(ISession session)
        {
            // Admins have View Only Permissions.
            if (GetProductPrivilege(session).IsFlagSet(ProductPrivilegeFlags.SystemAdministrator))
            {
                // Only holders of SystemAdministrator, which includes every manager or
                // administrator, get View; no path here returns a level above View.
                return ItemAccessLevel.View;
            }
            else
            {
                // Every other user gets None, whatever other privilege flags they hold.
                return ItemAccessLevel.None;
            }
        }

        /// <summary>
        /// Gets the trace level for a given session.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public static LogLevel GetSessionTraceLevel(this ISession session)
        {
            // Falls back to LogLevel.None when the session never set a level; the factory also
            // stores that None in the session's module data on this first read.
            return getModuleData(session, "debugTraceLevel", () => LogLevel.None);
        }

        /// <summary>
        /// Sets the trace level for a given session. This trace level will be
        /// used in preference to the default trace level.
        /// </summary>
        public static void SetSessionTraceLevel(ISession session, LogLevel traceLevel)
        {
            // Undefined numeric values are rejected and only traced, leaving any level set earlier
            // for the session in place.
            if (Enum.IsDefined(typeof(LogLevel), traceLevel))
            {
                setModuleData(session, "debugTraceLevel", traceLevel);
                // Only levels below None, i.e. ones that actually turn some tracing on, are
                // announced; setting None quietly switches session tracing back off.
                if (traceLevel < LogLevel.None)
                {
                    Trace.Write(LogLevel.Information, session, new LazyTraceMsg("Session trace level set to '{0}'", traceLevel), 0, "", true);
                }
            }
            else
            {
                Trace.Write(LogLevel.Information, session, new LazyTraceMsg("Undefined trace level '{0}' specified for session", traceLevel), 0, "", true);
            }
        }

        public static TimeSpan GetSessionUtcOffset(ISession session)
        {
            string key = string.Format("sessionTimeOffset:{0}", session.User.ID);
            // Kept in the data-source cache, not the session cache, keyed by user ID, so all
            // sessions of one user on that data source share it. When none is stored, the server's
            // current local offset is computed and stored, and it stays until SetSessionUtcOffset
            // replaces it.
            return getModuleData(session.DataSourceName, key, () => TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now));
        }

        public static void SetSessionUtcOffset(Session session, TimeSpan timeSpan)
        {
            // Must build exactly the same key text as GetSessionUtcOffset so both reach the same
            // data-source entry.
            string key = string.Format("sessionTimeOffset:{0}", session.User.ID);
            setModuleData(session.DataSourceName, key, timeSpan);
        }

        public static DateTime GetSessionLocalTime(ISession session)
        {
            var offset = GetSessionUtcOffset(session);
            // Example: an offset of -05:00 with UtcNow at 14:00 gives 09:00; the returned DateTime
            // keeps Kind Utc even though it holds local clock time.
            return DateTime.UtcNow + offset;
        }

        /// <summary>
        /// Retrieves an xml's string
        /// </summary>
        /// <param name="session">the connections source</param>
        /// <param name="dashboardId">The Id of the dashboard</param>
        /// <param name="devExpressVersion">panel version to return</param>
        /// <param name="includeCustomization">if a user's customizations should be included</param>
        /// <param name="fullScreen">if these customizations are for full screen mode</param>
        public static string GetDashboardXML(ISession session, long dashboardId, DevExpressVersion devExpressVersion, bool includeCustomization, bool fullScreen = false)
        {
            string xml;
            // When FromID returns null the method returns an empty string instead of throwing,
            // unlike GetReportXML, which raises an insufficient-privilege error.
            var dashboard = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDashboardProvider>().FromID(session, dashboardId);

            if (dashboard is null)
            {
                xml = "";
            }
            else
            {
                var xmlService = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IItemService>();
                // With includeCustomization the user-ID overload is called so the user's own
                // layout (or its full-screen variant) comes back; otherwise the shared layout is
                // generated or read.
                xml = includeCustomization ?
                    xmlService.GetOrGenerateXml(session.DataSourceName, dashboard, devExpressVersion, session.User.ID, fullScreen).FullXml :
                    xmlService.GetOrGenerateXml(session.DataSourceName, dashboard, devExpressVersion).FullXml;
                // Only a successful retrieval is written to the execution log; the empty-string
                // path logs nothing.
                Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IReportingDashboardsLoggingService>()
                    .ExecutionLogEntryLog(session, new ItemXmlRetrievedLogArgs(dashboard.ID));
            }

            return xml;
        }

        /// <summary>
        /// Retrieves a deserialized <see cref="ItemXml">item</see> in its XML form.
        /// </summary>
        /// <param name="session">The connections source.</param>
        /// <param name="reportId">The Id of the report.</param>
        /// <param name="schedTaskId">Scheduled Task associated with this report</param>
        /// <param name="devExpressVersion">DevExpress version to use.</param>
        /// <returns>The XML of the report.</returns>
        public static string GetReportXML(
            ISession session,
            long reportId,
            long? schedTaskId,
            DevExpressVersion devExpressVersion)
        {
            string xml;
            var report = Report.FromID(session, reportId);

            if (report is null)
            {
                // A null report from FromID is reported as InsufficientPrivilegeError, not as a
                // missing item.
                throw new InsufficientPrivilegeError(ConfigLockType.Report, reportId);
            }

            var ds = new ConfigDataAccess(session);

            // Check to see if there was a scheduled task with cached xml
            if (schedTaskId != null)
            {
                // A scheduled task can carry the layout it ran with; the row is matched on both
                // the task number and the report ID, which sits in the DASHBOARDNUM column.
                var whereClause = new WhereClause();
                whereClause.Add(rptschedxreport.Columns.SCHEDTASKNUM, schedTaskId.Value);
                whereClause.Add(rptschedxreport.Columns.DASHBOARDNUM, reportId);
                xml = ds.Get<rptschedxreport>(whereClause)?.reportlayout;

                // A missing row or an empty layout falls through to the live report XML below.
                if (StringUtils.IsNotNullOrEmpty(xml))
                {
                    return xml;
                }
            }

            // Otherwise, get the report
            xml = report.GetXml(ds, devExpressVersion, session.User.ID).FullXml;
            // Only the live path writes an execution log entry; returning the scheduled task's
            // layout logs nothing.
            ExecutionLogEntry.Log(session, new ItemXmlRetrievedLogArgs(report.ID));
            return xml;
        }

        /// <summary>
        /// Writes the user xml layout to the database
        /// </summary>
        /// <param name="session"></param>
        /// <param name="reportId"></param>
        /// <param name="layout"></param>
        public static void SaveUserReportXmlLayoutCustomization(ISession session, long reportId, string layout)
        {
            var item = Report.FromID(session, reportId);
            // When FromID returns null nothing is saved and no error is raised.
            item?.SaveUserXmlLayout(session, session.User.ID, layout);
        }

        /// <summary>
        /// Clears any user customizations to the given report
        /// </summary>
        /// <param name="session">the connection source</param>
        /// <param name="reportID">the report id to clear customizations to</param>
        public static void ClearUserReportXmlLayoutCustomization(ISession session, long reportID)
        {
            // Deletes by report ID without loading the report first, so no existence check is made
            // here.
            Report.DeleteUserCustomizations(session, reportID);
        }

        /// <summary>
        /// Save a user's XML customizations to the database
        /// </summary>
        /// <param name="session">the connections source</param>
        /// <param name="dashboardID">the dashborads primary key</param>
        /// <param name="layout">the layout string</param>
        /// <param name="fullScreen">if the customizations are for full screen mode</param>
        /// <param name="theme">Dashboard's theme (from DEVEX)</param>
        public static void SaveUserDashboardXmlLayoutCustomization(ISession session, long dashboardID, string layout, bool fullScreen = false, string theme = null)
        {
            Dashboard dashboard = Dashboard.FromID(session, dashboardID);
            if (dashboard == null)
            {
                // Same quiet no-op as the report save when the dashboard is not returned for this
                // session.
                return;
            }
            dashboard.SaveUserXmlLayoutCustomizations(session, session.User.ID, layout, fullScreen, theme);
        }

        /// <summary>
        /// Clears any user customizations to the given dashboard
        /// </summary>
        /// <param name="session">the connection source</param>
        /// <param name="dashboardID">the dashboard id to clear customizations to</param>
        /// <param name="fullScreen">When clearing the customizations, clear the fullscreen mode</param>
        public static void ClearUserDashboardXmlLayoutCustomization(ISession session, long dashboardID, bool fullScreen = false)
        {
            // Clears only the current user's layout, and only the normal or the full-screen
            // variant as chosen by fullScreen.
            Dashboard.ClearUserLayoutCustomizations(session, dashboardID, session.User.ID, fullScreen);
        }

        public static QueryEngineManager GetQueryEngineManager(ISession session)
        {
            // One QueryEngineManager is created per session on first call and returned from the
            // session's module data afterwards.
            return getModuleData(session, "queryEngineManger", () => QueryEngineManager.Create(session));
        }

        public static IQueryEngine GuardGetQueryEngine(ISession session, Guid queryEngineID, QueryEngineUserAccess? ensureAccess = null)
        {
            var queryEngineProvider = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IQueryEngineProvider>();
            // Service accounts and managers/administrators fetch the engine by ID directly; other
            // users go through Find with their session, and a null from either path is turned into
            // the error below.
            IQueryEngine engine = (session.User.IsServiceAccount || session.User.IsManagerOrAdministrator) ?
                queryEngineProvider.Get(queryEngineID) :
                queryEngineProvider.Find(session, queryEngineID);

            if (engine is null)
            {
                // The engine ID is formatted with "B", i.e. in braces, inside the message.
                throw new InsufficientPrivilegeError(Strings.GetString("STR_RS_QUERY_ENGINE_NOT_FOUND", queryEngineID.ToString("B")));
            }

            // The usage-level check runs only when ensureAccess is given and only for ordinary
            // users; the message the engine returns becomes the error text.
            if (ensureAccess.HasValue && !session.User.IsManagerOrAdministrator && !session.User.IsServiceAccount)
            {
                if (!engine.CheckUserAccess(session, session.DataSourceName, ensureAccess.Value, out string message))
                {
                    throw new InsufficientPrivilegeError(message);
                }
            }

            return engine;
        }

        public static string GetReportingDataSource(this ISession session)
        {
            var mendixSettings = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IModuleSettingsProvider>().GetModuleSettings(session.DataSourceName);
            // The configured reporting data source is used when set; an empty or null setting
            // means the session's own data source is used instead.
            if (!string.IsNullOrEmpty(mendixSettings.ReportingDataSource))
            {
                return mendixSettings.ReportingDataSource; 
            }

            return session.DataSourceName;
        }

        public static bool IsReportingDataSourceSet(ISession session)
        {
            // Uses the same emptiness test as GetReportingDataSource, so both agree on whether a
            // separate reporting data source is in play.
            return !string.IsNullOrEmpty(Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IModuleSettingsProvider>().GetModuleSettings(session.DataSourceName).ReportingDataSource);
        }

        /// <summary>
        /// The global database timeout for DataProvider execution in minutes
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public static int GetDatabaseTimeoutMinutes(ISession session)
        {
            // Read from module settings on each call, in minutes; no range check is applied here.
            return Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IModuleSettingsProvider>().GetModuleSettings(session.DataSourceName).DbTimeoutMinutes;
        }

        /// <summary>
        /// Retrieves a collection of <see cref="IRDColumn">columns</see> that can be used to display data from
        /// a <see cref="IDataProvider">data provider</see>.
        /// </summary>
        /// <param name="session">The connections source.</param>
        /// <param name="dataProvider">The data provider for which to get the display columns.</param>
        /// <returns>A collection of the display columns for the given data provider.</returns>
        public static IEnumerable<IRDColumn> GetDisplayColumns(ISession session, IDataProvider dataProvider)
        {
            // Iterator method: none of this, including the engine access check two lines down,
            // runs until the caller starts enumerating the result.
            string reportingDataSource = GetReportingDataSource(session);
            var dpDataAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            var blobAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<ICoreAbsBlobAccess>();
            var engine = GuardGetQueryEngine(session, dataProvider.QueryEngineID, QueryEngineUserAccess.UseInQuery);
            var config = dataProvider.GetConfiguration(dpDataAccess, blobAccess);

            // One GetColumnParams instance serves every column; only ColumnID is changed per
            // iteration.
            var getColumnArgs = new GetColumnParams()
            {
                DataProviderID = dataProvider.ID,
                ReportingDataSource = reportingDataSource,
                Configuration = config,
                ColumnMode = DataProviderColumnMode.DisplayOnly
            };

            var columnProvider = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IRDColumnProvider>();
            var displayColumns = dataProvider.GetDisplayColumns(dpDataAccess);

            foreach (var column in displayColumns)
            {
                getColumnArgs.ColumnID = column.ColumnID;

                // Columns the engine cannot resolve are dropped without error, so the result may
                // be shorter than the provider's display column list.
                if (engine.TryGetColumn(session, getColumnArgs, out IQueryColumn queryColumn))
                {
                    // Type code and serialization come from the engine's column, while the display
                    // name comes from the provider's own column entry.
                    yield return columnProvider.CreateColumn(column.ColumnID, queryColumn.ReportDataTypeCode, column.DisplayName, queryColumn.ColumnSerialization);
                }
            }
        }

        /// <summary>
        /// Returns the parameters of a dataprovider
        /// </summary>
        /// <param name="session">the connections source</param>
        /// <param name="dataProvider">the data provider</param>
        /// <param name="itemID">the dashboard or report ID</param>
        /// <returns></returns>
        public static DataProviderInputDefinitions GetParametersDefinition(ISession session, IDataProvider dataProvider, long itemID)
        {
            string reportingDataSource = GetReportingDataSource(session);
            var engine = GuardGetQueryEngine(
                session,
                dataProvider.QueryEngineID,
                QueryEngineUserAccess.UseInQuery);
            var dpDataAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            var blobAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<ICoreAbsBlobAccess>();
            var config = dataProvider.GetConfiguration(dpDataAccess, blobAccess);
            var dpConfig = new DataProviderConfiguration(reportingDataSource, dataProvider, config);

            Func<InputDefinition, int> orderBy = o => o.DisplayOrder;
            // Definitions are sorted by DisplayOrder; OrderBy is a stable sort, so ties keep the
            // engine's original order.
            var inputDefinitions = engine.GetInputDefinitions(session, dpConfig).OrderBy(orderBy).ToList();

            DefaultInputParameters defaults;
            // Defaults are looked up only when the provider has any inputs at all.
            if (inputDefinitions.Any())
            {
                defaults = GetDefaultInputParameters(session, engine, dpConfig, itemID);
            }
            else
            {
                // With no inputs an empty default set marked as not coming from the user is used,
                // avoiding the per-user database lookup.
                defaults = new DefaultInputParameters(Enumerable.Empty<IInputParameter>(), false);
            }

            // FromUserParameters is copied out so callers can tell whether stored per-user values
            // contributed to these defaults.
            return new DataProviderInputDefinitions(dataProvider.ID, dataProvider.NameLocalized, inputDefinitions)
            {
                HelpText = dataProvider.Description,
                Defaults = defaults,
                FromUserParameters = defaults.FromUserParameters
            };
        }

        public static IEnumerable<DataProviderInputDefinitions> GetAdminDashboardParameterDefinitions(ISession session, AdminDashboardXml adminDashboard, long itemID)
        {
            List<DataProviderInputDefinitions> returnValue = new List<DataProviderInputDefinitions>();
            string reportingDataSource = GetReportingDataSource(session);

            foreach (var dashboardProvider in adminDashboard)
            {
                // Entries without a data provider object or without a query engine ID are skipped,
                // so the result can hold fewer entries than the admin dashboard.
                if (dashboardProvider.DataProviderObject != null
                    && !StringUtils.IsNullOrEmpty(dashboardProvider.DataProviderObject.queryengineid))
                {
                    // The engine ID is parsed from its stored string; a string that is not a valid
                    // GUID makes the Guid constructor throw FormatException.
                    var engine = GuardGetQueryEngine(
                        session,
                        new Guid(dashboardProvider.DataProviderObject.queryengineid),
                        QueryEngineUserAccess.UseInQuery);
                    // Provider and configuration are built from the admin dashboard definition
                    // itself rather than read from stored provider configuration.
                    var dp = new DataProvider(reportingDataSource, dashboardProvider.DataProviderObject);
                    var config = new DataProviderConfiguration(reportingDataSource, dp, dashboardProvider.DataProviderConfiguration);

                    Func<InputDefinition, int> orderBy = o => o.DisplayOrder;
                    var inputDefinitions = engine.GetInputDefinitions(session, config).OrderBy(orderBy).ToList();

                    if (inputDefinitions.Any())
                    {
                        var defaultInputParams = GetDefaultInputParameters(session, engine, config, itemID);
                        var defaults = new List<IInputParameter>(defaultInputParams);
                        var stringConfigParams = new List<IInputParameter>();

                        // If there are any parameters that are statically defined in
                        // the dashboard (in the json file), then we must override
                        // any defaults with the statically defined config parameter lists
                        if (dashboardProvider.Parameters != null)
                        {
                            foreach (InputParameter parameter in dashboardProvider.Parameters)
                            {
                                // Every default sharing an ID with a statically defined parameter
                                // is removed, so the static value wins for that ID.
                                defaults.RemoveAll(ip => ip.ID == parameter.ID);
                                stringConfigParams.Add(parameter);
                            }
                        }
                        
                        // Resulting order: the static parameters first, in their listed order,
                        // then whatever defaults remain.
                        stringConfigParams.AddRange(defaults);
                        
                        // Keyed by the admin dashboard entry's own ID, not by the data provider's
                        // ID.
                        returnValue.Add(new DataProviderInputDefinitions(dashboardProvider.ID, config.DataProvider.NameLocalized, inputDefinitions)
                        {
                            HelpText = config.DataProvider.Description,
                            Defaults = stringConfigParams,
                            FromUserParameters = defaultInputParams.FromUserParameters
                        });
                    }
                }
            }
            return returnValue;
        }

        public static IEnumerable<DataProviderInputDefinitions> GetDashboardParametersDefinition(ISession session, long dashboardID)
        {
            var item = Dashboard.FromID(session, dashboardID);

            if (item is null)
            {
                throw new InsufficientPrivilegeError(ConfigLockType.Dashboard, dashboardID);
            }

            // Shared path once FromID confirms the dashboard is visible to this session; a null
            // dashboard becomes InsufficientPrivilegeError.
            return GetItemParametersDefinition(session, item);
        }

        public static IEnumerable<DataProviderInputDefinitions> GetReportParametersDefinition(ISession session, long reportID)
        {
            var item = Report.FromID(session, reportID);

            if (item is null)
            {
                throw new InsufficientPrivilegeError(ConfigLockType.Report, reportID);
            }

            // Same shared path for reports, after the same null check.
            return GetItemParametersDefinition(session, item);
        }

        public static IEnumerable<DataProviderInputDefinitions> GetItemParametersDefinition(ISession session, Item item)
        {
            // Unlike ResolveItemParameters, this check is not waived for service accounts or
            // managers/administrators.
            var dataAccess = GetConfigDataAccess(session);

            // Need to make sure user has rights to access all the data of the item
            if (!dataAccess.CanUserViewItemData(item.ID, session))
            {
                throw new InsufficientPrivilegeError(
                                Strings.GetString("STR_RS_NO_PRIV_TO_VIEW_ALL_ITEM_DATA", item.ID));
            }

            var dpDataAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            var blobAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<ICoreAbsBlobAccess>();
            var inputDefinitions = new Dictionary<IDataProvider, DataProviderInputDefinitions>();
            var providersToConsider = new HashSet<IDataProvider>();
            // For each provider of the item: note whether its engine wants parameters
            // consolidated, then record its definitions only when it has at least one input.
            foreach (var tupleDataProvider in dataAccess.GetAllDataProvidersForItem(item.ID))
            {
                IDataProvider provider = tupleDataProvider.Item1;
                var config = new DataProviderConfiguration(GetReportingDataSource(session), provider, provider.GetConfiguration(dpDataAccess, blobAccess));
                // QueryEngineManager.Get is a lookup by engine ID only; the per-user engine access
                // check happens inside GetParametersDefinition on the next line.
                if (QueryEngineManager.Get(provider.QueryEngineID).ShouldTryToConsolidateParameters(config))
                {
                    providersToConsider.Add(provider);
                }
                // Definitions are fetched for every provider, consolidating or not;
                // GetParametersDefinition runs GuardGetQueryEngine and throws when the user may
                // not use the engine.
                var definitions = GetParametersDefinition(session, provider, item.ID);
                if (definitions.Any())
                {
                    inputDefinitions.Add(provider, definitions);
                }
            }

            // Consolidation needs at least two opted-in providers; with zero or one the
            // per-provider definitions are returned as collected.
            if (providersToConsider.Count > 1)
            {
                var overriddenParameters = new List<DataProviderInputDefinitions>();
                // Providers are grouped by query engine ID, so inputs are only ever merged between
                // providers of the same engine.
                foreach (
                    var grouping in
                        providersToConsider.GroupBy(dp => dp.QueryEngineID))
                {
                    // A provider that is alone in its engine group keeps its own definitions
                    // unmerged, provided it had any inputs.
                    if (grouping.Count() == 1)
                    {
                        if (inputDefinitions.TryGetValue(grouping.First(), out var singleDefinitions))
                        {
                            overriddenParameters.Add(singleDefinitions);
                        }
                    }
                    else
                    {
                        // Providers that had no inputs have no dictionary entry and are filtered
                        // out before merging.
                        var toBeConsolidated =
                            grouping.Where(dp => inputDefinitions.ContainsKey(dp))
                                .Select(dp => inputDefinitions[dp]);

                        overriddenParameters.AddRange(ConsolidateParameters(toBeConsolidated));
                    }
                }

                // Providers that did not opt in are appended after the engine groups, so their
                // definitions come last in the result.
                foreach (var providerNotConsolidated in inputDefinitions.Keys)
                {
                    if (!providersToConsider.Contains(providerNotConsolidated))
                    {
                        overriddenParameters.Add(inputDefinitions[providerNotConsolidated]);
                    }
                }
                return overriddenParameters;
            }

            // Without consolidation the dictionary's values are returned directly.
            return inputDefinitions.Values;
        }

        #region Dashboards (Real-Time)
        /// <summary>
        /// Assembles the data for the given dashboard
        /// </summary>
        public static bool GetDashboardData(
            ISession session,
            long dashboardID,
            out IEnumerable<IDataProviderResults> data,
            out List<DataProviderInputDefinitions> missingParams,
            CancellationToken? cancellationToken = null,
            InputParameterPackage inputPackage = null)
        {
            // data stays null when parameters are missing, so callers must check the return value
            // before reading it.
            data = null;

            // Returns false with missingParams filled when any provider still needs input; in that
            // case no data access is logged and no query runs.
            if (!ResolveItemParameters(session, dashboardID, ConfigLockType.Dashboard, out missingParams, out var executeQueryParameters, inputPackage, false))
            {
                return false;
            }

            if (cancellationToken == null)
            {
                cancellationToken = CancellationToken.None;
            }

            // Data access is logged before any query runs, and the returned sequence is stamped on
            // each provider's execution so results tie back to this log entry.
            long loggingSequence = logDashboardDataAccess(session, dashboardID, executeQueryParameters.Select(value => value.DataProvider));

            // GetResultsInternal is lazy: queries run, and the session's export lock is held, only
            // while the caller enumerates data.
            data = GetResultsInternal(session, executeQueryParameters, cancellationToken.Value, loggingSequence);
            return true;
        }

        /// <summary>
        /// Assembles the data for the given data provider, does NOT include the data provider in the sesssion user data, etc.  Used to asynchronously return a single
        /// set of data for a dashboard.
        /// </summary>
        internal static bool GetDataProviderResult(
            ISession session,
            IDataProvider dataProvider,
            long itemID,
            out IDataProviderResults data,
            out DataProviderInputDefinitions missingParams,
            out DataProviderResultsManager.ExecuteResultParams executeResultParams,
            CancellationToken? cancellationToken = null,
            List<IInputParameter> inputValues = null)
        {
            data = null;

            // On false, executeResultParams is still set by ResolveDataProviderParameters but data
            // is left null.
            if (!ResolveDataProviderParameters(session, dataProvider, itemID, out missingParams, out executeResultParams, inputValues, false))
            {
                return false;
            }

            if (cancellationToken == null)
            {
                cancellationToken = CancellationToken.None;
            }

            // First() pulls exactly one result, and disposing the enumerator releases the session
            // lock straight away; no access log entry is written, so the logging sequence stays 0.
            data = GetResultsInternal(session, executeResultParams.AsEnumerable(), cancellationToken.Value).First();
            return true;
        }

        /// <summary>
        /// Assembles the data for the given data provider and logs the access when the data provider asks for it.
        /// </summary>
        public static bool GetDataProviderResultAndLog(
            ISession session,
            IDataProvider dataProvider,
            long itemID,
            out IDataProviderResults data,
            out DataProviderInputDefinitions missingParams,
            List<IInputParameter> inputValues = null)
        {
            DataProviderResultsManager.ExecuteResultParams executeResultParams;
            // The duration is wall-clock time from before parameter resolution to after the query,
            // so it includes resolution and engine lookups.
            var startTime = DateTime.Now;
            bool success = GetDataProviderResult(session, dataProvider, itemID, out data, out missingParams, out executeResultParams, inputValues: inputValues);
            // Access is logged only for a successful run of a provider flagged LogQuery.
            if (success && dataProvider.IsFlagSet(DataProviderFlags.LogQuery))
            {
                var duration = DateTime.Now - startTime;
                DataProviderResultsManager.LogDataProviderAccess(session, executeResultParams, duration);
            }
            return success;
        }

        /// <summary>
        /// Returns whether the data is available
        /// </summary>
        /// <param name="session"></param>
        /// <param name="asyncToken"></param>
        /// <param name="tempFile"></param>
        /// <param name="waitForSeconds"></param>
        public static bool IsExportDataAsyncCompleted(
            ISession session,
            string asyncToken,
            out TempFileStorage.TempFile tempFile,
            int? waitForSeconds = 5)
        {
            // The cast throws InvalidCastException if the token names an AsyncState of some other
            // type.
            var state = (ExportItemDataAsyncState)GetAsyncState(session, asyncToken);

            // An unknown token, or one whose state was already removed, raises
            // INVALID_ASYNC_TOKEN; since a successful read removes the state, each token can be
            // completed only once.
            if (state is null)
            {
                throw new MeldanixException(
                    Strings.GetString("STR_RS_ASYNC_TOKEN_IS_INVALID"),
                    "INVALID_ASYNC_TOKEN",
                    0);
            }

            tempFile = null;
            try
            {
                // Waits up to waitForSeconds (5 by default) for the background task; passing null
                // turns the call into a pure poll.
                if (!state.IsCompletedOrFaulted && waitForSeconds != null)
                {
                    state.Task.Wait(TimeSpan.FromSeconds(waitForSeconds.Value));
                }

                // A failure captured by the state is rethrown here so the catch block below tears
                // the state down.
                if (state.Exception != null)
                {
                    throw state.Exception;
                }

                // Still running after the wait: the state stays registered and the caller polls
                // again with the same token.
                if (!state.IsCompletedOrFaulted)
                {
                    return false;
                }

                // Ownership of the temp file moves to the caller, who must dispose it; the state
                // is removed only after the file has been taken.
                tempFile = state.ReleaseTempFileOwnership();
                RemoveAsyncState(state);
                return true;
            }
            catch
            {
                // On any failure the file obtained so far is disposed, the background work is
                // cancelled and the state removed, so the token cannot be polled again.
                tempFile?.Dispose();
                tempFile = null;
                state.CancelExecution();
                RemoveAsyncState(state);

                throw;
            }
        }

        /// <summary>
        /// User termination of data request
        /// </summary>
        /// <param name="session"></param>
        /// <param name="asyncToken"></param>
        public static void AbortExportDataRequest(ISession session, string asyncToken)
        {
            // Unknown tokens are ignored, so a second abort of the same token does nothing.
            var state = GetAsyncState(session, asyncToken);
            if (state != null)
            {
                Trace.Write(LogLevel.Information, session, new LazyTraceMsg("Aborting dashboard data request: {0}", asyncToken));
                // Cancellation is requested before removal; removal then disposes the state when
                // it is disposable.
                state.CancelExecution();
                RemoveAsyncState(state);
            }
        }

        public static bool ExportReportDataAsync(
            ISession session,
            long reportID,
            bool firstRequest,
            long rowLimit,
            out string asyncToken,
            out List<DataProviderInputDefinitions> missingDashboardParams,
            InputParameterPackage inputPackage = null)
        {
            // Takes a slot from the session's export counter. The limit comes from module settings
            // but is fixed when the counter is first created for the session, so a later settings
            // change does not resize an existing counter.
            if (!IncreaseSimpleSemaphore(session, REQUEST_KEY, GetMaxConcurrentExportDataRequest(session)))
            {
                throw new MeldanixException(Strings.GetString("STR_RS_MAX_ASYNC_DASHBOARD_DATA_REQUEST_EXCEEDED"), "ERR_MAX_CONCURRENT_REQUEST", 0);
            }

            List<DataProviderResultsManager.ExecuteResultParams> executeResultParams;
            try
            {
                // The boolean result is not consulted; missing parameters are judged from
                // missingDashboardParams below. Any exception gives the slot back before
                // rethrowing.
                ResolveItemParameters(session, reportID, ConfigLockType.Report, out missingDashboardParams, out executeResultParams, inputPackage, firstRequest);
            }
            catch
            {
                DecreaseSimpleSemaphore(session, REQUEST_KEY);
                throw;
            }

            // Check to see if there's some truncation we need to do
            if (rowLimit > 0)
            {
                // A positive rowLimit caps each provider whose own limit is larger or 0
                // (unlimited). Example: rowLimit 1000 with providers at 0, 500 and 5000 sets
                // HardCodedLimit on the first and third only.
                foreach (var param in executeResultParams)
                {
                    if (param.RowLimit > rowLimit || param.RowLimit == 0)
                    {
                        param.HardCodedLimit = rowLimit;
                    }
                }
            }
            // There are missing parameters that the user must enter
            if (missingDashboardParams.HasItems())
            {
                // Nothing will run, so the slot is given back; the caller has to collect the
                // missing inputs and call again.
                DecreaseSimpleSemaphore(session, REQUEST_KEY);
                asyncToken = null;
                return false;
            }

            try
            {
                // Parameters are saved only once the request is certain to start.
                SaveInputParameterPackage(session, reportID, inputPackage);

                // On success this method does not give the slot back; it stays counted after the
                // method returns.
                var state = ExportItemDataAsyncState.InvokeAsync(
                    session,
                    reportID,
                    ConfigLockType.Report,
                    executeResultParams);
                // Save the ID (aka key) of the running async state
                asyncToken = state.StateID;

                // Registered under its StateID in the session's module data, which is where
                // GetAsyncState and IsExportDataAsyncCompleted look for it.
                SetAsyncState(state);
            }
            catch
            {
                DecreaseSimpleSemaphore(session, REQUEST_KEY);
                throw;
            }
            return true;
        }

        /// <summary>
        /// Assembles the data for the given data provider for running in the background
        /// </summary>
        /// <param name="session"></param>
        /// <param name="dashboardID"></param>
        /// <param name="firstRequest">if this is the first request</param>
        /// <param name="devExpressVersion">File version to output in</param>
        /// <param name="asyncToken">The token identifying the running export</param>
        /// <param name="missingDashboardParams">List of insufficient queries needed to complete the request</param>
        /// <param name="inputPackage">Input parameter package to insert into the ItemXml</param>
        public static bool ExportDashboardDataAsync(
            ISession session,
            long dashboardID,
            bool firstRequest,
            DevExpressVersion devExpressVersion,
            out string asyncToken,
            out List<DataProviderInputDefinitions> missingDashboardParams,
            InputParameterPackage inputPackage = null)
        {
            // Same slot handling as the report export, drawn from the same counter.
            if (!IncreaseSimpleSemaphore(session, REQUEST_KEY, GetMaxConcurrentExportDataRequest(session)))
            {
                throw new MeldanixException(Strings.GetString("STR_RS_MAX_ASYNC_DASHBOARD_DATA_REQUEST_EXCEEDED"), "ERR_MAX_CONCURRENT_REQUEST", 0);
            }

            List<DataProviderResultsManager.ExecuteResultParams> executeResultParams;
            try
            {
                // Any exception during resolution gives the slot back before rethrowing.
                ResolveItemParameters(session, dashboardID, ConfigLockType.Dashboard, out missingDashboardParams, out executeResultParams, inputPackage, firstRequest);
            }
            catch
            {
                DecreaseSimpleSemaphore(session, REQUEST_KEY);
                throw;
            }

            // There are missing parameters that the user must enter
            if (missingDashboardParams.HasItems())
            {
                DecreaseSimpleSemaphore(session, REQUEST_KEY);
                asyncToken = null;
                return false;
            }

            try
            {
                SaveInputParameterPackage(session, dashboardID, inputPackage);

                // Unlike the report export there is no row-limit step, and the requested layout
                // version is passed on to the async state.
                var state = ExportItemDataAsyncState.InvokeAsync(
                    session,
                    dashboardID,
                    ConfigLockType.Dashboard,
                    executeResultParams,
                    devExpressVersion);

                // Save the ID (aka key) of the running async state
                asyncToken = state.StateID;

                SetAsyncState(state);
            }
            catch
            {
                DecreaseSimpleSemaphore(session, REQUEST_KEY);
                throw;
            }
            return true;
        }

        private static void SaveInputParameterPackage(ISession session, long itemID, InputParameterPackage inputPackage)
        {
            // Nothing is stored or erased for item 0, a null package, or a package that asks
            // neither to save nor to erase.
            if (itemID == 0 || inputPackage is null || (!inputPackage.SaveParameters && !inputPackage.EraseOldParams))
            {
                return;
            }

            // First delete everything from the db for this user
            var dataAccess = new ConfigDataAccess(session);
            // Every stored value of this user for the item is deleted first, across all data
            // providers, so EraseOldParams alone clears them and SaveParameters replaces them
            // wholesale.
            var db = new DatabaseContext(session.DataSourceName);
            var wc = new WhereClause();
            wc.Add(userdashboardxcols.Columns.DASHBOARDNUM, itemID);
            wc.Add(userdashboardxcols.Columns.USERNUM, session.User.ID);
            dataAccess.Delete<userdashboardxcols>(wc);

            if (!inputPackage.SaveParameters)
            {
                return;
            }

            // Each collection belongs to one data provider; its parameters are written in the
            // order they appear.
            foreach (InputParameterCollection parameter in inputPackage)
            {
                // The sequence restarts at 1 for each collection, and only back-to-back repeats of
                // an ID raise it: IDs A, A, B, A get sequences 1, 2, 1, 1.
                long sequence = 1;
                string lastId = null;
                foreach (var definition in parameter)
                {
                    var userCol = new UserDashboardColumn(itemID, session.User.ID, parameter.DataProviderID, definition);
                    
                    // StandardParameterSourceDefinitions such as _CURRENTUSER can be inserted into an inputPackage.
                    // They have the same ID and are produced as part of the package. ColumnIDs need to be unique in the db.
                    // Therefore, when two parameters are produced with the same ID, the parameters are only unique because
                    // they are for different dataproviders. So, we need to make it unique for the DB using a sequence #.
                    if (lastId == definition.ID)
                    {
                        sequence++;
                    }
                    else
                    {
                        lastId = definition.ID;
                        sequence = 1;
                    }
                    userCol.Sequence = sequence;

                    // Each row is inserted one at a time through the DatabaseContext opened above.
                    userCol.Insert(db);
                }
            }
        }

        /// <summary>
        /// Exports the data of all the data providers of the item to a workbook
        /// </summary>
        /// <param name="session"></param>
        /// <param name="dashboardID">dashboard id</param>
        /// <param name="outputFilePath">spreadsheet path</param>
        /// <param name="devExpressVersion">File version to output in</param>
        /// <param name="missingParams">missing parameters</param>
        /// <param name="cancellationToken">Allow task to be cancelled in the middle of loading data</param>
        /// <param name="inputPackage">Input package to insert into the ItemXml</param>
        /// <returns></returns>
        public static bool ExportDashboardData(
            ISession session,
            long dashboardID,
            string outputFilePath,
            DevExpressVersion devExpressVersion,
            out List<DataProviderInputDefinitions> missingParams,
            CancellationToken? cancellationToken = null,
            InputParameterPackage inputPackage = null)
        {
            // Unlike the async exports, this synchronous path takes no slot from the export
            // counter.
            ResolveItemParameters(session, dashboardID, ConfigLockType.Dashboard, out missingParams, out var executeQueryParameters, inputPackage, false);

            if (missingParams.HasItems())
            {
                return false;
            }

            if (cancellationToken is null)
            {
                cancellationToken = CancellationToken.None;
            }

            // Parameters are saved only when the export will run; nothing is stored when inputs
            // are missing.
            SaveInputParameterPackage(session, dashboardID, inputPackage);
            // Runs on the calling thread; if the token is cancelled, ExportItemDataImpl returns
            // early and this method still returns true.
            ExportItemDataImpl(session, dashboardID, ConfigLockType.Dashboard, outputFilePath, executeQueryParameters, devExpressVersion, cancellationToken.Value);
            return true;
        }

        public static bool ExportToExcel(
            ICoreAbsSession session,
            long itemID,
            ConfigLockType lockType,
            bool reportIfTruncated,
            bool continueIfTruncated,
            InputParameterPackage inputPackage,
            Func<Stream> getOutputStream,
            out List<ExportTruncation> truncations,
            out List<DataProviderInputDefinitions> missingParams)
        {
            // The same export counter limits this overload, so synchronous and async exports of a
            // session compete for the same slots.
            if (!IncreaseSimpleSemaphore(session, REQUEST_KEY, GetMaxConcurrentExportDataRequest(session)))
            {
                throw new MeldanixException(Strings.GetString("STR_RS_MAX_ASYNC_DASHBOARD_DATA_REQUEST_EXCEEDED"), "ERR_MAX_CONCURRENT_REQUEST", 0);
            }
            try
            {
                // The session is cast to ISession, so an ICoreAbsSession that does not also
                // implement ISession makes the cast throw InvalidCastException.
                return exportToExcelImpl((ISession)session, itemID, lockType, reportIfTruncated, continueIfTruncated, inputPackage, getOutputStream, out truncations, out missingParams);
            }
            finally
            { 
                // The slot is given back in finally whether the export finishes, stops for missing
                // inputs or truncation, or throws.
                DecreaseSimpleSemaphore(session, REQUEST_KEY);
            }
        }

        public static bool ExportToExcel(
            ISession session,
            long itemID,
            ConfigLockType lockType,
            string outputFilePath,
            bool reportIfTruncated,
            bool continueIfTruncated,
            out List<ExportTruncation> truncations,
            out List<DataProviderInputDefinitions> missingParams,
            InputParameterPackage inputPackage = null)
        {
            // File-path overload with the same counter and the same finally-based release.
            if (!IncreaseSimpleSemaphore(session, REQUEST_KEY, GetMaxConcurrentExportDataRequest(session)))
            {
                throw new MeldanixException(Strings.GetString("STR_RS_MAX_ASYNC_DASHBOARD_DATA_REQUEST_EXCEEDED"), "ERR_MAX_CONCURRENT_REQUEST", 0);
            }
            try
            {
                return exportToExcelImpl(session, itemID, lockType, outputFilePath, reportIfTruncated, continueIfTruncated, out truncations, out missingParams, inputPackage);
            }
            finally
            {
                DecreaseSimpleSemaphore(session, REQUEST_KEY);
            }
        }

        private static bool exportToExcelImpl(
            ISession session,
            long itemID,
            ConfigLockType lockType,
            bool reportIfTruncated,
            bool continueIfTruncated,
            InputParameterPackage inputPackage,
            Func<Stream> getOutputStream,
            out List<ExportTruncation> truncations,
            out List<DataProviderInputDefinitions> missingParams)
        {
            truncations = new List<ExportTruncation>();
            // Missing inputs end the export with false before any query runs.
            ResolveItemParameters(session, itemID, lockType, out missingParams, out var executeQueryParameters, inputPackage, false);

            if (missingParams.HasItems())
            {
                return false;
            }

            // An item with no data providers is an error rather than an empty workbook.
            if (!executeQueryParameters.Any())
            {
                throw new MeldanixException(
                    Strings.GetString("STR_RS_EXPORT_TO_EXCEL_REQUIRES_A_DATA_PROVIDER"),
                    "ERR_EXPORT_TO_EXCEL_REQUIRES_A_DATA_PROVIDER",
                    0);
            }

            var worksheets = new List<ExcelSheetInfo>();
            // Results come from IDataProviderResultsService here; no logging sequence or
            // cancellation token is set on the parameters before they run.
            var resultProvider = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataProviderResultsService>();
            var worksheetNames = new HashSet<string>();
            foreach (var executeQueryParameter in executeQueryParameters)
            {
                IDataProviderResults results = resultProvider.GetResult(executeQueryParameter);
                // Sheet ID is "r" followed by the provider ID in invariant culture, e.g. provider
                // 42 gives "r42".
                string sheetId = "r" + Convert.ToString(executeQueryParameter.DataProvider.ID, CultureInfo.InvariantCulture);
                // Each name is checked against the names already used in this workbook and then
                // added, so two providers with the same name still get distinct sheets.
                string sheetName = validateWorksheetName(executeQueryParameter.DataProvider.Name, worksheetNames);
                worksheetNames.Add(sheetName);
                var sheet = new ExcelSheetInfo(sheetId)
                {
                    ColumnCollection = results.Columns,
                    Data = results,
                    Name = sheetName,
                    RowLimit = executeQueryParameter.RowLimit,
                    IncludeColumnHeaders = true,
                    LogExecutionAction = ts => { }
                };
                worksheets.Add(sheet);
            }

            // If users doesn't want a report, then just leave
            if (reportIfTruncated)
            {
                // Truncation is checked only when asked; if any sheet would be truncated and
                // continueIfTruncated is false, the export stops with false and the truncation
                // list filled.
                truncations = CheckSpreadsheet(worksheets);
                if (truncations.Any() && !continueIfTruncated)
                {
                    return false;
                }
            }

            // The output stream is obtained only here, after all results are prepared. The cancel
            // callback always answers false, and the empty using block just disposes what
            // CreateSpreadsheet returns.
            using (var ss = CreateSpreadsheet(getOutputStream.Invoke(), worksheets, null, () => false))
            {
            }
            return true;
        }

        private static bool exportToExcelImpl(
            ISession session,
            long itemID,
            ConfigLockType lockType,
            string outputFilePath,
            bool reportIfTruncated,
            bool continueIfTruncated,
            out List<ExportTruncation> truncations,
            out List<DataProviderInputDefinitions> missingParams,
            InputParameterPackage inputPackage = null)
        {
            truncations = new List<ExportTruncation>();
            ResolveItemParameters(session, itemID, lockType, out missingParams, out var executeQueryParameters, inputPackage, false);

            if (missingParams.HasItems())
            {
                return false;
            }

            if (!executeQueryParameters.Any())
            {
                throw new MeldanixException(
                    Strings.GetString("STR_RS_EXPORT_TO_EXCEL_REQUIRES_A_DATA_PROVIDER"),
                    "ERR_EXPORT_TO_EXCEL_REQUIRES_A_DATA_PROVIDER",
                    0);
            }

            var worksheets = new List<ExcelSheetInfo>();
            var worksheetNames = new HashSet<string>();
            foreach (var executeQueryParameter in executeQueryParameters)
            {
                // Same sheet assembly as the stream overload, except results come straight from
                // DataProviderResultsManager.
                IDataProviderResults results = DataProviderResultsManager.GetResult(executeQueryParameter);
                string sheetId = "r" + Convert.ToString(executeQueryParameter.DataProvider.ID, CultureInfo.InvariantCulture);
                string sheetName = validateWorksheetName(executeQueryParameter.DataProvider.Name, worksheetNames);
                worksheetNames.Add(sheetName);
                var sheet = new ExcelSheetInfo(sheetId)
                {
                    ColumnCollection = results.Columns,
                    Data = results,
                    Name = sheetName,
                    RowLimit = executeQueryParameter.RowLimit,
                    IncludeColumnHeaders = true,
                    LogExecutionAction = ts => { }
                };
                worksheets.Add(sheet);
            }

            // If users doesn't want a report, then just leave
            if (reportIfTruncated)
            {
                truncations = CheckSpreadsheet(worksheets);
                if (truncations.Any() && !continueIfTruncated)
                {
                    return false;
                }
            }

            // Writes to outputFilePath with the same never-cancel callback and dispose-only using
            // block.
            using (var ss = CreateSpreadsheet(outputFilePath, worksheets, null, () => false))
            {
            }
            return true;
        }

        internal static string validateWorksheetName(string name, HashSet<string> existingNames)
        {
            // Each forbidden character becomes an underscore, e.g. "Sales/Q1?" becomes
            // "Sales_Q1_".
            string escaped = Regex.Replace(name, InvalidExcelWorksheetNameRe, "_");
            // The name is cut to at most 31 characters before the uniqueness check, and
            // GenerateUniqueName gets the same 31 as its length cap.
            int max = Math.Min(escaped.Length, 31);
            // Collisions are tested only against existingNames with the HashSet's default
            // comparer, which is case-sensitive; the caller adds the returned name to the set.
            String unique = Utilities.GenerateUniqueName(escaped.Substring(0, max), str => existingNames.Contains(str), 31);
            return unique;
        }
        #endregion

        public static IEnumerable<ExternalDatabaseConfiguration> GetExternalDatabases(ISession session, bool forConfiguration = false)
        {
            // SystemAdministrator and SecuritySource always pass; Administrator passes only when
            // the list is not requested for configuration.
            var productPrivs = GetProductPrivilege(session);

            // Admins can get all of these
            if (productPrivs.IsFlagSet(ProductPrivilegeFlags.SystemAdministrator) ||
                (productPrivs.IsFlagSet(ProductPrivilegeFlags.Administrator) && !forConfiguration) ||
                productPrivs.IsFlagSet(ProductPrivilegeFlags.SecuritySource))
            {
                // Only User-type configurations are returned; the Reporting configuration is read
                // separately by TryGetReportingDatabaseUser.
                return ExternalDatabaseConfiguration.GetConfigurationsForConfigType(session.DataSourceName, ExternalDatabaseConfigType.User);
            }

            throw new InsufficientPrivilegeError(Strings.GetString("STR_RS_INSUFFICIENT_PRIVILEGE"));
        }

        public static IEnumerable<IGlobalSelectList> GetGlobalSelectLists(ISession session, bool includeXml = false)
        {
            var productPrivs = GetProductPrivilege(session);

            // Admins can get all of these
            if (productPrivs.IsFlagSet(ProductPrivilegeFlags.SystemAdministrator) ||
                (productPrivs.IsFlagSet(ProductPrivilegeFlags.Administrator) && productPrivs.IsFlagSet(ProductPrivilegeFlags.GlobalSelectList)))
            {
                // Reached with SystemAdministrator, or with Administrator together with
                // GlobalSelectList; Administrator without GlobalSelectList is refused.
                return Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IGlobalSelectListProvider>().GetGlobalSelectLists(session.DataSourceName, includeXml);
            }

            throw new InsufficientPrivilegeError(Strings.GetString("STR_RS_INSUFFICIENT_PRIVILEGE"));
        }

        /// <summary>
        /// Returns the aggregated <see cref="dashboardprivs"/> for all user groups in the AD database.
        /// </summary>
        /// <param name="session">the session source</param>
        /// <returns>the aggregate of all user group privileges</returns>
        public static IDictionary<long, long> GetAllDashboardPrivs(ISession session)
        {
            // Maps user group number to its privilege0 value, one entry per row.
            var items = new Dictionary<long, long>();
            var dao = new ConfigDataAccess(session);
            foreach (dashboardprivs privs in dao.GetAll<DataObjectList<dashboardprivs>>())
            {
                // Dictionary.Add throws ArgumentException if two rows share a user group number.
                items.Add(privs.usergroupnum, privs.privilege0);
            }
            return items;
        }

        /// <summary>
        /// Returns the full domain (e.g. Labeled Values) of the specified DataProviders specified column
        /// Essentially a wrapper for the DataProvider equivalent for input parameters
        /// </summary>
        /// <param name="session"></param>
        /// <param name="dataProvider"></param>
        /// <param name="targetColumnID"></param>
        /// <param name="inputParameters"></param>
        /// <returns></returns>
        public static IEnumerable<LabeledValue> ResolveValuesDomain(ISession session, IDataProvider dataProvider, string targetColumnID,
            InputParameter[] inputParameters)
        {
            var dataAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            var blobAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<ICoreAbsBlobAccess>();
            // The engine access check below throws before any domain values are asked for when the
            // user may not use the engine.
            var config = dataProvider.GetConfiguration(dataAccess, blobAccess);
            var engine = GuardGetQueryEngine(
                session,
                dataProvider.QueryEngineID,
                QueryEngineUserAccess.UseInQuery);
            return engine.GetColumnDomainValues(session, new GetColumnParams
                                                        {
                                                            ReportingDataSource = GetReportingDataSource(session),
                                                            ColumnID = targetColumnID,
                                                            DataProviderID = dataProvider.ID,
                                                            Configuration = config,
                                                            DynamicParameters = inputParameters
                                                        });
        }

        /// <summary>
        /// Ensure a SQL statement is executable by the reporting DB
        /// 
        ///  throws error if invalid
        /// </summary>
        /// <param name="session"></param>
        /// <param name="selectSql"></param>
        public static void ValidateSelectSql(ISession session, string selectSql)
        {
            // The SQL is wrapped as a compiled operation with no parameters and run against the
            // reporting data source; a statement that cannot run surfaces as the exception from
            // ExecuteReader or Read.
            var operation = new CompiledOperation(selectSql, Enumerable.Empty<Meldanix.Data.ParameterInfo>());
            var dao = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataProviderExecutionDataAccess>();
            var coreAbsOperation = new CoreAbsCompiledOperation(operation);

            using (IDataReader tableQueryResultsReader = dao.ExecuteReader(GetReportingDataSource(session), coreAbsOperation))
            {
                // Reading a single row is enough to make the statement execute; the row is
                // discarded and the reader closed by the using block.
                tableQueryResultsReader.Read();
            }
        }

        /// <summary>
        /// Test an external DB configuration
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="database"></param>
        /// <returns></returns>
        public static bool ValidateExternalDatabase(string dataSource, ExternalDatabaseConfiguration database)
        {
            // Takes a data source name rather than a session, so no privilege check is made here.
            var dao = new ConfigDataAccess(dataSource);
            return dao.ValidateExternalDatabase(database);
        }

        /// <summary>
        /// Gets the external database used for reporting.
        /// </summary>
        /// <returns>True if a reporting database configuration was found; otherwise, false.</returns>
        internal static bool TryGetReportingDatabaseUser(string dataSourceName, out ExternalDatabaseConfiguration config)
        {
            var cache = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataSourceCacheService>();
            // On a cache miss the first Reporting-type configuration is read and added to the
            // per-data-source cache, even when it is null.
            if (!cache.TryGetItem(dataSourceName, CAKey.ReportingDatabase, out config))
            {
                config = ExternalDatabaseConfiguration.GetConfigurationsForConfigType(dataSourceName, ExternalDatabaseConfigType.Reporting).FirstOrDefault();
                cache.AddItem(dataSourceName, CAKey.ReportingDatabase, config);
            }
            
            return config != null;
        }

        /// <summary>
        /// Read on every call, but IncreaseSimpleSemaphore uses it only when it first creates the
        /// session's counter.
        /// </summary>
        internal static int GetMaxConcurrentExportDataRequest(ISession session)
        {
            return Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IModuleSettingsProvider>().GetModuleSettings(session.DataSourceName).MaxConcurrentDataRequests;
        }

        internal static void ExportItemDataImpl(
            ISession session,
            long itemID,
            ConfigLockType itemType,
            string filePath,
            List<DataProviderResultsManager.ExecuteResultParams> executeQueryParameters,
            DevExpressVersion devExpressVersion,
            CancellationToken cancellationToken)
        {
            // The wait for the lock can be long, since any other export or data read of the same
            // session holds it.
            Trace.Write(LogLevel.Information, session, new LazyTraceMsg("Grabbing session export data lock..."));

            // Finally run the queries and put together the dashboard dddata xml
            lock (getExportDataLockObject(session))
            {
                // The per-session lock object is shared with GetResultsInternal, so a session's
                // exports and data reads never overlap. Cancellation is checked again now that the
                // lock is held.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // Actually use their version
                DevExpressVersion xmlVersion = devExpressVersion;
                // For dashboards the stored layout decides the output format, and its version can
                // differ from the requested one; reports keep the requested version.
                if (itemType == ConfigLockType.Dashboard)
                {
                    var dashboard = Dashboard.FromID(session, itemID);
                    if (dashboard is null)
                    {
                        // A dashboard the session cannot load ends the export with only a warning
                        // and no file.
                        Trace.Write(LogLevel.Warning, session, new LazyTraceMsg("Could not find dashboard with ID [#{0}]; abandoning export", itemID));
                        return;
                    }

                    var ds = new ConfigDataAccess(session);
                    // The layout is loaded only to learn its version and to write the log entry
                    // below.
                    var xml = dashboard.GetXml(ds, devExpressVersion);
                    xmlVersion = xml.DevExpressVersion;

                    // Log it
                    ExecutionLogEntry.Log(session, new ItemXmlRetrievedLogArgs(dashboard.ID));
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                using (Trace.BeginTraceContext("Export dashboard data", LogLevel.Information, session, 0, false))
                {
                    // Open a package for the compressed data
                    using (var outputPackage = Package.Open(filePath, FileMode.Create))
                    {
                        Trace.Write(LogLevel.Information, session, new LazyTraceMsg("Exporting data for dashboard [#{0}]", itemID));

                        // One access log entry covers all providers and is written before the
                        // first query; every provider's execution is stamped with its sequence.
                        long loggingSequence = logDashboardDataAccess(session, itemID, executeQueryParameters.Select(value => value.DataProvider));

                        // The serialization is done in a lazy format so that the data is only kept in memory once
                        // This is particularly important for Very Large Datasets
                        foreach (var queryParams in executeQueryParameters)
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                // Ok, we have been cancelled, this is now in an inderterminate state, don't finish
                                return;
                            }

                            // Each provider's parameters get the sequence and the token just
                            // before its query runs.
                            queryParams.LoggingSequence = loggingSequence;
                            queryParams.CancellationToken = cancellationToken;

                            // From V172 on, each provider yields two parts, e.g. provider 7 gives
                            // "/7.xml" with metadata and "/7.dat" with the extract; older versions
                            // get a single "/7.xml" content part.
                            if (xmlVersion >= DevExpressVersion.V172)
                            {
                                // Let's figure out the metadata for all columns
                                var metadataPartUri = PackUriHelper.CreatePartUri(
                                    new Uri(string.Format("{0}.xml", queryParams.DataProvider.ID), UriKind.Relative));

                                // The metadata part is compressed, while the data part further
                                // down is stored uncompressed.
                                using (var metadataPartStream = outputPackage.CreatePart(metadataPartUri, RSDataTable.MetadataString, CompressionOption.Normal).GetStream())
                                using (XmlWriter metadataWriter = XmlWriter.Create(metadataPartStream, Utilities.GetDefaultXmlWriterSettings()))
                                {
                                    metadataWriter.WriteStartElement("metadata");
                                    metadataWriter.WriteElementString("dpID", Convert.ToString(queryParams.DataProvider.ID, CultureInfo.InvariantCulture));
                                    metadataWriter.WriteElementString("dpName", queryParams.DataProvider.Name);
                                    metadataWriter.WriteElementString("dpNameLocalized", queryParams.DataProvider.NameLocalized);

                                    var dataDataPartUri = PackUriHelper.CreatePartUri(
                                    new Uri(string.Format("{0}.dat", queryParams.DataProvider.ID), UriKind.Relative));

                                    // Write it to a temp file then copy so we reduce the amount of potential i/o lockup
                                    using (var dataPartStream = outputPackage.CreatePart(dataDataPartUri, RSDataTable.ExtractString, CompressionOption.NotCompressed).GetStream())
                                    {
                                        // metadataWriter is handed over while the metadata element
                                        // is still open, so anything the result manager writes
                                        // through it lands inside that element before
                                        // WriteEndElement.
                                        string tempDataPartFile = Common.TempFileStorage.GetFullTempFileName("tmp");
                                        DataProviderResultsManager.CopyResultToFile(queryParams, tempDataPartFile, metadataWriter);

                                        using (var dataPartFileStream = File.OpenRead(tempDataPartFile))
                                        {
                                            dataPartFileStream.CopyTo(dataPartStream);
                                        }
                                        File.Delete(tempDataPartFile);
                                    }

                                    metadataWriter.WriteEndElement();
                                }
                            }
                            else
                            {
                                var dataPartUri = PackUriHelper.CreatePartUri(
                                    new Uri(string.Format("{0}.xml", queryParams.DataProvider.ID), UriKind.Relative));

                                using (var dataPartStream = outputPackage.CreatePart(dataPartUri, RSDataTable.ContentString, CompressionOption.Normal).GetStream())
                                {
                                    // Older format: the result manager writes straight into the
                                    // package part with no temp file.
                                    DataProviderResultsManager.CopyResultToStream(queryParams, dataPartStream);
                                }
                            }
                        }

                        // Flushed before the package is disposed so all parts reach the file.
                        outputPackage.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Determines if any required parameters are missing for the given item. This is used by the client to
        /// determine if the necessary parameters have been provided or if additional parameter collection UX
        /// should be displayed.
        /// </summary>
        /// <param name="session">The request session.</param>
        /// <param name="dashboardId">The ID of the dashboard.</param>
        /// <param name="lockType">The type of item identified by the ID (i.e., Dashboard or Report).</param>
        /// <param name="parameters">The required parameters (can be null). Omitting this argument will
        /// cause the determination to be made based on the configured default parameter values only.</param>
        /// <param name="firstRequest">True is used to indicate if this is the first call that is being made to initiate
        /// the request.</param>
        /// <returns>True if required parameters are missing; otherwise, false.</returns>
        public static bool RequiredParametersMissing(ISession session, long dashboardId, ConfigLockType lockType, InputParameterPackage parameters, bool firstRequest = false)
        {
            // Runs the full resolution, including the access checks that throw, just to see
            // whether anything is missing; the built query parameters are discarded.
            ResolveItemParameters(
                session,
                dashboardId,
                lockType,
                out var missing,
                out var _,
                parameters,
                firstRequest);

            return missing.Any();
        }
     
        // Enumeration so that dashboards can be incrementally built without storing more than one data provider at a time in memory
        private static IEnumerable<IDataProviderResults> GetResultsInternal(
            ISession session,
            IEnumerable<DataProviderResultsManager.ExecuteResultParams> executeQueryParameters,
            CancellationToken cancellationToken,
            long loggingSequence = 0)
        {
            // Iterator: the trace write, the lock and every query run on first enumeration, not at
            // call time, and the lock is held between yields until the caller finishes or disposes
            // the enumerator.
            Trace.Write(LogLevel.Information, session, new LazyTraceMsg("Grabbing session export data lock..."));
            
            // Finally run the queries and put together the dashboard dddata xml
            lock (getExportDataLockObject(session))
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    yield break;
                }
                foreach (var queryParams in executeQueryParameters)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        yield break;
                    }

                    // Each provider's query runs only when the caller asks for the next element,
                    // so at most one provider's results are produced at a time.
                    queryParams.LoggingSequence = loggingSequence;
                    queryParams.CancellationToken = cancellationToken;
                    yield return DataProviderResultsManager.GetResult(queryParams);
                }
            }
        }

        private static bool ResolveItemParameters(
            ISession session,
            long itemID,
            ConfigLockType itemType,
            out List<DataProviderInputDefinitions> missingParams,
            out List<DataProviderResultsManager.ExecuteResultParams> executeQueryParameters,
            InputParameterPackage inputPackage = null,
            bool firstRequest = false)
        {
            var itemService = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IItemService>();
            var dataAccess = GetConfigDataAccess(session);
            var dpDataAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            var blobAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<ICoreAbsBlobAccess>();

            // Item access is verified first; the following data-visibility check is waived for
            // service accounts and managers/administrators.
            itemService.GuardVerifyUserCanAccess(session, itemID, itemType);

            // Need to make sure user has rights to access all the data of the item
            if (!session.User.IsServiceAccount &&
                !session.User.IsManagerOrAdministrator &&
                !dataAccess.CanUserViewItemData(itemID, session))
            {
                throw new InsufficientPrivilegeError(
                                Strings.GetString("STR_RS_NO_PRIV_TO_VIEW_ALL_DASHBOARD_DATA", itemID));
            }

            // Both lists are always created before any provider is examined, so callers can test
            // them whatever the return value.
            missingParams = new List<DataProviderInputDefinitions>();
            executeQueryParameters = new List<DataProviderResultsManager.ExecuteResultParams>();

            var dataProviders = new List<DataProviderTuple>(dataAccess.GetAllDataProvidersForItem(itemID));

            // If we don't have user supplied parameters, get them from the dashboard
            if (inputPackage is null || inputPackage.Count == 0)
            {
                // Stored defaults are gathered here only for dashboards with more than one
                // provider, so they can be consolidated; single-provider items and reports fall
                // through to per-provider defaults in ResolveDataProviderParameters.
                if (dataProviders.Count > 1 && itemType == ConfigLockType.Dashboard)
                {
                    var dashboard = Dashboard.FromID(session, itemID);
                    if (dashboard == null)
                    {
                        throw new ItemNotFoundError(itemType, itemID);
                    }

                    var parameters = new List<DataProviderInputDefinitions>(GetItemParametersDefinition(session, dashboard));

                    inputPackage = new InputParameterPackage();
                    // Only definitions carrying defaults go into the package; consolidated
                    // definitions land under provider ID -1.
                    foreach (var param in parameters)
                    {
                        if (param.Defaults.HasItems())
                        {
                            inputPackage[param.DataProviderID] = new InputParameterCollection(param.DataProviderID, param.Defaults);
                        }
                    }
                }
            }
            
            foreach (var tupleDataProvider in dataProviders)
            {
                IDataProvider dataProvider = tupleDataProvider.Item1;
                var currentProviderParams = new List<IInputParameter>();
                if (inputPackage != null)
                {
                    // Values addressed to this provider by its ID are taken as they stand.
                    if (inputPackage[dataProvider.ID] != null)
                    {
                        currentProviderParams.AddRange(inputPackage[dataProvider.ID]);
                    }

                    // Key -1 holds consolidated values whose IDs list, after the separator, the
                    // providers they apply to.
                    if (inputPackage.Contains(-1))
                    {
                        var config = new DataProviderConfiguration(
                            GetReportingDataSource(session),
                            dataProvider,
                            dataProvider.GetConfiguration(dpDataAccess, blobAccess));
                        // Only providers whose engine opts into consolidation pick up consolidated
                        // values.
                        if (QueryEngineManager.Get(dataProvider.QueryEngineID).ShouldTryToConsolidateParameters(config))
                        {
                            foreach (var param in inputPackage[-1])
                            {
                                // Example: "Region_:_12_:_15" splits into "Region", "12" and "15";
                                // providers 12 and 15 each receive a clone of the value renamed to
                                // "Region".
                                string[] inputDefinitions = param.ID.Split(new[] { ConsolidatedInputDefinitions.ParameterSeparator }, StringSplitOptions.RemoveEmptyEntries);
                                if (inputDefinitions.Any(p => p == dataProvider.ID.ToString()))
                                {
                                    currentProviderParams.Add(param.Clone(inputDefinitions[0]));
                                }
                            }
                        }
                    }
                }

                // See if every required parameter was provided
                if (!ResolveDataProviderParameters(session, dataProvider, itemID, out var definition, out var queryParam, currentProviderParams, firstRequest))
                {
                    // A provider with missing inputs is reported and skipped; the remaining
                    // providers are still resolved, so all missing inputs come back in one pass.
                    missingParams.Add(definition);
                    continue;
                }

                queryParam.ItemID = itemID;
                executeQueryParameters.Add(queryParam);
            }

            return !missingParams.Any();
        }

        internal static bool ResolveDataProviderParameters(
            ISession session,
            IDataProvider dataProvider,
            long itemID,
            out DataProviderInputDefinitions missingParams,
            out DataProviderResultsManager.ExecuteResultParams executeQueryParameter, 
            List<IInputParameter> inputValues = null,
            bool firstRequest = false)
        {
            string reportingDataSource = GetReportingDataSource(session);
            var engine = GuardGetQueryEngine(
                session,
                dataProvider.QueryEngineID,
                QueryEngineUserAccess.UseInQuery);
            var dpDataAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            var blobAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<ICoreAbsBlobAccess>();
            IConfigurationPropertyBag config = dataProvider.GetConfiguration(dpDataAccess, blobAccess);
            var dpConfig = new DataProviderConfiguration(reportingDataSource, dataProvider, config);

            if (inputValues == null)
            {
                inputValues = new List<IInputParameter>();
            }
            // Only supplied values that are non-null count as resolved. A supplied null still
            // blocks the default for that ID below, because defaults are filtered against every
            // supplied ID.
            HashSet<string> resolvedParameterIDs = new HashSet<string>(inputValues.Where(ip => ip.Value != null).Select(ip => ip.ID));

            // Figure out what we still need to apply for criteria - start by finding out
            // what all criteria we need to apply for this dashbard, in the proper order
            Func<InputDefinition, int> orderBy = id => id.DisplayOrder;
            // ToDictionary throws ArgumentException if the engine returns two definitions with the
            // same ID.
            Func<InputDefinition, string> keyBy = id => id.ID;
            Dictionary<string, InputDefinition> inputDefinitions =
                engine.GetInputDefinitions(session, dpConfig).OrderBy(orderBy).ToDictionary(keyBy);

            var unresolvedInputs = new List<InputDefinition>();

            // On a first request to an engine that always prompts, every input is reported as
            // unresolved, even ones that already have values, so the full prompt is shown.
            if (firstRequest && engine.AlwaysPromptForParameters(dpConfig) && inputDefinitions.HasItems())
            {
                unresolvedInputs = new List<InputDefinition>(inputDefinitions.Values.Select(o => o));
            }
            else
            {
                // Now get the maximum core set of the inputs, which should be
                // a combination of the defaults and user supplied
                var suppliedParameterIDs = new HashSet<string>(inputValues.Select(ip => ip.ID));
                // Defaults fill only IDs the caller did not supply, and defaults with a null or
                // empty-string value are dropped.
                foreach (var item in GetDefaultInputParameters(session, engine, dpConfig, itemID)
                    .Where(ip => !suppliedParameterIDs.Contains(ip.ID))
                    .ToList()
                    .Where(ip => ip.Value != null && Convert.ToString(ip.Value) != string.Empty))
                {
                    // For inputs restricted to their domain, the default is compared with each
                    // domain value's string form, trailing spaces trimmed; e.g. default "5"
                    // matches a domain value "5   " and takes that value. With no match, the
                    // default is skipped.
                    if (inputDefinitions.TryGetValue(item.ID, out var inputDefinition) && inputDefinition.ValuesDomain.HasItems() && inputDefinition.RestrictUserInputToDomain)
                    {
                        // Resolve the label to the value in the domain in case the value is hidden
                        var stringValue = Convert.ToString(item.Value);
                        LabeledValue value = inputDefinition.ValuesDomain.FirstOrDefault(lv => Convert.ToString(lv.Value).TrimEnd().Equals(stringValue));
                        // unable to resolve value to one in the value domain?  don't resolve, let the query engine handle the issues/invalid values
                        if (value.Equals(default(LabeledValue)))
                        {
                            continue;
                        }
                        else
                        {
                            item.Value = value.Value;
                        }
                    }

                    // An accepted default becomes a resolved input exactly like a supplied one.
                    inputValues.Add(item);
                    resolvedParameterIDs.Add(item.ID);
                }

                // A required input counts as missing only if nothing resolved it and its
                // definition has no default value of its own.
                unresolvedInputs = new List<InputDefinition>(inputDefinitions.Values.Where(o => o.InputRequired && 
                    !resolvedParameterIDs.Contains(o.ID) && (o.DefaultValue == null || o.DefaultValue.Value == null)));
            }

            // Report the inputs that could not be resolved
            if (!unresolvedInputs.Any())
            {
                missingParams = null;
            }
            else
            {
                // The report lists all of the provider's definitions, not just the missing ones,
                // with the values resolved so far as its defaults.
                missingParams = new DataProviderInputDefinitions(dataProvider.ID, dataProvider.NameLocalized, inputDefinitions.Values)
                {
                    HelpText = dataProvider.Description,
                    Defaults = inputValues
                };
            }

            // Built even when inputs are missing, so the out parameter is always set; callers
            // decide by the return value.
            executeQueryParameter = new DataProviderResultsManager.ExecuteResultParams()
            {
                Session = session,
                ReportingDataSource = reportingDataSource,
                Engine = engine,
                DataProvider = dataProvider,
                QueryParams = inputValues.ToArray(),
            };

            // Write all required inputs that we resolved
            if (Trace.IsTraceLevelEnabled(LogLevel.Trace, session))
            {
                writeTraceForResolvedValues(session, dataProvider, inputValues, unresolvedInputs);
            }

            return missingParams == null;
        }

        internal static DefaultInputParameters GetDefaultInputParameters(ISession session, IQueryEngine engine, DataProviderConfiguration dpConfig, long itemID)
        {
            // One GetColumnParams in DefaultParameters mode is reused; only ColumnID changes per
            // lookup.
            var defaultParams = new GetColumnParams()
            {
                ReportingDataSource = dpConfig.ReportingDataSource,
                DataProviderID = dpConfig.DataProvider.ID,
                Configuration = dpConfig.Configuration,
                ColumnMode = DataProviderColumnMode.DefaultParameters
            };

            var dpDataAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            var configDataAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<Meldanix.ReportingDashboards.IConfigDataAccess>();
            var defaults = new List<IInputParameter>();

            var inputDefinitions = engine.GetInputDefinitions(session, dpConfig);
            List<string> seenInputDefinitions = new List<string>();
            // Stored per-user values are looked up only for a real item; item 0 gets provider
            // defaults alone.
            if (itemID != 0)
            {
                var userDashboardCols = configDataAccess.GetDefaultParametersForUser(session.DataSourceName, dpConfig.DataProvider.ID, itemID, session.User.ID);

                // Look into user-specific column definitions
                if (userDashboardCols != null && userDashboardCols.HasItems())
                {
                    foreach (var userCol in userDashboardCols)
                    {
                        // Rows saved under provider -1 hold consolidated IDs; everything from the
                        // first separator on is cut, e.g. "Region_:_12_:_15" becomes "Region". The
                        // row's column ID is changed in place.
                        if (userCol.rptprovidernum == -1)
                        {
                            int index = userCol.rptcolumnid.IndexOf(ConsolidatedInputDefinitions.ParameterSeparator);
                            if (index >= 0)
                            {
                                userCol.rptcolumnid = userCol.rptcolumnid.Substring(0, index);
                            }
                        }
                        // not a valid column id for this data provider
                        if (inputDefinitions.FirstOrDefault(ri => ri.ID == userCol.rptcolumnid) == null)
                        {
                            continue;
                        }

                        // The ID is marked as seen before the column lookup, so even a stored
                        // value that fails conversion keeps the provider default for that ID out.
                        seenInputDefinitions.Add(userCol.rptcolumnid);
                        defaultParams.ColumnID = userCol.rptcolumnid;
                        if (engine.TryGetColumn(session, defaultParams, out IQueryColumn queryColumn))
                        {
                            var definition = queryColumn.GetInputDefinition();
                            if (definition is null)
                            {
                                var trace = new LazyTraceMsg(
                                  "Could not find InputDefinition for column name [{0}], ID [{1}], query engine [{2}]",
                                  queryColumn.NameLocalized, queryColumn.ColumnID, engine.Name);
                                Trace.Write(LogLevel.Warning, session, trace);
                            }
                            else
                            {
                                // String inputs take the stored text as is, empty included; other
                                // types are converted only when the text is non-empty and valid
                                // for the type, otherwise no value results.
                                object convertedValue = null;
                                // Ok, at this point, we know that the user has customized this default, and we need to produce
                                // the proper defaults to send it back
                                if (definition.DataType == InputDataType.String)
                                {
                                    convertedValue = userCol.columnalias;
                                }
                                else if (StringUtils.IsNotNullOrEmpty(userCol.columnalias) && Utilities.IsStringValidValue(definition.DataType, userCol.columnalias))
                                {
                                    convertedValue = Utilities.ConvertStringToValue(definition.DataType, userCol.columnalias);
                                }
                                if (convertedValue != null)
                                {
                                    // An empty value is dropped for string-typed columns but kept
                                    // for all other column types.
                                    if (queryColumn.ReportDataTypeCode != ReportDataTypeCode.String || !StringUtils.IsNullOrEmpty(Convert.ToString(convertedValue)))
                                    {
                                        // The logical and binary operators are decoded from the
                                        // stored row's flags.
                                        defaults.Add(new InputParameter(definition.ID, definition.DataType)
                                        {
                                            LogicalOperator = Utilities.GetLogicalOperator(userCol.flags),
                                            BinaryOperator = Utilities.GetBinaryOperator(userCol.flags),
                                            Value = convertedValue
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Look into the data provider-based definitions
            foreach (var queryColumns in dpConfig.DataProvider.GetInputColumns(dpDataAccess).OrderBy(o => o.Sequence))
            {
                // Provider input columns are walked in Sequence order, skipping any ID the user
                // already has a stored row for.
                if (seenInputDefinitions.Contains(queryColumns.ColumnID))
                {
                    continue;
                }

                defaultParams.ColumnID = queryColumns.ColumnID;
                // A provider default is used only when the engine knows the column and the column
                // gives a non-null value for its input definition.
                if (engine.TryGetColumn(session, defaultParams, out IQueryColumn queryColumn)
                    && queryColumns.TryGetValue(queryColumn.GetInputDefinition(), out var param)
                    && param.Value != null)
                {
                    if (queryColumn.ReportDataTypeCode != ReportDataTypeCode.String || !StringUtils.IsNullOrEmpty(Convert.ToString(param.Value)))
                    {
                        defaults.Add(param);
                    }
                }
            }

            // FromUserParameters is true when at least one stored row matched a defined input,
            // even if its value was dropped afterwards.
            return new DefaultInputParameters(defaults, seenInputDefinitions.Any());
        }

        private static long logDashboardDataAccess(ISession session, long dashboardID, IEnumerable<IDataProvider> dataProviders)
        {
            // Example: providers "Sales" (3) and "Costs" (8) are logged as "Sales [#3], Costs
            // [#8]"; the returned sequence is what the queries get stamped with.
            string dataProviderNames = string.Join(", ", dataProviders.Select(dp => string.Format("{0} [#{1}]", dp.Name, dp.ID)));
            return ExecutionLogEntry.Log(session, new RetrievedDataLogArgs(Strings.GetString("STR_RS_DATA_PROVIDERS"), dataProviderNames)
            {
                ItemID = dashboardID,
            }, null);
        }

        private static void writeTraceForResolvedValues(
            ISession session,
            IDataProvider dataProvider,
            IEnumerable<IInputParameter> resolvedValues,
            IEnumerable<InputDefinition> unresolvedInputs)
        {
            // Resolved values are listed sorted by ID, followed by the IDs of inputs that could
            // not be resolved.
            Trace.Write(LogLevel.Trace, session, new LazyTraceMsg("Resolved parameters for data provider {0}", dataProvider), 1);
            foreach (var param in resolvedValues.OrderBy(o => o.ID))
            {
                Trace.Write(LogLevel.Trace, session, new LazyTraceMsg("Parameter '{0}' = {1}", param.ID, param.Value), 1);
            }
            foreach (var param in unresolvedInputs.OrderBy(o => o.ID))
            {
                Trace.Write(LogLevel.Trace, session, new LazyTraceMsg("Unable to resolve parameter '{0}'", param.ID), 1);
            }
        }

        private static object getExportDataLockObject(ISession session)
        {
            // One plain object per session in module data; ExportItemDataImpl and
            // GetResultsInternal both lock it.
            return getModuleData(session, "$$session.exportdata-lockobj$$", () => new object());
        }

        /// <summary>
        /// Used to get data on the current session context on a per thread bases (does not cross thread domains).
        /// </summary>
        /// <typeparam name="T">The type of object stored in the cache </typeparam>
        /// <param name="session">The current session</param>
        /// <param name="key">Key to identify the cache element</param>
        /// <param name="defaultValueInit">Default value to init the cache element to if it does not exist</param>
        /// <returns>The cache element</returns>
        private static T getModuleData<T>(ISession session, string key, Func<T> defaultValueInit = null)
        {
            // Sessions that already implement ICoreAbsSession are used directly; others are
            // wrapped in a new CoreAbsSession on each call.
            return getModuleData<T>((session as ICoreAbsSession) ?? new CoreAbsSession(session), key, defaultValueInit);
        }

        private static T getModuleData<T>(ICoreAbsSession session, string key, Func<T> defaultValueInit = null)
        {
            var cache = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<ISessionCacheService>();
            // A fresh empty dictionary is passed as the default for a session that has no module
            // data yet.
            var moduleData = cache.GetItem<ModuleDictionary>(session, CAKey.ModuleData, ModuleDictionary.CreateNew());

            // Without a factory this is a plain read: a missing key gives null cast to T, which
            // throws NullReferenceException for a value type, so value-type reads in this class
            // pass a factory.
            if (defaultValueInit is null)
            {
                moduleData.TryGetValue(key, out object obj);
                return (T)obj;
            }

            // With a factory the value is created and stored on first read, so a read can also
            // write.
            return (T)moduleData.GetOrAdd(key, k => defaultValueInit());
        }

        /// <summary>
        /// Used to add or set data on the current session context on a per thread bases (does not cross thread domains).
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="key">Key to identify the cache element</param>
        /// <param name="value">The value to set in the cache</param>
        private static void setModuleData(ISession session, string key, object value)
        {
            setModuleData((session as ICoreAbsSession) ?? new CoreAbsSession(session), key, value);
        }

        /// <summary>
        /// Used to add or set data on the current session context on a per thread bases (does not cross thread domains).
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="key">Key to identify the cache element</param>
        /// <param name="value">The value to set in the cache</param>
        private static void setModuleData(ICoreAbsSession session, string key, object value)
        {
            var cache = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<ISessionCacheService>();
            var moduleData = cache.GetItem<ModuleDictionary>(session, CAKey.ModuleData, ModuleDictionary.CreateNew());
            // Last write wins for the key.
            moduleData.AddOrUpdate(key, value, (k, old) => value);
        }

        /// <summary>
        /// Used to remove an element in the session cache.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="key">Key to identify the cache element</param>
        /// <param name="disposeData">If true, dispose the item </param>
        /// <returns>True if it was removed; false otherwise</returns>
        private static bool removeModuleData(ISession session, string key, bool disposeData = true)
        {
            var cache = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<ISessionCacheService>();
            // Returns false when the session has no module dictionary or the key is absent;
            // nothing is created on this path.
            if (!cache.TryGetItem(new CoreAbsSession(session), CAKey.ModuleData, out ModuleDictionary moduleData))
            {
                // Nothing to remove
                return false;
            }

            if (!moduleData.TryRemove(key, out object removedData))
            {
                // Nothing was removed
                return false;
            }

            // Removed values are disposed by default, which is how RemoveAsyncState disposes an
            // async state.
            if (disposeData && removedData is IDisposable)
            {
                (removedData as IDisposable).Dispose();
            }

            return true;
        }

        private static T getModuleData<T>(string dataSource, string key, Func<T> defaultValueInit = null)
        {
            // Data-source counterpart of the session read: entries here are shared by every
            // session on the same data source.
            var cache = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataSourceCacheService>();
            var moduleData = cache.GetItem<ModuleDictionary>(dataSource, CAKey.ModuleData, ModuleDictionary.CreateNew());
            if (defaultValueInit is null)
            {
                moduleData.TryGetValue(key, out object obj);
                return (T)obj;
            }
            return (T)moduleData.GetOrAdd(key, k => defaultValueInit());
        }

        /// <summary>
        /// Used to add or set data on the current data source context (data source being associated with the context of the module).
        /// </summary>
        /// <param name="dataSource">The current data source</param>
        /// <param name="key">Key to identify the cache element</param>
        /// <param name="value">The value to set in the cache</param>
        private static void setModuleData(string dataSource, string key, object value)
        {
            var cache = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataSourceCacheService>();
            var moduleData = cache.GetItem<ModuleDictionary>(dataSource, CAKey.ModuleData, ModuleDictionary.CreateNew());
            moduleData.AddOrUpdate(key, value, (k, old) => value);
        }

        /// <summary>
        /// Used to remove an element out of the current data source cache (data source being associated with the context of the module).
        /// </summary>
        /// <param name="dataSource">The current data source</param>
        /// <param name="key">Key to identify the cache element</param>
        /// <param name="disposeData">If true, dispose the item </param>
        /// <returns>True if it was removed; false otherwise</returns>
        private static bool removeModuleData(string dataSource, string key, bool disposeData = true)
        {
            var cache = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataSourceCacheService>();
            // Same removal rules as the session version, applied to the data-source dictionary.
            if (!cache.TryGetItem(dataSource, CAKey.ModuleData, out ModuleDictionary moduleData))
            {
                // Nothing to remove
                return false;
            }

            if (!moduleData.TryRemove(key, out object removedData))
            {
                // Nothing was removed
                return false;
            }

            if (disposeData && removedData is IDisposable)
            {
                (removedData as IDisposable).Dispose();
            }

            return true;
        }

        private static IEnumerable<DataProviderInputDefinitions> ConsolidateParameters(IEnumerable<DataProviderInputDefinitions> inputDefinitions)
        {
            // Set once any input lists ReverseAutoFillSources; the consolidatability pass below
            // runs only then.
            bool anyParameterIsDependent = false;
            var dependentInputDefinitionsToDataProviders = new Dictionary<string, HashSet<long>>();
            var matchingInputDefinitions = new Dictionary<string, List<ConsolidatedInputDefinitions>>();
            var dataProviderInformation = new Dictionary<long, string>();
            var finalInputDefinitions = new Dictionary<long, List<InputDefinition>>();
            var dataProviderDefaultValues = new Dictionary<long, List<IInputParameter>>();
            var fromUserParameterLookup = new Dictionary<long, bool>();

            // Provider ID -1 is the pseudo-provider that collects merged inputs; it is yielded
            // only if something was merged into it.
            dataProviderInformation.Add(-1, Strings.GetString("STR_RS_CONSOLIDATED_PARAMETERS"));
            finalInputDefinitions.Add(-1, new List<InputDefinition>());
            dataProviderDefaultValues.Add(-1, new List<IInputParameter>());
            // Group inputs to consolidate, and keep track of which inputs are auto-filled by other inputs
            foreach (var dataProviderInputDefinition in inputDefinitions)
            {
                // Each provider's defaults are grouped by parameter ID so groups can pick out
                // their own.
                var defaultValueLookup = dataProviderInputDefinition.Defaults.ToLookup(ip => ip.ID);
                // Dictionary.Add throws if the same provider ID appears twice in the input.
                dataProviderInformation.Add(dataProviderInputDefinition.DataProviderID, dataProviderInputDefinition.DataProviderName);
                finalInputDefinitions.Add(dataProviderInputDefinition.DataProviderID, new List<InputDefinition>());
                dataProviderDefaultValues.Add(dataProviderInputDefinition.DataProviderID, new List<IInputParameter>());
                foreach (var input in dataProviderInputDefinition)
                {
                    foreach (var dependentInputDefinition in input.ReverseAutoFillSources)
                    {
                        // Builds a map from each name in ReverseAutoFillSources to the set of
                        // providers whose inputs list it.
                        anyParameterIsDependent = true;
                        HashSet<long> dependentDataProviderIDs;
                        if (dependentInputDefinitionsToDataProviders.TryGetValue(dependentInputDefinition, out dependentDataProviderIDs))
                        {
                            if (!dependentDataProviderIDs.Contains(dataProviderInputDefinition.DataProviderID))
                            {
                                dependentDataProviderIDs.Add(dataProviderInputDefinition.DataProviderID);
                            }
                        }
                        else
                        {
                            dependentDataProviderIDs = new HashSet<long>();
                            dependentDataProviderIDs.Add(dataProviderInputDefinition.DataProviderID);
                            dependentInputDefinitionsToDataProviders.Add(dependentInputDefinition, dependentDataProviderIDs);
                        }
                    }

                    // An input joins an existing group with its ID only if TryAddInputDefinition
                    // accepts it; otherwise a new group with the same ID is started.
                    if (matchingInputDefinitions.ContainsKey(input.ID))
                    {
                        bool added = false;
                        foreach (var consolidated in matchingInputDefinitions[input.ID])
                        {
                            // Try to add the input; TryAddInputDefinition returns false if they
                            // cannot be added, and so you'd need to a new consolidated input
                            if (consolidated.TryAddInputDefinition(dataProviderInputDefinition.DataProviderID, input))
                            {
                                added = true;
                                consolidated.AddDefaultValues(dataProviderInputDefinition.DataProviderID, defaultValueLookup);
                                consolidated.FromUserParameters = consolidated.FromUserParameters || dataProviderInputDefinition.FromUserParameters;
                                break;
                            }
                        }

                        // Rejected by every group with that ID, e.g. because its provider is
                        // already in each of them, so it starts a group of its own.
                        if (!added)
                        {
                            var cid = new ConsolidatedInputDefinitions(dataProviderInputDefinition.DataProviderID, input);
                            cid.AddDefaultValues(dataProviderInputDefinition.DataProviderID, defaultValueLookup);
                            cid.FromUserParameters = dataProviderInputDefinition.FromUserParameters;
                            matchingInputDefinitions[input.ID].Add(cid);
                        }
                    }
                    else
                    {
                        var definition = new List<ConsolidatedInputDefinitions>();
                        var cid = new ConsolidatedInputDefinitions(dataProviderInputDefinition.DataProviderID, input);
                        cid.AddDefaultValues(dataProviderInputDefinition.DataProviderID, defaultValueLookup);
                        cid.FromUserParameters = dataProviderInputDefinition.FromUserParameters;
                        definition.Add(cid);
                        matchingInputDefinitions.Add(input.ID, definition);
                    }
                }
            }

            // If some parameters are dependent on other parameters, determine if consolidated parameters can be used
            if (anyParameterIsDependent)
            {
                // A group whose ID some input lists in ReverseAutoFillSources stays merged only if
                // exactly the group's providers list it; e.g. a group of providers 3 and 8 where
                // only 3 lists it becomes unconsolidated.
                foreach (var ids in matchingInputDefinitions.Values)
                {
                    foreach (var consolidatedInputDef in ids)
                    {
                        if (dependentInputDefinitionsToDataProviders.ContainsKey(consolidatedInputDef.ID))
                        {
                            var dependentDataProviderIDs = dependentInputDefinitionsToDataProviders[consolidatedInputDef.ID];
                            List<long> dataProviderIdList = new List<long>(consolidatedInputDef.DataProviderIDs);
                            consolidatedInputDef.CanConsolidate = dependentDataProviderIDs.Count == dataProviderIdList.Count && dataProviderIdList.All(id => dependentDataProviderIDs.Contains(id));
                        }
                    }
                }
            }

            // Get each FINAL input definition, and assemble the mapping between data provider and definition
            foreach (var ids in matchingInputDefinitions.Values)
            {
                // A merged group returns one definition under -1 (or its single provider); an
                // unconsolidated group returns each provider's own definition.
                foreach (var consolidatedInputDef in ids)
                {
                    foreach (var item in consolidatedInputDef.GetInputDefinitions(dataProviderInformation))
                    {
                        finalInputDefinitions[item.Item1].Add(item.Item2);
                        // Defaults for -1 come from the first provider that recorded any for the
                        // group, renamed with the group suffix.
                        dataProviderDefaultValues[item.Item1].AddRange(consolidatedInputDef.GetDefaultValues(item.Item1));
                        // When several groups map to one provider, the last one processed decides
                        // its FromUserParameters.
                        fromUserParameterLookup[item.Item1] = consolidatedInputDef.FromUserParameters;
                    }
                }
            }

            foreach (var kvp in finalInputDefinitions)
            {
                // Providers left with no definitions, for instance because all their inputs merged
                // into -1, are not yielded.
                if (kvp.Value.Count != 0)
                {
                    yield return new DataProviderInputDefinitions(kvp.Key, dataProviderInformation[kvp.Key], kvp.Value)
                    {
                        Defaults = dataProviderDefaultValues[kvp.Key],
                        FromUserParameters = fromUserParameterLookup[kvp.Key]
                    };
                }
            }
        }

        internal static IConfigDataAccessLegacy GetConfigDataAccess(ISession session)
        {
            // Resolved from the service provider on each call, like the other services in this
            // class.
            return Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IConfigDataAccessLegacyProvider>().GetConfigDataAccessLegacy(session);
        }

        internal static IConfigDataAccessLegacy GetConfigDataAccess(string dataSourceName)
        {
            return Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IConfigDataAccessLegacyProvider>().GetConfigDataAccessLegacy(dataSourceName);
        }

        /// <summary>
        /// Helper method for incrementing semaphores for the module context in the cache
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="semaphoreID">Identifier for the semaphore element in the module cache</param>
        /// <param name="semaphoreMax">Number of semaphores the key can contain</param>
        /// <returns>True if there are semaphores left; False otherwise</returns>
        internal static bool IncreaseSimpleSemaphore(ICoreAbsSession session, string semaphoreID, int semaphoreMax)
        {
            // The counter is created with semaphoreMax on first use for this session and key;
            // later calls ignore semaphoreMax.
            SimpleSemaphore semaphore = getModuleData(session, semaphoreID, () => new SimpleSemaphore(semaphoreMax));
            return semaphore.Increase();
        }

        internal static bool IncreaseSimpleSemaphore(ISession session, string semaphoreID, int semaphoreMax)
        {
            SimpleSemaphore semaphore = getModuleData(session, semaphoreID, () => new SimpleSemaphore(semaphoreMax));
            return semaphore.Increase();
        }

        internal static void DecreaseSimpleSemaphore(ICoreAbsSession session, string semaphoreID)
        {
            // Without a factory the read returns null when no counter exists, and the decrease is
            // then skipped.
            SimpleSemaphore semaphore = getModuleData<SimpleSemaphore>(session, semaphoreID);
            semaphore?.Decrease();
        }

        internal static void DecreaseSimpleSemaphore(ISession session, string semaphoreID)
        {
            SimpleSemaphore semaphore = getModuleData<SimpleSemaphore>(session, semaphoreID);
            semaphore?.Decrease();
        }

        public static AsyncState GetAsyncState(ISession session, string id)
        {
            // Returns null for an unknown ID, otherwise whatever is stored under that key.
            return getModuleData<AsyncState>(session, id);
        }

        public static void SetAsyncState( AsyncState asyncState)
        {
            // Stored under the state's own session and StateID, replacing any earlier state with
            // the same ID.
            setModuleData(asyncState.Session, asyncState.StateID, asyncState);
        }

        public static void RemoveAsyncState( AsyncState asyncState)
        {
            // Removal disposes the state if it is disposable.
            removeModuleData( asyncState.Session, asyncState.StateID);
        }

        private class CallerThreadInfo
        {
            /// <summary>
            /// Snapshot of the constructing thread's identity helper, culture and UI culture.
            /// </summary>
            public CallerThreadInfo()
            {
                Identity = WindowsIdentityImpersonationHelper.Create();
                Culture = Thread.CurrentThread.CurrentCulture;
                UICulture = Thread.CurrentThread.CurrentUICulture;
            }

            public WindowsIdentityImpersonationHelper Identity { get; private set; }
            public CultureInfo Culture { get; private set; }
            public CultureInfo UICulture { get; private set; }
        }

        // Simple semaphore for tracking super basic things like how many asynchronous datasets are being retrieved
        internal class SimpleSemaphore
        {
            /// <summary>
            /// Capacity, fixed at construction.
            /// </summary>
            private readonly int max;
            /// <summary>
            /// Free slots, counting down from max to 0 as slots are taken.
            /// </summary>
            private long available;
            /// <summary>
            /// Every read and change of available happens under this lock; the Interlocked calls
            /// run inside it.
            /// </summary>
            private readonly object synclock = new object();

            public SimpleSemaphore(int max)
            {
                this.max = max;
                // Starts fully free; a max of 0 gives a counter that never grants a slot.
                available = max;
            }

            public long MaximumEntries => max;

            public long CurrentCount
            {
                get
                {
                    lock (synclock)
                    {
                        // Slots in use, e.g. max 5 with 2 free gives 3.
                        return max - Interlocked.Read(ref available);
                    }
                }
            }

            /// <summary>
            /// Increase the count of this semaphore, as long as there are available resources
            /// </summary>
            /// <returns>True if there are resources left, False otherwise</returns>
            /// <exception cref="InvalidOperationException"></exception>
            public bool Increase()
            {
                lock (synclock)
                {
                    // A negative free count throws InvalidOperationException.
                    if (available < 0)
                    {
                        throw new InvalidOperationException();
                    }
                    // Returns false without blocking when no slot is free; the export entry points
                    // turn that into ERR_MAX_CONCURRENT_REQUEST.
                    if (available == 0)
                    {
                        return false;
                    }
                    Interlocked.Decrement(ref available);
                    return true;
                }
            }

            public void Decrease()
            {
                lock (synclock)
                {
                    // Decreasing when all slots are already free throws InvalidOperationException,
                    // so each Decrease has to match an earlier successful Increase.
                    if (available >= max)
                    {
                        throw new InvalidOperationException();
                    }
                    Interlocked.Increment(ref available);
                }
            }

            public override string ToString()
            {
                // Shows free and max, e.g. "SimpleSemaphore, 3/5 Available)".
                return string.Format("SimpleSemaphore, {0}/{1} Available)", available, max);
            }
        }

        internal class ConsolidatedInputDefinitions
        {
            /// <summary>
            /// Joins a base ID and provider IDs in consolidated IDs; ResolveItemParameters and
            /// GetDefaultInputParameters split on the same text.
            /// </summary>
            public static string ParameterSeparator => "_:_";
            /// <summary>
            /// First provider of the group, reported as DataProviderID only while the group has a
            /// single member.
            /// </summary>
            private long _dataProviderID;
            /// <summary>
            /// One definition per provider ID in the group.
            /// </summary>
            private readonly Dictionary<long, InputDefinition> _inputDefinitions = new Dictionary<long, InputDefinition>();
            /// <summary>
            /// Defaults collected per provider ID, holding only those whose ID equals the group ID.
            /// </summary>
            private readonly Dictionary<long, List<IInputParameter>> _defaultValues = new Dictionary<long, List<IInputParameter>>();

            public ConsolidatedInputDefinitions(long dataProviderId, InputDefinition definition)
            {
                _inputDefinitions.Add(dataProviderId, definition);
                _dataProviderID = dataProviderId;
                // ID may change if more than one data provider is involved and the input definitions are combined
                ID = definition.ID;
                ReverseAutoFillSources = definition.ReverseAutoFillSources;
                // Groups start consolidatable; ConsolidateParameters may clear CanConsolidate
                // later.
                CanConsolidate = true;
            }

            public long Count => _inputDefinitions.Count;

            public string ID { get; private set; }

            /// <summary>
            /// -1 marks a merged group, e.g. a group of providers 3 and 8 reports -1, while a group
            /// of provider 3 alone reports 3.
            /// </summary>
            public long DataProviderID => Count == 1 ? _dataProviderID : -1;
            public IEnumerable<string> ReverseAutoFillSources { get; private set; }
            public bool CanConsolidate { get; set; }
            public IEnumerable<long> DataProviderIDs => _inputDefinitions.Keys;
            public bool FromUserParameters { get; set; }

            public bool TryAddInputDefinition(long dataProviderId, InputDefinition definition)
            {
                // A definition joins only if its provider is not in the group yet, its ID matches,
                // and its ReverseAutoFillSources match in the same order.
                if (_inputDefinitions.ContainsKey(dataProviderId) ||
                    definition.ID != ID ||
                    !definition.ReverseAutoFillSources.SequenceEqual(ReverseAutoFillSources))
                {
                    return false;
                }
                _inputDefinitions.Add(dataProviderId, definition);
                return true;
            }

            public IEnumerable<Tuple<long, InputDefinition>> GetInputDefinitions(Dictionary<long, string> dataProviderLookup)
            {
                if (!CanConsolidate)
                {
                    // An unconsolidated group hands back each provider's own definition unchanged.
                    return _inputDefinitions.Select(kvp => new Tuple<long, InputDefinition>(kvp.Key, kvp.Value));
                }

                var first = _inputDefinitions.First().Value;
                // The first member's definition is cloned and renamed with the suffix, e.g.
                // "Region" from providers 3 and 8 becomes "Region_:_3_:_8"; its
                // ReverseAutoFillSources get the same suffix.
                var definition = first.Clone(first.ID + GetIDSuffix());
                if (definition.ReverseAutoFillSources.HasItems())
                {
                    definition.ReverseAutoFillSources = definition.ReverseAutoFillSources.Select(source => source + GetIDSuffix());
                }
                // A merged definition takes the most restrictive settings across its members, and
                // the originating provider names are added to its help text.
                if (_inputDefinitions.Count > 1)
                {
                    var descriptionBuilder = new StringBuilder();
                    descriptionBuilder.AppendLine(Strings.GetString("STR_RS_ORIGINATING_DATA_PROVIDERS"));
                    foreach (var input in _inputDefinitions)
                    {
                        descriptionBuilder.AppendLine(dataProviderLookup[input.Key]);
                        UtilityMethods.UpdateSettingsMostRestrictive(definition, input.Value);
                    }
                    if (StringUtils.IsNullOrEmpty(definition.HelpText))
                    {
                        definition.HelpText = descriptionBuilder.ToString();
                    }
                    else
                    {
                        definition.HelpText = definition.HelpText + Environment.NewLine + Environment.NewLine +
                            descriptionBuilder.ToString();
                    }
                }

                // Returned under -1 for a merged group, or under the single provider's ID when
                // there is only one member.
                return new[] { new Tuple<long, InputDefinition>(DataProviderID, definition) };
            }

            public void AddDefaultValues(long dataProviderID, ILookup<string, IInputParameter> defaultValueLookup)
            {
                // Only defaults whose ID equals the group ID are kept; repeated calls for the same
                // provider append to its list.
                if (!defaultValueLookup.Contains(ID))
                {
                    return;
                }

                if (_defaultValues.TryGetValue(dataProviderID, out var parameters))
                {
                    parameters.AddRange(defaultValueLookup[ID]);
                }
                else
                {
                    parameters = new List<IInputParameter>(defaultValueLookup[ID]);
                    _defaultValues.Add(dataProviderID, parameters);
                }
            }

            public IEnumerable<IInputParameter> GetDefaultValues(long dataProviderID)
            {
                if (dataProviderID == -1)
                {
                    // For -1, only the first provider that recorded defaults is used, with each
                    // value cloned under the suffixed ID; an empty dictionary yields nothing.
                    var value = _defaultValues.FirstOrDefault().Value;
                    if (value != null)
                    {
                        // Need to edit the first defaults' id to suit
                        foreach (IInputParameter item in value)
                        {
                            yield return item.Clone(item.ID + GetIDSuffix());
                        }
                    }
                }
                else if (_defaultValues.ContainsKey(dataProviderID))
                {
                    foreach (var item in _defaultValues[dataProviderID])
                    {
                        yield return item;
                    }
                }
            }

            private string GetIDSuffix()
            {
                // A single-member group keeps its plain ID, so nothing is renamed.
                if (_inputDefinitions.Count == 1)
                {
                    return string.Empty;
                }
                return ParameterSeparator + string.Join(ParameterSeparator, _inputDefinitions.Keys.Select(id => id.ToString()));
            }
        }
    }
}
