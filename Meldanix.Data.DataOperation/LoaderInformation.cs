using System;
using System.Linq;
using System.Collections.Generic;
using Meldanix.Data.Database;

namespace Meldanix.Data.DataOperation
{
    /// <summary>
    /// Pairs the projected columns of a query with the aggregate that builds DataObjects from each
    /// row.
    /// </summary>
    internal class LoaderInformation
    {
        private ProvidersAggregateDataObject _providersAggregateDataObject;

        /// <summary>
        /// For derived types that override ProjectedColumns.
        /// </summary>
        protected LoaderInformation () { }

        /// <summary>
        /// Constructs a new instance of a <see cref="LoaderInformation"/> object.
        /// This class maintains a <see cref="ProvidersAggregateDataObject"/> singleton
        /// that produces all of the DataObject instances for a provider in this data
        /// source.
        /// </summary>
        internal LoaderInformation(IEnumerable<DatabaseColumn> projectedColumns, ProvidersAggregateDataObject providersAggregateDataObject)
        {
            ProjectedColumns = projectedColumns;
            _providersAggregateDataObject = providersAggregateDataObject;
        }

        internal virtual IEnumerable<DatabaseColumn> ProjectedColumns { get; }

        /// <summary>
        /// Returns a <see cref="ProvidersAggregateDataObject"/> instance to be used in the generation of
        /// <see cref="DataObject"/> instances. Cloning the result is necessary due to all LoaderInformation
        /// objects were not following the pattern of always making a clone of their <see cref="ProvidersAggregateDataObject" />
        /// before modifying.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if the query being executed specified columns from embedded
        /// inline views not defined by <see cref="DataObject"/>s the application is aware of.</exception>
        internal ProvidersAggregateDataObject ProvidersAggregateDataObject {
            get {
                // A null aggregate means the query projects columns no known DataObject maps, so
                // DataObjects cannot be built from it.
                if (this._providersAggregateDataObject == null) {
                    throw new InvalidOperationException("Cannot load DataObjects from an IQuery that references an inline view.  Use ExecuteDataTable or ExecuteDataSet instead.");
                }
                // Every read returns a fresh clone, so changes made by one caller never reach the
                // stored instance or other callers.
                return (ProvidersAggregateDataObject)this._providersAggregateDataObject.Clone();
            }
        }
    }
}
