/*
 * Reads and writes print jobs and their request tables. The factory builds a PrintJobContext for
 * the data source or takes one passed in. Both GetPrintJobs overloads convert rrjob rows into a
 * PrintJobList and then run MergeRequestTable. That merge attaches each job's request table and
 * fills the job's document IDs from the table's numbered key columns. The Insert overloads convert
 * the object to a row and return the context's result.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using System.Collections.Generic;
namespace Meldanix.Core.DataAccessAdapter
{
  public class PrintJobDataAccessAdapterFactory : IPrintJobDataAccessFactory
  {
    #region IPrintJobDataAccessFactory Members

    public IPrintJobDataAccess Create(string dataSourceName)
    {
      return Create(dataSourceName, PrintJobContext.Create(dataSourceName));
    }

    public IPrintJobDataAccess Create(string dataSourceName, IPrintJobContext context)
    {
      return new PrintJobDataAccessAdapter(dataSourceName, context);
    }

    #endregion
  }

  public class PrintJobDataAccessAdapter : IPrintJobDataAccess
  {
    string _dataSourceName;
    IPrintJobContext _context;

    internal PrintJobDataAccessAdapter(string dataSourceName, IPrintJobContext context)
    {
      _dataSourceName = dataSourceName;
      _context = context;
    }

    #region IPrintJobDataAccess Members

    public PrintJobList GetPrintJobs()
    {
      PrintJobList result = _context.GetPrintJobs().ConvertTo<rrjob, PrintJobList>(_dataSourceName);

      result = MergeRequestTable(result);

      return result;
    }
    public PrintJobList GetPrintJobs(long queueID)
    {
      PrintJobList result = _context.GetPrintJobs(queueID).ConvertTo<rrjob, PrintJobList>(_dataSourceName);

      result = MergeRequestTable(result);

      return result;
    }
    public long GeneratePrintJobNumber()
    {
      return _context.GeneratePrintJobNumber();
    }

    /// <summary>
    /// RenderJob and PrintJob both map to an rrjob row and go through the same InsertRenderJob
    /// call.
    /// </summary>
    public bool Insert(RenderJob dataObject)
    {
      return _context.InsertRenderJob(dataObject.As<RenderJob, rrjob>());
    }
    public bool Insert(PrintJob dataObject)
    {
      return _context.InsertRenderJob(dataObject.As<PrintJob, rrjob>());
    }
    public bool Insert(requesttable dataObject)
    {
      return _context.InsertRequestTable(dataObject);
    }

    #endregion

    private PrintJobList MergeRequestTable(PrintJobList pjList)
    {
      // The request tables are fetched by one call and then scanned in full for every job, so the
      // work grows with the number of jobs times the number of tables.
      IEnumerable<requesttable> requestTables = _context.GetRequestTables();

      foreach (var job in pjList)
      {
        foreach (var rt in requestTables)
        {
          // A job matches a table when rt.jobnum equals the job's ID. If several tables match,
          // RequestTable ends up as the last one, while DocumentIDs collects keys from all of
          // them.
          if (rt.jobnum == job.ID)
          {
            job.RequestTable = rt;
            // keycount says how many key columns are in use; with keycount 3, keynum1, keynum2 and
            // keynum3 are added in that order.
            for (int i = 0; i < rt.keycount; i++)
              job.DocumentIDs.Add(getKeynumCol(rt, i + 1));
          }
        }
      }

      return pjList;
    }

    /// <summary>
    /// Maps a column number that starts at 1 to the matching keynum field. Any number outside 1 to
    /// 30 falls through the switch and returns 0, so a keycount above 30 adds zeros.
    /// </summary>
    private long getKeynumCol(requesttable rt, long columnID)
    {
      long value = 0L;
      switch (columnID)
      {
        case 1: value = rt.keynum1; break;
        case 2: value = rt.keynum2; break;
        case 3: value = rt.keynum3; break;
        case 4: value = rt.keynum4; break;
        case 5: value = rt.keynum5; break;
        case 6: value = rt.keynum6; break;
        case 7: value = rt.keynum7; break;
        case 8: value = rt.keynum8; break;
        case 9: value = rt.keynum9; break;
        case 10: value = rt.keynum10; break;
        case 11: value = rt.keynum11; break;
        case 12: value = rt.keynum12; break;
        case 13: value = rt.keynum13; break;
        case 14: value = rt.keynum14; break;
        case 15: value = rt.keynum15; break;
        case 16: value = rt.keynum16; break;
        case 17: value = rt.keynum17; break;
        case 18: value = rt.keynum18; break;
        case 19: value = rt.keynum19; break;
        case 20: value = rt.keynum20; break;
        case 21: value = rt.keynum21; break;
        case 22: value = rt.keynum22; break;
        case 23: value = rt.keynum23; break;
        case 24: value = rt.keynum24; break;
        case 25: value = rt.keynum25; break;
        case 26: value = rt.keynum26; break;
        case 27: value = rt.keynum27; break;
        case 28: value = rt.keynum28; break;
        case 29: value = rt.keynum29; break;
        case 30: value = rt.keynum30; break;
      }

      return value;
    }
  }
}
