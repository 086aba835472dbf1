using Meldanix.Data.Query.Expressions;

namespace Meldanix.Data
{
    /// <summary>
    /// Defines static calls for creating a case statement
    /// </summary>
    public static class Case
    {
        /// <summary>
        /// Creates a simple case expression
        /// </summary>
        /// <param name="column">DatabaseColumn whose value will drive the case expression</param>
        /// <returns></returns>
        public static ICaseDrivingColumn Column(DatabaseColumn column)
        {
            // A new builder is made per call; the column given here is the value compared against
            // each WHEN branch.
            return new SimpleCaseAPI(column);
        }

        /// <summary>
        /// Creates a searched case expression
        /// </summary>
        public static ISearchedCase When
        {
            // Each access starts an independent searched CASE, where every WHEN carries its own
            // condition.
            get { return new SearchedCaseAPI(); }
        }
    }
}
