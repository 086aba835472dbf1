namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// Provides access to design-time geh script/plugin operations to log to the transactionlog (logtransaction)
    /// </summary>
    public interface ITransactionLogLogger
    {
        /// <summary>
        /// Records in the transaction log that a user repaired a given bad file on a document.
        /// </summary>
        void LogS3FileRepaired(long documentId, long fileNum, long userNum);
    }
}
