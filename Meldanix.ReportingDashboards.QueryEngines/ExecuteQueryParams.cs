using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Providers;
using Meldanix.ReportingDashboards.Shared.Providers.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using System.Threading;


namespace Meldanix.ReportingDashboards.QueryEngines
{
	/// <summary>
	/// Report Engine implementation of the standard ExecuteQueryParams use with a IQueryEngine.
	/// </summary>
	public class ExecuteQueryParams
	{
		#region Fields

		private bool? _isOracleDatabase;
		private IEnumerable<IRDColumn> _columns;
		private IRDColumnCollection _columnCollection;

		#endregion

		#region Constructors


		/// <summary>
		/// Used when the configuration is already loaded; unlike the public constructor it leaves
		/// DisplayColumns unset until assigned by an internal caller.
		/// </summary>
		internal ExecuteQueryParams(string reportingDatasource, IDataProvider dataProvider, IConfigurationPropertyBag configuration)
		{
			Guard.VerifyArgumentNotNull(reportingDatasource);
			Guard.VerifyArgumentNotNull(dataProvider);
			Guard.VerifyArgumentNotNull(configuration);

			DataProvider = dataProvider;
			Configuration = configuration;
			ReportingDataSource = reportingDatasource;
		}

		/// <summary>
		/// All arg constructor
		/// </summary>
		/// <param name="reportingDatasource">reporting datasource name</param>
		/// <param name="dataProvider">data provider</param>
		public ExecuteQueryParams(string reportingDatasource, IDataProvider dataProvider)
		{
			Guard.VerifyArgumentNotNull(reportingDatasource);
			Guard.VerifyArgumentNotNull(dataProvider);

			ReportingDataSource = reportingDatasource;
			DataProvider = dataProvider;
			// Both services are resolved from the provider container; GetRequiredService is
			// expected to throw if either is not registered.
			IDataProviderDataAccess da = ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
			ICoreAbsBlobAccess blobAccess = ReportingDashboardsProvider.GetRequiredService<ICoreAbsBlobAccess>();
			Configuration = dataProvider.GetConfiguration(da, blobAccess);
			// Materialized to an array so the display columns are read once and not re-queried on
			// each enumeration.
			DisplayColumns = dataProvider.GetDisplayColumns(da).ToArray();
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Throws OperationCanceledException when the assigned token is cancelled; a default token
		/// never cancels.
		/// </summary>
		internal void ThrowIfCancellationRequested()
		{
			CancellationToken.ThrowIfCancellationRequested();
		}

		internal IEnumerable<IRDColumn> GetRDColumns(ISession session, IQueryEngine engine)
		{
			// Caches the lazy iterator, not its results: each enumeration of _columns calls
			// TryGetColumn again for every display column.
			if (_columns == null)
				_columns = createColumnInstances(session, engine);

			return _columns;
		}

		/// <summary>
		/// The session and engine are only used on the first call; later calls return the cached
		/// collection whatever arguments are passed.
		/// </summary>
		internal IRDColumnCollection GetRDColumnCollection(ISession session, IQueryEngine engine)
		{
			if (_columnCollection == null)
			{
				IRDColumnCollectionProvider rdColumnCollection = ReportingDashboardsProvider.GetRequiredService<IRDColumnCollectionProvider>();
				_columnCollection = rdColumnCollection.FromColumns(GetRDColumns(session, engine));
			}

			return _columnCollection;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the data provider
		/// </summary>
		public IDataProvider DataProvider { get; private set; }

		/// <summary>
		/// Gets the data provider configuration
		/// </summary>
		public IConfigurationPropertyBag Configuration { get; private set; }

		/// <summary>
		/// Gets the reporting datasource
		/// </summary>
		public string ReportingDataSource { get; private set; }

		/// <summary>
		/// Gets the query return columns
		/// </summary>
		public IDataProviderDisplayColumn[] DisplayColumns { get; internal set; }

		/// <summary>
		/// Gets or sets the query input columns
		/// </summary>
		public IInputParameter[] DynamicParameters { get; set; }

		/// <summary>
		/// Gets whether the underlying database is oracle or not.
		/// </summary>
		internal bool IsOracleDatabase
		{
			get
			{
				//cache the is oracle database call, don't want to make an expensive call to find out which we are on.
				if (!_isOracleDatabase.HasValue)
				{
					var dataProviderExecutionAccess = ReportingDashboardsProvider.GetRequiredService<IDataProviderExecutionDataAccess>();
					// Checked once per instance; later calls reuse the cached answer even if a
					// different datasource name is in play.
					_isOracleDatabase = dataProviderExecutionAccess.IsOracleDatabase(ReportingDataSource);
				}
				return _isOracleDatabase.Value;
			}
		}

		internal CancellationToken CancellationToken { get; set; }

		/// <summary>
		/// Gets or sets the row limit for this query engine invocation.
		/// </summary>
		public long QueryRowLimit { get; set; }
		#endregion

		#region Helper methods
		private IEnumerable<IRDColumn> createColumnInstances(ISession session, IQueryEngine engine)
		{
			// One params object is reused for every column, with only ColumnID changing per
			// iteration, so the engine must not hold on to it between calls.
			GetColumnParams _getColumnParams = new GetColumnParams()
			{
				DataProviderID = DataProvider.ID,
				ReportingDataSource = ReportingDataSource,
				Configuration = Configuration,
				ColumnMode = DataProviderColumnMode.Display
			};

			IRDColumnProvider rdColumnProvider = ReportingDashboardsProvider.GetRequiredService<IRDColumnProvider>();
			// DisplayColumns must be set, otherwise this throws on first enumeration.
			foreach (var displayColumn in DisplayColumns)
			{
				_getColumnParams.ColumnID = displayColumn.ColumnID;
				// Columns the engine cannot resolve are skipped silently, so the result can be
				// shorter than DisplayColumns.
				if (engine.TryGetColumn(session, _getColumnParams, out IQueryColumn col))
				{
					yield return rdColumnProvider.CreateColumn(displayColumn.ColumnID, col.ReportDataTypeCode, displayColumn.DisplayName, col.ColumnSerialization);
				}
			}
		}
		#endregion

	}

    /// <summary>
    /// Arguments for obtaining an IColumn
    /// </summary>
    public class GetColumnParams : EventArgs
    {
        /// <summary>
        /// The reporting datasource name
        /// </summary>
        public string ReportingDataSource { get; set; }

        /// <summary>
        /// The column id in question
        /// </summary>
        public string ColumnID { get; set; }

        /// <summary>
        /// Gets or sets the column mode for this column
        /// </summary>
        public DataProviderColumnMode ColumnMode { get; set; }

        /// <summary>
        /// The data provider id
        /// </summary>
        public long DataProviderID { get; set; }

        /// <summary>
        /// Gets or sets the configuration object the query engine should use when dealing
        /// with possible special columns
        /// </summary>
        public IConfigurationPropertyBag Configuration { get; set; }

        /// <summary>
        /// Gets or sets the dynamic parameters for the dataprovider
        /// </summary>
        public IInputParameter[] DynamicParameters { get; set; }
    }
}
