/*
 * Declares a Visit overload for every where-clause condition type, from comparisons and LIKE to IN
 * lists, subqueries, EXISTS, flag tests and null checks. Overload resolution on the argument's
 * static type picks the handler, so each concrete condition reaches its own method. Adding a
 * condition type means adding an overload here and implementing it in every visitor.
 */
namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Interface for where condition visitors
    /// </summary>
    public interface IWhereConditionVisitor {
        void Visit(ExistsCondition condition);
        void Visit(ColumnNotInCondition condition);
        void Visit(NotExistsCondition condition);
        void Visit(ColumnEqualsValueCondition condition);
        void Visit(ColumnEqualsColumnCondition condition);
        void Visit(ColumnEqualsCondition condition);
        void Visit(ColumnNotEqualsValueCondition condition);
        void Visit(ColumnGreaterThanValueCondition condition);
        void Visit(ColumnGreaterThanCondition condition);
        void Visit(ColumnGreaterThanEqualsValueCondition condition);
        void Visit(ColumnGreaterThanEqualsCondition condition);
        void Visit(ColumnLessThanCondition condition);
        void Visit(ColumnLessThanValueCondition condition);
        void Visit(ColumnLessThanEqualsValueCondition condition);
        void Visit(ColumnLessThanEqualsCondition condition);
        void Visit(ColumnLikeValueCondition condition);
        void Visit(ColumnLikeCondition condition);
        void Visit(ColumnNotLikeValueCondition condition);

        /// <summary>
        /// IN has values, plain and query forms. NOT IN has the same three, but its plain form is
        /// listed near the top.
        /// </summary>
        void Visit(ColumnInValuesCondition condition);
        void Visit(ColumnInCondition condition);
        void Visit(ColumnNotInValuesCondition condition);
        void Visit(ColumnInQueryCondition condition);
        void Visit(ColumnNotInQueryCondition condition);
        /// <summary>
        /// HasFlagSet and FlagNotSet each have plain, Value and Column forms; the Value and Column
        /// ones appear further down.
        /// </summary>
        void Visit(HasFlagSetCondition condition);
        void Visit(FlagNotSetCondition condition);
        void Visit(FlagNotSetValueCondition condition);
        /// <summary>
        /// Both IS NULL and IS NOT NULL have a separate NullOrEmpty variant.
        /// </summary>
        void Visit(ColumnIsNullCondition condition);
        void Visit(ColumnIsNullOrEmptyCondition condition);
        void Visit(ColumnIsNotNullCondition condition);
        void Visit(ColumnIsNotNullOrEmptyCondition condition);
        void Visit(ColumnNotLikeCondition condition);
        void Visit(HasFlagSetValueCondition condition);

        /// <summary>
        /// Column-to-column forms cover every comparison except Like and NotLike.
        /// </summary>
        void Visit(ColumnGreaterThanColumnCondition condition);

        void Visit(HasFlagSetColumnCondition condition);

        void Visit(ColumnGreaterThanEqualsColumnCondition condition);

        void Visit(ColumnNotEqualsColumnCondition condition);
        void Visit(ColumnLessThanEqualsColumnCondition condition);
        void Visit(ColumnLessThanColumnCondition condition);
        void Visit(FlagNotSetColumnCondition condition);

        void Visit(ColumnNotEqualsCondition condition);
    } // end interface
}
