/*
 * Partial constructors that copy the details of a SQL Server or Oracle client exception into a
 * LegacyDatabaseException. Each walks the provider's error collection and records every error as a
 * DatabaseError. It keeps the first message per error number in Exception.Data and finishes with
 * SetExceptionProperties tagged with the matching DatabaseProvider.
 */
using Meldanix.Data.Exceptions;
using System.Collections.Generic;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;

namespace Meldanix.Data.Exceptions
{
    [System.Obsolete("Implemented only for the DatabaseException.IsDatabaseException should not be used")]
    partial class LegacyDatabaseException : DatabaseException
    {
        /// <summary>
        /// Constructs a LegacyDatabaseException for the passed in SqlException
        /// </summary>
        /// <param name="message">string message</param>
        /// <param name="inner">System.Data.SqlClient.SqlException inner</param>
        internal LegacyDatabaseException(string message, SqlException inner) : base(message, inner)
        {
            List<DatabaseError> errors = new List<DatabaseError>();
            foreach (SqlError error in inner.Errors)
            {
                // Exception.Data rejects a duplicate key, so when two errors share a number only
                // the first message is kept there; two 2627 errors leave one Data entry but two
                // DatabaseError items.
                if (!Data.Contains(error.Number))
                {
                    Data.Add(error.Number, error.Message);
                }
                errors.Add(new DatabaseError(error.Number, error.Message, error.State, error.Class));
            }
            // Top-level Number, Class and State come from the SqlException itself, not from any
            // single error in the loop.
            Number = inner.Number;
            Class = inner.Class;
            State = inner.State;
            SetExceptionProperties(inner.ErrorCode, errors, DatabaseProvider.MSSqlServer);
        }


        /// <summary>
        /// Constructs a LegacyDatabaseException for the passed in OracleException
        /// </summary>
        /// <param name="message">string message</param>
        /// <param name="inner">Oracle.ManagedDataAccess.Client.OracleException inner</param>
        internal LegacyDatabaseException(string message, OracleException inner) : base(message, inner)
        {
            List<DatabaseError> errors = new List<DatabaseError>();
            foreach (OracleError error in inner.Errors)
            {
                if (!Data.Contains(error.Number))
                {
                    Data.Add(error.Number, error.Message);
                }
                // State and class are recorded as 0 for each Oracle error.
                errors.Add(new DatabaseError(error.Number, error.Message, 0, 0));
            }
            // Only Number is set for Oracle; Class and State are left as they are.
            Number = inner.Number;
            SetExceptionProperties(inner.ErrorCode, errors, DatabaseProvider.Oracle);
        }
    }
}
