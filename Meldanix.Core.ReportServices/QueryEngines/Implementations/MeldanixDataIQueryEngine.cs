using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.ReportServices;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Data;

namespace Meldanix.Core.ReportServices.QueryEngines.Implementations;

/// <summary>
/// Query Engine to help iQuery based query engine implementations.
/// </summary>
public abstract class MeldanixDataIQueryEngine : QueryEngine
{
    /// <summary>
    /// Helper to resolve the IQuery definition for execute query results.  Callers need
    /// to project exactly as many columns as specified in the Fields collection of <see cref="ExecuteQueryParams"/>.
    /// </summary>
    protected abstract MeldanixDataIQueryDefinition GetExecuteQueryDef(Meldanix.ISession session,
        ExecuteQueryParams args);

    /// <summary>
    /// Helper to resolve the IQuery definition for query preview results.  Callers need
    /// to project exactly as many columns as specified in the Fields collection of <see cref="ExecuteQueryParams"/>.
    /// </summary>
    protected abstract MeldanixDataIQueryDefinition GetPreviewQueryDef(Meldanix.ISession session,
        ExecuteQueryParams args);

    /// <summary>
    /// Constructor.
    /// </summary>
    protected MeldanixDataIQueryEngine(QueryEngineCatalog catalog, Guid id, bool supportsConfigurationVersioning = false)
        : base(catalog, id, supportsConfigurationVersioning)
    {
    }

    protected override DataProviderResults GetPreviewDataImpl(Meldanix.ISession session,
        ExecuteQueryParams args)
    {
        // Preview shares the row enumerator with execute and differs only in which query
        // definition the reader is built from.
        return new PreviewResultsEnumerable(session, this, args);
    }

    protected override DataProviderResults ExecuteQueryImpl(Meldanix.ISession session,
        ExecuteQueryParams args)
    {
        return new ExecuteResultsEnumerable(session, this, args);
    }

    #region Internal Class - IEnumerable

    /// <summary>
    /// IEnumerable implementation for the MeldanixDataIQueryEngine
    /// </summary>
    private class ExecuteResultsEnumerable : DataProviderResults
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        internal ExecuteResultsEnumerable(Meldanix.ISession session, MeldanixDataIQueryEngine engine,
            ExecuteQueryParams dargs)
            : base(session, engine, dargs)
        {
            // no-op
        }

        /// <summary>
        /// Returns a new enumerator for iterating over the results.
        /// </summary>
        protected override IEnumerator<IRDDataRow> NewEnumerator()
        {
            // Each call returns a new enumerator with its own reader, so enumerating twice runs
            // the query twice.
            return new DataRowEnumerator(this);
        }

        /// <summary>
        /// Issues a data reader given IQuery.  If nothing is found, then the function
        /// returns null.
        /// </summary>
        internal virtual Meldanix.Data.IDisposableResults NewDataReader()
        {
            // The query definition is rebuilt on every call, so it must be deterministic for the
            // same session and parameters.
            MeldanixDataIQueryDefinition queryDef =
                ((MeldanixDataIQueryEngine)QueryEngine)
                .GetExecuteQueryDef(Session, ExecuteQueryParams);

            return ReportingDashboardsProvider
                .GetRequiredService<IDataProviderExecutionDataAccess>()
                .ExecuteReader(
                    ExecuteQueryParams.ReportingDataSource,
                    queryDef.IQuery,
                    queryDef.Parameters);
        }
    }

    /// <summary>
    /// IEnumerable implementation for the MeldanixDataIQueryEngine query engine preview generation.
    /// </summary>
    private class PreviewResultsEnumerable : ExecuteResultsEnumerable
    {
        /// <summary>
        /// Contructor
        /// </summary>
        internal PreviewResultsEnumerable(Meldanix.ISession session, MeldanixDataIQueryEngine engine, ExecuteQueryParams dargs)
            : base(session, engine, dargs)
        {
            // no-op
        }

        /// <summary>
        /// Issues a data reader given IQuery.  If nothing is found, then the function
        /// returns null.
        /// </summary>
        internal override Meldanix.Data.IDisposableResults NewDataReader()
        {
            MeldanixDataIQueryDefinition queryDef =
                ((MeldanixDataIQueryEngine)QueryEngine)
                .GetPreviewQueryDef(Session, ExecuteQueryParams);

            return ReportingDashboardsProvider
                .GetRequiredService<IDataProviderExecutionDataAccess>()
                .ExecuteReader(
                    ExecuteQueryParams.ReportingDataSource,
                    queryDef.IQuery,
                    queryDef.Parameters);
        }
    }

    /// <summary>
    /// IEnumerator wrapper for MeldanixDataIQueryEngine.
    /// </summary>
    private class DataRowEnumerator : IEnumerator<IRDDataRow>
    {
        /// <summary>
        /// Set to true of the imposed DataProvider flags calls for this conversion.
        /// </summary>
        private bool _convertDatesToLocalTime;

        /// <summary>
        /// Contianer
        /// </summary>
        private ExecuteResultsEnumerable _container;

        /// <summary>
        /// DataReader
        /// </summary>
        private Meldanix.Data.IDisposableResults _dataReader;

        /// <summary>
        /// Current data row
        /// </summary>
        private IRDDataRow _currentRow;

        /// <summary>
        /// Constructor
        /// </summary>
        internal DataRowEnumerator(ExecuteResultsEnumerable container)
        {
            if (container == null)
            {
                // Column names are matched on every row, and this reads the flag once so the whole
                // enumeration uses one setting.
                throw new ArgumentNullException("Container");
            }
            _container = container;

            _convertDatesToLocalTime =
                _container.DataProvider.IsFlagSet(Meldanix.Common.Core.ReportServices.Flags.DataProviderFlags.ConvertDatesFromUtc);
        }

        #region Private Properties
        private MeldanixDataIQueryEngine queryEngine
        {
            get { return (MeldanixDataIQueryEngine)_container.QueryEngine; }
        }
        #endregion

        #region IEnumerator interface

        /// <summary>
        /// Current item in enumerator.
        /// </summary>
        public IRDDataRow Current
        {
            get { return _currentRow; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        /// <summary>
        /// Advance to the next item in the enumerator.  Returns
        /// false if all items have been traversed.
        /// </summary>
        public bool MoveNext()
        {
            // Cancellation is checked before any database work, so a cancelled request never opens
            // a reader.
            _container.ExecuteQueryParams.ThrowIfCancellationRequested();

            // Defer execution until this call first.
            if (_dataReader == null)
            {
                // The reader is opened on the first MoveNext rather than in the constructor, so a
                // result that is never enumerated never runs the query.
                _dataReader = _container.NewDataReader();
            }

            // Advanece to the next item, or don't do anything if we don't have
            // any data in the first place.
            if (_dataReader == null || !_dataReader.MoveNext())
            {
                // Current becomes null after the last row, so callers must not read it once
                // MoveNext has returned false.
                _currentRow = null;
                return false;
            }

            // Create the data row according to the query engine result set signature
            _currentRow =
                queryEngine.NewDataRow(
                    _container.Session,
                    _container.ExecuteQueryParams);

            // The execute definition is used here even for preview enumeration, so preview and
            // execute must project the same column names, and it is rebuilt once per row.
            var queryColumns = queryEngine.GetExecuteQueryDef(_container.Session, _container.ExecuteQueryParams).IQuery.ProjectedColumns;
            var irdColumns = _currentRow.Columns;

            // Query columns and row columns are joined by name without regard to case; columns
            // present on only one side are silently skipped.
            foreach (var (rowName, dbColumn) in queryColumns.Join(
                    irdColumns,
                    (Meldanix.Data.DatabaseColumn dbCol) => dbCol.ToString(),
                    (IRDColumn colRow) => colRow.Name,
                    (dbCol, irdCol) => Tuple.Create(irdCol.Name, dbCol),
                    StringComparer.OrdinalIgnoreCase))
            {
                var val = _dataReader.DataRecord.GetValue(dbColumn);

                // Do we need to coerce dates from GMT to the users timezone?
                if (val is DateTime dtVal)
                {
                    if (_convertDatesToLocalTime)
                    {
                        // The offset is added to every DateTime, including Unspecified and Local
                        // kinds, and the Kind is left unchanged.
                        val = dtVal + _container.UserLocalTimeOffsetFromDB;
                    }
                }

                _currentRow[rowName] = val;
            }

            return true;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public void Reset()
        {
            // Reset is unsupported because the reader moves forward only; get a new enumerator
            // instead.
            throw new NotSupportedException();
        }

        #endregion

        #region IDisposable interface

        public void Dispose()
        {
            if (_dataReader == null)
            {
                return;
            }
            // Dispose is idempotent because the reader is set to null, but an enumerator whose
            // reader was never opened returns early and keeps its references.
            _dataReader.Dispose();
            _dataReader = null;
            _container = null;
            _currentRow = null;

            // Tell the Garbage Collector not to call the object's Finalize method.
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    #endregion
}

/// <summary>
/// Represents a IQuery IQuery with runtime parameters (if any).
/// </summary>
public class MeldanixDataIQueryDefinition
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public MeldanixDataIQueryDefinition(Meldanix.Data.StaticQuery.IQuery query, params object[] parameters)
    {
        if (query == null)
        {
            // Parameters are never null after construction, so callers can pass them straight to
            // the reader.
            throw new ArgumentNullException("CompiledOperation");
        }
        IQuery = query;
        Parameters = parameters ?? new object[0];
    }

    /// <summary>
    /// Target IQuery IQuery.
    /// </summary>
    public Meldanix.Data.StaticQuery.IQuery IQuery { get; set; }

    /// <summary>
    /// Parameters to pass into IQuery
    /// </summary>
    public object[] Parameters { get; set; }
}
