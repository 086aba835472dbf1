namespace Meldanix.Common.Core.Printing
{
    /// <summary>
    /// What the print dialog starts from: the print API's options for the documents, and the
    /// revision, file type, workflow interface and page range the request named.
    /// </summary>
    public class PrintData
    {
        public InitializePrintResponse InitializePrintResponse { get; set; }

        public long RevisionID { get; set; }

        public long FileTypeID { get; set; }

        public string WorkflowUserInterfaceKey { get; set; }

        public long CurrentPage { get; set; }

        public long LastPage { get; set; }

        public bool PrintAsDialog { get; set; }
    }
}
