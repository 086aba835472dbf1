namespace Meldanix.Data.Exceptions
{
  using System;
  using System.Data.SqlClient;
  using System.Linq;
  using global::Oracle.ManagedDataAccess.Client;

  /// <summary>
  /// A single error reported by the database, as held in <see cref="DatabaseException.Errors"/>.
  /// </summary>
  public sealed class DatabaseError
  {
    /// <summary>
    /// The error code from the database.
    /// </summary>
    public int NativeError { get; private set; }
    /// <summary>  
    /// The error state from the database.                      
    /// </summary> 
    /// <remarks>
    /// This is not a standard database thing, most databases do not 
    /// accept this feature.
    /// </remarks>
    public byte State { get; private set; }
    /// <summary>
    /// The error class from the database.
    /// </summary>
    /// <remarks>
    /// This is not a standard database thing, most databases do not 
    /// accept this feature.
    /// </remarks>
    public byte Class { get; private set; }
    /// <summary>
    /// The error message from the database.
    /// </summary>
    public string Message { get; private set; }
    /// <summary>
    /// The odbc sql state code from the database that is sometimes 
    /// more descriptive than the <c>SqlServerDatabaseException.SQLState</c>.
    /// </summary>
    /// <remarks>
    /// ODBC is not used by Ocean. This property will be obsolete.
    /// </remarks>
    [Obsolete("Use of ODBC is deprecated.")]
    public string OdbcSQLState { get; private set; }

    /// <summary>
    /// Create a DatabaseError object for general storage of database information
    /// until more information can be derived as to the source of the issue.
    /// </summary>
    /// <param name="errorCode">The underlying database error code.</param>
    /// <param name="message">The original exception message.</param>
    /// <param name="sqlState">The innermost source of the database error.</param>
    /// <param name="sqlClass">The class of the exception provided by the database.</param>
    public DatabaseError( int errorCode, string message, byte sqlState, byte sqlClass )
    {
      NativeError = errorCode;
      Message = message;
      State = sqlState;
      Class = sqlClass;
    }
  }
}
