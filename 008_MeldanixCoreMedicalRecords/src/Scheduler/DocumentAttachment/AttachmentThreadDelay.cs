using System.Threading;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    /// Fixed pauses of 100 ms and 60 seconds. Both block the calling thread and ignore
    /// cancellation.
    /// </summary>
    sealed internal class AttachmentThreadDelay : IThreadDelay
    {
        readonly int PROCESS_SHORT_SLEEP_TIME_MILLISECONDS = 100;
        readonly int PROCESS_LONG_SLEEP_TIME_MILLISECONDS = 60_000;

        public void ShortSleep()
        {
            Thread.Sleep(PROCESS_SHORT_SLEEP_TIME_MILLISECONDS);
        }

        public void LongSleep()
        {
            Thread.Sleep(PROCESS_LONG_SLEEP_TIME_MILLISECONDS);
        }
    }
}
