using System;
using System.Collections.Generic;

namespace Meldanix.Data.Exceptions
{
  /// <summary>
  /// Consider using <see cref="SqlServer.DatabaseOperation.SqlServerDatabaseException"/> or <see cref="Oracle.DatabaseOperation.OracleDatabaseException"/>. 
  /// New, specific provider exceptions replace this exception.<br/>
  /// Original database exception prior to generic <see cref="DatabaseException"/> inheritance. 
  /// New code should inherit from DatabaseException and implement functions.
  /// Exception that is thrown during application operations.
  /// </summary>
  [Serializable]
  public sealed partial class LegacyDatabaseException : DatabaseException
  {
    /// <summary>
    /// Returns empty dictionary because provider exceptions are not available
    /// for this type of exception.
    /// </summary>
    protected override Dictionary<DatabaseExceptionCode, int> NativeExceptionCodeMap
    {
      get
      {
        // An empty map means ContainsNativeErrorCode(DatabaseExceptionCode) always returns false
        // for this type.
        return new Dictionary<DatabaseExceptionCode, int>();
      }
    }

    /// <summary>
    /// Initializes a new instance of the <c>LegacyDatabaseException</c> class. 
    /// </summary>
    /// <param name="message">The string error message to be returned.</param>
    /// <param name="inner">The inner exception that threw the error.</param>
    public LegacyDatabaseException( string message, Exception inner ) : base( message, inner ) { }
  }
}
