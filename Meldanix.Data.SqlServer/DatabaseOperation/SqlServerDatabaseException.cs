using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Database;
using Meldanix.Data.Exceptions;
using System.Globalization;

namespace Meldanix.Data.SqlServer.DatabaseOperation
{
    /// <summary>
    /// Indicates a SQL server DB exception occured while accessing a data source. 
    /// </summary>
    public sealed class SqlServerDatabaseException : DatabaseException
    {
        /// <summary>
        /// Each database provider has exception number for specific error situation. This property returns DB exception number for group of exception code. 
        /// </summary>
        /// <returns> 
        /// Returns NativeExceptionCodeMap
        /// </returns>
        protected override Dictionary<DatabaseExceptionCode, int> NativeExceptionCodeMap { get; } =
            new Dictionary<DatabaseExceptionCode, int>
            {
                { DatabaseExceptionCode.TransientException, 1205 },
                { DatabaseExceptionCode.UniqueKeyConstraintViolation, 2601 },
                { DatabaseExceptionCode.ForeignKeyConstraintViolation, 2627 },
                { DatabaseExceptionCode.NonforeignKeyConstraintViolation, 2601 },
                { DatabaseExceptionCode.ReadOnlyDatabase, -2 }
            };

        /// <summary>
        /// Copies every SqlError into the exception, keeping the first message per error number in
        /// Data and every error, duplicates included, in the error list.
        /// </summary>
        internal SqlServerDatabaseException(string message, SqlException innerException)
            : base(message, innerException)
        {
            List<DatabaseError> errors = new List<DatabaseError>();

            foreach (SqlError error in innerException.Errors)
            {
                // Data is keyed by error number, so a second error with the same number would make
                // Add throw; only its first message is kept there.
                if (!this.Data.Contains(error.Number))
                {
                    this.Data.Add(error.Number, error.Message);
                }

                errors.Add(new DatabaseError(error.Number, error.Message, error.State, error.Class));
            }

            // Number, Class and State come from the SqlException itself, which reflects its first
            // error when there are several.
            Number = innerException.Number;
            Class = innerException.Class;
            State = innerException.State;

            SetExceptionProperties(innerException.ErrorCode, errors, DatabaseProvider.SqlServer);
        }

        /// <summary>
        /// Used for provider exceptions that are not SqlException; their Data entries are taken as
        /// number-to-message pairs.
        /// </summary>
        internal SqlServerDatabaseException(string message, DbException innerException)
            : base(message, innerException)
        {
            List<DatabaseError> errors = new List<DatabaseError>();

            /* it is possible for a DbException to have multiple errors, when there are multiple data exceptions on a unit of work*/
            foreach (System.Collections.DictionaryEntry error in innerException.Data)
            {
                this.Data.Add(error.Key, error.Value);

                // Each key must convert to an integer, or Convert throws while the exception is
                // being built; state and class are unknown here and set to zero.
                errors.Add(new DatabaseError(Convert.ToInt32(error.Key, CultureInfo.InvariantCulture), Convert.ToString(error.Value, CultureInfo.InvariantCulture), 0, 0));
            }

            // No SQL error number is available, so the provider error code stands in as Number.
            Number = innerException.ErrorCode;

            SetExceptionProperties(innerException.ErrorCode, errors, DatabaseProvider.SqlServer);
        }

        /// <summary>
        /// Check if given SQL database exception is thrown because of Database error.
        /// </summary>
        /// <param name="ex">Exception</param>
        /// <param name="dbEx">SQL Server DatabaseException</param>
        /// <returns>
        /// Returns true if DatabaseException is thrown because of Database error. 
        /// </returns>
                /// <exception cref="Meldanix.Data.Exceptions.ParameterNullException">
        /// Thrown if ex is null.
        /// </exception>
        public static bool IsSQLSeverDatabaseException(Exception ex, out SqlServerDatabaseException dbEx)
        {
            // Only a SqlException is wrapped; any other type yields false with dbEx set to null.
            Guard.VerifyArgumentNotNull(ex, nameof(ex));

            if (ex is SqlException exception)
            {
                dbEx = new SqlServerDatabaseException(ex.Message, exception);
            }
            else
            {
                dbEx = null;
            }

            return dbEx != null;
        }
    }
}
