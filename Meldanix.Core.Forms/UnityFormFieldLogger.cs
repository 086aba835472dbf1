/*
 * Collects change-log entries for a form's fields in memory and writes them out together once the
 * form's document has been stored. Every add method funnels into AddPendingChangeCore, which
 * builds an entry from the session and the form's ID and revision number. The attachment methods
 * turn an attachment or detachment result into a localized message that is logged as the new
 * value. Callers add changes first and then call CommitPendingFieldChanges. That call stamps each
 * entry with the data source time and the stored document ID and revision, saves it, and empties
 * the buffer.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms.Data;
using Meldanix.Core.Forms.Translations;
using Meldanix.Core.UnityForms;
using Meldanix.Localization;

namespace Meldanix.Core.Forms {
	internal class UnityFormFieldLogger {
		private Session _session;
		private Meldanix.Common.Forms.UnityForm _unityForm;

		/// <summary>
		/// Shared buffer for all add methods; entries stay here until a commit clears them.
		/// </summary>
		private List<IFormLogEntry> _pendingChanges = new List<IFormLogEntry>();

		public UnityFormFieldLogger(Session session, Meldanix.Common.Forms.UnityForm unityForm) {
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(unityForm, nameof(unityForm));

			_session = session;
			_unityForm = unityForm;
		}

		/// <summary>
		/// Changes to a field outside a repeater are logged with empty repeater and record IDs.
		/// </summary>
		public void AddPendingFieldChange(string fieldId, string oldValue, string newValue, Actions action) {
			Guard.StringIsNotNullOrEmpty(fieldId, nameof(fieldId));

			AddPendingChangeCore(string.Empty, string.Empty, fieldId, oldValue, newValue, action);
		}

		public void AddPendingAttachmentFieldChange(string fieldId, AttachmentType attachmentType, TranslationProvider translation, long documentID, Actions action) {
			Guard.StringIsNotNullOrEmpty(fieldId, nameof(fieldId));
			Guard.VerifyArgumentNotNull(attachmentType);
			Guard.VerifyArgumentNotNull(translation);

			string attachmentTypeDisplayName = GetAttachmentTypeTranslatedDisplayName(attachmentType, translation);
			// For any action other than AttachDocument or DetachDocument, the logged new value
			// stays an empty string.
			string attachmentSuccessString = string.Empty;

			if (action == Actions.AttachDocument) {
				attachmentSuccessString = Strings.GetString("STR_UC_UFORMS_PENDING_ATTACHSUCCESS", attachmentTypeDisplayName, documentID);
			}
			else if (action == Actions.DetachDocument) {
				attachmentSuccessString = Strings.GetString("STR_UC_UFORMS_PENDING_DETACHSUCCESS", attachmentTypeDisplayName, documentID);
			}

			AddPendingChangeCore(string.Empty, string.Empty, fieldId, string.Empty, attachmentSuccessString, action);
		}

		/// <summary>
		/// Logs the failure as ActionFailed with an empty old value, and returns the same localized
		/// message so the caller can reuse it.
		/// </summary>
		public string AddAttachmentStorageError(string fieldID, string filePath, AttachmentType attachmentType, TranslationProvider translation) {
			Guard.StringIsNotNullOrEmpty(fieldID, nameof(fieldID));
			Guard.StringIsNotNullOrEmpty(filePath, nameof(filePath));
			Guard.VerifyArgumentNotNull(attachmentType);
			Guard.VerifyArgumentNotNull(translation);

			string attachmentTypeDisplayName = GetAttachmentTypeTranslatedDisplayName(attachmentType, translation);
			string attachmentFailedString = Strings.GetString("STR_UC_UFORMS_PENDING_ATTACHFAILED", attachmentTypeDisplayName, filePath);

			AddPendingChangeCore(string.Empty, string.Empty, fieldID, string.Empty, attachmentFailedString, Actions.ActionFailed);

			return attachmentFailedString;
		}

		public string AddDetachmentError(string fieldID, string documentID, AttachmentType attachmentType, TranslationProvider translation) {
			Guard.StringIsNotNullOrEmpty(fieldID, nameof(fieldID));
			Guard.StringIsNotNullOrEmpty(documentID, nameof(documentID));
			Guard.VerifyArgumentNotNull(attachmentType);
			Guard.VerifyArgumentNotNull(translation);

			string attachmentTypeDisplayName = GetAttachmentTypeTranslatedDisplayName(attachmentType, translation);
			string attachmentFailedString = Strings.GetString("STR_UC_UFORMS_PENDING_DETACHFAILED", attachmentTypeDisplayName, documentID);

			AddPendingChangeCore(string.Empty, string.Empty, fieldID, string.Empty, attachmentFailedString, Actions.ActionFailed);

			return attachmentFailedString;
		}

		/// <summary>
		/// Translates the type's display name, using the type's attached document type number in
		/// the lookup alongside the name.
		/// </summary>
		private static string GetAttachmentTypeTranslatedDisplayName(AttachmentType attachmentType, TranslationProvider translation) {
			return translation.ResolveString(
				attachmentType.DisplayName, UnityFormStringType.AttachmentTypeDisplayName, attachmentType.AttachedDocTypeNum);
		}

		/// <summary>
		/// Repeater overload, used for changes inside a repeater record; unlike the single-field
		/// overload, it also requires non-empty repeater and record IDs.
		/// </summary>
		public void AddPendingFieldChange(string repeaterId, string recordId, string fieldId, string oldValue, string newValue, Actions actionId) {
			Guard.StringIsNotNullOrEmpty(fieldId, "fieldId");
			Guard.StringIsNotNullOrEmpty(recordId, "recordId");
			Guard.StringIsNotNullOrEmpty(repeaterId, "repeaterId");

			AddPendingChangeCore(repeaterId, recordId, fieldId, oldValue, newValue, actionId);
		}

		public void CommitPendingFieldChanges(string dataSourceName, long storedDocumentId, long storedRevision) {
			Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");

			// Read once, so every entry in the batch gets the same log time.
			DateTime dataSourceTime = DataSource.GetDataSourceTime(dataSourceName);

			foreach (var pendingChange in _pendingChanges) {
				pendingChange.LogTime = dataSourceTime;
				pendingChange.DocumentID = storedDocumentId;
				pendingChange.DocumentRevisionNum = storedRevision;

				// If Save throws, the Clear below is skipped and every entry, including those
				// already saved, stays in the buffer.
				pendingChange.Save();
			}

			// Emptying the buffer keeps the next commit from saving these entries again.
			_pendingChanges.Clear();
		}


		private void AddPendingChangeCore(string repeaterId, string recordId, string fieldId, string oldValue, string newValue, Actions actionId) {
			Guard.StringIsNotNullOrEmpty(fieldId, "fieldId");

			// The form's ID and revision are read when the change is added, not at commit time.
			_pendingChanges.Add(FormFieldLogEntry.CreateEntry(_session, actionId, _unityForm.ID, _unityForm.RevisionNum, -1,
				System.DateTime.Now, oldValue, newValue, repeaterId, recordId, fieldId));
		}

	}
}
