using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;

namespace Meldanix.Core.Audit
{
    /// <summary>
    ///  Forms log messages for use with a OnBase briefcase.  
    /// </summary>
    public sealed class BriefcaseSyncCompletedLogItem :
        StandardBriefcaseLogItem
    {
        #region Constructors
        /// <summary>
        /// Constructor for the BriefcaseSyncDirection class. 
        /// </summary>
        /// <param name="session">The session object for session id.</param>
        /// <param name="fapp">The field application for tscheck integer param.</param>
        public BriefcaseSyncCompletedLogItem(Session session,
            AuditBriefcaseFieldApplication fapp)
                : base(session, fapp, TransactionLogEvent.BriefcaseSyncCompleted) { }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Format the message to save in the audit log.
        /// </summary>
        /// <returns>The formatted string.</returns>
        protected override string FormatMessage()
        {
            // FieldApplication must be non-null for this message.
            return System.String.Format(
                Localization.Strings.GetString("STR_RC_SYNC_COMPLETED"),
                this.FieldApplication.FieldApplicationName);
        }
        #endregion Methods
    }
}
