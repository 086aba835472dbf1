namespace Meldanix.Data
{
   /// <summary>
   /// The database engine a connection targets.
   /// </summary>
   public enum DatabaseProvider
   {
      /// <summary>
      /// Provider is not known.
      /// </summary>
      Unknown = 0,
      /// <summary>
      /// Microsoft SQL Server.
      /// </summary>
      MSSqlServer = 1,
      /// <summary>
      /// Oracle.
      /// </summary>
      Oracle = 2,
      // Providers that callers test for; no provider part (158, 159) reports them.
      POSTGRESQL = 3,
      SQLite = 4,
      DB2 = 5,
      /// <summary>
      /// No supported provider: the same value as <see cref="Unknown"/>.
      /// </summary>
      None = Unknown,
      // Other names callers give the two providers.
      SqlServer = MSSqlServer,
      SQLServer = MSSqlServer,
      MsSql = MSSqlServer,
      MSSQL = MSSqlServer,
      SQL = MSSqlServer,
      ORACLE = Oracle,
      NoDatabase = 6,
      ODBC = 7,
      OleDB = 8,
      UltraLite = 9,
      MSSQLServer = MSSqlServer,
      SQLSERVER = SQLServer,
      Sqlserver = SQLServer,
   }
}
