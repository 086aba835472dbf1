namespace Meldanix.Core.ERS
{
    /// <summary>
    /// The processflag values of the event endpoint rows (dranerel.urlxexternalevent) that the
    /// poller reads and sets.
    /// </summary>
    public enum EventProcessingStatus
    {
        /// <summary>Free: not grabbed yet.</summary>
        NoProcessing = 0,

        /// <summary>Being sent to the PM.</summary>
        SendingToPm = 1,

        /// <summary>Sent; the row can be deleted.</summary>
        Sent = 2,

        /// <summary>Grabbed by a listener.</summary>
        SsmProcessing = 4,
    }
}
