/*
 * Keeps the caller's where pieces with their connectors in order. Build merges them into one
 * WhereClauseBuilder, pulling out any row-limit pieces and collecting the parameter suppression
 * flag as it goes.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DynamicQuery
{
    internal class DynamicQueryWhere
    {
        private List<KeyValuePair<DynamicWhereAPI, Connector>> _dynamicWhereClauses;

        internal DynamicQueryWhere()
        {
            this._dynamicWhereClauses = new List<KeyValuePair<DynamicWhereAPI, Connector>>();
        }

        internal void Add(DynamicWhereAPI where, Connector connector)
        {
            this._dynamicWhereClauses.Add(
                new KeyValuePair<DynamicWhereAPI, Connector>(where, connector));
        }

        /// <summary>
        /// Last throws InvalidOperationException when no piece has been added.
        /// </summary>
        internal void AddTrailingRightParenthesis()
        {
            // We Add trailing right parenthesis to last DynamicWhereAPI
            _ = this._dynamicWhereClauses.Last().Key.EndScope;
        }

        internal DynamicWhereClauseBuilder Build()
        {
            var ws = new WhereClauseBuilder(Logger.Instance);
            bool firstItem = true;
            DynamicWhereAPI maxRowCountItem = null;
            Connector maxRowItemCon = Connector.And;
            bool suppressParameterization = false;
            int maxRowCount = 0;
            foreach (var item in this._dynamicWhereClauses)
            {
                var con = item.Value;
                // A row-limit piece is never merged itself; the piece after it takes over its
                // connector and its parenthesis counts.
                if (maxRowCountItem != null)
                {
                    con = maxRowItemCon;
                    maxRowCountItem.UpdateParentheses(item.Key);
                    maxRowCountItem = null;
                }

                // Example: pieces A (And), MAXROWCOUNT(5) (Or), B (And) give A with no connector,
                // then Or B carrying the row-limit piece's parentheses, with maxRowCount 5. With
                // several row-limit pieces, the last one's count is kept.
                if (item.Key.MaxRowCount > 0)
                {
                    maxRowCount = item.Key.MaxRowCount;
                    maxRowCountItem = item.Key;
                    maxRowItemCon = con;
                    continue;
                }

                // firstItem turns false only after a merge, so a row-limit piece at the start
                // still leaves the next piece without a leading connector.
                if (firstItem)
                {
                    con = Connector.None;
                }

                item.Key.MergeTo(ws, con);
                // Any merged item that requires suppression keeps the flag set for the
                // whole clause.
                suppressParameterization |= item.Key.SuppressParameterization;
                firstItem = false;
            }

            return new DynamicWhereClauseBuilder(ws, suppressParameterization, maxRowCount);
        }
    }
}
