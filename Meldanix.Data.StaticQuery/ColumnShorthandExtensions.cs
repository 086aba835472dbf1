using System.ComponentModel;
using Meldanix.Data.Database;

namespace Meldanix.Data.StaticQuery
{
    /// <summary>
    /// The short forms of the chain that take the column as an argument: On(column) and
    /// And(column) in a join condition, Where(column), And(column) and Or(column) in a where
    /// clause. Each stands for the property followed by Column(column).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class ColumnShorthandExtensions
    {
        public static IJoinOnColumn On(this IJoinCondition condition, DatabaseColumn column)
        {
            return new JoinOnColumn(condition.On.Column(column));
        }

        /// <summary>
        /// T names the table of the column; the column itself carries its table.
        /// </summary>
        public static IJoinOnColumn On<T>(this IJoinCondition condition, DatabaseColumn column) where T : DataObject
        {
            return On(condition, column);
        }

        public static IJoinOnColumn And(this IJoinConnector connector, DatabaseColumn column)
        {
            return new JoinOnColumn(connector.And.Column(column));
        }

        public static IWhereOperator Where(this IWhere query, DatabaseColumn column)
        {
            return query.Where.Column(column);
        }

        public static IWhereOperator And(this IWhereConnector connector, DatabaseColumn column)
        {
            return connector.And.Column(column);
        }

        public static IWhereOperator Or(this IWhereConnector connector, DatabaseColumn column)
        {
            return connector.Or.Column(column);
        }

        private sealed class JoinOnColumn : IJoinOnColumn
        {
            private readonly IJoinOperator _operator;

            internal JoinOnColumn(IJoinOperator joinOperator)
            {
                _operator = joinOperator;
            }

            public IPostRHSJoin Equals(DatabaseColumn column)
            {
                return _operator.Equals.Column(column);
            }

            public IPostRHSJoin Equals<T>(DatabaseColumn column) where T : DataObject
            {
                return Equals(column);
            }
        }
    }
}
