/*
 * Builds audit entries recording that a user added or removed a confidentiality code on a patient.
 * Each static factory creates the entry with the session's data source and a user sub-action, sets
 * the action to the patient level, stores the code and patient identifiers on the underlying data
 * object, and composes a localized message from the code, the patient identifier and the session
 * user's name.
 */
using Meldanix.Localization;

namespace Meldanix.Core.Healthcare.Audit
{
	public class ConfidentialityCodeLogAuditEntry : ConfidentialityCodeLogAuditEntryBase
	{
		/// <summary>
		/// Private, so entries come only from the static factories below.
		/// </summary>
		private ConfidentialityCodeLogAuditEntry(string dataSourceName, ConfidentialityCodeLogAction subaction)
			: base(dataSourceName, subaction)
		{
		}

		public long ConfidentialityCodeID
		{
			get { return DataObject.confcodenum; }
			set { DataObject.confcodenum = value; }
		}

		public long MPIID
		{
			get { return DataObject.mpinum; }
			set { DataObject.mpinum = value; }
		}

		public static ConfidentialityCodeLogAuditEntry GetAddPatientConfidentialityCodeLogAuditEntry(Session session, long confidentialityCodeID, long mpiID)
		{
			ConfidentialityCodeLogAuditEntry entry = new ConfidentialityCodeLogAuditEntry(session.DataSourceName, ConfidentialityCodeLogAction.AddedByUser);

			entry.Action = (long)LogAction.Patient;
			entry.ConfidentialityCodeID = confidentialityCodeID;
			// Must be set before saving, because the base class copies CustomMessage into the
			// record's message text in OnBeforeSave.
			entry.CustomMessage = Strings.GetString("STR_RC_MRLOG_PATIENT_CONFCODE_ADDED", confidentialityCodeID, mpiID, session.User.Name);
			entry.MPIID = mpiID;

            return entry;
		}

		public static ConfidentialityCodeLogAuditEntry GetRemovePatientConfidentialityCodeLogAuditEntry(Session session, long confidentialityCodeID, long mpiID)
		{
			ConfidentialityCodeLogAuditEntry entry = new ConfidentialityCodeLogAuditEntry(session.DataSourceName, ConfidentialityCodeLogAction.RemovedByUser);

			entry.Action = (long)LogAction.Patient;
			entry.ConfidentialityCodeID = confidentialityCodeID;
			entry.CustomMessage = Strings.GetString("STR_RC_MRLOG_PATIENT_CONFCODE_REMOVED", confidentialityCodeID, mpiID, session.User.Name);
			entry.MPIID = mpiID;

            return entry;
		}
	}
}
