using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Exceptions;
using Meldanix.Data.Utils;

namespace Meldanix.Data.Database
{
    internal static class RepeatableExecution
    {
        /// <summary>
        /// Up to 100 attempts with a 50 ms pause between them gives about 5 seconds of waiting
        /// before giving up.
        /// </summary>
        private const int RETRY_ATTEMPTS = 100;

        internal static T Execute<T>(Func<T> callback, DatabaseCommand databaseCommand, Logger logger)
        {
            // Build error message for if a DeadLock goes past retry value
            string retryMessage = null;

            for (int i = 0; i < RETRY_ATTEMPTS; i++)
            {
                try
                {
                    // The callback may run several times, so it must be safe to repeat after a
                    // deadlock rollback.
                    return callback();
                }
                catch (DatabaseException exp)
                {
                    // Attempt to retry when we catch a DeadLock. Otherwise rethrow the Exception
                    if (exp.ContainsNativeErrorCode(DatabaseExceptionCode.Deadlock))
                    {
                        // If we have retried the transaction to its maximum attempts, exit and throw an exception
                        if (i == RETRY_ATTEMPTS - 1)
                        {
                            // This is reached only on the final deadlock. It is logged as an error
                            // and rethrown with the original stack.
                            logger.LogError(StringFormatter.Invariant($"Deadlocked transaction failed for SQL Statement: {Environment.NewLine}{databaseCommand.DbCommand.CommandText}"), exp);
                            throw;
                        }

                        // Create the retry message once
                        if (retryMessage == null)
                        {
                            // The message is built once and reused, so repeated retries do not
                            // format the SQL text again.
                            retryMessage = StringFormatter.Invariant($"Deadlock detected - Retrying SQL statement: {Environment.NewLine}{databaseCommand.DbCommand.CommandText}");
                        }
                        logger.LogWarning(retryMessage);
                        Thread.Sleep(50);
                        continue;
                    }

                    // Any error other than a deadlock is rethrown at once, with no retry.
                    throw;
                }
            }

            // This point should never be reached, but compiler doesn't know that and we need a return value
            throw new InvalidOperationException("Error during database execution");
        }
    }
}
