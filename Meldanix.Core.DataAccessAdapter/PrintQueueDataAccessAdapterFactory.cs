/*
 * Lists print queues, either all of them or only those a user may access. The factory creates a
 * PrintQueueContext and a PrintQueueCache for the data source unless both are supplied. For a
 * user, the context gives the numbers of the queues the user can access. Each number is then
 * looked up in the full queue list that the cache returns.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using Microsoft.Extensions.Logging;
namespace Meldanix.Core.DataAccessAdapter
{
  public class PrintQueueDataAccessAdapterFactory : IPrintQueueDataAccessFactory
  {
    #region IPrintQueueDataAccessFactory Members

    public IPrintQueueDataAccess Create(string dataSourceName)
    {
      return Create(dataSourceName, PrintQueueContext.Create(dataSourceName), new PrintQueueCache());
    }

    public IPrintQueueDataAccess Create(string dataSourceName, IPrintQueueContext context, PrintQueueCache printQueueCache)
    {
      return new PrintQueueDataAccessAdapter(dataSourceName, context, printQueueCache);
    }

    #endregion
  }

  public class PrintQueueDataAccessAdapter : IPrintQueueDataAccess
  {
    string _dataSourceName;
    IPrintQueueContext _context;
    PrintQueueCache _printQueueCache;

    internal PrintQueueDataAccessAdapter(string dataSourceName, IPrintQueueContext context, PrintQueueCache printQueueCache)
    {
      _dataSourceName = dataSourceName;
      _context = context;
      _printQueueCache = printQueueCache;
    }

    #region IPrintQueueDataAccess Members

    public PrintQueueList GetPrintQueues()
    {
      return _context.GetPrintQueues().ConvertTo<printqueue, PrintQueueList>(_dataSourceName);
    }
    public PrintQueueList GetPrintQueuesForUser(long userID)
    {
      PrintQueueList allQueues = _printQueueCache.GetPrintQueues(_dataSourceName);
      PrintQueueList filteredQueues = new PrintQueueList();

      foreach (AggregateDataObject dao in _context.GetPrintQueuesForUser(userID))
      {
        var queueAccess = dao.GetDataObject<printqueue>(null);
        // A number with no matching queue in the cached list is logged as an error and skipped, so
        // the result can hold fewer queues than there are access rows.
        PrintQueue queue = allQueues.Find(queueAccess.pqueuenum);
        if (queue is null)
        {
          ErrorViewerWriter.Write(0, $"unable to find print queue with ID {queueAccess.pqueuenum} for user #{userID}", LogLevel.Error);
          continue;
        }
        filteredQueues.Add(queue);
      }
      return filteredQueues;
    }


    #endregion
  }

  public class PrintQueueCache
  {
    /// <summary>
    /// Virtual so that a subclass can supply the queue list in place of PrintQueue.GetPrintQueues.
    /// </summary>
    public virtual PrintQueueList GetPrintQueues(string datasourceName)
    {
      return PrintQueue.GetPrintQueues(datasourceName);
    }
  }
}
