using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;

namespace Meldanix.Core.Audit
{
    /// <summary>
    ///  Forms log transaction for use with a OnBase briefcase.   
    /// </summary>
    public sealed class BriefcaseSyncStartedLogItem :
        StandardBriefcaseLogItem
    {
        #region Constructors
        /// <summary>
        /// Constructor for the BriefcaseSyncDirection class.
        /// </summary>
        /// <param name="session">The session object for session id.</param>
        /// <param name="fapp">The FieldApplicationId to search for field integer param.</param>
        public BriefcaseSyncStartedLogItem(Session session,
            AuditBriefcaseFieldApplication fapp)
                : base(session, fapp, TransactionLogEvent.BriefcaseSyncStarted) { }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Format the message to save in the audit log.
        /// </summary>
        /// <returns>The formatted string.</returns>
        protected override string FormatMessage()
        {
            // FieldApplication must be non-null when the message is formatted.
            return System.String.Format(
                Meldanix.Localization.Strings.GetString("STR_RC_SYNC_STARTED"),
                this.FieldApplication.FieldApplicationName);
        }
        #endregion Methods
    }
}
