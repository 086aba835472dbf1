/*
 * Runs user-written SQL, stored in an XML configuration, as a report data provider against either
 * the reporting data source or a configured external database. Each entry point first parses the
 * configuration XML through the lazily fetched SqlQueryXmlConfigProvider. It then either reads
 * metadata (display columns, input definitions, select-list domains) or executes the query through
 * GetDataReader. GetDataReader hands the parsed SQL to a visitor that turns each parameter
 * reference into a "?" token and appends the matching values, in order, to a bookmark list.
 * SQL-backed select lists are wrapped in SqlSelectListValues, whose query runs lazily and may be
 * shared through a per-data-source cache with optional time-based expiry. The
 * ISupportConfigurationImportExport members report the keytypetable, doctype, externaldbconfig and
 * rptselectlist ids a configuration references, and rewrite them when those objects are remapped.
 */
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Internal;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Data;
using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Interfaces;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Core.ReportServices.QueryEngines.Implementations;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.Enumerations;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Providers.SqlQueryEngine;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using Meldanix.ReportingDashboards.Shared.SqlQueryEngine;
using Meldanix.ReportingDashboards.Shared.Structs;
using Meldanix.Types;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Text;
using System.Threading;
using Guard = Meldanix.Common.Guard;
using Schema = FenteLor;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal
{
    /// <summary>
    /// The row data comes from GenerateExecuteResults, GeneratePreviewResults and
    /// ExecuteQueryCountImpl, which override hooks of InMemoryQueryEngine. The rest of the class
    /// answers metadata, validation, caching and import/export questions about the SQL
    /// configuration.
    /// </summary>
    internal class SqlQueryEngine : InMemoryQueryEngine, ISupportConfigurationImportExport
    {
        #region Constants

        /// <summary>
        /// Upper bound used by ExecuteQueryCountImpl. Reading stops as soon as the count passes
        /// this value, so a query that returns 1001 or more rows reports -1 instead of a count.
        /// </summary>
        private const int MAX_ROW_COUNT_CURSOR = 1000;

        #endregion Constants

        #region Members

        /// <summary>
        /// Backing field for SqlQueryXmlConfigProvider. It starts null and is filled on first
        /// access.
        /// </summary>
        private ISqlQueryXmlConfigProvider _sqlQueryXmlConfigProvider = null;

        #endregion

        #region Properties
        /// <summary>
        /// Fetches the provider from the service container the first time it is needed and reuses
        /// it after that. The null check takes no lock, so concurrent first calls may each resolve
        /// the service, and the last assignment is the one kept.
        /// </summary>
        private ISqlQueryXmlConfigProvider SqlQueryXmlConfigProvider
        {
            get
            {
                if (_sqlQueryXmlConfigProvider == null)
                {
                    _sqlQueryXmlConfigProvider = ReportingDashboardsProvider.GetRequiredService<ISqlQueryXmlConfigProvider>();
                }
                return _sqlQueryXmlConfigProvider;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Lets a derived engine register under its own guid while staying in the ReportServices
        /// catalog.
        /// </summary>
        protected SqlQueryEngine(Guid guid)
            : base(QueryEngineCatalog.ReportServices, guid)
        {
        }

        /// <summary>
        /// Default constructor, which registers the engine under the built-in
        /// Constants.SqlQueryEngineID.
        /// </summary>
        internal SqlQueryEngine()
            : base(QueryEngineCatalog.ReportServices, Constants.SqlQueryEngineID)
        {
        }

        #endregion Constructors

        #region Properties

        public override string Name => Strings.GetString("STR_RS_CUSTOM_SQL_QUERY");
        public override string HelpText => Strings.GetString("STR_RS_CUSTOM_SQL_QUERY_ENGINE_HELPTEXT");

        #endregion Properties

        /// <summary>
        /// Returns true only when the "ExternalDatabaseId" key exists and its value is not 0. For
        /// example, a missing key gives false, 0 gives false, and 7 gives true. Callers use this
        /// check before calling GetExternalDatabaseId, because that method returns -1 for a missing
        /// key and -1 would count as "external" if it were ever stored.
        /// </summary>
        protected internal bool IsUsingAnExternalDatabase(IConfigurationPropertyBag config)
        {
            if (!config.ContainsKey("ExternalDatabaseId"))
                return false;

            return ConfigurationPropertyBagService.Get<long>(config, "ExternalDatabaseId") != 0;
        }

        /// <summary>
        /// Reads the "AlwaysPrompt" flag straight from the provider's configuration bag.
        /// </summary>
        public override bool AlwaysPromptForParameters(Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config)
        {
            return ConfigurationPropertyBagService.Get<bool>(config.Configuration, "AlwaysPrompt");
        }

        /// <summary>
        /// Reads the "ConsolidateParameters" flag straight from the provider's configuration bag.
        /// </summary>
        public override bool ShouldTryToConsolidateParameters(Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config)
        {
            return ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ConsolidateParameters");
        }

        /// <summary>
        /// Returns the stored id, or -1 when the key is absent. Unlike IsUsingAnExternalDatabase,
        /// it does not treat 0 specially, so callers check that method first.
        /// </summary>
        protected internal long GetExternalDatabaseId(IConfigurationPropertyBag config)
        {
            if (ConfigurationPropertyBagService.TryGet(config, "ExternalDatabaseId", out long externalDatabaseId))
                return externalDatabaseId;
            return -1;
        }

        /// <summary>
        /// A data source counts as licensed only if its LicenseManager reports the checked
        /// ProductType as licensed. On success, message is null. On failure, message is a localized
        /// text that includes the data source name.
        /// </summary>
        public override bool IsLicensed(string dataSource, out string message)
        {
            LicenseManager manager = LicenseManager.GetLicenseManager(dataSource);
            if (manager.IsProductLicensed(ProductType.Polaris))
            {
                message = null;
                return true;
            }

            message = Strings.GetString("STR_RS_DATASOURCE_NOT_LICENSED_FOR_DASHBOARDS", dataSource);
            return false;
        }

        /// <summary>
        /// When the requested access matches the View|Author mask under IsFlagSet, the session must
        /// hold at least one of the two manage privileges. Otherwise the call is refused with a
        /// localized message.
        /// </summary>
        public override bool CheckUserAccess(ISession session, string dataSource, Meldanix.ReportingDashboards.QueryEngines.QueryEngineUserAccess access, out string message)
        {
            if (access.IsFlagSet(Meldanix.ReportingDashboards.QueryEngines.QueryEngineUserAccess.View | Meldanix.ReportingDashboards.QueryEngines.QueryEngineUserAccess.Author))
            {
                ProductPrivilegeFlags privs = ReportServices.Module.GetProductPrivilege(session);
                if (!privs.HasFlag(ProductPrivilegeFlags.MANAGE_POLARIS_DASHBOARD) && !privs.HasFlag(ProductPrivilegeFlags.MANAGE_POLARIS_DATAPROVIDERS))
                {
                    message = Strings.GetString("STR_RS_NEED_PERMISSION_TO_AUTHOR");
                    return false;
                }
            }
            message = null;

            // After the privilege check, the message is cleared. A request that IsFlagSet reports
            // as matching the all-bits mask (~0) is then refused with a null message. Any other
            // request is allowed.
            if (access.IsFlagSet((Meldanix.ReportingDashboards.QueryEngines.QueryEngineUserAccess)~0))
                return false;

            return true;
        }

        /// <summary>
        /// This is an iterator, so the configuration is parsed only when enumeration starts.
        /// Deprecated display columns are skipped here, although TryGetColumn can still find them
        /// by id.
        /// </summary>
        public override IEnumerable<QueryColumn> GetAllDisplayColumns(ISession session, Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config)
        {
            ISqlQueryXmlConfig sqlXmlConfig =
                SqlQueryXmlConfigProvider.CreateSqlQueryXmlConfig(config.Configuration.GetXmlDocument());

            foreach (IDisplayColumn col in sqlXmlConfig.DisplayColumns)
            {
                if (!col.IsDeprecated)
                    yield return CreateQueryColumn(col);
            }
        }

        public override IEnumerable<InputDefinition> GetInputDefinitions(ISession session, Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config)
        {
            // Passing null for inputRequired lets each parameter's own RequireInput setting decide
            // whether input is required.
            var sqlXmlConfig = SqlQueryXmlConfigProvider.CreateSqlQueryXmlConfig(config.Configuration.GetXmlDocument());

            return GetInputDefinitions(session, config.DataProvider.ID, sqlXmlConfig, config.Configuration, null);
        }

        public override IEnumerable<InputDefinition> GetConfigurationInputDefinitions(ISession session, Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config)
        {
            // Same as GetInputDefinitions: the configuration is parsed fresh and inputRequired is
            // left null.
            var sqlXmlConfig = SqlQueryXmlConfigProvider.CreateSqlQueryXmlConfig(config.Configuration.GetXmlDocument());

            return GetInputDefinitions(session, config.DataProvider.ID, sqlXmlConfig, config.Configuration, null);
        }

        /// <summary>
        /// Yields one InputDefinition per declared input parameter, in declaration order. A
        /// non-null inputRequired replaces every parameter's RequireInput: CreateQueryColumn passes
        /// true and the procedure visitor passes false. Each definition may execute its SQL select
        /// list, so enumerating this sequence can hit the database once per parameter.
        /// </summary>
        internal IEnumerable<InputDefinition> GetInputDefinitions(ISession session, long dataProviderID, ISqlQueryXmlConfig sqlXmlConfig, IConfigurationPropertyBag config, bool? inputRequired)
        {
            string dataSourceName = session.DataSourceName;

            foreach (var paramDef in sqlXmlConfig.InputParameters)
            {
                InputDefinition inputDef = CreateInputDefinition(session, dataSourceName, dataProviderID, paramDef,
                    sqlXmlConfig, config, inputRequired);
                yield return inputDef;
            }
        }

        /// <summary>
        /// In DisplayColumn mode, args.ColumnID is matched against display columns. In any other
        /// mode it is treated as an input parameter symbol and returns a column that carries a full
        /// input definition. The method returns false, with column null, when nothing matches.
        /// </summary>
        public override bool TryGetColumn(ISession session, Meldanix.ReportingDashboards.QueryEngines.GetColumnParams args, out QueryColumn column)
        {
            column = null;

            var sqlXmlConfig = SqlQueryXmlConfigProvider.CreateSqlQueryXmlConfig(
                args.Configuration.GetXmlDocument());

            if (args.ColumnMode == DataProviderColumnMode.DisplayColumn)
            {
                IDisplayColumn col = sqlXmlConfig.FindDisplayColumn(args.ColumnID);
                if (col != null)
                    column = CreateQueryColumn(col);
            }
            else
            {
                IParameterDefinition inputParam = sqlXmlConfig.FindInputParameter(args.ColumnID);
                if (inputParam != null)
                    column = CreateQueryColumn(session, session.DataSourceName, args.DataProviderID, inputParam, sqlXmlConfig,args.Configuration);
            }

            return column != null;
        }

        /// <summary>
        /// Builds the value domain for one input parameter. An undeclared symbol throws a
        /// DataProviderConfigurationError. A select list that cannot be resolved only writes a
        /// trace message and yields an empty domain.
        /// </summary>
        public override IEnumerable<LabeledValue> GetColumnDomainValues(ISession session, Meldanix.ReportingDashboards.QueryEngines.GetColumnParams args)
        {
            var sqlXmlConfig = SqlQueryXmlConfigProvider.CreateSqlQueryXmlConfig(
                args.Configuration.GetXmlDocument());

            IParameterDefinition paramDef = sqlXmlConfig.FindInputParameter(args.ColumnID);
            if (paramDef == null)
                throw new DataProviderConfigurationError(Strings.GetString("STR_RS_INPUT_PARAM_SYMBOL_NOT_DEFINED_IN_DATAPROVIDER", args.DataProviderID, args.ColumnID), null);

            ISelectList selectList = FindSelectList(session.DataSourceName, sqlXmlConfig, paramDef);
            if (selectList == null)
            {
                Module.Trace.Write(LogLevel.Trace, session, new LazyTraceMsg("Select list '{0}' (ID '{1}') was not found in the configuration for Data Provider [{2}]", new object[] { paramDef.SelectListName, paramDef.SelectListID, args.DataProviderID }));
                return Enumerable.Empty<LabeledValue>();
            }

            // SQL-backed lists are executed with the caller's DynamicParameters, so a list query
            // that references other inputs sees the values currently entered. Static lists return
            // their stored items.
            if (selectList.Source == SelectListSource.SQL)
                return GetSqlSelectListValues(session, session.DataSourceName, sqlXmlConfig, selectList.SelectSql, paramDef.DataType, args.DataProviderID, args.Configuration, args.DynamicParameters);

            return from o in selectList.Items
                   select new LabeledValue(o.Label, o.Value);
        }

        /// <summary>
        /// Display columns carry no input definition, so their localized name falls back to the
        /// column id and their help text is empty.
        /// </summary>
        private static QueryColumn CreateQueryColumn(IDisplayColumn dcol)
        {
            return new QueryColumnImpl(dcol.DataType, dcol.ColumnID);
        }

        /// <summary>
        /// The input definition built here is always marked as requiring input, whatever
        /// RequireInput says, because true is passed for inputRequired.
        /// </summary>
        private QueryColumn CreateQueryColumn(ISession session, string dataSourceName, long dataProviderID,
            IParameterDefinition paramDef, ISqlQueryXmlConfig sqlXmlConfig, IConfigurationPropertyBag config)
        {
            InputDefinition inputDef = CreateInputDefinition(session, dataSourceName, dataProviderID, paramDef, sqlXmlConfig, config, true);

            return new QueryColumnImpl(ReportDataTypeCodeService.GetReportDataTypeCode(paramDef.DataType), paramDef.Symbol, inputDef);
        }

        /// <summary>
        /// A SelectListID of 0 means the list is defined inside this configuration and is found by
        /// name. Any other id refers to a global select list, which is looked up in the data
        /// source.
        /// </summary>
        private static ISelectList FindSelectList(string dataSourceName, ISqlQueryXmlConfig sqlXmlConfig, IParameterDefinition paramDef)
        {
            if (paramDef.SelectListID == 0)
                return sqlXmlConfig.FindSelectList(paramDef.SelectListName);
            else
                return FindGlobalSelectList(dataSourceName, paramDef.SelectListID);
        }

        /// <summary>
        /// Loads the global list record by id and builds an ISelectList from its Xml and Name. The
        /// record's ID and Flags are then copied onto it, since the built list only receives Xml
        /// and Name. Returns null when no global list has that id.
        /// </summary>
        private static ISelectList FindGlobalSelectList(string dataSourceName, long id)
        {
            IGlobalSelectList gsl = ReportingDashboardsProvider.GetRequiredService<IGlobalSelectListProvider>().GetGlobalSelectListByID(dataSourceName, id);
            if (gsl != null)
            {
                ISelectList singleSelectList = ReportingDashboardsProvider.GetRequiredService<Meldanix.ReportingDashboards.Shared.Providers.SqlQueryEngine.ISelectListProvider>().CreateGlobalSelectList(gsl.Xml, gsl.Name);
                singleSelectList.ID = gsl.ID;
                singleSelectList.Flags = gsl.Flags;
                return singleSelectList;
            }
            return null;
        }

        /// <summary>
        /// Copies the parameter's settings into an InputDefinition. MaxLength is 255 for VarChar
        /// and 0 for every other type. Multiple instances are always disabled.
        /// </summary>
        private InputDefinition CreateInputDefinition(ISession session, string dataSourceName, long dataProviderID, IParameterDefinition paramDef,
            ISqlQueryXmlConfig sqlXmlConfig, IConfigurationPropertyBag config, bool? inputRequired)
        {
            var inputDef = new InputDefinition(paramDef.Symbol, paramDef.DataType)
            {
                EnableMultipleInstances = false,
                AllowMultipleSelections = paramDef.AllowMultipleSelections,
                PromptForValuesDomain = paramDef.PromptForValuesDomain,
                AllowSelectibleLogicalOperator = paramDef.AllowRuntimeOperator,
                Caption = paramDef.Caption,
                HelpText = paramDef.HelpText,
                InputRequired = inputRequired ?? paramDef.RequireInput,
                DisplayOrder = paramDef.DisplayOrder,
                RestrictUserInputToDomain = paramDef.RestrictUserInputToSelectList,
                MaxLength = (paramDef.DataType == InputDataType.VarChar) ? 255 : 0,
            };

            // Chooses the operator set only when runtime operators are allowed. Multi-select gets
            // ComparisonOperators. A single VarChar with AllowLikeOperator gets comparison plus
            // Contains, StartsWith and EndsWith. Everything else gets ComparisonOnly. When runtime
            // operators are not allowed, LogicalOperatorSet is left at its default.
            if (inputDef.AllowSelectibleLogicalOperator)
            {
                if (inputDef.AllowMultipleSelections)
                    inputDef.LogicalOperatorSet = Meldanix.Common.Core.ReportServices.Flags.LogicalOperatorFlags.ComparisonOperators;
                else if (paramDef.DataType == InputDataType.VarChar && paramDef.AllowLikeOperator)
                    inputDef.LogicalOperatorSet = Meldanix.Common.Core.ReportServices.Flags.LogicalOperatorFlags.ComparisonOnly | Meldanix.Common.Core.ReportServices.Flags.LogicalOperatorFlags.Contains | Meldanix.Common.Core.ReportServices.Flags.LogicalOperatorFlags.StartsWith | Meldanix.Common.Core.ReportServices.Flags.LogicalOperatorFlags.EndsWith;
                else
                    inputDef.LogicalOperatorSet = Meldanix.Common.Core.ReportServices.Flags.LogicalOperatorFlags.ComparisonOnly;
            }

            // With no resolvable select list, the definition has no value domain from here. For a
            // static list, the items are projected lazily into LabeledValue pairs.
            ISelectList selectList = FindSelectList(dataSourceName, sqlXmlConfig, paramDef);
            if (selectList != null)
            {
                if (selectList.Source != SelectListSource.SQL)
                {
                    inputDef.ValuesDomain = from o in selectList.Items
                                            select new LabeledValue(o.Label, o.Value);
                }
                else
                {
                    // find reverse AutoFill sources for valid SQL select lists
                    inputDef.ReverseAutoFillSources = selectList.ReverseAutoFillSources;

                    // If no reverse refreshes were found, then (and only then) attempt to execute the query
                    if (!selectList.ReverseAutoFillSources.Any())
                    {
                        // Runs the list query with no inputs. Any parameter the list SQL
                        // references is then bound as null instead of failing, because
                        // GetSqlSelectListValues switches on null substitution when the input
                        // array is empty.
                        inputDef.ValuesDomain = GetSqlSelectListValues(session, dataSourceName, sqlXmlConfig, selectList.SelectSql, paramDef.DataType, dataProviderID, config, new InputParameter[0]);
                    }
                }
                // The "All" entry is prepended only for lists that restrict input and do not
                // require it. Its value comes from Utilities.GetValueThatMeansAllValues for the
                // parameter's data type. The Concat is lazy, so any SQL-backed values behind it
                // are still not fetched until the domain is enumerated.
                if (paramDef.RestrictUserInputToSelectList && !paramDef.RequireInput)
                {
                    // add "All" entry, unknown to user (ie. not in select list)
                    object value = Utilities.GetValueThatMeansAllValues(paramDef.DataType);
                    var allItem = new LabeledValue(Strings.GetString("STR_RC_OPTION_ALL"), value);

                    inputDef.ValuesDomain = allItem.AsEnumerable().Concat(inputDef.ValuesDomain);
                }
            }

            return inputDef;
        }

        /// <summary>
        /// Returns a lazily executed sequence of label/value pairs for a select-list query. The
        /// parent configuration is cloned and then re-parsed with selectSql as its text, so the
        /// list query can use the parent's parameter and select-list definitions without changing
        /// the parent.
        /// </summary>
        protected IEnumerable<LabeledValue> GetSqlSelectListValues(ISession session, string dataSourceName, ISqlQueryXmlConfig parentConfig, string selectSql, InputDataType dataType, long dataProviderID, IConfigurationPropertyBag config, IInputParameter[] dynamicParams = null)
        {
            // create local copy of outer query sql config; isolates references to sub-queries
            ISqlQueryXmlConfig sqlXmlConfig = parentConfig.Clone();

            // set select list ID retriever (for nested reference functions within sub-queries)
            sqlXmlConfig.SelectListFinder = (id) => FindGlobalSelectList(session.DataSourceName, id);

            // intentionally overwrite raw text with select query sql and parse it
            sqlXmlConfig.RawSqlText = selectSql;
            // Parse must run after RawSqlText is replaced and before the visitor is built.
            // Otherwise InputParameters and the parameterized SQL would still describe the outer
            // query.
            sqlXmlConfig.Parse();

            // Null or empty dynamicParams switches the visitor into null mode. In that mode an
            // unsupplied parameter is skipped or valued as null instead of raising an error, which
            // lets a list be built before the user has entered anything.
            var missingParametersForValueList = dynamicParams == null || !dynamicParams.HasItems();
            dynamicParams = dynamicParams ?? Meldanix.Common.Core.ReportServices.InputParameter.EmptyParams;

            var visitor = new ParameterizedSqlVisitor(dataSourceName, session, this, dynamicParams, sqlXmlConfig, missingParametersForValueList, dataProviderID, config);
            // A null result from GetParameterizedSql becomes an empty string, and the text is
            // trimmed so that it makes a stable cache key.
            string parameterizedSql = (sqlXmlConfig.GetParameterizedSql(visitor) ?? string.Empty).Trim();

            SqlSelectListValues select;
            // A list whose SQL declares input parameters gets a new, uncached wrapper, because its
            // result depends on values that are not part of the query text. A parameterless list
            // goes through GetCached, keyed by culture and SQL text, plus the external database id
            // when one is used. In every branch the query runs only when the result is first
            // enumerated or counted.
            if (IsUsingAnExternalDatabase(config))
            {
                if (sqlXmlConfig.InputParameters.Any())
                {
                    var operation = new CompiledOperation(parameterizedSql, visitor.ParameterValuesBookmarks);
                    select = new SqlSelectListValues(dataSourceName, GetExternalDatabaseId(config), dataProviderID, operation, dataType, session);
                }
                else
                {
                    select = SqlSelectListValues.GetCached(dataSourceName, GetExternalDatabaseId(config), dataProviderID, parameterizedSql, dataType, session);
                }
            }
            else if (sqlXmlConfig.InputParameters.Any())
            {
                var operation = new CompiledOperation(parameterizedSql, visitor.ParameterValuesBookmarks);
                select = new SqlSelectListValues(dataSourceName, operation, dataType, session);
            }
            else
            {
                select = SqlSelectListValues.GetCached(dataSourceName, parameterizedSql, dataType, session);
            }
            return select;
        }

        public override void OnInitNewConfiguration(ISession session, Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config)
        {
            // Seeds a new provider with an empty SqlQuery element, so later parsing always has a
            // root to work on.
            config.Configuration.Xml = "<SqlQuery obversion=\"13.1\"/>";
        }

        /// <summary>
        /// Validates the configuration, then starts a one-row preview and advances it once so that
        /// the SQL actually executes during save. Database or parameter errors are therefore thrown
        /// at save time. The fetched row itself is discarded, and the using block disposes the
        /// enumerator and, with it, the reader.
        /// </summary>
        public override void OnSavingConfiguration(ISession session, Meldanix.ReportingDashboards.Configuration.DataProviderConfigurationEx config)
        {
            GuardValidateConfiguration(config);
            using (IEnumerator<IRDDataRow> dataCursor = GetPreviewData(session, new Meldanix.ReportingDashboards.QueryEngines.ExecuteQueryParams(config.ReportingDataSource, config.DataProvider, config.Configuration) { QueryRowLimit = 1L }).GetEnumerator())
            {
                dataCursor.MoveNext();
            }
        }

        /// <summary>
        /// Collects every configuration problem into one message instead of stopping at the first
        /// one: missing SQL text, duplicate display column ids, positioned display columns that are
        /// missing or deprecated, and duplicate parameter symbols. If anything was found, a
        /// localized header is inserted at the front and a MeldanixException with code
        /// VALIDATE_CONFIGURATION is thrown.
        /// </summary>
        private static void GuardValidateConfiguration(Meldanix.ReportingDashboards.Configuration.DataProviderConfigurationEx config)
        {
            StringBuilder validationErrors = new StringBuilder();

            ISqlQueryXmlConfig sqlXmlConfig =
                ReportingDashboardsProvider.GetRequiredService<ISqlQueryXmlConfigProvider>().CreateSqlQueryXmlConfig(config.Configuration.GetXmlDocument());

            if (string.IsNullOrEmpty(sqlXmlConfig.RawSqlText))
                validationErrors.AppendLine(Strings.GetString("STR_RS_NO_SQL_QUERY_WAS_PROVIDED"));

            if (!sqlXmlConfig.DisplayColumns.IsDistinct(o => o.ColumnID))
                validationErrors.AppendLine(Strings.GetString("STR_RS_DISPLAY_COLUMN_NAMES_MUST_BE_UNIQUE"));

            foreach (var posColumn in config.DisplayColumns)
            {
                IDisplayColumn foundColumn = sqlXmlConfig.FindDisplayColumn(posColumn.ColumnID);
                if (foundColumn == null || foundColumn.IsDeprecated)
                    validationErrors.AppendFormat(Strings.GetString("STR_RS_DISPLAY_COLUMN_NAME_DOES_NOT_EXIST"), posColumn.ColumnID, Environment.NewLine);
            }

            if (!sqlXmlConfig.InputParameters.IsDistinct(o => o.Symbol))
                validationErrors.AppendLine(Strings.GetString("STR_RS_INPUT_PARAMETER_SYMBOL_MUST_BE_UNIQUE"));
            // Each symbol is also passed to InputDefinition.GuardValidateID, which applies the
            // input-id rules separately from the message collection above.
            foreach (var paramDef in sqlXmlConfig.InputParameters)
            {
                InputDefinition.GuardValidateID(paramDef.Symbol);
            }

            if (validationErrors.Length > 0)
            {
                validationErrors.Insert(0, Strings.GetString("STR_RS_DATA_PROVIDER_CONFIG_CONTAINS_FOLLOWING_ERRORS"));
                throw new MeldanixException(validationErrors.ToString(), "VALIDATE_CONFIGURATION");
            }
        }

        /// <summary>
        /// Results are cached per server session only when the SQL has no macros and no input
        /// parameters. If either is present, results may differ from one execution to the next, so
        /// caching is disabled.
        /// </summary>
        public override DataProviderCachingOption GetCachingOption(ISession session, Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config)
        {
            var sqlXmlConfig = SqlQueryXmlConfigProvider.CreateSqlQueryXmlConfig(
                config.Configuration.GetXmlDocument());

            if (sqlXmlConfig.MacroReferences.Any() || sqlXmlConfig.InputParameters.Any())
                return DataProviderCachingOption.Disabled;
            else
                return DataProviderCachingOption.ServerSession;
        }

        /// <summary>
        /// Counts rows by reading forward through the result. It returns -1 when no reader is
        /// produced or when the count passes MAX_ROW_COUNT_CURSOR. For example, 250 rows returns
        /// 250, while the 1001st successful Read returns -1 right away. Missing parameters are
        /// bound as nulls, as in preview.
        /// </summary>
        protected override long ExecuteQueryCountImpl(ISession session, Meldanix.ReportingDashboards.QueryEngines.ExecuteQueryParams args)
        {
            using (IDataReader reader = GetDataReader(session, args.ReportingDataSource, args.DataProvider.ID, args.Configuration, args.DynamicParameters, true))
            {
                if (reader == null)
                    return -1;

                int count = 0;
                while (reader.Read())
                {
                    if (++count > MAX_ROW_COUNT_CURSOR)
                        return -1;
                }

                return count;
            }
        }

        /// <summary>
        /// This is an iterator: the reader opens on the first MoveNext and is disposed when
        /// enumeration ends or the enumerator is disposed. Execution passes false for null
        /// substitution, so a referenced parameter with no supplied value throws instead of being
        /// bound as null.
        /// </summary>
        protected override IEnumerable<IRDDataRow> GenerateExecuteResults(ISession session, Meldanix.ReportingDashboards.QueryEngines.ExecuteQueryParams args)
        {
            using (IDataReader reader = GetDataReader(session,args.ReportingDataSource, args.DataProvider.ID, args.Configuration, args.DynamicParameters, false))
            {
                if (reader == null)
                    yield break;

                foreach (var r in ProcessDataReader(session, reader, args))
                    yield return r;
            }

        }

        /// <summary>
        /// Same as execution, except that missing parameters are bound as nulls so that a preview
        /// can run before every input is filled in.
        /// </summary>
        protected override IEnumerable<IRDDataRow> GeneratePreviewResults(ISession session, Meldanix.ReportingDashboards.QueryEngines.ExecuteQueryParams args)
        {
            using (IDataReader reader = GetDataReader(session,args.ReportingDataSource, args.DataProvider.ID, args.Configuration, args.DynamicParameters, true))
            {
                if (reader == null)
                    yield break;

                foreach (var r in ProcessDataReader(session, reader, args))
                    yield return r;
            }

        }

        /// <summary>
        /// For each row, NewDataRow supplies the expected columns. Each one is matched by name
        /// against the reader, and its value is converted with Convert.ChangeType to the column's
        /// property type. A DBNull leaves the column as NewDataRow created it. A value that cannot
        /// be converted throws from ChangeType and stops the enumeration.
        /// </summary>
        private IEnumerable<IRDDataRow> ProcessDataReader(ISession session, IDataReader reader, Meldanix.ReportingDashboards.QueryEngines.ExecuteQueryParams args)
        {
            bool needsXMLResolution = args.DataProvider.IsFlagSet(Meldanix.Common.Core.ReportServices.Flags.DataProviderFlags.ResolveNumericXMLScannedFields);

            while (reader.Read())
            {
                IRDDataRow row = NewDataRow(session, args);
                foreach (var col in row.Columns)
                {
                    int i = reader.GetOrdinal(col.Name);
                    if (i >= 0 && i <= reader.FieldCount)
                    {
                        object value = reader[col.Name];

                        if (value is DBNull)
                            continue;

                        value = Convert.ChangeType(value, col.PropertyType);
                        row[col.Name] = value;
                    }
                }

                yield return row;
            }
        }

        /// <summary>
        /// Opens a reader for the provider's SQL. The returned reader belongs to the caller, which
        /// disposes it in a using block. An external database id that is configured but no longer
        /// found raises ExternalDatabaseNotFoundError before any SQL is built.
        /// </summary>
        private IDataReader GetDataReader(ISession session, string reportingDataSource, long dataProviderID, IConfigurationPropertyBag config, IInputParameter[] parameters, bool useNullsForMissingValues)
        {
            IDataReader reader = null;
 
            ISqlQueryXmlConfig sqlXmlConfig = SqlQueryXmlConfigProvider
                .CreateSqlQueryXmlConfig(config.GetXmlDocument());

            QueryEngineDataAccess qeData;

            // if needed, create ExternalQueryEngineDataAccess
            bool usingAnExternalDatabase = IsUsingAnExternalDatabase(config);
            if (usingAnExternalDatabase)
            {
                long externalDatabaseId = GetExternalDatabaseId(config);
                ExternalDatabaseConfiguration externalDatabaseConfiguration =
                    ExternalDatabaseConfiguration.GetConfigurationByID(session.DataSourceName, externalDatabaseId);
                if (externalDatabaseConfiguration == null)
                    throw new Meldanix.Core.ReportServices.ServiceErrors.ExternalDatabaseNotFoundError(externalDatabaseId, dataProviderID);

                qeData = new ExternalQueryEngineDataAccess(externalDatabaseConfiguration, session);
            }
            else
            {
                qeData = new QueryEngineDataAccess(reportingDataSource, session);
            }

            // Lets global select lists referenced inside the main query resolve by id against the
            // session's data source.
            sqlXmlConfig.SelectListFinder = (id) => FindGlobalSelectList(session.DataSourceName, id);

            try
            {
                // When qeData.IsOracleDatabase() is true and the text does not start with SELECT,
                // the SQL is treated as a stored procedure call. The first word becomes the
                // procedure name, and the bookmarked values become its arguments, in bookmark
                // order. All other SQL becomes a CompiledOperation whose "?" tokens bind to the
                // bookmarks positionally.
                if (qeData.IsOracleDatabase() && !sqlXmlConfig.StartsWithSelect)
                {
                    var visitor = new ParameterizedProcedureVisitor(session.DataSourceName, session, dataProviderID, this, parameters, sqlXmlConfig, config, useNullsForMissingValues);

                    string psql = sqlXmlConfig.GetParameterizedSql(visitor);
                    string procName = GetProcedureName(psql);

                    // define call as stored procedure command
                    reader = qeData.ExecuteStoredProcedure(procName, visitor.ParameterValuesBookmarks.Select(pi => pi.Value).ToArray());
                }
                else
                {
                    var visitor = new ParameterizedSqlVisitor(reportingDataSource, session, this, parameters, sqlXmlConfig, useNullsForMissingValues, dataProviderID, config);
                    var operation = new CompiledOperation(sqlXmlConfig.GetParameterizedSql(visitor), visitor.ParameterValuesBookmarks);
                    reader = qeData.ExecuteReader(operation);
                }
            }
            catch (OdbcException ex)
            {
                // Only ODBC failures are wrapped, so that the error carries the data provider id.
                // Any other exception propagates unchanged.
                throw new Meldanix.Core.ReportServices.ServiceErrors.OdbcError(ex.Message, dataProviderID);
            }
            return reader;
        }

        /// <summary>
        /// Returns the first word of the parameterized sql as the name of the Stored Procedure being executed.
        /// </summary>
        private string GetProcedureName(string parameterizedSql)
        {
            // Splits the parameterized SQL on spaces and walks the pieces. The first piece becomes
            // the procedure name. Every later piece must be a "?" token, start with "@", be the
            // word AND, or begin a "--" comment; anything else raises
            // MissingProcedureParameterError for that piece. For example, "myproc ? ?" returns
            // "myproc", while "myproc ? x" throws for "x".
            string procName = null;

            bool commented = false;

            foreach (string fragment in parameterizedSql.Split(' '))
            {
                string trimmedFragment = fragment;
                // Inside a "--" comment, pieces are skipped until one contains a newline. The text
                // after that newline is then checked like any other piece, so "note\n?" resumes
                // with "?".
                if (commented)
                {
                    int newLineIndex = fragment.IndexOf("\n");
                    if (newLineIndex < 0)
                        continue;

                    commented = false;
                    trimmedFragment = trimmedFragment.Substring(newLineIndex + "\n".Length);
                }

                if (procName == null)
                    procName = trimmedFragment;

                else if (trimmedFragment.Trim().StartsWith("--"))
                {
                    commented = true;
                }

                else if (!trimmedFragment.StartsWith("@") &&
                         trimmedFragment.Trim() != "?" &&
                         trimmedFragment.Trim() != "AND")
                {
                    throw new Meldanix.Core.ReportServices.ServiceErrors.MissingProcedureParameterError(trimmedFragment.Trim());
                }

            }
            return procName;
        }

        /// <summary>
        /// Shared state for the two visitors. It holds the supplied input values grouped by
        /// parameter id, with several values per id for multi-select inputs. It also holds the
        /// macro evaluation context and the bookmark list, which BookmarkReference appends to in
        /// the same order that the "?" tokens must be bound.
        /// </summary>
        private abstract class ParameterizedVisitorBase : IParameterizedSqlVisitor
        {
            protected readonly SqlReplacementMacroEvaluationContext _evaluationContext;
            protected readonly ILookup<string, IInputParameter> _inputParametersMap;

            public abstract bool IgnoreMissingParameters { get; }

            public abstract void BookmarkReference(string parameterName, int count);

            /// <summary>
            /// A null inputParameters array is treated as empty. ToLookup keeps the supplied order
            /// within each id, which the indexed access in BookmarkReference relies on. The macro
            /// context receives GetParameterValues as a callback, so macros read the same values
            /// and null substitution rule as the bookmarks.
            /// </summary>
            public ParameterizedVisitorBase(string reportingDataSource, ISession session, QueryEngine queryEngine, IInputParameter[] inputParameters, ISqlQueryXmlConfig configuration, bool useNullsForMissingValues, long dataProviderID = 0, IConfigurationPropertyBag bag = null)
            {
                _evaluationContext =
                    new SqlReplacementMacroEvaluationContext(reportingDataSource, session, queryEngine, configuration, (s) => GetParameterValues(s));

                UseNullForMissingParameters = useNullsForMissingValues;
                this.ParameterValuesBookmarks = new List<ParameterInfo>();
                ParentPropertyBag = bag;
                DataProviderID = dataProviderID;

                DataSourceName = session.DataSourceName;

                _inputParametersMap = (inputParameters ?? Enumerable.Empty<IInputParameter>()).ToLookup(o => o.ID);
            }

            protected string DataSourceName { get; private set; }

            public long DataProviderID { get; set; }
            public IConfigurationPropertyBag ParentPropertyBag { get; set; }
            public List<ParameterInfo> ParameterValuesBookmarks { get; private set; }
            public bool UseNullForMissingParameters { get; private set; }

            public string ParameterReplacementToken
            {
                get { return "?"; }
            }

            /// <summary>
            /// Empties the bookmark list so the visitor can be reused for a new pass.
            /// </summary>
            public void ResetBookmarks()
            {
                this.ParameterValuesBookmarks.Clear();
            }

            /// <summary>
            /// Returns every supplied value for the name, or an empty sequence when none was
            /// supplied.
            /// </summary>
            public IEnumerable<IInputParameter> LookupParameter(string parameterName)
            {
                if (_inputParametersMap.Contains(parameterName))
                    return _inputParametersMap[parameterName];

                return Enumerable.Empty<IInputParameter>();
            }

            /// <summary>
            /// Yields a single null for a parameter with no supplied values when null substitution
            /// is on. Otherwise it yields every supplied value, which may be none.
            /// </summary>
            protected IEnumerable<object> GetParameterValues(string parameterName)
            {
                var parameters = this.LookupParameter(parameterName);
                if (!parameters.Any() && UseNullForMissingParameters)
                {
                    yield return null;
                    yield break;
                }

                foreach (var p in parameters)
                    yield return p.Value;
            }

            /// <summary>
            /// Resolves the macro by name and evaluates it with the shared context. An unknown
            /// macro throws QRYENGINE_MACRO_ERR. Any failure during evaluation is rethrown with the
            /// same code, the macro name and the inner message, and the original exception is kept
            /// as the inner exception.
            /// </summary>
            public string EvaluateMacro(string macroName, IEnumerable<KeyValuePair<MacroArgumentType, string>> args)
            {
                SqlReplacementMacro macro = QueryEngineManager.GetSqlMarcoFunction(macroName);
                if (macro == null)
                    throw new MeldanixException(Strings.GetString("STR_RS_MACRO_FUNC_NOT_FOUND_ON_SERVER", macroName), "QRYENGINE_MACRO_ERR");

                try
                {
                    return macro.Evaluate(_evaluationContext, args);
                }
                catch (Exception ex)
                {
                    throw new MeldanixException(Strings.GetString("STR_RS_ERROR_EVALUATING_MACRO", macroName, ex.Message), "QRYENGINE_MACRO_ERR", ex);
                }
            }

            /// <summary>
            /// Keeps only those supplied values whose text appears among the select list's values.
            /// For example, a selection of A, B and Z against a list returning A and B keeps A and
            /// B. A leading null value is dropped first. If that leaves nothing, the unfiltered
            /// lookup, null included, is returned. selectList must not be null, so a multi-select
            /// parameter whose list cannot be resolved fails here.
            /// </summary>
            public List<IInputParameter> FilterParameterBySelectList(string parameterName, ISelectList selectList)
            {
                Guard.VerifyArgumentNotNull(selectList, "selectList");

                var parameters = LookupParameter(parameterName).ToList();

                if ((parameters.Any()))
                {
                    IEnumerable<string> selectListValues;
                    if (parameters.First().Value == null)
                        parameters.RemoveAt(0);
                    if (!parameters.Any())
                        return LookupParameter(parameterName).ToList();
                    if (selectList.Source == SelectListSource.Static)
                    {
                        // Static lists compare against their stored item values as strings.
                        selectListValues = selectList.Items.Select(i => i.Value);
                    }
                    else // SelectListSource.SQL
                    {
                        // resolved select list into list of missing parameters for valid select lists
                        List<IInputParameter> missingInputParametersForSelectList = new List<IInputParameter>();

                        ISession session = _evaluationContext.Session;
                        InputDataType selectListResolvingDataType = parameters[0].DataType;
                        ISqlQueryXmlConfig sqlConfig = _evaluationContext.Configuration;

                        // create local copy of outer query sql config; isolates references to sub-queries

                        var queryEngine = (SqlQueryEngine)_evaluationContext.QueryEngine;
                        var localSqlConfigClone = sqlConfig.Clone();

                        // intentionally overwrite raw text with select query sql and parse it
                        localSqlConfigClone.RawSqlText = selectList.SelectSql;
                        localSqlConfigClone.Parse();

                        // gather declared inputs from sub-query
                        if (localSqlConfigClone.InputParameters.HasItems())
                        {
                            foreach (IParameterDefinition var in localSqlConfigClone.InputParameters)
                            {
                                // Forwards only the outer values whose symbols the list query
                                // declares. Symbols with no supplied value contribute nothing,
                                // because a lookup miss yields an empty sequence.
                                missingInputParametersForSelectList.AddRange(_inputParametersMap[var.Symbol]);
                            }
                        }

                        // The comparison sequence is lazy and is re-enumerated for each Contains
                        // call in the filter below. The list query itself runs once, because the
                        // SqlSelectListValues result keeps its rows in a Lazy.
                        selectListValues = queryEngine.GetSqlSelectListValues(session, session.DataSourceName, sqlConfig, selectList.SelectSql, selectListResolvingDataType, DataProviderID, ParentPropertyBag, missingInputParametersForSelectList.ToArray()).Select(v => v.Value.ToString());
                    }

                    // Matching compares each value's ToString against the list values with ordinal
                    // string equality.
                    parameters = parameters.Where(p => selectListValues.Contains(p.Value.ToString())).ToList();
                }

                return parameters;
            }
        }

        /// <summary>
        /// Visitor for ordinary SQL. It never ignores missing parameters, and it adds value
        /// bookmarks for each parameter reference the parser reports.
        /// </summary>
        private class ParameterizedSqlVisitor : ParameterizedVisitorBase
        {
            public ParameterizedSqlVisitor(string reportingDataSource, ISession session, QueryEngine queryEngine, IInputParameter[] inputParameters, ISqlQueryXmlConfig configuration, bool useNullsForMissingValues, long dataProviderID, IConfigurationPropertyBag bag)
                : base(reportingDataSource, session, queryEngine, inputParameters, configuration, useNullsForMissingValues, dataProviderID, bag)
            {
            }

            public override bool IgnoreMissingParameters
            {
                get { return false; }
            }

            /// <summary>
            /// A parameter with no supplied values throws QRYENGINE_INPUTPARAM_ERR, unless null
            /// substitution is on; in that case the method returns without adding a bookmark. The
            /// parameter's definition is looked up in the configuration so that multi-select
            /// parameters can be trimmed to values their select list actually contains.
            /// </summary>
            public override void BookmarkReference(string parameterName, int count)
            {
                if (!_inputParametersMap.Contains(parameterName))
                {
                    if (UseNullForMissingParameters)
                        return;

                    throw new MeldanixException(Strings.GetString("STR_RS_INPUT_PARAMETER_NOT_FOUND", parameterName), "QRYENGINE_INPUTPARAM_ERR");
                }

                ISqlQueryXmlConfig config = _evaluationContext.Configuration;
                IParameterDefinition definition = config.FindInputParameter(parameterName);

                List<IInputParameter> parameters;
                if (definition.AllowMultipleSelections)
                {
                    // for multi-select parameters with list selects, limit parameter list to selected values
                    ISelectList selectList = FindSelectList(DataSourceName, config, definition);
                    parameters = FilterParameterBySelectList(parameterName, selectList);
                }
                else
                {
                    parameters = LookupParameter(parameterName).ToList();
                }

                // The first value's data type decides how bookmarks are built. Date types must be
                // referenced exactly twice, once for the range start and once for the range end.
                switch (parameters[0].DataType)
                {
                    case InputDataType.DateTime:
                    case InputDataType.DateOnly:

                        if (count != 2)
                            throw new MeldanixException(Strings.GetString("STR_RS_DATERANGE_PARAMS_MUST_BE_REFERENCED_TWICE"), "QRYENGINE_INPUTPARAM_ERR");

                        // The first value must be a relative date range. Its start and end are
                        // bound as two DateTime values, in that order. For DateOnly, the end is
                        // replaced by Utilities.EndOfDayHelper of the end date before binding.
                        var dates = ((IRangeRelativeDateTime)parameters[0].Value).GetRange();
                        if (parameters[0].DataType == InputDataType.DateOnly)
                            dates = new Tuple<DateTime, DateTime>(dates.Item1, Utilities.EndOfDayHelper(dates.Item2));

                        this.ParameterValuesBookmarks.Add(new ParameterInfo(Meldanix.Data.DataType.DateTime, 0, dates.Item1));
                        this.ParameterValuesBookmarks.Add(new ParameterInfo(Meldanix.Data.DataType.DateTime, 0, dates.Item2));

                        break;

                    default:
                        // With several references, or a non-VarChar type, the i-th reference binds
                        // the i-th supplied value. For example, three references to a multi-select
                        // with values 5, 6 and 7 bind 5, 6 and 7 in order.
                        if (count > 1 || parameters[0].DataType != InputDataType.VarChar)
                        {
                            // reference in SQL as many times as requested, duplicating value for each reference
                            for (int i = 0; i < count; i++)
                            {
                                var firstParam = parameters[i];
                                this.ParameterValuesBookmarks.Add(UtilityMethods.AsParameterInfo(firstParam));
                            }
                        }
                        else
                        {
                            var firstParam = parameters[0];
                            // A single VarChar reference turns its operator into a LIKE pattern
                            // bound as VarCharUnicode. For the value abc, Contains binds "%abc%",
                            // StartsWith binds "abc%" and EndsWith binds "%abc". Any other
                            // operator binds the value unchanged through AsParameterInfo.
                            switch (firstParam.LogicalOperator)
                            {
                                case LogicalOperator.Contains:
                                    this.ParameterValuesBookmarks.Add(new ParameterInfo(Meldanix.Data.DataType.VarCharUnicode, 0, String.Format("%{0}%", firstParam.Value)));
                                    break;

                                case LogicalOperator.StartsWith:
                                    this.ParameterValuesBookmarks.Add(new ParameterInfo(Meldanix.Data.DataType.VarCharUnicode, 0, String.Format("{0}%", firstParam.Value)));
                                    break;

                                case LogicalOperator.EndsWith:
                                    this.ParameterValuesBookmarks.Add(new ParameterInfo(Meldanix.Data.DataType.VarCharUnicode, 0, String.Format("%{0}", firstParam.Value)));
                                    break;

                                default:
                                    this.ParameterValuesBookmarks.Add(UtilityMethods.AsParameterInfo(firstParam));
                                    break;
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Visitor for stored procedure calls. It reports IgnoreMissingParameters as true and does
        /// not filter multi-select values by select list.
        /// </summary>
        private class ParameterizedProcedureVisitor : ParameterizedVisitorBase
        {
            private readonly Dictionary<string, InputDefinition> _inputDefinitionsMap;

            public ParameterizedProcedureVisitor(string reportingDataSource, ISession session, long dataProviderID,
                QueryEngine queryEngine, IInputParameter[] inputParameters, ISqlQueryXmlConfig sqlConfiguration, IConfigurationPropertyBag configPropBag, bool useNullsForMissingValues)
                : base(reportingDataSource, session, queryEngine, inputParameters, sqlConfiguration, useNullsForMissingValues)
            {
                // Builds the declared input definitions once, with inputRequired forced to false.
                // This can execute select-list SQL for each parameter. ToDictionary throws if two
                // parameters share an id; GuardValidateConfiguration rejects that case at save
                // time.
                _inputDefinitionsMap = ((SqlQueryEngine)queryEngine).GetInputDefinitions(session, dataProviderID,
                    sqlConfiguration, configPropBag, false).ToDictionary(def => def.ID);
            }

            public override bool IgnoreMissingParameters
            {
                get { return true; }
            }

            /// <summary>
            /// A declared parameter with no supplied value is bound from its input definition
            /// through UtilityMethods.AsParameterInfos. An undeclared one throws
            /// QRYENGINE_INPUTPARAM_ERR. Supplied values follow the same date, repeat and
            /// LIKE-pattern rules as the SQL visitor, except that a DateOnly range end is bound
            /// without the end-of-day adjustment.
            /// </summary>
            public override void BookmarkReference(string parameterName, int count)
            {
                if (!_inputParametersMap.Contains(parameterName))
                {
                    if (!_inputDefinitionsMap.ContainsKey(parameterName))
                        throw new MeldanixException(Strings.GetString("STR_RS_INPUT_PARAMETER_NOT_FOUND", parameterName), "QRYENGINE_INPUTPARAM_ERR");

                    this.ParameterValuesBookmarks.AddRange(UtilityMethods.AsParameterInfos(_inputDefinitionsMap[parameterName]));
                    return;
                }

                var parameters = _inputParametersMap[parameterName].ToList();
                switch (parameters[0].DataType)
                {
                    case InputDataType.DateTime:
                    case InputDataType.DateOnly:

                        if (count != 2)
                            throw new MeldanixException(Strings.GetString("STR_RS_DATERANGE_PARAMS_MUST_BE_REFERENCED_TWICE"), "QRYENGINE_INPUTPARAM_ERR");

                        var dates = ((IRangeRelativeDateTime)parameters[0].Value).GetRange();
                        this.ParameterValuesBookmarks.Add(new ParameterInfo(Meldanix.Data.DataType.DateTime, 0, dates.Item1));
                        this.ParameterValuesBookmarks.Add(new ParameterInfo(Meldanix.Data.DataType.DateTime, 0, dates.Item2));

                        break;

                    default:
                        if (count > 1 || parameters[0].DataType != InputDataType.VarChar)
                        {
                            // reference in SQL as many times as requested, duplicating value for each reference
                            for (int i = 0; i < count; i++)
                            {
                                var firstParam = parameters[i];
                                this.ParameterValuesBookmarks.Add(UtilityMethods.AsParameterInfo(firstParam));
                            }
                        }
                        else
                        {
                            var firstParam = parameters[0];
                            switch (firstParam.LogicalOperator)
                            {
                                case LogicalOperator.Contains:
                                    this.ParameterValuesBookmarks.Add(new ParameterInfo(Meldanix.Data.DataType.VarCharUnicode, 0, String.Format("%{0}%", firstParam.Value)));
                                    break;

                                case LogicalOperator.StartsWith:
                                    this.ParameterValuesBookmarks.Add(new ParameterInfo(Meldanix.Data.DataType.VarCharUnicode, 0, String.Format("{0}%", firstParam.Value)));
                                    break;

                                case LogicalOperator.EndsWith:
                                    this.ParameterValuesBookmarks.Add(new ParameterInfo(Meldanix.Data.DataType.VarCharUnicode, 0, String.Format("%{0}", firstParam.Value)));
                                    break;

                                default:
                                    this.ParameterValuesBookmarks.Add(UtilityMethods.AsParameterInfo(firstParam));
                                    break;
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Exposes a select list's label/value rows as LabeledValue. When a data type is given,
        /// each value is checked against that type during enumeration. Several wrappers can share
        /// one LazyDataList, so a cached query result can be validated against a different type by
        /// each caller.
        /// </summary>
        private class SqlSelectListValues : IEnumerable<LabeledValue>
        {
            private readonly LazyDataList _values;
            private readonly InputDataType? _validateAsDataType;


            public SqlSelectListValues(string reportingDataSource, CompiledOperation co, InputDataType? dataType, ISession session)
                : this(new LazyDataList(reportingDataSource, co, session), dataType)
            {
            }

            public SqlSelectListValues(string reportingDataSource, long externalDatabaseId, long dataProviderID, CompiledOperation co, InputDataType? dataType, ISession session)
                : this(new LazyDataList(reportingDataSource, externalDatabaseId, dataProviderID, co, session), dataType)
            {
            }

            private SqlSelectListValues(LazyDataList values, InputDataType? validateAsDataType)
            {
                _values = values;
                _validateAsDataType = validateAsDataType;
            }

            /// <summary>
            /// Reading Count forces the query to run if it has not run yet.
            /// </summary>
            public int Count
            {
                get { return _values.Items.Count; }
            }

            public override string ToString()
            {
                return _values.ToString();
            }

            #region Caching

            /// <summary>
            /// Holds the delegate that runs the list query and a Lazy over its result.
            /// ExecutionAndPublication mode makes concurrent readers of a cached list wait for a
            /// single execution instead of running the query several times.
            /// </summary>
            private class LazyDataList
            {
                private Func<List<Tuple<string, string>>> _initFromDbFunc;

                private Lazy<List<Tuple<string, string>>> _itemsLazy;


                public LazyDataList(string reportingDataSource, CompiledOperation co, ISession session)
                {
                    Guard.VerifyArgumentNotNull(reportingDataSource, "ReportingDataSource");
                    Guard.VerifyArgumentNotNull(co, "CompiledOperation");

                    // The closure captures the data source, operation and session, so the query
                    // later runs with the session that created this list, even when the list is
                    // reused from the cache.
                    _initFromDbFunc = () => ExecuteSelectListQuery(reportingDataSource, co, session);
                    _itemsLazy = new Lazy<List<Tuple<string, string>>>(_initFromDbFunc, LazyThreadSafetyMode.ExecutionAndPublication);
                }

                public LazyDataList(string dataSourceName, long externalDatabaseId, long dataProviderID, CompiledOperation co, ISession session)
                {
                    Guard.VerifyArgumentNotNull(dataSourceName, "ReportingDataSource");
                    Guard.VerifyArgumentNotNull(co, "CompiledOperation");

                    _initFromDbFunc = () => ExecuteExternalSelectListQuery(dataSourceName, externalDatabaseId, dataProviderID, co, session);
                    _itemsLazy = new Lazy<List<Tuple<string, string>>>(_initFromDbFunc, LazyThreadSafetyMode.ExecutionAndPublication);
                }

                /// <summary>
                /// Before the first run, this returns a placeholder, so a debugger or log call does
                /// not trigger a query.
                /// </summary>
                public override string ToString()
                {
                    if (!_itemsLazy.IsValueCreated)
                        return "{Not Evaluated}";

                    return this.Items.ToString();
                }

                /// <summary>
                /// A Lazy caches a thrown exception, so after a failure a fresh Lazy is built from
                /// the retained delegate and the error is rethrown; the next access retries the
                /// query. After a success, the delegate is released because it will not be needed
                /// again.
                /// </summary>
                public List<Tuple<string, string>> Items
                {
                    get
                    {
                        try
                        {
                            var items = _itemsLazy.Value;
                            _initFromDbFunc = null;
                            return items;
                        }
                        catch
                        {
                            _itemsLazy =
                                new Lazy<List<Tuple<string, string>>>(_initFromDbFunc,
                                    LazyThreadSafetyMode.ExecutionAndPublication);
                            throw;
                        }
                    }
                }

                /// <summary>
                /// Runs the list query against the reporting data source. The result must have
                /// exactly two columns: the label, with trailing whitespace trimmed, and the value,
                /// kept as is. Both are converted with ToString, so a DBNull becomes an empty
                /// string.
                /// </summary>
                private static List<Tuple<string, string>> ExecuteSelectListQuery(string reportingDataSource, CompiledOperation co, ISession session)
                {
                    // The debug text is built only when the default trace level is Trace or lower,
                    // and it is written at Information level. The finally block restores the
                    // original suppression setting even if GetDebugString throws.
                    if (Module.DefaultTraceLevel <= LogLevel.Trace)
                    {
                        var props = OnBaseDatabase.GetOnBaseDatabaseProperties(reportingDataSource);
                        // This briefly turns off parameterization on the shared CompiledOperation
                        // to build a readable debug string, and it runs only when verbose tracing
                        // is on.
                        bool suppress = co.SuppressParameterization;
                        co.SuppressParameterization = true;
                        string cmd;
                        try { cmd = co.GetDebugString(props); }
                        finally { co.SuppressParameterization = suppress; }
                        Module.Trace.Write(LogLevel.Information, new LazyTraceMsg("Executing select list query:{0}{1}", new object[] { Environment.NewLine, cmd }));
                    }

                    var data = new List<Tuple<string, string>>();

                    using (var cursor = ReportingDashboardsProvider.GetRequiredService<IDataProviderExecutionDataAccess>().ExecuteReader(reportingDataSource, new CoreAbsCompiledOperation(co)))
                    {
                        if (cursor.FieldCount != 2)
                            throw new InvalidOperationException("SQL select list must return exactly two display columns (display label and value)");

                        while (cursor.Read())
                        {
                            String displayName = cursor.GetValue(0).ToString().TrimEnd();
                            String value = cursor.GetValue(1).ToString();

                            data.Add(Tuple.Create(displayName, value));
                        }
                    }

                    return data;
                }

                /// <summary>
                /// Same as ExecuteSelectListQuery, but it runs against the external database, whose
                /// configuration is looked up again on every execution. A missing configuration
                /// raises ExternalDatabaseNotFoundError. Here the value column is trimmed as well
                /// as the label.
                /// </summary>
                private static List<Tuple<string, string>> ExecuteExternalSelectListQuery(string dataSourceName, long externalDatabaseId, long dataProviderID, CompiledOperation co, ISession session)
                {
                    if (Module.DefaultTraceLevel <= LogLevel.Trace)
                    {
                        var props = OnBaseDatabase.GetOnBaseDatabaseProperties(dataSourceName);
                        bool suppress = co.SuppressParameterization;
                        co.SuppressParameterization = true;
                        string cmd;
                        try { cmd = co.GetDebugString(props); }
                        finally { co.SuppressParameterization = suppress; }
                        Module.Trace.Write(LogLevel.Information, new LazyTraceMsg("Executing select list query:{0}{1}", new object[] { Environment.NewLine, cmd }));
                    }

                    var data = new List<Tuple<string, string>>();

                    var externalDatabaseConfiguration =
                        ReportingDashboardsProvider.GetRequiredService<ICoreAbsExternalDatabaseConfigurationProvider>().GetConfigurationByID(dataSourceName, externalDatabaseId);
                    if (externalDatabaseConfiguration == null)
                        throw new Meldanix.Core.ReportServices.ServiceErrors.ExternalDatabaseNotFoundError(externalDatabaseId, dataProviderID);

                    var qeData = new ExternalQueryEngineDataAccess(externalDatabaseConfiguration, session);
                    using (var cursor =
                            ReportingDashboardsProvider.GetRequiredService<ICoreAbsQueryEngineDataAccessProvider>().ExecuteReader(qeData, co))
                    {
                        if (cursor.FieldCount != 2)
                            throw new InvalidOperationException("SQL select list must return exactly two display columns (display label and value)");

                        while (cursor.Read())
                        {
                            String displayName = cursor.GetValue(0).ToString().TrimEnd();
                            String value = cursor.GetValue(1).ToString().TrimEnd();

                            data.Add(Tuple.Create(displayName, value));
                        }
                    }

                    return data;
                }
            }

            #endregion
            /// <summary>
            /// Builds the key from the thread's culture, UI culture and SQL text. For example,
            /// "en-US-en-US:SELECT ..." gives each culture pair its own entry. The candidate list
            /// is created on every call, but its query runs only if this candidate ends up stored
            /// and is enumerated.
            /// </summary>
            public static SqlSelectListValues GetCached(string reportingDataSource, string queryText, InputDataType? dataType, ISession session)
            {
                Thread thread = Thread.CurrentThread;
                string cacheKey = string.Format("{0}-{1}:{2}", thread.CurrentCulture, thread.CurrentUICulture, queryText);

                var co = new CompiledOperation(queryText, Enumerable.Empty<ParameterInfo>());
                var defaultList = new LazyDataList(reportingDataSource, co, session);
                return GetCachedImpl(reportingDataSource, cacheKey, defaultList, dataType, session);
            }

            /// <summary>
            /// The external variant adds the database id to the key, for example
            /// "en-US-en-US-7:SELECT ...". The entry is stored in the cache of the session's data
            /// source name.
            /// </summary>
            public static SqlSelectListValues GetCached(string dataSourceName, long externalDatabaseId, long dataProviderID, string queryText, InputDataType? dataType, ISession session)
            {
                Thread thread = Thread.CurrentThread;
                string cacheKey = string.Format("{0}-{1}-{2}:{3}", thread.CurrentCulture, thread.CurrentUICulture, externalDatabaseId, queryText);

                var co = new CompiledOperation(queryText, Enumerable.Empty<ParameterInfo>());
                var defaultList = new LazyDataList(dataSourceName, externalDatabaseId, dataProviderID, co, session);
                return GetCachedImpl(dataSourceName, cacheKey, defaultList, dataType, session);
            }

            /// <summary>
            /// Keeps one LazyDataList per key in the data source's cache. A missing entry, or an
            /// entry whose timestamp has expired, is removed and replaced with the candidate, and
            /// the replacement is timestamped. Expiry is checked only when an entry was found.
            /// Under concurrency, GetOrAdd keeps a single list per insertion.
            /// </summary>
            private static SqlSelectListValues GetCachedImpl(string reportingDataSource, string cacheKey, LazyDataList defaultList, InputDataType? dataType, ISession session)
            {
                ConcurrentDictionary<string, LazyDataList> cache = SqlQueryEngine.Cache_GetValue(reportingDataSource, SqlEngineCacheType.SQLSelectListCache, () => new ConcurrentDictionary<string, LazyDataList>());
                LazyDataList list;

                if (!cache.TryGetValue(cacheKey, out list) || HasCachedSelectListExpired(session, reportingDataSource, cacheKey))
                {
                    cache.TryRemove(cacheKey, out list);
                    list = cache.GetOrAdd(cacheKey, defaultList);                    
                    AddCachedSelectListToTimeStampCache(session, reportingDataSource, cacheKey);
                }

                return new SqlSelectListValues(list, dataType);
            }

            /// <summary>
            /// Module settings are read for the session's data source, while timestamps are kept in
            /// the bucket for dataSourceName. A TTL of 0 or less means an entry never expires. A
            /// key with no timestamp is stamped now and counts as fresh. With a TTL of 30, an entry
            /// stamped at 10:00 is still fresh at 10:30 and has expired at 10:31, because the
            /// comparison is strictly greater than. Times use local DateTime.Now.
            /// </summary>
            private static bool HasCachedSelectListExpired(ISession session, string dataSourceName, string cacheKey)
            {
                IModuleSettings moduleSettings = ReportingDashboardsProvider.GetRequiredService<IModuleSettingsProvider>().GetModuleSettings(session.DataSourceName);

                bool contentsExpired = false;

                // a caching length of zero means the select list never expires
                if (moduleSettings.SQLSelectListCacheTTLMinutes > 0)
                {
                    DateTime currentTime = System.DateTime.Now;
                    ConcurrentDictionary<string, DateTime> cacheRecords = SqlQueryEngine.Cache_GetValue(dataSourceName, SqlEngineCacheType.SQLSelectListCacheTimeStamp, () => new ConcurrentDictionary<string, DateTime>());

                    DateTime cachedValue;

					if (!cacheRecords.TryGetValue(cacheKey, out cachedValue))
					{
						cachedValue = currentTime;
						cacheRecords.TryAdd(cacheKey, cachedValue);
					}

					double minuteDifference = currentTime.Subtract(cachedValue).TotalMinutes;

                    contentsExpired = minuteDifference > moduleSettings.SQLSelectListCacheTTLMinutes;
                }

                return contentsExpired;

            }

            /// <summary>
            /// Records or overwrites the key's timestamp with the current local time, but only
            /// while a positive TTL is configured. With TTL 0 nothing is stamped; if a TTL is
            /// enabled later, the first expiry check stamps the entry instead.
            /// </summary>
            private static void AddCachedSelectListToTimeStampCache(ISession session, string dataSourceName, string cacheKey)
            {

                IModuleSettings moduleSettings = ReportingDashboardsProvider.GetRequiredService<IModuleSettingsProvider>().GetModuleSettings(session.DataSourceName);

                if (moduleSettings.SQLSelectListCacheTTLMinutes > 0)
                {
                    DateTime currentTime = System.DateTime.Now;
                    //Does the Cached for this Data Source exist; if not create it.
                    ConcurrentDictionary<string, DateTime> cacheRecords = SqlQueryEngine.Cache_GetValue(dataSourceName, SqlEngineCacheType.SQLSelectListCacheTimeStamp, () => new ConcurrentDictionary<string, DateTime>());

                    cacheRecords.AddOrUpdate(cacheKey, currentTime, (key, oldDT) => currentTime);
                }
            }


            #region IEnumerable Members

            /// <summary>
            /// Returns a generic enumerator that iterates through the select list.
            /// </summary>
            /// <returns>A generic enumerator that can be used to iterate the select list.</returns>
            public IEnumerator<LabeledValue> GetEnumerator()
            {
                foreach (var row in _values.Items)
                {
                    // Validation happens row by row, so rows before an invalid value have already
                    // been yielded when the InvalidOperationException is thrown. The message
                    // includes the bad value and the localized type name.
                    if (_validateAsDataType.HasValue &&
                        !Utilities.IsStringValidValue(_validateAsDataType.Value, row.Item2))
                    {
                        throw new InvalidOperationException(
                            string.Format("Value \"{0}\" in select list is not valid for data type: {1}",
                                row.Item2,
                                Utilities.LocalizedString(_validateAsDataType.Value)));
                    }

                    yield return new LabeledValue(row.Item1, row.Item2);
                }
            }

            /// <summary>
            /// Returns an enumerator that iterates through the select list.
            /// </summary>
            /// <returns>An IEnumerator object that can be used to iterate the select list.</returns>
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            #endregion
        }

        /// <summary>
        /// Get a cached value or initialize it appropriately
        /// </summary>
        internal static T Cache_GetValue<T>(string reportingDataSource, SqlEngineCacheType type, Func<T> valueInitFunc)
        {
            // Gets or creates the data source's dictionary of engine caches, then gets or creates
            // the entry for this cache type. CreateNew is evaluated on every call, even when the
            // dictionary already exists. T must match the type stored under that cache type,
            // otherwise the cast throws InvalidCastException.
            var moduleCache = ((ICacheService<string>)ReportingDashboardsProvider.GetRequiredService<IDataSourceCacheService>()).GetItem<Meldanix.ReportingDashboards.Core.Module.DisposableConcurrentDictionary<SqlEngineCacheType, object>>(reportingDataSource, CoreAbsCacheKey.SqlEngineCacheType,
                Meldanix.ReportingDashboards.Core.Module.DisposableConcurrentDictionary<SqlEngineCacheType, object>.CreateNew());

            return (T)moduleCache.GetOrAdd(type, k => valueInitFunc());
        }

        /// <summary>
        /// Remove a cached value from the cache and return it.
        /// </summary>
        /// <returns>True if the key was found in the cache</returns>
        internal static bool Cache_RemoveValue<T>(string reportingDataSource, SqlEngineCacheType type, out T item)
        {
            // Uses the same per-data-source dictionary as Cache_GetValue, creating it if needed.
            // Removal affects only the entry for the given cache type.
            var moduleCache = ((ICacheService<string>)ReportingDashboardsProvider.GetRequiredService<IDataSourceCacheService>()).GetItem<Meldanix.ReportingDashboards.Core.Module.DisposableConcurrentDictionary<SqlEngineCacheType, object>>(reportingDataSource, CoreAbsCacheKey.SqlEngineCacheType,
                Meldanix.ReportingDashboards.Core.Module.DisposableConcurrentDictionary<SqlEngineCacheType, object>.CreateNew());

            object cachedValue;
            // When there is no entry for the cache type, item is set to default(T) and the method
            // returns false.
            if (!moduleCache.TryRemove(type, out cachedValue))
            {
                item = default(T);
                return false;
            }

            item = (T)cachedValue;
            return true;
        }

        public override void HandleConfigurationCommand(ISession session, Element commandData, Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config, out Element response)
        {
            // "ProcessXmlConfiguration" returns the submitted XML with its display columns rebuilt
            // from the query result. "ValidateSelectSql" runs a candidate list query only to
            // surface errors and returns a null response. Any other command throws
            // ArgumentException.
            var command = Convert.ToString(commandData["Command"]);
            switch (command)
            {
                case "ProcessXmlConfiguration":
                    ISqlQueryXmlConfig sqlConfig = ProcessXmlConfigurationCommand(session, commandData, config);
                    response = new Element("Response");
                    response["ConfigXml"] = sqlConfig.GetXml();
                    break;

                case "ValidateSelectSql":
                    string selectSql = Convert.ToString(commandData["SelectSql"]);
                    var sqlXmlConfig = SqlQueryXmlConfigProvider.CreateSqlQueryXmlConfig(
                        config.Configuration.GetXmlDocument());
                    // FirstOrDefault forces the lazy list to execute and validates at most the
                    // first row. Errors such as a result without exactly two columns surface as
                    // exceptions from here.
                    GetSqlSelectListValues(session, session.DataSourceName, sqlXmlConfig, selectSql, InputDataType.VarChar, config.DataProvider.ID, config.Configuration).FirstOrDefault();

                    response = null;
                    break;

                default:
                    throw new ArgumentException(string.Format("Unknown configuration command: {0}", command));
            }
        }

        /// <summary>
        /// Parses the submitted XML and removes its display columns. It then opens a reader over
        /// the stored config.Configuration, with no inputs and null substitution on, and adds one
        /// display column per result field with that field's name, type code and ordinal. No rows
        /// are read.
        /// </summary>
        private ISqlQueryXmlConfig ProcessXmlConfigurationCommand(ISession session, Element commandData, Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config)
        {
            var configXml = Convert.ToString(commandData["ConfigXml"]);
            var sqlConfig = SqlQueryXmlConfigProvider.CreateSqlQueryXmlConfig(configXml);
            sqlConfig.ClearDisplayColumns();

            using (var cursor = GetDataReader(session,config.ReportingDataSource, config.DataProvider.ID, config.Configuration, Meldanix.Common.Core.ReportServices.InputParameter.EmptyParams, true))
            {
                for (int i = 0; i < cursor.FieldCount; i++)
                {
                    string label = cursor.GetName(i);
                    Type expectedDataType = GetExpectedDataType(cursor, i);
                    sqlConfig.AddDisplayColumn(label, ReportDataTypeCodeService.GetReportDataTypeCode(expectedDataType), i);
                }
            }

            return sqlConfig;
        }

        /// <summary>
        /// Non-decimal fields keep the type the reader reports. Decimal fields are checked against
        /// the schema table.
        /// </summary>
        private static Type GetExpectedDataType(IDataReader reader, int ordinal)
        {
            Type expectedDataType = reader.GetFieldType(ordinal);
            return expectedDataType != typeof(decimal)
                ? expectedDataType
                : GetExpectedDecimalDataType(reader, ordinal);
        }

        /// <summary>
        /// Reads scale, precision and type for this ordinal from the schema table. A decimal with
        /// precision 38 and scale 0 is reported as Int64; for example, NUMERIC(38,0) maps to long
        /// while NUMERIC(18,2) stays decimal. Every other field gets the schema table's DataType.
        /// </summary>
        private static Type GetExpectedDecimalDataType(IDataReader reader, int ordinal)
        {
            Type expectedDataType = reader.GetFieldType(ordinal);
            if (expectedDataType != typeof(decimal))
                return expectedDataType;

            DataTable fullSchemaTable = reader.GetSchemaTable();
            DataColumn schemaColScale = fullSchemaTable.Columns["NumericScale"];
            DataColumn schemaColPrecision = fullSchemaTable.Columns["NumericPrecision"];
            DataColumn schemaColDataType = fullSchemaTable.Columns["DataType"];

            long rowScale = Convert.ToInt64(fullSchemaTable.Rows[ordinal][schemaColScale]);
            long rowPrecision = Convert.ToInt64(fullSchemaTable.Rows[ordinal][schemaColPrecision]);
            var rowType = (Type)fullSchemaTable.Rows[ordinal][schemaColDataType];

            if ((rowType == typeof(decimal))
                && (rowPrecision == 38) && (rowScale == 0))
            {
                // translate the decimal 38,0 DataType to an int64 type; everything else is left as is
                return typeof(Int64);
            }

            return rowType;
        }

        /// <summary>
        /// Reports the database objects the configuration depends on. For each KEYWORDVALUE_TABLE
        /// or SECURITYKEYWORDVALUE_TABLE macro, a numeric first argument becomes a keytypetable id
        /// and each later numeric argument becomes a doctype id. For example, arguments (12, 34,
        /// 56) yield keytypetable 12 and doctype 34 and 56. Non-numeric arguments are ignored, and
        /// duplicates are not removed.
        /// </summary>
        System.Collections.Generic.IEnumerable<Meldanix.Common.Core.ChangeControl.ObjectIdentifier> ISupportConfigurationImportExport.GetIdentifiersFromConfiguration(Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration dpConfig)
        {
            ISqlQueryXmlConfig queryXmlConfig =
                SqlQueryXmlConfigProvider.CreateSqlQueryXmlConfig(dpConfig.Configuration.GetXmlDocument());

            foreach (IMacroReference macro in queryXmlConfig.MacroReferences)
            {
                if (macro.Name != "KEYWORDVALUE_TABLE" &&
                    macro.Name != "SECURITYKEYWORDVALUE_TABLE")
                    continue;

                if (!macro.Arguments.Any())
                    continue;

                // first macro arg is KwType, if specified
                var parm1 = macro.Arguments.First();
                if (parm1.Key == MacroArgumentType.NumericLiteral)
                {
                    long keyTypeNum;
                    if (long.TryParse((String)parm1.Value, out keyTypeNum))
                        yield return new Meldanix.Common.Core.ChangeControl.ObjectIdentifier("keytypetable", (string)(DatabaseColumn)Schema.keytypetable.Columns.KEYTYPENUM, keyTypeNum.ToString());
                }
                    

                // remaining args are DocType (ItemType in Form config), if specified
                foreach (var parm in macro.Arguments.Skip(1))
                {
                    long itemTypeNum;
                    if (parm.Key == MacroArgumentType.NumericLiteral && long.TryParse((String)parm.Value, out itemTypeNum))
                    {
                        yield return new Meldanix.Common.Core.ChangeControl.ObjectIdentifier("doctype",
                            (string)(DatabaseColumn)Schema.doctype.Columns.ITEMTYPENUM, itemTypeNum.ToString());
                    }
                }
            }

            // An external database is reported only when IsUsingAnExternalDatabase is true, so an
            // id of 0 is never reported.
            if (IsUsingAnExternalDatabase(dpConfig.Configuration))
            {
                yield return
                    new Meldanix.Common.Core.ChangeControl.ObjectIdentifier("externaldbconfig", (string)(DatabaseColumn)Schema.externaldbconfig.Columns.EXTERNALDBCFGNUM,
                        Convert.ToString(this.GetExternalDatabaseId(dpConfig.Configuration)));
            }

            // Only global select lists, meaning those with a nonzero id, are reported. Lists
            // defined inside the configuration are not.
            foreach (var param in queryXmlConfig.InputParameters)
            {
                if (param.SelectListID != 0)
                {
                    yield return new Meldanix.Common.Core.ChangeControl.ObjectIdentifier("rptselectlist",
                        (string)(DatabaseColumn)Schema.rptselectlist.Columns.SELECTLISTNUM, Convert.ToString(param.SelectListID));
                }
            }
        }

        /// <summary>
        /// Rewrites references to remapped objects and returns true with a new configuration only
        /// when something changed; otherwise config is null and the result is false. The bag is
        /// copied first, so the caller's dpConfig is never modified. An empty modifier list returns
        /// false straight away.
        /// </summary>
        bool ISupportConfigurationImportExport.GetUpdatedConfiguration(ISession session, Meldanix.ReportingDashboards.Configuration.DataProviderConfigurationEx dpConfig, System.Collections.Generic.List<Meldanix.Common.Core.ChangeControl.ObjectModifier> modifiedObjectList, out Meldanix.ReportingDashboards.Configuration.DataProviderConfigurationEx config)
        {
            Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag.IConfigurationPropertyBag configXmlBag =
            ConfigurationPropertyBagProvider.CreateConfigurationPropertyBag();
            dpConfig.Configuration.CopyTo(configXmlBag);

            //verify that any of the modifiers are of interest
            if (!modifiedObjectList.Any())
            {
                config = null;
                return false;
            }

            ISqlQueryXmlConfig queryXmlConfig =
                SqlQueryXmlConfigProvider.CreateSqlQueryXmlConfig(dpConfig.Configuration.GetXmlDocument());


            var macroReferenceReplacements = new List<Tuple<IMacroReference, String>>();

            foreach (IMacroReference macro in queryXmlConfig.MacroReferences)
            {
                if (macro.Name != "KEYWORDVALUE_TABLE" &&
                    macro.Name != "SECURITYKEYWORDVALUE_TABLE")
                    continue;

                if (!macro.Arguments.Any())
                    continue;

                String updatedMacroString;
                // Macros are collected first and spliced afterwards, because editing the text
                // during the loop would shift the positions of the remaining macros.
                if (getUpdatedMacroString(macro, modifiedObjectList, out updatedMacroString))
                {
                    macroReferenceReplacements.Add(Tuple.Create(macro, updatedMacroString));
                }
            }

            var needToCreateNewXml = false;
            if (macroReferenceReplacements.Any())
            {
                needToCreateNewXml = true;

                // since text size changes for each replacement, just build a new string using a StringBuilder
                int lastPos = 0;
                String oldSqlText = queryXmlConfig.RawSqlText;
                var sb = new StringBuilder();
                // Copies the text between macros and substitutes each replacement, in ascending
                // position order. For example, a macro at PosIndex 10 with PosLength 20 copies
                // characters 0 to 9, appends the new macro, and continues from 30. This relies on
                // macro ranges not overlapping. Re-parsing refreshes the macro and parameter data
                // for GetXml.
                foreach (var tuple in macroReferenceReplacements.OrderBy(o => o.Item1.PosIndex))
                {
                    sb.Append(oldSqlText.Substring(lastPos, tuple.Item1.PosIndex - lastPos));
                    sb.Append(tuple.Item2);
                    lastPos = tuple.Item1.PosIndex;
                    lastPos += tuple.Item1.PosLength;
                }
                sb.Append(oldSqlText.Substring(lastPos));
                queryXmlConfig.RawSqlText = sb.ToString();
                queryXmlConfig.Parse();
            }

            if (IsUsingAnExternalDatabase(dpConfig.Configuration))
            {
                long externalDatabaseId = GetExternalDatabaseId(dpConfig.Configuration);

                // Matches a modifier for externaldbconfig whose old value is the current id, and
                // stores the new id as a long. A new value that does not parse makes
                // Convert.ToInt64 throw.
                var updatedExternalDatabaseConfigModifier = modifiedObjectList.FirstOrDefault(om => om.TableName == "externaldbconfig" && om.ColumnValue == Convert.ToString(externalDatabaseId));
                if (updatedExternalDatabaseConfigModifier != null)
                {
                    // update stored ID from modified reference
                    needToCreateNewXml = true;
                    ConfigurationPropertyBagService.Set(configXmlBag, "ExternalDatabaseId", Convert.ToInt64(updatedExternalDatabaseConfigModifier.UpdatedColumnValue));
                }
            }

            // Maps old global select-list ids to new ones. Dictionary.Add throws if two modifiers
            // give the same old id. MapGlobalSelectListIDs reports whether any parameter actually
            // changed.
            var selectListUpdates = new Dictionary<string, string>();
            foreach (var modifier in modifiedObjectList)
            {
                if (modifier.TableName == Schema.rptselectlist.TableName && modifier.ColumnName == "selectlistnum")
                {
                    selectListUpdates.Add(modifier.ColumnValue, modifier.UpdatedColumnValue);
                }
            }

            if (selectListUpdates.Any() && queryXmlConfig.MapGlobalSelectListIDs(selectListUpdates))
            {
                needToCreateNewXml = true;
            }

            if (needToCreateNewXml)
            {
                // The rebuilt XML replaces the copied bag's Xml. The new configuration keeps the
                // original data source, provider, display columns and input columns.
                configXmlBag.Xml = queryXmlConfig.GetXml();
                config =
                    new Meldanix.ReportingDashboards.Configuration.DataProviderConfigurationEx(dpConfig.ReportingDataSource,
                        dpConfig.DataProvider,
                        configXmlBag,
                        dpConfig.DisplayColumns, dpConfig.InputColumns);
            }
            else
            {
                config = null;
            }

            return needToCreateNewXml;
        }

        /// <summary>
        /// SQL providers expose no column ids that depend on remapped objects, so the id is
        /// returned unchanged.
        /// </summary>
        string ISupportConfigurationImportExport.GetUpdatedColumnID(ISession session, Meldanix.ReportingDashboards.Configuration.DataProviderConfigurationEx dpConfig, System.Collections.Generic.List<Meldanix.Common.Core.ChangeControl.ObjectModifier> modifiedObjectList, string columnID)
        {
            // no column name references that need updating, return originals
            return columnID;
        }

        /// <summary>
        /// Returns null for every input, since no column id or display name here depends on
        /// remapped objects.
        /// </summary>
        Tuple<string, string> ISupportConfigurationImportExport.GetUpdatedColumnIDAndDisplayName(ISession session, Meldanix.ReportingDashboards.Configuration.DataProviderConfigurationEx dpConfig, System.Collections.Generic.List<Meldanix.Common.Core.ChangeControl.ObjectModifier> modifiedObjectList, string columnID, string displayName)
        {
            // no column name references that need updating.
            return null;
        }

        /// <summary>
        /// Rebuilds the macro call text from its arguments and substitutes remapped ids: the first
        /// numeric argument is matched against keytypetable modifiers and later numeric ones
        /// against doctype modifiers. For example, KEYWORDVALUE_TABLE with arguments 12, 34 and a
        /// keytypetable modifier from 12 to 99 yields "##OB_KEYWORDVALUE_TABLE{(99, 34)}".
        /// Non-numeric arguments are copied as they are. If no argument was remapped, it returns
        /// false and str stays null.
        /// </summary>
        private static bool getUpdatedMacroString(IMacroReference macro, List<Meldanix.Common.Core.ChangeControl.ObjectModifier> modifiedObjectList, out String str)
        {
            var sb = new StringBuilder(String.Format("##OB_{0}{{(", macro.Name));

            bool foundMatch = false;

            if (macro.Arguments.Any())
            {
                var parm1 = macro.Arguments.First();
                if (parm1.Key == MacroArgumentType.NumericLiteral)
                {
                    long kwtId;
                    Meldanix.Common.Core.ChangeControl.ObjectModifier kwtNumMod = null;
                    if (long.TryParse((String)parm1.Value, out kwtId))
                    {
                        kwtNumMod =
                            modifiedObjectList.FirstOrDefault(
                                o =>
                                    o.TableName == "keytypetable" && o.ColumnName == (string)(DatabaseColumn)Schema.keytypetable.Columns.KEYTYPENUM &&
                                    o.ColumnValue == kwtId.ToString());
                    }

                    if (kwtNumMod == null)
                    {
                        sb.Append(kwtId);
                    }
                    else
                    {
                        sb.Append(kwtNumMod.UpdatedColumnValue);
                        foundMatch = true;
                    }
                }
                else
                {
                    sb.Append(parm1.Value);
                }

                foreach (var parm in macro.Arguments.Skip(1))
                {
                    if (parm.Key == MacroArgumentType.NumericLiteral)
                    {
                        long kwtId;
                        Meldanix.Common.Core.ChangeControl.ObjectModifier kwtNumMod = null;
                        if (long.TryParse((String)parm.Value, out kwtId))
                        {
                            kwtNumMod =
                                modifiedObjectList.FirstOrDefault(
                                    o =>
                                        o.TableName == "doctype" && o.ColumnName == (string)(DatabaseColumn)Schema.doctype.Columns.ITEMTYPENUM &&
                                        o.ColumnValue == kwtId.ToString());
                        }

                        if (kwtNumMod == null)
                        {
                            sb.AppendFormat(", {0}", kwtId);
                        }
                        else
                        {
                            sb.AppendFormat(", {0}", kwtNumMod.UpdatedColumnValue);
                            foundMatch = true;
                        }
                    }
                    else
                    {
                        sb.AppendFormat(", {0}", parm.Value);
                    }
                }
            }

            if (!foundMatch)
            {
                str = null;
                return false;
            }

            // The closing text is appended only after a match is found, so a macro without matches
            // is never rewritten.
            sb.Append(")}");
            str = sb.ToString();
            return true;
        }

        /// <summary>
        /// A display column has no input definition, so its name is the column id, its help text is
        /// empty and GetInputDefinition returns null. A parameter column uses the caption and help
        /// text of its input definition.
        /// </summary>
        private class QueryColumnImpl : QueryColumn
        {
            private readonly InputDefinition _inputDef;

            public QueryColumnImpl(ReportDataTypeCode type, string uniqueId, InputDefinition inputDef = null)
                : base(type, uniqueId)
            {
                _inputDef = inputDef;
            }

            public override string NameLocalized
            {
                get { return _inputDef == null ? ColumnID : _inputDef.Caption; }
            }

            public override string HelpText
            {
                get { return _inputDef == null ? "" : _inputDef.HelpText; }
            }

            public override InputDefinition GetInputDefinition()
            {
                return this._inputDef;
            }
        }
    }
}
