using Meldanix.Data.DataProvider.QueryBuilder;
using System;

namespace Meldanix.Data.StaticQuery
{
   /// <summary>
   /// Internal sub-query used to support hand-rolled SQL for Workview queries.
   /// </summary>
   /// <remarks>Do not use unless specific scenarios that cannot easily be built through the existing sub-query infrastructure.</remarks>
   [Obsolete("Needed for backwards compatibility for WorkView")]
   public sealed class WorkViewHandRolledSQLSubQuery : ISubQuery
   {
      /// <summary>
      /// Creates a new instance of a hand rolled sub-query.
      /// </summary>
      /// <param name="sqlStmt">Sql string</param>
      public WorkViewHandRolledSQLSubQuery(string sqlStmt)
      {
         // The statement is stored without checks and emitted as written, so its text is neither
         // parameterized nor validated here.
         SqlStmt = sqlStmt;
      }

      internal string SqlStmt { get; set; }

      /// <summary>
      /// A new properties object is built on each access, so a later change to SqlStmt appears in
      /// the next read.
      /// </summary>
      SubQueryProperties ISubQuery.Properties => new SubQueryProperties(
            true,
            new HandRolledSQLBuilder(SqlStmt));
   }
}
