using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.Data
{
  /// <summary>
  /// Only appends chart access log rows. Nothing here reads or updates them.
  /// </summary>
  internal class ChartAccessLogDataAccess : DataAccessBase
  {
    public ChartAccessLogDataAccess(string datasourceName) : base(datasourceName)
    {
    }

    internal void Insert(ChartAccessLog log)
    {
      NewDataOperation().Insert(log);
    }
  }
}
