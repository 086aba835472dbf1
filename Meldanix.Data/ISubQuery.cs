using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data
{
   /// <summary>
   /// Interface defining a sub-query (aka a query that is used as input
   /// to another query).  Extended Select queries, Delete queries, and
   /// specifying a SELECT column are all examples of where sub-queries
   /// can be used.
   /// </summary>
   public interface ISubQuery
   {
      /// <summary>
      /// The underlying <see cref="QueryBuilder"/> that represents the
      /// sub-query, and the name of the specified table, if applicable.
      /// </summary>
      SubQueryProperties Properties { get; }
   }
}
