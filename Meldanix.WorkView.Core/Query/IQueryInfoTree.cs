/*
 * Declares the root of a query info tree: its column definitions, its main join table, and
 * overloads that build query items, optionally with fixed constraints, sorts and a distinct flag.
 */
using System.Collections.Generic;
using Meldanix.Data;

namespace Meldanix.WorkView.Core.Query
{
    internal interface IQueryInfoTree
    {
        ColumnDefinition[] Columns { get; }
        IQueryJoinTable QueryMainTable { get; }
        IQueryItem CreateQueryItem();
        IQueryItem CreateQueryItem(ICoreObjectList<IFilterConstraint> fixedConstraints, IEnumerable<IFilterSort> filterSorts);
        IQueryItem CreateQueryItem(ICoreObjectList<IFilterConstraint> fixedConstraints, IEnumerable<IFilterSort> filterSorts, bool distinct);
    }
}
