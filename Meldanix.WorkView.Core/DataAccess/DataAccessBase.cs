/*
 * Shared helpers for data access classes: each call creates a new DatabaseContext, optionally with
 * a command timeout, and one helper reads the database server's clock.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.WorkView.Data;
using System;

namespace Meldanix.WorkView.Core.DataAccess
{
  public class DataAccessBase
  {
    public DatabaseContext GetNewDatabaseContext(string dataSourceName)
    {
      return new DatabaseContext(dataSourceName);
    }

    public DateTime GetDatabaseTime(string dataSourceName)
    {
      DatabaseContext dc = GetNewDatabaseContext(dataSourceName);
      // The database time arrives as an offset and is converted to this machine's local time.
      return dc.GetDatabaseDateTimeOffset().LocalDateTime;
    }

    /// <summary>
    /// The timeout is passed through DatabaseContextOptions, and only CommandTimeout is set on
    /// them.
    /// </summary>
    public DatabaseContext GetNewDatabaseContext(string dataSourneName, int commandTimeoutValue)
    {
      var dbContextOptions = new Meldanix.Data.Database.DatabaseContextOptions();
      dbContextOptions.CommandTimeout = commandTimeoutValue;
      return new DatabaseContext(dataSourneName, dbContextOptions);
    }
  }
}
