namespace Meldanix.Data.Exceptions
{
  using System;
  using System.Collections.Generic;
  using System.Data.SqlClient;
  using System.Linq;
  using global::Oracle.ManagedDataAccess.Client;

  /// <summary>
  /// Consider using <see cref="SqlServer.DatabaseOperation.SqlServerDatabaseException"/> or <see cref="Oracle.DatabaseOperation.OracleDatabaseException"/> instead.<br/>
  /// Original, general database exception prior to provider inheritance. 
  /// New code should inherit from <c>DatabaseException</c> and implement functions.
  /// Use new, specific provider exceptions such as <c>SqlServerDatabaseException</c> and <c>OracleDatabaseException</c> 
  /// for more specific exception information.
  /// </summary>
  public abstract class DatabaseException : Exception
  {
    /// <summary>
    /// The error number provided from the database.
    /// </summary>
    /// <remarks>
    /// This may be the same as the <c>ErrorCode</c>, but should not be assumed.
    /// <br/><br/>
    /// For <see cref="SqlServer.DatabaseOperation.SqlServerDatabaseException"/>, this is <see cref="SqlException.Number"/>.<br/>
    /// For <see cref="Oracle.DatabaseOperation.OracleDatabaseException"/>, this is <see cref="OracleException.Number"/>
    /// </remarks>
    public int Number { get; protected set; }
    /// <summary>
    /// Class  is a method of categorizing exceptions by severity. 
    /// In Ocean, this refers to the Exception Type. This may not be
    /// accepted by all providers.
    /// </summary>
    public byte Class { get; protected set; }
    
    /// <summary>
    /// The numeric representation of the database error, either directly from the 
    /// database or provided by Ocean for null or unhandled database errors.
    /// <br/>
    /// For <see cref="SqlServer.DatabaseOperation.SqlServerDatabaseException"/>, this is defined in <see cref="SqlException.ErrorCode"/>.<br/>
    /// For <see cref="Oracle.DatabaseOperation.OracleDatabaseException"/>, this is defined in <see cref="OracleException.ErrorCode"/>
    /// </summary>
    public int ErrorCode { get; protected set; }
    /// <summary>  
    /// The error state from the database.                      
    /// </summary>       
    /// <remarks>
    /// See: https://odbcsqlstate.com/
    /// This is not a standard database thing, most databases do not 
    /// accept this feature. Where Database providers accept this feature,
    /// Ocean will attempt to assign a usable value from it, however, Ocean
    /// will assign its own according to the providers.
    /// </remarks>
    public byte State { get; protected set; }
    /// <summary>
    /// A list of errors that were reports from the provider.
    /// </summary>
    /// <remarks>Some exceptions may be nested with in the original.
    /// In that case, we will report each of those errors to notfiy
    /// the consumer that there was more than one failure in the process.</remarks>
    public ICollection<DatabaseError> Errors { get; private set; }
    /// <summary>
    /// The database provider used by the database.
    /// In some instances, this may be wrong (i.e. Generic Provider)
    /// because of database or provider limitations.
    /// </summary>
    public DatabaseProvider Provider { get; protected set; }
    
    /// <summary>
    /// Creates an exception that wraps an inner exception and takes over its HResult.
    /// </summary>
    /// <param name="message">The message to be rendered.</param>
    /// <param name="inner">The inner exception that caused the error.</param>
    protected DatabaseException(string message, Exception inner) : base(message, inner)
    {
      // inner is required, and its HResult is copied, so the wrapper reports the same HResult as
      // the provider error.
      Guard.VerifyArgumentNotNull(inner, nameof(inner));
      HResult = inner.HResult;
    }
    
    /// <summary>
    /// Determines if the underlying error code derived from the 
    /// native database operation is stored in this exception.
    /// This database method may include this error in a sub error or
    /// it may be the primary erorr code.
    /// </summary>
    /// <param name="errorCodes">a list of flags to compare against whether that error is in this exception</param>
    /// <returns>Whether the listed error codes can be found inside the exception</returns>
    public bool ContainsNativeErrorCode(DatabaseExceptionCode errorCodes)
    {
      // Each flag set in errorCodes is checked on its own, so a combined value matches when any
      // one of its mapped codes appears.
      IEnumerable<DatabaseExceptionCode> flagsToCheck = Enum.GetValues(typeof(DatabaseExceptionCode))
        .Cast<DatabaseExceptionCode>().Where(s => errorCodes.HasFlag(s));
      if (NativeExceptionCodeMap != null)
      {
        foreach (DatabaseExceptionCode flag in flagsToCheck)
        {
          // This if statement is really to confirm that we intended to port the flag over and get the result straight away.
          if (NativeExceptionCodeMap.TryGetValue(flag, out int possibleError))
          {
            if (Number == possibleError)
            {
              return true;
            }
            // Errors is only set by SetExceptionProperties. If that was never called, this loop
            // throws NullReferenceException, unlike the int overload, which checks for null.
            foreach (var err in Errors)
            {
              if (err.NativeError == possibleError)
              {
                return true;
              }
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Determines if the underlying error code derived from the 
    /// native database operation is stored in this exception.
    /// This database method may include this error in a sub error or
    /// it may be the primary erorr code.
    /// </summary>
    /// <param name="errorCode">an error code to look for in the exception</param>
    /// <returns>Whether the error code requested is inside the exception.</returns>
    public bool ContainsNativeErrorCode(int errorCode)
    {
      // Matches the top-level Number first, then any nested error.
      if (Number == errorCode)
      {
        return true;
      }
      if (Errors != null)
      {
        foreach (var err in Errors)
        {
          if (err.NativeError == errorCode)
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Determines if the database exception being consumed is an
    /// Ocean type exception. Also returns the <c>DatabaseException</c>.
    /// </summary>
    [Obsolete("DatabaseException now exist in providers this method will be removed in a future release. See Meldanix.Data.SqlServer.DatabaseOperation.SqlServerDatabaseException.IsSQLSeverDatabaseException or Meldanix.Data.Oracle.DatabaseOperation.OracleDatabaseException.IsOracleDatabaseException")]
    public static bool IsDatabaseException(Exception ex, out DatabaseException dbEx)
    {
      Guard.VerifyArgumentNotNull(ex, nameof(ex));
      var sqlEx = ex as SqlException;
      if (sqlEx != null)
      {
        // The legacy wrapper never calls SetExceptionProperties, so Number is 0 and Errors is
        // null.
        dbEx = new LegacyDatabaseException(ex.Message, sqlEx);
      }
      else
      {
        var oraEx = ex as OracleException;
        if (oraEx != null)
        {
          dbEx = new LegacyDatabaseException(ex.Message, oraEx);
        }
        else
        {
          dbEx = null;
        }
      }
      return dbEx != null;
    }

    /// <summary>
    /// Provider codes mapping database errors to database exception codes.
    /// </summary>
    protected abstract Dictionary<DatabaseExceptionCode, int> NativeExceptionCodeMap { get; }

    /// <summary>
    /// Derived exceptions call this to fill in the code, the nested errors and the provider. Errors
    /// stays null until it is called.
    /// </summary>
    protected void SetExceptionProperties(int errorCode, List<DatabaseError> errorCollection, DatabaseProvider provider)
    {
      ErrorCode = errorCode;
      Errors = errorCollection;
      Provider = provider;
    }
  }
}
