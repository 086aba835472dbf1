namespace Meldanix.Common.FinancialCloseManagement
{
    /// <summary>
    /// A status that a journal entry, task or close activity template can have; its ID equals the
    /// value of the matching status enumeration.
    /// </summary>
    public abstract class StatusBase
    {
        /// <summary>
        /// Gets or sets the status ID.
        /// </summary>
        public long ID { get; set; }
    }
}
