/*
 * Names the states of a media item. The members have implicit values by position, from Encoded as
 * 0 to Error as 12.
 */
namespace Meldanix.Common.Core.Media
{
    public enum MediaStatus
    {
        Encoded,
        DoNotPublish,
        ReadyToUpload,
        Created,
        Failed,
        InProgress,
        PendingGeneration,
        Queued,
        Uploading,
        TwistageProcessingWithTempFileSet,
        TwistageProcessingWithUploadStarted,
        TwistageProcessingCompletedAwaitingRun,
        Error,
    }
}
