namespace Meldanix.PlatterManagement.DataObjects
{
    /// <summary>
    /// Why a file was queued for removal (incompletedelete.fileremovereason).
    /// </summary>
    public enum FileRemoveReason : long
    {
        /// <summary>
        /// Any reason not named otherwise, such as a delete a user started.
        /// </summary>
        Other = 0
    }
}
