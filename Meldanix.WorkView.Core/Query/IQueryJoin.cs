/*
 * Declares a join over query tables: a condition, tables and aliased select columns, lookup by
 * table alias, cloning, and conversion to a legacy Join, either returned or built into a
 * reference.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Query
{
    internal interface IQueryJoin
    {
        IQueryJoinCondition Condition { get; }
        List<IQueryJoinTable> QueryJoinTables { get; }
        List<KeyValuePair<string, IQueryJoinColumn>> SelectColumns { get; }
        List<IQueryJoinTable> Tables { get; }

        void AddSelectColumn(IQueryJoinColumn column, string alias);
        object Clone();
        IQueryJoinTable FindJoinTableBy(string joinTableAlias);
        Join ToMeldanixDataJoin();
        /// <summary>
        /// These fill a list the caller passes in, rather than returning a new one.
        /// </summary>
        void GetTables(List<IQueryJoinTable> tables);
        void GetSelectColumns(List<KeyValuePair<string, IQueryJoinColumn>> columns);
        void BuildMeldanixDataJoin(ref Join join);
    }
}
