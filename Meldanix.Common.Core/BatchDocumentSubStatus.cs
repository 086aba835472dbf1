/*
 * A batch document's sub-status; with no explicit values, members number from None, 0, to
 * PushedToCustomStatus, 15, in order.
 */
namespace Meldanix.Common.Core
{
    public enum BatchDocumentSubStatus
    {
        None,
        BarcodeAnalyzed,
        Complete,
        Error,
        Ready,
        External,
        Subview,
        EndDocPrep,
        DocPrepFailed,
        BeginDocPrep,
        InProcess,
        MultiPageProcessing,
        DocSetProcessing,
        UnknownError,
        Processing,
        PushedToCustomStatus,
    }
}
