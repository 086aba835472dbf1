/*
 * Holds a pair of expected and received document counts as public mutable fields, set straight
 * from the constructor arguments.
 */
namespace Meldanix.Core.ReportCapture.Handlers
{
    public class BatchDocumentCount
    {
        public long ExpectedDocumentCount;
        public long ReceivedDocumentCount;

        public BatchDocumentCount(long expectedDocumentCount, long receivedDocumentCount)
        {
            this.ExpectedDocumentCount = expectedDocumentCount;
            this.ReceivedDocumentCount = receivedDocumentCount;
        }
    }
}
