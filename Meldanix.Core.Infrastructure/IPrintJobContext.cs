using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// IPrintJobContext. This interface is used to abstract OpenContext's Print Job data access down to a series of static queries.
    /// </summary>
    public interface IPrintJobContext
    {
        /// <summary>
        /// Returns all print jobs; the overload limits the list to a single queue.
        /// </summary>
        IEnumerable<rrjob> GetPrintJobs();
        IEnumerable<rrjob> GetPrintJobs(long queueID);
        IEnumerable<requesttable> GetRequestTables();

        /// <summary>
        /// Produces the number for a new print job, which is needed before inserting the render job
        /// and its request.
        /// </summary>
        long GeneratePrintJobNumber();
        /// <summary>
        /// Returns true when the render job row was inserted.
        /// </summary>
        bool InsertRenderJob(rrjob dataObject);
        bool InsertRequestTable(requesttable dataObject);
    }
}
