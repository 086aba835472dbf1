namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Abstract base class that encapsulates all entries in the Administrative Log (ADMINLOG) of the system
    /// </summary>
    public abstract class AdminLogItem : AdminLogAuditEntry
    {
        #region Abstract methods
        /// <summary>
        /// Formats the log message.
        /// </summary>
        protected abstract string FormatMessage();
        #endregion Abstract methods

        #region OnBeforeSave Method

        /// <summary>
        /// Called before saving the audit record.
        /// </summary>
        protected override void OnBeforeSave()
        {
            // The message is set before the base call so it is on the row when the base fills the
            // remaining columns.
            DataObject.messagetext = FormatMessage();

            base.OnBeforeSave();
        }
        #endregion OnBeforeSave Method
    }
}
