/*
 * Replaces the SQL text written to the log with caller-supplied text, while the query still runs
 * and its id is still hashed from the real SQL.
 */
namespace Meldanix.Data.DataProvider.DatabaseOperation
{
    internal class SensitiveLoggedCompiledQuery : LoggedCompiledQuery
    {
        private string _overrideLogMessage;

        internal SensitiveLoggedCompiledQuery(CompiledQuery rootCompiledQuery, bool needsCopied, QueryId queryId, string overrideLog) : base(rootCompiledQuery, needsCopied, queryId)
        {
            this._overrideLogMessage = overrideLog;
        }

        internal override string GetSqlToLog(CompiledQuery executionCompiledQuery)
        {
            return this._overrideLogMessage;
        }
    }
}
