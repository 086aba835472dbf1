/*
 * Declares a Visit overload for every join-clause comparison condition type, picked by the
 * argument's static type. Adding a condition type means adding an overload here and implementing
 * it in every visitor.
 */
namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Interface for join item condition visitors
    /// </summary>
    public interface IJoinItemConditionVisitor {

        /// <summary>
        /// Equals has three forms: against a value, against another column, and a form with neither
        /// suffix.
        /// </summary>
        void Visit(JoinColumnEqualsValueCondition condition);
        void Visit(JoinColumnEqualsColumnCondition condition);

        void Visit(JoinColumnEqualsCondition condition);
        void Visit(JoinColumnNotEqualsValueCondition condition);

        void Visit(JoinColumnGreaterThanValueCondition condition);
        void Visit(JoinColumnGreaterThanCondition condition);

        void Visit(JoinColumnGreaterThanEqualsValueCondition condition);
        void Visit(JoinColumnGreaterThanEqualsCondition condition);

        void Visit(JoinColumnLessThanCondition condition);
        void Visit(JoinColumnLessThanValueCondition condition);

        void Visit(JoinColumnLessThanEqualsValueCondition condition);
        void Visit(JoinColumnLessThanEqualsCondition condition);

        void Visit(JoinColumnLikeValueCondition condition);
        void Visit(JoinColumnLikeCondition condition);

        void Visit(JoinColumnNotLikeValueCondition condition);
        void Visit(JoinColumnNotLikeCondition condition);

        /// <summary>
        /// Column-to-column forms exist for each comparison except Like and NotLike, which have
        /// only Value and plain forms.
        /// </summary>
        void Visit(JoinColumnGreaterThanColumnCondition condition);

        void Visit(JoinColumnGreaterThanEqualsColumnCondition condition);

        void Visit(JoinColumnNotEqualsColumnCondition condition);
        void Visit(JoinColumnLessThanEqualsColumnCondition condition);
        void Visit(JoinColumnLessThanColumnCondition condition);

        /// <summary>
        /// The plain NotEquals form sits here, apart from its Value and Column forms listed
        /// earlier.
        /// </summary>
        void Visit(JoinColumnNotEqualsCondition condition);
    } // end interface
}
