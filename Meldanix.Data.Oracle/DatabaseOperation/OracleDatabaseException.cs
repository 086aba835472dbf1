/*
 * Wraps Oracle provider exceptions in the library's DatabaseException. Each reported error is
 * copied into the exception's Data and into a DatabaseError list, then the provider number is
 * recorded and the error code is passed on to the base class. One constructor takes an
 * OracleException and reads its Errors collection, while the other takes any DbException and reads
 * its Data entries instead. IsOracleDatabaseException decides whether a caught exception can be
 * wrapped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Data.Exceptions;
using Oracle.ManagedDataAccess.Client;

namespace Meldanix.Data.Oracle.DatabaseOperation
{
    public sealed class OracleDatabaseException : DatabaseException
    {
        /// <summary>
        /// Native Oracle error numbers supplied to the base class for each generic error code;
        /// several codes map to the same number.
        /// </summary>
        protected override Dictionary<DatabaseExceptionCode, int> NativeExceptionCodeMap { get; } = new Dictionary<DatabaseExceptionCode, int>
        {
            { DatabaseExceptionCode.TimeoutError, 60 },
            { DatabaseExceptionCode.UniqueConstraintViolation, 1 },
            { DatabaseExceptionCode.DataReferentialIntegrityViolation, 1 },
            { DatabaseExceptionCode.StoredObjectAlreadyExists, 1 },
            { DatabaseExceptionCode.TableMissing, 12170 },
        };

        internal OracleDatabaseException(string message, OracleException innerException)
            : base(message, innerException)
        {
            List<DatabaseError> databaseErrorList = new List<DatabaseError>();
            foreach (OracleError error in innerException.Errors)
            {
                Data.Add(error.Number, error.Message);
                databaseErrorList.Add(new DatabaseError(error.Number, error.Message, 0, 0));
            }

            Number = innerException.Number;
            SetExceptionProperties(innerException.ErrorCode, databaseErrorList, DatabaseProvider.Oracle);
        }

        internal OracleDatabaseException(string message, System.Data.Common.DbException innerException)
            : base(message, innerException)
        {
            List<DatabaseError> databaseErrorList = new List<DatabaseError>();
            foreach (System.Collections.DictionaryEntry error in innerException.Data)
            {
                Data.Add(error.Key, error.Value);
                // Each Data key must convert to an integer, or Convert throws.
                databaseErrorList.Add(new DatabaseError(Convert.ToInt32(error.Key, CultureInfo.InvariantCulture),
                    Convert.ToString(error.Value, CultureInfo.InvariantCulture), 0, 0));
            }

            Number = innerException.ErrorCode;
            SetExceptionProperties(innerException.ErrorCode, databaseErrorList, DatabaseProvider.Oracle);
        }

        public static bool IsOracleDatabaseException(Exception ex, out OracleDatabaseException dbEx)
        {
            Guard.VerifyArgumentNotNull(ex, nameof(ex));
            // Returns false with dbEx set to null for anything that is not an OracleException,
            // including a DbException of another type.
            dbEx = ex is OracleException e ? new OracleDatabaseException(ex.Message, e) : null;
            return dbEx != null;
        }
    }
}
