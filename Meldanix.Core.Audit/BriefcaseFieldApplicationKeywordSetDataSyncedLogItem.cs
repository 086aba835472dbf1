using System;
using System.Text;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Audit entry for synchronization of FiledApppliction Keyset Data.
    /// </summary>
    public sealed class BriefcaseFieldApplicationKeywordSetDataSyncedLogItem : StandardBriefcaseLogItem
    {

        #region Constructors
        /// <summary>
        /// Constructor for the BriefcaseFieldApplicationKeywordSetDataSyncedLogItem class.
        /// </summary>
        /// <param name="session">The session object for session id.</param>
        /// <param name="fapp">The fieldapplication for tscheck integer param.</param>
        /// <param name="primaryKeyTypeID">The KeyType ID of synced FiledApppliction Keyset.</param>
        /// <param name="primaryKeyTypeValue">The KeyType Value of synced FiledApppliction Keyset.</param>
        public BriefcaseFieldApplicationKeywordSetDataSyncedLogItem(Session session,
            AuditBriefcaseFieldApplication fapp,
            Int64 primaryKeyTypeID,
            string primaryKeyTypeValue)
            : base(session, fapp, TransactionLogEvent.BriefcaseFieldApplicationKeysetDataSynced)
        {
            // Kept only for the message; neither value is written to a column of its own.
            this.PrimaryKeyTypeID = primaryKeyTypeID;
            this.PrimaryKeyTypeValue = primaryKeyTypeValue;
        }
        #endregion Constructors

        #region Public interface

        #region Properties
        /// <summary>
        /// Gets the synchronized KeyType ID.
        /// </summary>
        public Int64 PrimaryKeyTypeID { get; private set; }

        /// <summary>
        /// Gets the synchronized KeyType Value.
        /// <remarks>Most of Primary Key KeyType IDs are a single value,
        /// but there are cases where the Primary Key contains two values.</remarks>
        /// </summary>
        public string PrimaryKeyTypeValue { get; private set; }
        #endregion Properties

        #endregion Public interface

        #region Methods
        /// <summary>
        /// Creates audit log record message.
        /// </summary>
        /// <returns>The formatted audit record message.</returns>
        protected override string FormatMessage()
        {
            // Argument order is key type ID, key type value, field application name; a null fapp
            // would fail here.
            string message = String.Format(Localization.Strings.GetString("STR_RC_BRIEFCASE_KYSETDATA_SYNC_COMPLETED"),
                this.PrimaryKeyTypeID, this.PrimaryKeyTypeValue, this.FieldApplication.FieldApplicationName);

            return message;
        }
        #endregion Methods
    }
}
