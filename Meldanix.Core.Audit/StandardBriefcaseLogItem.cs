namespace Meldanix.Core.Audit
{
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Logging;
    using Meldanix.Logging.Audit;
    using FenteLor;
    using Meldanix.Common;

    /// <summary>
    /// Creates a standard OBBriefcase transaction log item in the log. 
    /// </summary>
    public abstract class StandardBriefcaseLogItem :
        TransactionLogAuditEntry
    {
        #region Constructors

        /// <summary>
        /// Constructor for the StandardBriefcaseLogItem class. 
        /// </summary>
        /// <param name="session">The session object for session id.</param>
        /// <param name="fapp">The FieldApplication for FA info.</param>
        /// <param name="action">The audit transaction action.</param>
        protected StandardBriefcaseLogItem(Session session,
            AuditBriefcaseFieldApplication fapp,
            TransactionLogEvent action)
        {
            // The log action is set first, so the action columns are filled even if the later
            // assignments are skipped.
            this.LogAction = action;
            this.FieldApplication = fapp;
            SessionObject = session;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets FieldApplication ID and Name.
        /// </summary>
        public AuditBriefcaseFieldApplication FieldApplication { get; private set; }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Perform logic prior to save operations on the log entry.
        /// </summary>
        protected override void OnBeforeSave()
        {
            //The ExtraInfo2 of the item table should be the session ID.
            DataObject.tmessage = this.CustomMessage.Length == 0 ? FormatMessage() : this.CustomMessage;

            // A null field application leaves ExtraInfo1 at its current value; the message
            // formatters still dereference it.
            if (FieldApplication != null)
            {
                ExtraInfo1 = FieldApplication.FieldApplicationID;
            }

            // Session is used without a null check, so saving these entries needs a session.
            ExtraInfo2 = this.Session.SessionID;

            // Goes on to the transaction log base, which writes the remaining columns.
            base.OnBeforeSave();
        }

        /// <summary>
        /// Format the message to save in the audit log.
        /// </summary>
        /// <returns>The formatted string.</returns>
        protected abstract string FormatMessage();
        #endregion Methods
    }
}
