using Meldanix.Types;
using Meldanix.Localization;

namespace Meldanix.Core.Audit.DocumentComposition {
	/// <summary>
	/// Entries that are logged when carrying out an action in the Document Composition Configuration page. 
	/// To be used with the <see cref="InstanceLogger"/> for reporting on successes and failures
	/// of the it's respective configuration actions.
	/// </summary>
	/// 
	/// <example>
	/// <code language="C#">
	/// var logItem = new DocCompConfigLogItem.TemplateChanged();
	/// logItem.TemplateName = "SourceTemplate";
	/// logItem.CategoryName = "myCat";
	/// 
	/// _logger.LogEvent(logItem);
	/// </code>
	/// </example>
	public static class DocCompConfigLogItem {

		#region Base Classes

		/// <summary>
		/// Base type for an Auditable action in the Document Composition Configuration page.
		/// </summary>
		public abstract class DocCompConfigLogItemBase : DocCompConfigLogAuditEntry {
			/// <summary>
			/// Gets or sets the name of the Category.
			/// </summary>
			/// <value>The name of the Category.</value>
			public string CategoryName {
				get; set;
			}
			/// <summary>
			/// Gets or sets the name of the template.
			/// </summary>
			/// <value>The name of the template.</value>
			public string TemplateName {
				get; set;
			}
		}

		/// <summary>
		/// Base type for an Auditable resulting action from the copying of a template.
		/// </summary>
		public abstract class DocCompTemplateCopiedLogItemBase : DocCompConfigLogItemBase {
			/// <summary>
			/// Gets or sets the new copied template's Id.
			/// </summary>
			/// <value>The copied template Id.</value>
			public long CopiedTemplateId {
				get; set;
			}

			/// <summary>
			/// Gets or sets the new copied template's name.
			/// </summary>
			/// <value>The copied template name.</value>
			public string CopiedTemplateName {
				get; set;
			}
		}

		/// <summary>
		/// Base type for an Auditable resulting action from the moving of a template.
		/// </summary>
		public abstract class DocCompTemplateMovedLogItemBase : DocCompConfigLogItemBase {
			/// <summary>
			/// Gets or sets the destination category's Id.
			/// </summary>
			/// <value>The destination category Id.</value>
			public long DestinationCategoryId {
				get; set;
			}

			/// <summary>
			/// Gets or sets the destination category's name.
			/// </summary>
			/// <value>The destination category name.</value>
			public string DestinationCategoryName {
				get; set;
			}
		}

		/// <summary>
		/// Base type for an Auditable action in creating, changing, or deleting odbc inputs.
		/// </summary>
		public abstract class DocCompOdbcInputLogItemBase : DocCompConfigLogItemBase {
			/// <summary>
			/// Gets or sets the Odbc input Id.
			/// </summary>
			/// <value>The Odbc input Id.</value>
			public long OdbcInputId {
				get; set;
			}

			/// <summary>
			/// Gets or sets the Odbc input name.
			/// </summary>
			/// <value>The Odbc input name.</value>
			public string OdbcInputName {
				get; set;
			}
		}

		/// <summary>
		/// Base type for an Auditable action representing the action taken on either a new or existing custom mask.
		/// </summary>
		public abstract class DocCompCustomMaskLogItemBase : DocCompConfigLogItemBase {
			/// <summary>
			/// Gets or sets the custom mask Id.
			/// </summary>
			/// <value>The custom mask Id.</value>
			public long CustomMaskId {
				get; set;
			}

			/// <summary>
			/// Gets or sets the custom mask name.
			/// </summary>
			/// <value>The custom mask name.</value>
			public string CustomMaskName {
				get; set;
			}
		}

		#endregion

		#region Category Logs

		/// <summary>
		/// Auditable action for the failed creation of a new category.
		/// </summary>
		public class CategoryCreatedFailed : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				// Each concrete entry pairs one LogAction value with one resource key. Adding an
				// entry means adding both, and keeping the event and the text in agreement.
				get { return DocCompConfigLogEvent.DocCompCategoryCreatedFailed; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// The failed-creation text takes no arguments, because a category that failed to
				// be created may have no id. Any names set on this item do not appear in the
				// message.
				return Strings.GetString("STR_RC_DC_CATEGORY_CREATED_FAILED");
			}
		}

		/// <summary>
		/// Auditable action for the successful creation of a new category.
		/// </summary>
		public class CategoryCreated : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompCategoryCreated; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// CategoryId is inherited from the base audit entry rather than declared here. It
				// is passed before CategoryName, so the order must match the placeholders in the
				// resource string.
				return Strings.GetString(
					"STR_RC_DC_CATEGORY_CREATED", CategoryId, CategoryName);
			}
		}

		/// <summary>
		/// Auditable action for the failed change to an existing category.
		/// </summary>
		public class CategoryChangedFailed : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompCategoryChangedFailed; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_CATEGORY_CHANGED_FAILED", CategoryId);
			}
		}

		/// <summary>
		/// Auditable action for the successful change to an existing category.
		/// </summary>
		public class CategoryChanged : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompCategoryChanged; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_CATEGORY_CHANGED", CategoryId);
			}
		}

		/// <summary>
		/// Auditable action for the failed deletion of an existing category.
		/// </summary>
		public class CategoryDeletedFailed : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompCategoryDeletedFailed; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_CATEGORY_DELETED_FAILED", CategoryId);
			}
		}

		/// <summary>
		/// Auditable action for the successful deletion of an existing category.
		/// </summary>
		public class CategoryDeleted : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompCategoryDeleted; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_CATEGORY_DELETED", CategoryId);
			}
		}

		#endregion

		#region Template Logs

		/// <summary>
		/// Auditable action for the failed opening of a template.
		/// </summary>
		public class TemplateOpenedFailed : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompTemplateOpenedFailed; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// TemplateId is inherited from the base entry, and only the name property is
				// declared on the base class here. Both are formatted positionally, id first.
				return Strings.GetString(
					"STR_RC_DC_TLOG_OPENEDTEMPLATEFAILED", TemplateId, TemplateName);
			}
		}

		/// <summary>
		/// Auditable action for the successful opening of a template.
		/// </summary>
		public class TemplateOpened : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompTemplateOpened; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_TLOG_OPENEDTEMPLATE", TemplateId,
					TemplateName);
			}
		}

		/// <summary>
		/// Auditable action for the failed creation of a template.
		/// </summary>
		public class TemplateCreatedFailed : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompTemplateCreatedFailed; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// Only the name is formatted, since a template that failed to be created may not
				// have an id yet.
				return Strings.GetString("STR_RC_DC_TLOG_TEMPLATECREATEDFAILED",
					TemplateName);
			}
		}

		/// <summary>
		/// Auditable action for the successful creation of a template.
		/// </summary>
		public class TemplateCreated : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompTemplateCreated; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString(
					"STR_RC_DC_TLOG_TEMPLATECREATED", TemplateId, TemplateName);
			}
		}

		/// <summary>
		/// Auditable action for the failed changes of a new or modified template.
		/// </summary>
		public class TemplateChangedFailed : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompTemplateChangedFailed; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// Only the id is formatted; a TemplateName set on this item does not reach the
				// message text.
				return Strings.GetString("STR_RC_DC_TEMPLATE_CHANGED_FAILED",
					TemplateId);
			}
		}

		/// <summary>
		/// Auditable action for the successful changes of a new or modified template.
		/// </summary>
		public class TemplateChanged : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompTemplateChanged; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_TEMPLATE_CHANGED", TemplateId);
			}
		}

		/// <summary>
		/// Auditable action for the failed changes in the settings of a template.
		/// </summary>
		public class TemplateSettingsChangedFailed : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get {
					return DocCompConfigLogEvent.DocCompTemplateSettingsChangedFailed;
				}
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// This key lacks the RC_ prefix used by most entries in this class. It must be
				// kept exactly as it stands to match the existing resource entry.
				return Strings.GetString(
					"STR_DC_TLOG_TEMPLATESETTINGSCHANGEDFAILED", TemplateId,
					TemplateName);
			}
		}

		/// <summary>
		/// Auditable action for the successful changes in the settings of a template.
		/// </summary>
		public class TemplateSettingsChanged : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get {
					return DocCompConfigLogEvent.DocCompTemplateSettingsChanged;
				}
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// This key also lacks the RC_ prefix; the lookup depends on the exact key text.
				return Strings.GetString(
					"STR_DC_TLOG_TEMPLATESETTINGSCHANGED", TemplateId, TemplateName);
			}
		}

		/// <summary>
		/// Auditable action for the failed changes in the template fields in a template.
		/// </summary>
		public class TemplateFieldsChangedFailed : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get {
					return DocCompConfigLogEvent.DocCompTemplateFieldsChangedFailed;
				}
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString(
					"STR_RC_DC_TLOG_TEMPLATEFIELDSCHANGEDFAILED", TemplateId,
					TemplateName);
			}
		}

		/// <summary>
		/// Auditable action for the successful changes in the template fields in a template.
		/// </summary>
		public class TemplateFieldsChanged : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get {
					return DocCompConfigLogEvent.DocCompTemplateFieldsChanged;
				}
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString(
					"STR_RC_DC_TLOG_TEMPLATEFIELDSCHANGED", TemplateId, TemplateName);
			}
		}

		/// <summary> 
		/// Auditable action for the failed copying of an existing template.
		/// </summary>
		public class TemplateCopiedFailed : DocCompTemplateCopiedLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompTemplateCopiedFailed; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// Only the source template id is formatted. The copied-template id and name
				// declared on the copy base class do not appear in this message.
				return Strings.GetString("STR_RC_DC_TEMPLATE_COPIED_FAILED",
					TemplateId);
			}
		}

		/// <summary>
		/// Auditable action for the successful copying of an existing template.
		/// </summary>
		public class TemplateCopied : DocCompTemplateCopiedLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompTemplateCopied; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// This formats the source template's id and name, not the CopiedTemplateId or
				// CopiedTemplateName properties of the copy base class.
				return Strings.GetString("STR_RC_DC_TEMPLATE_COPIED", TemplateId,
					TemplateName);
			}
		}

		/// <summary>
		/// Auditable action for the failed moving of an existing template.
		/// </summary>
		public class TemplateMovedFailed : DocCompTemplateMovedLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompTemplateMovedFailed; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// The message is chosen by which ids the caller filled in, and ids left unset stay
				// 0. With both ids at 0, the generic "is null" text is used. With TemplateId 42
				// and DestinationCategoryId 0, the missing-template-rights text is used. With
				// TemplateId 42 and DestinationCategoryId 7, the missing-destination-rights text
				// is used.
				string message =
					Strings.GetString("STR_RC_DC_TEMPLATE_MOVED_FAILED_IS_NULL");
				// A TemplateId of 0 always keeps the generic message, even when a destination
				// category is set. Callers therefore have to set TemplateId for either
				// rights-specific text to appear.
				if (TemplateId != 0) {
					// A zero destination id is taken to mean the failure happened before a
					// destination was checked, so only the template id goes into the message.
					if (DestinationCategoryId == 0) {
						message = Strings.GetString(
							"STR_RC_DC_TEMPLATE_MOVED_FAILED_NO_TEMPLATE_RIGHTS",
							TemplateId);
					}
					else {
						// This branch is reached only when both ids are non-zero. The format
						// string takes the template id first and the destination id second, so
						// argument order must match the resource text.
						message = Strings.GetString(
							"STR_RC_DC_TEMPLATE_MOVED_FAILED_NO_DESTINATION_RIGHTS",
							TemplateId, DestinationCategoryId);
					}
				}
				// This always returns a non-null resource lookup. No branch leaves the message
				// unset, because the generic text is assigned before the checks.
				return message;
			}
		}

		/// <summary>
		/// Auditable action for the successful moving of an existing template.
		/// </summary>
		public class TemplateMoved : DocCompTemplateMovedLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompTemplateMoved; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// The destination category id is formatted, not its name; DestinationCategoryName
				// is carried on the item but is not part of this text. The key has no RC_ prefix.
				return Strings.GetString("STR_DC_TLOG_TEMPLATE_MOVED", TemplateId,
					DestinationCategoryId);
			}
		}

		/// <summary>
		/// Auditable action for the failed deletion of an existing template.
		/// </summary>
		public class TemplateDeletedFailed : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompTemplateDeletedFailed; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_TEMPLATE_DELETED_FAILED",
					TemplateId);
			}
		}

		/// <summary>
		/// Auditable action for the successful deletion of an existing template.
		/// </summary>
		public class TemplateDeleted : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompTemplateDeleted; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_TEMPLATE_DELETED", TemplateId);
			}
		}

		#endregion

		#region OdbcInput Logs

		/// <summary>
		/// Auditable action for the successful creation of a new Odbc input.
		/// </summary>
		public class OdbcInputCreated : DocCompOdbcInputLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompOdbcInputCreated; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// Only the input id is formatted. OdbcInputName and the inherited template and
				// category fields are not used by this message.
				return Strings.GetString("STR_RC_DC_ODBC_INPUT_CREATED",
					OdbcInputId);
			}
		}

		/// <summary>
		/// Auditable action for the successful change to an existing Odbc input.
		/// </summary>
		public class OdbcInputChanged : DocCompOdbcInputLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompOdbcInputChanged; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_ODBC_INPUT_CHANGED",
					OdbcInputId);
			}
		}

		/// <summary>
		/// Auditable action for the successful deletion of an existing Odbc input.
		/// </summary>
		public class OdbcInputDeleted : DocCompOdbcInputLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompOdbcInputDeleted; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_ODBC_INPUT_DELETED",
					OdbcInputId);
			}
		}
		#endregion

		#region CustomMask Logs

		/// <summary>
		/// Auditable action for the successful creation of a new custom mask.
		/// </summary>
		public class CustomMaskCreated : DocCompCustomMaskLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompCustomMaskCreated; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// Mask id then mask name are passed positionally. The create, change and delete
				// entries all share this argument shape.
				return Strings.GetString("STR_RC_DC_CUSTOM_MASK_CREATED",
					CustomMaskId, CustomMaskName);
			}
		}

		/// <summary>
		/// Auditable action for the successful change to an existing custom mask.
		/// </summary>
		public class CustomMaskChanged : DocCompCustomMaskLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompCustomMaskChanged; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_CUSTOM_MASK_CHANGED",
					CustomMaskId, CustomMaskName);
			}
		}

		/// <summary>
		/// Auditable action for the successful deletion of an existing custom mask.
		/// </summary>
		public class CustomMaskDeleted : DocCompCustomMaskLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get { return DocCompConfigLogEvent.DocCompCustomMaskDeleted; }
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_CUSTOM_MASK_DELETED",
					CustomMaskId, CustomMaskName);
			}
		}

		#endregion

		/// <summary>
		/// Auditable action representing when a security group is found to no longer
		/// be privileged to a category or template that said group is listed under.
		/// </summary>
		public class UserGroupNoLongerPrivileged : DocCompConfigLogItemBase {
			/// <summary>
			/// Gets or sets the identifier of the user group the privileges have been revoked for.
			/// </summary>
			/// <value>The user group identifier.</value>
			public long UserGroupId {
				// This is declared only on this entry, because the other configuration entries
				// have no user-group context. It is formatted first in both message variants.
				get; set;
			}
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get {
					return DocCompConfigLogEvent.DocCompUserGroupNoLongerPrivileged;
				}
			}
			/// <inheritdoc />
			protected override string FormatMessage() {
				// Only a strictly positive TemplateId selects the template wording. Zero (the
				// default when unset) and negative ids fall through to the category wording. For a
				// category-level revocation, leave TemplateId unset.
				if (TemplateId > 0)
				{
					return Strings.GetString(
						"STR_RC_DC_TLOG_USERGROUPNOLONGERPRIVILEGED_TEMPLATE", UserGroupId,
						TemplateId);
				}

				// This reports CategoryId, which is not declared in this file and so comes from
				// the base audit entry. A category-level entry needs that id set, or the message
				// shows 0.
				return Strings.GetString(
					"STR_RC_DC_TLOG_USERGROUPNOLONGERPRIVILEGED_CATEGORY", UserGroupId,
					CategoryId);
			}
		}
		/// <summary>
		/// Auditable action representing the failure of a Document Composition Service
		/// attempt to retrieve template options info.
		/// </summary>
		public class TemplateOptionsRetrievedFailed : DocCompConfigLogItemBase {
			/// <inheritdoc />
			protected override DocCompConfigLogEvent LogAction {
				get {
					// This config-side entry reports only the template id. A runtime entry also
					// exists for failed template information retrieval, so choose the class by the
					// page that raised the failure.
					return DocCompConfigLogEvent.DocCompTemplateOptionsRetrievedFailed;
				}
			}

			/// <inheritdoc />
			protected override string FormatMessage() {
				return Strings.GetString("STR_RC_DC_TEMPLATE_OPTIONS_RETRIEVED_FAILED",
					TemplateId);
			}
		}
	}
}
