/*
 * Holds fixed string names for HTML markup: element id values for toolbar and navigation buttons,
 * and CSS class names for the same kinds of buttons plus a toolbar section. Ids are camel case and
 * class names use underscores, each with a dranerel prefix. The two groups are separate lists, so
 * a button's id and its class are looked up independently, and not every id has a matching class.
 */
namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
	/// <summary>
	/// Constants for names used in the HTML in DRANEREL
	/// </summary>
	internal static class HtmlConstants
	{
		#region Button Ids

		/// <summary>
		/// Each const is inlined as a literal wherever it is used. Changing a value changes the
		/// emitted id, so any script or stylesheet that selects the old id stops matching.
		/// </summary>
		internal const string COLLAPSE_BUTTON_ID         = "dranerelCollapseButton";
		internal const string COPY_BUTTON_ID             = "dranerelCopyButton";
		internal const string DELETE_BUTTON_ID           = "dranerelDeleteButton";
		internal const string DISCUSSIONS_BUTTON_ID      = "dranerelDiscussionsButton";
		internal const string DOCUMENT_BUTTON_ID         = "dranerelDocumentButton";
		/// <summary>
		/// Kept distinct from DOCUMENT_BUTTON_ID. The class region has only DOCUMENTS_BUTTON_CLASS,
		/// so neither id has a class constant with a matching name.
		/// </summary>
		internal const string DOCUMENTS_CONTAINER_BUTTON_ID = "dranerelDocumentsContainerButton";
		internal const string DOC_COMP_BUTTON_ID         = "dranerelDocumentCompositionButton";
		internal const string FOLDERS_BUTTON_ID          = "dranerelFoldersButton";
		internal const string FORMS_BUTTON_ID            = "dranerelFormsButton";
		internal const string HISTORY_BUTTON_ID          = "dranerelHistoryButton";
		internal const string NAVIGATE_FIRST_BUTTON_ID   = "dranerelNavigateFirstButton";
		internal const string NAVIGATE_LAST_BUTTON_ID    = "dranerelNavigateLastButton";
		internal const string NAVIGATE_NEXT_BUTTON_ID    = "dranerelNavigateNextButton";
		internal const string NAVIGATE_PREVIOUS_BUTTON_ID = "dranerelNavigatePreviousButton";
		/// <summary>
		/// The value contains "User" but the constant name does not, so trace markup by the value
		/// rather than by the name; SUBSCRIPTION_BUTTON_ID follows the same pattern.
		/// </summary>
		internal const string NOTIFICATION_BUTTON_ID     = "dranerelUserNotificationButton";
		internal const string PRINT_BUTTON_ID            = "dranerelPrintButton";
		internal const string REFRESH_BUTTON_ID          = "dranerelRefreshButton";
		internal const string SAVE_BUTTON_ID             = "dranerelSaveButton";
		internal const string SAVE_AND_CLOSE_BUTTON_ID   = "dranerelSaveAndCloseButton";
		internal const string SAVE_AND_NEW_BUTTON_ID     = "dranerelSaveAndNewButton";
		internal const string SUBSCRIPTION_BUTTON_ID     = "dranerelUserSubscriptionButton";
		/// <summary>
		/// The collapse, documents container and toggle tasks ids have no corresponding class
		/// constant below.
		/// </summary>
		internal const string TOGGLE_TASK_BUTTON_ID      = "dranerelToggleTasksButton";
		internal const string UPLOAD_BUTTON_ID           = "dranerelUploadButton";
		internal const string WORKSPACE_BUTTON_ID        = "dranerelWorkspaceButton";

		#endregion

		#region CSS Class Keys

		/// <summary>
		/// Unlike an id, which HTML requires to be unique within a page, a class name may be given
		/// to several elements at once.
		/// </summary>
		internal const string FORMS_BUTTON_CLASS          = "dranerel_wv_forms_btn";
		internal const string DOC_COMP_BUTTON_CLASS       = "dranerel_wv_compose_document_btn";
		internal const string COPY_BUTTON_CLASS           = "dranerel_wv_copy_object_btn";
		internal const string DELETE_BUTTON_CLASS         = "dranerel_wv_delete_object_btn";
		internal const string DISCUSSIONS_BUTTON_CLASS    = "dranerel_wv_discussions_btn";
		internal const string DOCUMENTS_BUTTON_CLASS      = "dranerel_wv_documents_btn";
		internal const string FOLDERS_BUTTON_CLASS        = "dranerel_wv_folders_btn";
		internal const string HISTORY_BUTTON_CLASS        = "dranerel_wv_history_btn";
		internal const string NAVIGATE_FIRST_BUTTON_CLASS = "dranerel_wv_first_object_btn";
		internal const string NAVIGATE_LAST_BUTTON_CLASS  = "dranerel_wv_last_object_btn";
		internal const string NAVIGATE_NEXT_BUTTON_CLASS  = "dranerel_wv_next_object_btn";
		internal const string NAVIGATE_PREVIOUS_BUTTON_CLASS = "dranerel_wv_previous_object_btn";
		internal const string NOTIFICATION_BUTTON_CLASS   = "dranerel_wv_notification_btn";
		internal const string PRINT_BUTTON_CLASS          = "dranerel_wv_print_btn";
		internal const string REFRESH_BUTTON_CLASS        = "dranerel_wv_refresh_object_btn";
		internal const string SAVE_BUTTON_CLASS           = "dranerel_wv_save_object_btn";
		internal const string SAVE_AND_CLOSE_BUTTON_CLASS = "dranerel_wv_save_and_close_btn";
		internal const string SAVE_AND_NEW_BUTTON_CLASS   = "dranerel_wv_save_and_new_btn";
		internal const string SUBSCRIPTION_BUTTON_CLASS   = "dranerel_wv_subscription_btn";
		/// <summary>
		/// This is the only class name here that is not tied to a button.
		/// </summary>
		internal const string TOOLBAR_SECTION_CLASS       = "dranerel_toolbar_section";
		internal const string UPLOAD_BUTTON_CLASS         = "dranerel_wv_document_upload_btn";
		internal const string WORKSPACE_BUTTON_CLASS      = "dranerel_wv_workspace_btn";

		#endregion
	}
}
