namespace Meldanix.Applications.Web.Entity
{
    /// <summary>
    /// Enumerated job types that exist for workflow jobs
    /// </summary>
    public enum JobType : long
    {
        /// <summary>
        /// A print job, could be to any printer
        /// </summary>
        Print = 1,
        
        /// <summary>
        /// An auto-cd job
        /// </summary>
        AutoCD = 7,

        /// <summary>
        /// A fax job
        /// </summary>
        Fax = 8,

        /// <summary>
        /// An email job, sends mutliple docs to one recipient
        /// </summary>
        Email = 9,

        /// <summary>
        /// An email notify job, sends only document info to one recipient
        /// </summary>
        EmailNotify = 10,
        EmailNotification = 11,
        PublishedCD = 12,
    }
}
