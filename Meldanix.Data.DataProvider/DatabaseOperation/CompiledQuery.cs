using System.Collections.Generic;

namespace Meldanix.Data.DataProvider.DatabaseOperation
{
    /// <summary>
    /// Represents a database query that has been pre-compiled for execution
    /// against a database.
    /// </summary>
    /// <remarks>
    /// This is not intended to be derived from in application code.
    /// It only exists as a common base class shared internally in the data provider
    /// infrastructure.
    /// </remarks>
    public abstract class CompiledQuery
    {
        /// <summary>
        /// SQL Text backing this compiled query.
        /// </summary>
        public abstract string SqlText { get; }
        /// <summary>
        /// Collection of parameters that are bundled into the query.
        /// </summary>
        public abstract IEnumerable<DatabaseParameter> Parameters { get; }

        /// <summary>
        /// This configuration property forces all database parameters in the query to always be
        /// literalized by copying the initial query and then produce another query that is
        /// not parameterized at all - e.g. all of the parameters are shown as literal values
        /// in the SQL Text.
        /// </summary>
        /// <remarks>
        /// This is normally handled by a call to SuppressParameterization and the resultant
        /// copied query is discarded - this method is intended to ensure that any use of
        /// this compiled query against a database source will use the literalized version.
        /// </remarks>
        public abstract CompiledQuery SuppressParameterization();

        /// <summary>
        /// Returns an independent copy, so its parameter values can be set without touching the
        /// query it was copied from.
        /// </summary>
        public abstract CompiledQuery DeepCopy();

        /// <summary>
        /// Assigns a set of parameters to the query.
        /// </summary>
        public abstract void SetParameterValues(IEnumerable<object> values);

        /// <summary>
        /// True if the compiled query is marked as having parameterization suppressed;
        /// false if it is normally parameterized.
        /// </summary>
        public abstract bool IsSuppressedParameterization { get; }
    }
}
