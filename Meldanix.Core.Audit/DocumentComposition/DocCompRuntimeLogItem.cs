using Meldanix.Localization;

namespace Meldanix.Core.Audit.DocumentComposition {
	/// <summary>
	/// Entries that are logged when carrying out an action in the Document Composition runtime. 
	/// To be used with the <see cref="InstanceLogger"/> for reporting on successes and failures
	/// of the it's respective runtime actions.
	/// </summary>
	/// 
	/// <example>
	/// <code language="C#">
	/// var logItem = new DocCompRuntimeLogItem.Composed();
	/// logItem.TemplateName = "SourceTemplate";
	/// 
	/// _logger.LogEvent(logItem);
	/// </code>
	/// </example>
	public static class DocCompRuntimeLogItem {

		#region Base Classes

		/// <summary>
		/// Base type for an Auditable action in the Document Composition runtime.
		/// </summary>
		public abstract class DocCompRuntimeLogItemBase : DocCompRuntimeLogAuditEntry {
			/// <summary>
			/// Gets or sets the name of the template.
			/// </summary>
			/// <value>The name of the template.</value>
			public string TemplateName {
				get; set;
			}
			/// <summary>
			/// The message of an entry that formats none of its own (printed, privileges
			/// overridden): the template composed.
			/// </summary>
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_TLOG_COMPOSED", TemplateId, TemplateName);
			}
		}

		/// <summary>
		/// Base type for an Auditable action representing the content of a successfully sent email.
		/// </summary>
		public abstract class DocCompEmailLogItemBase : DocCompRuntimeLogItemBase {
			/// <summary>
			/// Gets or sets the document identifier.
			/// </summary>
			/// <value>The document identifier.</value>
			public long DocumentId {
				// Both email entries inherit this id, which is the only field their failure
				// message formats.
				get; set;
			}
		}

		#endregion

		/// <summary>
		/// Auditable action for the failed composing of a document.
		/// </summary>
		public class ComposedFailed : DocCompRuntimeLogItemBase {
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get { return DocCompRuntimeLogEvent.DocCompComposedFailed; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// TemplateId comes from the base runtime entry, and only TemplateName is declared
				// in this file. Both are passed positionally, id first.
				return Strings.GetString("STR_RC_DC_TLOG_COMPOSEDFAILED",
					TemplateId, TemplateName);
			}
		}
		/// <summary>
		/// Auditable action for the successful composing of a document.
		/// </summary>
		public class Composed : DocCompRuntimeLogItemBase {
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get { return DocCompRuntimeLogEvent.DocCompComposed; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_TLOG_COMPOSED", TemplateId,
					TemplateName);
			}
		}
		/// <summary>
		/// Auditable action for a document being composed but not configured for archival.
		/// </summary>
		public class ComposedNotArchived : DocCompRuntimeLogItemBase {
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get { return DocCompRuntimeLogEvent.DocCompComposedNotArchived; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// No template fields are formatted, so this message reads the same for every
				// template.
				return Strings.GetString("STR_RC_DC_COMPOSED_NOT_ARCHIVED");
			}
		}
		/// <summary>
		/// Auditable action for a document being composed and printed.
		/// </summary>
		public class ComposedPrinted : DocCompRuntimeLogItemBase {
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				// No FormatMessage override is declared here, so this entry uses whatever message
				// the base runtime entry produces.
				get { return DocCompRuntimeLogEvent.DocCompComposedPrinted; }
			}
		}
		/// <summary>
		/// Auditable action for the privileges of a shared document being
		/// dynamically changed, overriding the top-level privilege settings.
		/// </summary>
		public class ComposedPrivilegesOverridden : DocCompRuntimeLogItemBase {
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get {
					// Like the printed entry, this has no FormatMessage override and relies on the
					// inherited message behavior.
					return DocCompRuntimeLogEvent.DocCompComposedPrivilegesOverridden;
				}
			}
		}
		/// <summary>
		/// Auditable action for a document with constraints inheriting attributes.
		/// </summary>
		public class ComposedKeywordsInherited : DocCompRuntimeLogItemBase {
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get { return DocCompRuntimeLogEvent.DocCompComposedKeywordsInherited; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_TLOG_COMPOSED_KEYWORDSINHERITED",
					TemplateId);
			}
		}
		/// <summary>
		/// Auditable action for a failed template selection.
		/// </summary>
		public class TemplateSelectedFailed : DocCompRuntimeLogItemBase {
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get { return DocCompRuntimeLogEvent.DocCompTemplateSelectedFailed; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_TLOG_TEMPLATESELECTEDFAILED",
					TemplateId);
			}
		}

		/// <summary>
		/// Auditable action for a failed template information retrieval.
		/// </summary>
		public class TemplateInfoRetrievedFailed : DocCompRuntimeLogItemBase {
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get {
					return DocCompRuntimeLogEvent.DocCompTemplateInfoRetrievedFailed;
				}
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString(
					"STR_RC_DC_TLOG_TEMPLATEINFORETRIEVEDFAILED", TemplateId);
			}
		}

		/// <summary>
		/// Auditable action for a failed document keyword information retrieval.
		/// </summary>
		public class KeywordsRetrievedFailed : DocCompRuntimeLogItemBase {
			/// <summary>
			/// Gets or sets the document type id.
			/// </summary>
			/// <value>The document type id.</value>
			public long DocumentTypeId {
				// This is declared only on this entry, because keyword retrieval is tied to a
				// document type rather than a template. It is the sole formatted argument.
				get; set;
			}
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get {
					return DocCompRuntimeLogEvent.DocCompKeywordsRetrievedFailed;
				}
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_TLOG_KEYWORDSRETRIEVEDFAILED",
					DocumentTypeId);
			}
		}

		/// <summary>
		/// Auditable action for a failed transmission of a composed document via email.
		/// </summary>
		public class EmailSentFailed : DocCompEmailLogItemBase {
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get { return DocCompRuntimeLogEvent.DocCompEmailSentFailed; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// Only the document id is formatted on failure. Sender and recipients are declared
				// solely on the success entry.
				return Strings.GetString("STR_RC_DC_TLOG_EMAILSENTFAILED",
					DocumentId);
			}
		}

		/// <summary>
		/// Auditable action for a successful transmission of a composed document via email.
		/// </summary>
		public class EmailSent : DocCompEmailLogItemBase {
			/// <summary>
			/// Gets or sets the email's sender.
			/// </summary>
			/// <value>The sender's email address.</value>
			public string Sender {
				get; set;
			}
			/// <summary>
			/// Gets or sets the email's recipients.
			/// </summary>
			/// <value>The recipients' email addresses.</value>
			/// <remarks>Multiple recipients delimited by ";".</remarks>
			public string Recipients {
				get; set;
			}
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get { return DocCompRuntimeLogEvent.DocCompEmailSent; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// Recipients is passed as a single pre-joined string, with multiple addresses
				// delimited by ";". This entry does not split or validate it.
				return Strings.GetString("STR_RC_DC_TLOG_EMAILSENT", DocumentId, Sender,
					Recipients);
			}
		}

		/// <summary>
		/// Auditable action for session information retrieval.
		/// </summary>
		public class SessionInfoRetrieved : DocCompRuntimeLogItemBase {
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get { return DocCompRuntimeLogEvent.DocCompSessionInfoRetrieved; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() { 
				// This takes no arguments, so a TemplateName set on this item is ignored by the
				// message.
				return Strings.GetString("STR_RC_DC_TLOG_SESSIONINFORETRIEVED");
			}
		}

		/// <summary>
		/// Auditable action where a document's XML content was invalid.
		/// </summary>
		public class InvalidXml : DocCompRuntimeLogItemBase {
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get { return DocCompRuntimeLogEvent.DocCompInvalidXml; }
			}

			/// <inheritdoc />
			protected override string FormatMessage() { 
				return Strings.GetString("STR_RC_DC_TLOG_INVALIDXML");
			}
		}

		/// <summary>
		/// Auditable action where a document's template ID was invalid.
		/// </summary>
		public class InvalidTemplateId : DocCompRuntimeLogItemBase {
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get { return DocCompRuntimeLogEvent.DocCompInvalidTemplateId; }
			}

			/// <inheritdoc />
			protected override string FormatMessage() {
				// The rejected id is still formatted, so the log shows the value that failed
				// validation.
				return Strings.GetString("STR_RC_DC_TLOG_INVALIDTEMPLATEID", TemplateId);
			}
		}

		/// <summary>
		/// Auditable action where an object's ID was invalid.
		/// </summary>
		public class InvalidObjectId : DocCompRuntimeLogItemBase {
			/// <summary>
			/// Gets or sets the object Id.
			/// </summary>
			/// <value>The object Id.</value>
			public long ObjectId {
				get; set;
			}
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get { return DocCompRuntimeLogEvent.DocCompInvalidObjectId; }
			}

			/// <inheritdoc />
			protected override string FormatMessage() { 
				// ObjectId is separate from TemplateId so that invalid non-template ids can be
				// reported. An unset id prints as 0.
				return Strings.GetString("STR_RC_DC_TLOG_INVALIDOBJECTID", ObjectId);
			}
		}

		/// <summary>
		/// Auditable action where document composition was cancelled.
		/// </summary>
		public class ComposeCancelled : DocCompRuntimeLogItemBase {
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get { return DocCompRuntimeLogEvent.DocCompComposeCancelled; }
			}

			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_COMPOSE_CANCELLED", TemplateId);
			}
		}

		/// <summary>
		/// Auditable action where email transmission was cancelled.
		/// </summary>
		public class EmailCancelled : DocCompRuntimeLogItemBase {
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get { return DocCompRuntimeLogEvent.DocCompEmailCancelled; }
			}

			/// <inheritdoc />
			protected override string FormatMessage() { 
				// This text takes no arguments; the email base class is not used, so no document
				// id is carried.
				return Strings.GetString("STR_RC_DC_EMAIL_CANCELLED");
			}
		}

		/// <summary>
		/// Auditable action where a composed response was subsequently archived by the client.
		/// </summary>
		public class ComposedArchived : DocCompRuntimeLogItemBase {
			/// <inheritdoc />
			protected override DocCompRuntimeLogEvent LogAction {
				get { return DocCompRuntimeLogEvent.DocCompComposedArchived; }
			}

			/// <summary>
			/// Gets or sets the document Id.
			/// </summary>
			/// <value>The document Id.</value>
			public long DocumentId {
				// DocumentId is declared here instead of inheriting from the email base class,
				// because this entry is not email-related. It is the only formatted value.
				get; set;
			}

			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_TLOG_COMPOSED_ARCHIVED", DocumentId);
			}
		}
	}
}
