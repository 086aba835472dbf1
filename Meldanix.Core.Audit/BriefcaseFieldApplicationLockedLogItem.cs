using System;
using System.Text;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Audit transaction for locking a FieldApplication.
    /// </summary>
    public sealed class BriefcaseFieldApplicationLockedLogItem :
        StandardBriefcaseLogItem
    {
        #region Constructors       

        /// <summary>
        /// Constructor for BriefcaseFieldApplicationLockedLogItem type.
        /// </summary>
        /// <param name="session">The session object for the session id.</param>
        /// <param name="fapp">The FieldApplication for the FA info.</param>
        public BriefcaseFieldApplicationLockedLogItem(Session session, AuditBriefcaseFieldApplication fapp)
            : base(session, fapp, TransactionLogEvent.BriefcaseFieldApplicationLocked)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Format the message to save in the audit log.
        /// </summary>
        /// <returns>The formatted string.</returns>
        protected override string FormatMessage()
        {
            // FieldApplication is dereferenced without a check, so this entry needs a non-null
            // fapp.
            return String.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_FIELDAPP_LOCKED"), this.FieldApplication.FieldApplicationName);
        }
        #endregion Methods
    }
}
