using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Providers;
using Meldanix.ReportingDashboards.Shared.Services;
using Schema = FenteLor;

namespace Meldanix.Core.ReportServices.QueryEngines.Implementations;

/// <summary>
/// General purpose query engine implementation for returning in-memory result sets.  Implementors of this
/// base class are not expected to store the entire result set in memory at the same time.   The interface
/// will be invoked similar to the one written for <seealso cref="Meldanix.ReportingDashboards.Data.QueryBuilder"/> which returns <seealso cref="IDisposableResults"/>.
/// </summary>
public abstract class InMemoryQueryEngine : QueryEngine
{
    /// <summary>
    /// Service to return specifications
    /// </summary>
    private IConfigurationPropertyBagService _configurationPropertyBagService;

    /// <summary>
    /// Service to return control bags.
    /// </summary>
    private IConfigurationPropertyBagProvider _configurationPropertyBagProvider;

    /// <summary>
    /// Produces the rows returned when previewing the query.
    /// </summary>
    protected abstract IEnumerable<IRDDataRow> GeneratePreviewResults(Meldanix.ISession session, ExecuteQueryParams args);

    /// <summary>
    /// Produces the rows returned when executing the query.
    /// </summary>
    protected abstract IEnumerable<IRDDataRow> GenerateExecuteResults(Meldanix.ISession session, ExecuteQueryParams args);

    /// <summary>
    /// Constructor.
    /// </summary>
    protected InMemoryQueryEngine(QueryEngineCatalog catalog, Guid id)
        : base(catalog, id)
    {
    }

    protected IConfigurationPropertyBagService ConfigurationPropertyBagService
    {
        get
        {
            if (_configurationPropertyBagService == null)
            {
                // Services are resolved lazily on first access and cached per engine instance;
                // concurrent first access may resolve the service twice.
                _configurationPropertyBagService =
                    ReportingDashboardsProvider
                    .GetRequiredService<IConfigurationPropertyBagService>();
            }
            return _configurationPropertyBagService;
        }
    }

    protected IConfigurationPropertyBagProvider ConfigurationPropertyBagProvider
    {
        get
        {
            if (_configurationPropertyBagProvider == null)
            {
                _configurationPropertyBagProvider =
                    ReportingDashboardsProvider
                    .GetRequiredService<IConfigurationPropertyBagProvider>();
            }
            return _configurationPropertyBagProvider;
        }
    }

    protected override DataProviderResults GetPreviewDataImpl(Meldanix.ISession session, ExecuteQueryParams args)
    {
        return new PreviewResultsEnumerable(session, this, args);
    }

    protected override DataProviderResults ExecuteQueryImpl(Meldanix.ISession session, ExecuteQueryParams args)
    {
        return new ExecuteResultsEnumerable(session, this, args);
    }

    /// <summary>
    /// Helper method used to achieve queries of the form KEYWORDxxx generically.
    /// When the engine has observed a modified item in <paramref name="modifiedObjectList"/>, it
    /// needs to substitute (keep track of) the moved column assignment for the renamed index type but still
    /// produce the same data for that renamed index.   The returned string will compute the new name based on a rename with
    /// change control which renames the mangle moniker.
    /// </summary>
    protected string GetUpdatedColumnIDHelper(List<ObjectModifier> modifiedObjectList,
        string columnID, out ObjectModifier modifier)
    {
        // The first seven characters are dropped as the prefix, so "keyword12" yields "12"; a
        // shorter ID throws ArgumentOutOfRangeException.
        string keywordTypeId = columnID.Substring(7);

        modifier = modifiedObjectList.FirstOrDefault(
            mod => mod.TableName == "keytypetable" &&
                   mod.ColumnName == Schema.keytypetable.Columns.KEYTYPENUM &&
                   mod.ColumnValue == keywordTypeId);
        if (modifier != null)
        {
            // The new ID keeps the "keyword" prefix and only the type number changes to the
            // updated value.
            return "keyword" + modifier.UpdatedColumnValue;
        }

        return columnID;
    }

    #region Implementation Classes

    /// <summary>
    /// DataProviderResultsset wrapper for all other child classes.  Creates a
    /// DataProviderResultSet using the NewEnumerator from the container.
    /// </summary>
    private class ExecuteResultsEnumerable : DataProviderResults
    {
        public ExecuteResultsEnumerable(Meldanix.ISession session, InMemoryQueryEngine engine, ExecuteQueryParams dargs)
            : base(session, engine, dargs)
        {
        }

        protected override IEnumerator<IRDDataRow> NewEnumerator()
        {
            IEnumerable<IRDDataRow> res =
                ((InMemoryQueryEngine)QueryEngine).GenerateExecuteResults(Session, ExecuteQueryParams);

            // The generator is enumerated lazily and the wrapper takes ownership of its
            // enumerator, including disposal.
            return new EnumeratorWrapper(ExecuteQueryParams, res.GetEnumerator(), this);
        }
    }

    /// <summary>
    /// Handles the generation of preview infrmation for the query engine.  Same as ExecuteResult
    /// except for the implementation of the enumerator and the fact that it is isolated from the user running it.
    /// </summary>
    private class PreviewResultsEnumerable : ExecuteResultsEnumerable
    {
        public PreviewResultsEnumerable(Meldanix.ISession session, InMemoryQueryEngine engine, ExecuteQueryParams dargs)
            : base(session, engine, dargs)
        {
        }

        protected override IEnumerator<IRDDataRow> NewEnumerator()
        {
            IEnumerable<IRDDataRow> res =
                ((InMemoryQueryEngine)QueryEngine).GeneratePreviewResults(Session, ExecuteQueryParams);

            return new EnumeratorWrapper(ExecuteQueryParams, res.GetEnumerator(), this);
        }
    }

    /// <summary>
    /// Houses the semantics of handling records from a given query engine on a per row basis.
    /// </summary>
    private class EnumeratorWrapper : IEnumerator<IRDDataRow>
    {
        private IEnumerator<IRDDataRow> _impl;
        private ExecuteQueryParams _execArgs;
        private long _rowCount;
        private DataProviderResults _results;
        private TimeSpan _userLocalTimeOffsetFromDB = TimeSpan.Zero;

        public EnumeratorWrapper(ExecuteQueryParams execArgs, IEnumerator<IRDDataRow> impl, DataProviderResults results)
        {
            if (impl == null)
            {
                throw new ArgumentNullException("impl");
            }

            if (execArgs == null)
            {
                throw new ArgumentNullException("execArgs");
            }

            _impl = impl;
            _execArgs = execArgs;
            _results = results;

            // Calculate offset (once) to avoid doing it on every read.
            if (results.DataProvider.IsFlagSet(DataProviderFlags.ConvertDatesFromUtc))
            {
                // When the flag is not set the offset stays zero, which also turns off the per-row
                // date pass in MoveNext.
                _userLocalTimeOffsetFromDB = results.UserLocalTimeOffsetFromDB;
            }
        }

        public IRDDataRow Current
        {
            get { return _impl.Current; }
        }

        public void Dispose()
        {
            if (_impl == null)
            {
                return;
            }
            _impl.Dispose();
            _impl = null;
            _execArgs = null;

            // Tell the Garbage Collector not to call the object's Finalize method.
            GC.SuppressFinalize(this);
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            // Cancellation is checked before the generator produces each row, so a long generator
            // stops between rows.
            _execArgs.ThrowIfCancellationRequested();
            bool ret = _impl.MoveNext();

            // Do we need to coerce dates from GMT to the users timezone?
            if (ret == true && _userLocalTimeOffsetFromDB != TimeSpan.Zero)
            {
                var current = Current;
                foreach (var col in current.Columns)
                {
                    var value = current[col];
                    if (value is DateTime dt)
                    {
                        // Rows are changed in place, so a generator that returns the same row
                        // object twice would have its dates shifted twice.
                        current[col] = dt + _userLocalTimeOffsetFromDB;
                    }
                }
            }

            //
            // Once the last item in the recordset is visited convert, convert the rowcount
            // to a long and assign it to the results impl. (Should match results.Length)
            // We can't just track the Length as items are being returned from the enumerator,
            // because the row count may come from TotalCountExpected member in the ExecuteDefinition
            // which may differ from the number of rows the engine actually returns.
            //
            if (ret == true)
            {
                ++_rowCount;
            }
            else
            {
                // The count is published only once the enumeration is exhausted; a consumer that
                // stops early leaves CountFromEnumerator unset.
                _results.CountFromEnumerator = _rowCount;
            }
            return ret;
        }

        public void Reset()
        {
            // Resetting the count keeps a re-enumeration from adding to the previous total,
            // provided the inner enumerator supports Reset.
            _rowCount = 0;
            _impl.Reset();
        }
    }

    #endregion
}
