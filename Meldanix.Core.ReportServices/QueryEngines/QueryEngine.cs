using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Providers.Data;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Structs;
using FenteLor;
using Meldanix.Types;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.ReportServices.QueryEngines
{
    public abstract class QueryEngine
        : IQueryEngine
    {
        IReportDataTypeCodeService _reportDataTypeCodeService;

        #region Abstract method implementations

        /// <summary>
        /// Get the name that is displayed to users for this Query Engine
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Return help text on usage of this Query Engine
        /// </summary>
        public abstract string HelpText { get; }

        /// <summary>
        /// Validate and if needed, add the Query Engine feature to the session license
        /// </summary>
        public abstract bool IsLicensed(string dataSource, out string message);

        /// <summary>
        /// Verifies the user can access the Query Engine based on the given access options
        /// </summary>
        public abstract bool CheckUserAccess(ISession session, string dataSource, QueryEngineUserAccess access, out string message);

        /// <summary>
        /// Returns all possible display columns for this query engine
        /// </summary>
        public abstract IEnumerable<QueryColumn> GetAllDisplayColumns(ISession session, DataProviderConfiguration config);

        /// <summary>
        /// Gets all input definitions for this query engine
        /// </summary>
        public abstract IEnumerable<InputDefinition> GetInputDefinitions(ISession session, DataProviderConfiguration config);

        /// <summary>
        /// Gets a column by its unique id
        /// </summary>
        public abstract bool TryGetColumn(ISession session, GetColumnParams args, out QueryColumn column);
        #endregion

        #region Protected Abstract Methods

        protected abstract DataProviderResults GetPreviewDataImpl(ISession session, ExecuteQueryParams args);
        protected abstract DataProviderResults ExecuteQueryImpl(ISession session, ExecuteQueryParams args);
        protected abstract long ExecuteQueryCountImpl(ISession session, ExecuteQueryParams args);

        #endregion

        #region Configuration methods

        /// <summary>
        /// Invoked by the caller to initialize a new instance of this data provider.
        /// </summary>
        /// <param name="session">The active user session.</param>
        /// <param name="config">The configuration being initialized.</param>
        public abstract void OnInitNewConfiguration(ISession session, DataProviderConfiguration config);

        /// <summary>
        /// Invoked to allow a provider to do post-processing on a configuration before it is saved.
        /// </summary>
        /// <param name="session">The active user session.</param>
        /// <param name="config">The configuration being saved.</param>
        public abstract void OnSavingConfiguration(ISession session, DataProviderConfigurationEx config);

        /// <summary>
        /// Invoked to allow a provider to handle a configuration-related command.
        /// </summary>
        /// <param name="session">The active user session.</param>
        /// <param name="commandData">The data required for the provider to handle the command</param>
        /// <param name="response">The response to return from the command</param>
        /// <param name="config">The data provider configuration.</param>
        public virtual void HandleConfigurationCommand(ISession session, Element commandData, DataProviderConfiguration config, out Element response)
        {
            // An engine handles only the commands it knows, as each override does.
            throw new ArgumentException(string.Format("Unknown configuration command: {0}", commandData["Command"]));
        }

        /// <summary>
        /// Returns the caching options for this provider.
        /// </summary>
        public abstract DataProviderCachingOption GetCachingOption(ISession session, DataProviderConfiguration config);

        #endregion

        #region Constructor / initialization

        protected QueryEngine(QueryEngineCatalog catalog, Guid id, bool supportsConfigurationVersioning = false)
        {
            ID = id;
            Catalog = catalog;
            SupportsConfigurationVersioning = supportsConfigurationVersioning;
        }

        #endregion

        #region Query engine properties

        /// <summary>
        /// Accessor to catalog that the query engine is part of
        /// </summary>
        public QueryEngineCatalog Catalog { get; private set; }

        /// <summary>
        /// Unique GUID identifier for the engine
        /// </summary>
        public Guid ID { get; private set; }

        /// <summary>
        /// Returns true if the <see cref="DataProviderConfiguration.OverridableParameters"/> value should
        /// be ignored and the report's parameters should always be prompted for.
        /// </summary>
        public virtual bool AlwaysPromptForParameters(DataProviderConfiguration config)
        {
            return false;
        }

        /// <summary>
        /// Retain the configuration's <see cref="DataProviderConfiguration.ParameterValues"/> even
        /// when exporting. This assumes that the resulting data is always the same, regardless of
        /// the resulting report user or any other inputs.
        /// </summary>
        public virtual bool RetainDefaultParametersDuringExport(DataProviderConfiguration config)
        {
            return false;
        }

        /// <summary>
        /// Returns true if a consumer should generally attempt to consolidate supplied parameter values into a single query batch, else false if the consumer must execute separate queries for multiple parameter values
        /// <remarks>If false, the consumer may still attempt to ask for multiple dataset row values for a single query execution, or split the queries up into multiple executions, but the consumer should not be surprised if it gets an InvalidOperationException (or similar) exception if it tries to send multiple dataset parameter values that are not all the same value</remarks>
        /// </summary>
        public virtual bool ShouldTryToConsolidateParameters(DataProviderConfiguration config)
        {
            return false;
        }

        public bool SupportsConfigurationVersioning { get; private set; }
        #endregion

        #region Helper Methods

        protected IReportDataTypeCodeService ReportDataTypeCodeService
        {
            get
            {
                // Resolved on first use and cached for the engine's lifetime; concurrent first
                // calls may each resolve it.
                if (_reportDataTypeCodeService == null)
                {
                    _reportDataTypeCodeService = ReportingDashboardsProvider.GetRequiredService<IReportDataTypeCodeService>();
                }
                return _reportDataTypeCodeService;
            }
        }

        #endregion

        #region Interface

        bool IQueryEngine.TryGetColumn(ISession session, GetColumnParams args, out IQueryColumn column)
        {
            QueryColumn localColumn;
            var success = TryGetColumn(session, args, out localColumn);
            column = localColumn;
            return success;
        }

        /// <summary>
        /// Helper method to try and get a unique column by its id
        /// </summary>
        public virtual IQueryColumn GetColumnOrDefault(ISession session, GetColumnParams getColumnParams)
        {
            QueryColumn column;
            if(TryGetColumn(session, getColumnParams, out column))
            {
                return column;
            }

            return null;
        }

        /// <summary>
        /// Get the available input definition domain values, if the query engine
        /// supports one.
        /// </summary>
        /// <param name="session">The user session</param>
        /// <param name="args">The required parameters</param>
        /// <remarks>Not all columns will support this.</remarks>
        public virtual IEnumerable<LabeledValue> GetColumnDomainValues(ISession session, GetColumnParams args)
        {
            return Enumerable.Empty<LabeledValue>();
        }

        public IDataProviderResults GetPreviewData(ISession session, ExecuteQueryParams args)
        {
            // Rights and licence are checked before any columns are built or the query touched.
            GuardPreExecuteChecks(session, args);

            var config = new DataProviderConfiguration(args.ReportingDataSource, args.DataProvider, args.Configuration);

            // Preview always returns every column the engine offers, whatever the caller asked
            // for.
            IDataProviderDisplayColumn[] displayColumns = GetAllDisplayColumns(session, config)
                                                          .Select(qcol => new DataProviderDisplayColumn(new rptdataproviderxcols())
                                                          {
                                                              DataProviderID = args.DataProvider.ID,
                                                              ColumnID = qcol.ColumnID,
                                                              DisplayName = qcol.NameLocalized
                                                          })
                                                          .ToArray();

            // Override any display columns
            (args as ExecuteQueryParams).DisplayColumns = displayColumns;

            return GetPreviewDataImpl(session, args);
        }

        public IDataProviderResults ExecuteQuery(ISession session, ExecuteQueryParams args)
        {
            GuardPreExecuteChecks(session, args);

            // A normal run needs an explicit column list, unlike preview which builds one itself.
            if (args.DisplayColumns == null || args.DisplayColumns.Length == 0)
            {
                throw new ArgumentException("Must specify at least one display column to return");
            }

            var config = new DataProviderConfiguration(args.ReportingDataSource, args.DataProvider, args.Configuration);

            // ensure required inputs are present, else throw exception
            IEnumerable<InputDefinition> requiredInputDefinitions = GetInputDefinitions(session, config)
                                                                    .Where(def => def.InputRequired);

            if(requiredInputDefinitions.Any())
            {
                bool isNotProvided = false;
                HashSet<string> dynamicParamsSet = new HashSet<string>();
                if (args.DynamicParameters != null)
                {
                    dynamicParamsSet.AddRange(args.DynamicParameters
                                              .Select(p => p.ID));
                }
                foreach (var def in requiredInputDefinitions)
                {
                    // A required input passed as a dynamic parameter counts as supplied regardless
                    // of its default value.
                    if(!dynamicParamsSet.Contains(def.ID))
                    {
                        // If not set as a dynamic parameter, neither of the following is acceptable:
                        // 1) The static value is null
                        // 2) The value itself is null, since you can't specify a static parameter input value that is null
                        if(def.DefaultValue == null || def.DefaultValue.Value == null)
                        {
                            isNotProvided = true;
                            break;
                        }
                    }
                }
                if(isNotProvided)
                {
                    // Reports only that something is missing, not which input.
                    throw new MissingRequiredParameterError("Missing required input parameters for query execution");
                }
            }

            return ExecuteQueryImpl(session, args);
        }

        public long ExecuteQueryCount(ISession session, ExecuteQueryParams args)
        {
            // Counting goes through the same rights and licence checks as execution but no
            // required-input check.
            GuardPreExecuteChecks(session, args);
            return ExecuteQueryCountImpl(session, args);
        }

        void GuardPreExecuteChecks(ISession session, ExecuteQueryParams args)
        {
            // Managers, administrators and service accounts skip both the rights and the licence
            // checks.
            if (session.User.IsManagerOrAdministrator || session.User.IsServiceAccount) return;

            // Don't allow execution unless user has the appropriate right.
            string message;
            // Rights are checked before licence, so a user lacking both gets the NORIGHTS error.
            if (!CheckUserAccess(session, session.DataSourceName, QueryEngineUserAccess.ExecuteQuery, out message))
            {
                Module.Trace.Write(LogLevel.Error, session, new LazyTraceMsg("User does not have execution rights to query engine {0}{1}Error Message: {2}", this, Environment.NewLine, message));
                // The NORIGHTS and NOLICENSEAVAILABLE codes let callers tell the two refusals
                // apart.
                throw new MeldanixException(message, "NORIGHTS");
            }

            // Don't allow execution unless the query engine is properly licensed
            if (!IsLicensed(session.DataSourceName, out message))
            {
                Module.Trace.Write(LogLevel.Error, session, new LazyTraceMsg("Query engine {0} is not licensed on datasource '{1}'{2}Error Message: {3}", this, session.DataSourceName, Environment.NewLine, message));
                throw new MeldanixException(message, "NOLICENSEAVAILABLE");
            }

        }


        protected internal IRDDataRow NewDataRow(ISession session, ExecuteQueryParams args)
        {
            // Return an IRDDataRow with pre-allocated IRDColumn's in the same order as the display columns for this run of the query engine
            var columns = args.GetRDColumnCollection(session, this);
            var dataRowProvider = ReportingDashboardsProvider.GetRequiredService<IRDDataRowProvider>();
            return dataRowProvider.FromRDColumnCollection(columns);
        }
        #endregion

        public virtual void CopyConfiguration(ISession session, DataProviderConfiguration oldConfig, DataProviderConfiguration newConfig)
        {
            oldConfig.Configuration.CopyTo(newConfig.Configuration);
        }

        /// <summary>
        /// Gets all of the input definitions to use during the configuration setup.
        /// By default, it simply calls <see cref="GetInputDefinitions(ISession , DataProviderConfiguration )"/>.
        /// </summary>
        public virtual IEnumerable<InputDefinition> GetConfigurationInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            return GetInputDefinitions(session, config);
        }

        #region Generic methods

		public override bool Equals(object obj)
        {
            QueryEngine other = obj as QueryEngine;

            if (other != null)
            {
                // Engines are equal when catalog and ID both match, matching the fields used in
                // GetHashCode.
                return other.Catalog == this.Catalog && other.ID == this.ID;
            }

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return ((37 * 21) + ID.GetHashCode()) * 21
                + (Catalog.GetHashCode());
        }

        public override string ToString()
        {
            // Doubled braces print literal braces around the ID, e.g. "Name {guid}".
            return string.Format("{0} {{{1}}}", Name, ID);
        }

        #endregion Generic methods
    }
}
