/*
 * Reports that a suspended task of a given type cannot run in some workflow clients. The
 * constructor stores the task type and the client flags. On the first read, the description is
 * built by joining a type-specific lead-in with a comma-separated list of the flagged clients, and
 * that result is cached. Severity follows the suspended-task category default and no highlight
 * context is given.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class SuspendedTaskTypeNotSupportedIssue : IValidationIssue
    {
        /// <summary>
        /// Task type and client flags are set only in the constructor, so the cached description
        /// never goes stale.
        /// </summary>
        private SuspendedTaskType _suspendedTaskType;
        private WorkflowClientType _unsupportedClients;
        /// <summary>
        /// Null until the first Description read; holds the composed text afterwards.
        /// </summary>
        private string _description;

        /// <summary>
        /// Neither argument is checked; the flags may name zero, one or both of the clients listed
        /// below.
        /// </summary>
        public SuspendedTaskTypeNotSupportedIssue(SuspendedTaskType suspendedTaskType, WorkflowClientType unsupportedClients)
        {
            _suspendedTaskType = suspendedTaskType;
            _unsupportedClients = unsupportedClients;
        }

        public IValidationCategory Category => ValidationCategories.SuspendedTaskTypeNotSupported;

        /// <summary>
        /// Each read goes through CreateDescription, which builds the text once and returns the
        /// cached copy after that.
        /// </summary>
        public string Description => CreateDescription();

        public ValidationIssueSeverity Severity => Category.DefaultSeverity;

        public object DoctorHightlightContext => null;

        private string CreateDescription()
        {
            // Only the first call composes the text; later calls skip straight to the return.
            if (_description == null)
            {
                StringBuilder sb = new StringBuilder(32);
                // Marks the first client so the separator goes between names and never before the
                // first one.
                bool first = true;
                foreach (string str in GetClientList())
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        sb.Append(", ");
                    }
                    sb.Append(str);
                }
                // Example: with both Web and Unity flagged, the result is the lead-in, a space,
                // the web name, a comma and space, then the Unity name. With neither flag set the
                // list is empty and the text is the lead-in followed by a single space.
                _description = string.Format("{0} {1}", CreateTaskRequiresText(), sb.ToString());
            }
            return _description;
        }

        /// <summary>
        /// Yields localized client names in a fixed order, Web before Unity, one for each of those
        /// two flags set in the unsupported clients; any other flag produces no name.
        /// </summary>
        private IEnumerable<string> GetClientList()
        {
            if (_unsupportedClients.IsFlagSet(WorkflowClientType.Web))
            {
                yield return Strings.GetString("STR_RC_WEB2");
            }
            if (_unsupportedClients.IsFlagSet(WorkflowClientType.Unity))
            {
                yield return Strings.GetString("STR_RC_UNITY");
            }
        }

        /// <summary>
        /// Picks the localized lead-in sentence for the stored task type; each case returns
        /// directly, and grouped labels share one message.
        /// </summary>
        private string CreateTaskRequiresText()
        {
            switch (_suspendedTaskType)
            {
                // Both form display types share one message.
                case SuspendedTaskType.DisplayForm:
                case SuspendedTaskType.DisplayUnityForm:
                    return Strings.GetString("STR_RC_DISPLAY_FORM_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.GenericQuestions:
                    return Strings.GetString("STR_RC_QUESTION_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.PrintDocuments:
                    return Strings.GetString("STR_RC_PRINT_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                // Both custom task types share the same message.
                case SuspendedTaskType.Custom:
                case SuspendedTaskType.CustomWithOutcome:
                    return Strings.GetString("STR_RC_DISPLAY_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.Notification:
                    return Strings.GetString("STR_RC_MESSAGE_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.DisplayEForm:
                    return Strings.GetString("STR_RC_DISPLAY_EFORM_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.ReindexDocument:
                    return Strings.GetString("STR_RC_REINDEX_DOC_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.SelectUser:
                    return Strings.GetString("STR_RC_SELECT_USER_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.DisplayWorkView:
                    return Strings.GetString("STR_RC_DISP_WORKVIEW_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.ImportExternalDoc:
                    return Strings.GetString("STR_RC_IMPORT_DOC_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.RGAssignment:
                    return Strings.GetString("STR_RC_RG_ASSIGN_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.StampVersion:
                    return Strings.GetString("STR_RC_STAMP_VER_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.ClientsideVB:
                    return Strings.GetString("STR_RC_CLIENTSIDE_VB_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.ComposeDocument:
                    return Strings.GetString("STR_RC_COMPOSE_DOC_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.SignDocument:
                    return Strings.GetString("STR_RC_SIGN_DOC_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.CreateNote:
                    return Strings.GetString("STR_RC_CREATE_NOTE_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.RelatedFolder:
                    return Strings.GetString("STR_RC_RELATED_FLDR_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.DisplayFolder:
                    return Strings.GetString("STR_RC_DISP_FOLDER_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.DisplayURL:
                    return Strings.GetString("STR_RC_DISP_URL_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.CreateEForm:
                    return Strings.GetString("STR_RC_CREATE_EFORM_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.SplitDocument:
                    return Strings.GetString("STR_RC_SPLIT_DOC_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.CreateAgenda:
                    return Strings.GetString("STR_RC_CREATE_AGENDA_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.HtmlPreview:
                    return Strings.GetString("STR_RC_DISPLAY_HTML_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.AddFirstApprs:
                    return Strings.GetString("STR_RC_ADD_FIRST_APPRS_SUSPTASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.MergeFiles:
                    return Strings.GetString("STR_OS_GENPACKET_SUSPENDED_TASK_NOT_SUPPORTED");
                case SuspendedTaskType.SelectKeyset:
                    return Strings.GetString("STR_OS_SELECT_KEYSET_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                case SuspendedTaskType.BiometricCaptureDevice:
                    return Strings.GetString("STR_OS_DISPLAY_BIOMETRIC_SCANNER_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
                // Any task type without its own case falls back to a generic message.
                default:
                    return Strings.GetString("STR_RC_REQUIRES_UI_SUSPENDED_TASK_NOT_SUPPORTED_BY_CLIENTS");
            }
        }
    }
}
