using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Logging;
using Meldanix.Logging.Audit;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Abstract base class that encapsulates all entries in the Configuration Log
    /// (CONFIGLOG) of the OnBase system
    /// </summary>
    public abstract class ConfigLogItem : ConfigLogAuditEntry
    {
        #region Abstract methods

        /// <summary>
        /// Formats the log message.
        /// </summary>
        protected abstract string FormatMessage();
        #endregion Abstract methods

        #region OnBeforeSave Method

        /// <summary>
        /// Called before saving the audit record
        /// </summary>
        protected override void OnBeforeSave()
        {
            // The message is set before the base call so the row is complete when the action
            // columns are normalized.
            DataObject.messagetext = FormatMessage();

            base.OnBeforeSave();
        }
        #endregion OnBeforeSave Method
    }
}
