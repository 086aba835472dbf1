/*
 * Restricts the primary element's items to those returned by a temporary table query, and owns
 * that query. Dispose releases the query, and any later GetWhereClause call throws. GetWhereClause
 * compiles the query's inline view with no parameters and inlines its SQL text as an IN subquery.
 * Equality and hashing follow the wrapped query.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Database;

namespace Meldanix.Core
{
    public class TempTableQueryElement : CustomQueryElementBase, IDisposable
    {
        private string _dataSourceName;
        private TempTableQuery _tempTableQuery;
        private bool _isDisposed;
        public TempTableQueryElement(string dataSourceName, TempTableQuery query)
        {
            _dataSourceName = dataSourceName;
            _tempTableQuery = query;
        }
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            return false;
        }

        public override string TableName
        {
            get
            {
                return null;
            }
        }

        public override object Clone()
        {
            return null;
        }

        public override int GetHashCode()
        {
            return this._tempTableQuery.GetHashCode();
        }

        /// <summary>Two elements are equal when they query the same temporary table query.</summary>
        public override bool Equals(object obj)
        {
            TempTableQueryElement other = obj as TempTableQueryElement;
            return other != null && object.Equals(this._tempTableQuery, other._tempTableQuery);
        }

        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            // After Dispose the wrapped query has been released, so building the clause is refused
            // with ObjectDisposedException.
            if (this._isDisposed)
            {
                throw new ObjectDisposedException("_tempTableQuery", "Object has already been disposed and underlying table cannot be accessed");
            }

            DatabaseProperties dbProperties = OnBaseDatabase.GetOnBaseDatabaseProperties(_dataSourceName);

            CompiledOperation compiledView = new CompiledOperation(_tempTableQuery.InlineView, new ParameterInfo[] { });

            // The subquery text comes from GetDebugString with an empty parameter array. The
            // result is "alias.itemnum IN (...)", and no parameters are added to the query state.
            queryState.Builder.AppendFormat("{0}.itemnum IN ({1})", PrimaryElement.Alias, compiledView.GetDebugString(dbProperties, new object[] { }));
            return true;
        }

        public void Dispose()
        {
            // The flag ensures that repeated Dispose calls dispose the wrapped query only once.
            if (!_isDisposed)
            {
                _tempTableQuery.Dispose();
                _isDisposed = true;
            }
        }
    }    
}
