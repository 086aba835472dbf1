/*
 * Fluent step after a where column is chosen. Each property picks a comparison and returns the
 * interface for what may follow, so the type system limits what can be written next.
 */
using System.ComponentModel;

using Meldanix.Data.StaticQuery;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having a WHERE operator
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicWhereOperator {
        // start with operators for a simple column constant
        IDynamicWhereValue Equals { get; }

        IDynamicWhereValue NotEquals { get; }

        IDynamicWhereValue GreaterThan { get; }

        IDynamicWhereValue GreaterThanEquals { get; }

        IDynamicWhereValue LessThan { get; }

        IDynamicWhereValue LessThanEquals { get; }

        IDynamicWhereValue Like { get; }

        IDynamicWhereValue NotLike { get; }

        /// <summary>
        /// Is and IsNot lead only to Null or NullOrEmpty, never to a value.
        /// </summary>
        IDynamicNullWhereValue Is { get; }

        IDynamicNullWhereValue IsNot { get; }

        IDynamicWhereInClauseValue In { get; }

        IDynamicWhereInClauseValue NotIn { get; }

        IDynamicPostWhereValue InQuery(ISubQuery query);

        IDynamicPostWhereValue NotInQuery(ISubQuery query);

        /// <summary>
        /// Flag tests take only a constant value, while comparisons also allow a value placeholder
        /// or another column.
        /// </summary>
        IDynamicWhereConstantValue HasFlagSet { get; }
        IDynamicWhereConstantValue FlagNotSet { get; }
    }
}
