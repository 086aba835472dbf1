/*
 * Derives a numeric id for a SQL text by hashing it, and caches one id per instance.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Meldanix.Data.DataProvider.DatabaseOperation
{
    internal class QueryId
    {
        private long _queryId;

        internal static long GenerateQueryId(string sqlText)
        {
            using (var sha = SHA256.Create()) {
                // The id is the first eight bytes of the SHA-256 hash of the text's bytes in
                // Encoding.Default.
                byte[] hash = sha.ComputeHash(Encoding.Default.GetBytes(sqlText));
				//BitConverter seems to convert in system endian order
                return BitConverter.ToInt64(hash, 0);
			}
        }

        internal virtual long GetQueryId(CompiledQuery executionCompiledQuery, bool needsCopied)
        {
			// Zero marks the id as not yet computed, so a hash that itself comes out as zero is
			// recomputed on every call.
			if (this._queryId != 0) {
                return this._queryId;
            }
			// The id is computed lazily on first use and cached afterwards.
			CompiledQuery queryToExecute = null;

			if (executionCompiledQuery.IsSuppressedParameterization == true | needsCopied) {
				queryToExecute = executionCompiledQuery.DeepCopy();
			} else {
				queryToExecute = executionCompiledQuery;
			}
			this._queryId = QueryId.GenerateQueryId(queryToExecute.SqlText);

			return this._queryId;
		}
    }
}
