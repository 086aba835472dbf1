namespace Meldanix.Core.Applications.PaperlessRegistrationForms.Data
{
    /// <summary>
    /// Status values of the itemdata STATUS column, as the pending-set queries compare them.
    /// </summary>
    public static class ItemDataStatus
    {
        public enum StatusFlags
        {
            Active = 0,
            /// <summary>A purged (disposed) document: the status the unpurged-items query leaves out.</summary>
            DISPOSED = 4,
            Deleted = 16
        }
    }
}
