/*
 * Picks the concrete connection string builder for a provider name, either from a name plus
 * provider or from an existing OnbaseConnectionString. SQL Server gets one builder; Oracle gets
 * the TNS builder or the plain one, and any other provider raises ArgumentException.
 */
using System;

namespace Meldanix.Applications.Web.ConnectionStrings
{
  public static class OnbaseConnectionStringFactory
  {
    /// <summary>
    /// The TNS choice comes from the caller's flag; it defaults to false, so callers that omit it,
    /// such as the manager, get the plain Oracle builder.
    /// </summary>
    public static OnbaseConnectionStringBuilder GetConnectionString(string dataSourceName, string dataProvider, bool IsTNSConnectionString = false)
    {
      OnbaseConnectionStringBuilder connectionString;

      // Provider names are matched exactly, case included.
      switch (dataProvider)
      {
        case "System.Data.SqlClient":
          connectionString = new OnbaseSqlServerConnectionStringBuilder(dataSourceName);
          break;
        case "Oracle.ManagedDataAccess.Client":
          if (IsTNSConnectionString)
          {
            connectionString = new OnbaseOracleTNSConnectionStringBuilder(dataSourceName);
          }
          else
          {
            connectionString = new OnbaseOracleConnectionStringBuilder(dataSourceName);
          }
          break;
        default:
          throw new ArgumentException("Not a valid Data Provider");
      }
      return connectionString;
    }

    public static OnbaseConnectionStringBuilder GetConnectionString(OnbaseConnectionString onbaseConnectionString)
    {
      OnbaseConnectionStringBuilder connectionString;

      switch (onbaseConnectionString.Settings.ProviderName)
      {
        case "System.Data.SqlClient":
          connectionString = new OnbaseSqlServerConnectionStringBuilder(onbaseConnectionString);
          break;
        case "Oracle.ManagedDataAccess.Client":
          // Here the choice is made by scanning the whole stored connection string for non-blank
          // protocol, host, port and service name values.
          if (OnbaseOracleTNSConnectionStringBuilder.IsDataSourceTNS(onbaseConnectionString.Settings.ConnectionString))
          {
            connectionString = new OnbaseOracleTNSConnectionStringBuilder(onbaseConnectionString);
          }
          else
          {
            connectionString = new OnbaseOracleConnectionStringBuilder(onbaseConnectionString);
          }
          break;
        default:
          throw new ArgumentException("Not a valid Data Provider");
      }
      return connectionString;
    }
  }


}
