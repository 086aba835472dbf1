/*
 * Lists print jobs overall or per queue, generates a print job number, and inserts RenderJob,
 * PrintJob or FenteLor requesttable rows.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Data {
    public interface IPrintJobDataAccess {
        PrintJobList GetPrintJobs();

        PrintJobList GetPrintJobs(long queueID);

        long GeneratePrintJobNumber();

        bool Insert(RenderJob dataObject);

        bool Insert(PrintJob dataObject);

        bool Insert(requesttable dataObject);
    }
}
