namespace Meldanix.Integrations.TPE
{
    /// <summary>
    /// The processflag values a message's event rows are set to; the same values the default
    /// external listener client uses (125 DefaultERSClient): delivered rows are cleaned up, ready
    /// rows are polled again, and rows waiting for a ping are put back to ready once the host
    /// answers.
    /// </summary>
    public enum MessageStatus
    {
        Success = 2,
        NotAttempted = 4,
        Retransmit = 8,
    }
}
