/*
 * Builds the warnings that the web client shows when a user leaves a page. Error codes posted in
 * the form field errorCodes become localized warning entries, grouped by category and returned as
 * JSON; the query value type=unloadframe returns a small HTML page with a localized title instead.
 * Each request first fills the string fields through LocalizeStrings, then LocalizeForSession
 * rebuilds _errorCodeMappings from them. GetTypeFromErrorCode parses each code to a ModuleType,
 * duplicates are dropped, and each type is looked up in the map and filed under its category text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Applications.Web.Security.AntiForgery;
using Meldanix.Applications.Web.Utilities;

namespace Meldanix.Applications.Web.WindowsManager
{
    /// <summary>
    /// Handler called from the web user interface to determine what warnings to display.
    /// </summary>
    [AntiForgery(IgnoreVerb.GET, "Handler does not change data.")]
    public class UnloadHandler : MeldanixBaseHandler
    {
        /// <summary>
        /// Mapping of the enumeration to JSON for usage when the user is leaving the page and we want to be able to
        /// leverage enumeration usage on the page.
        /// </summary>
        /// <returns>The JSON representation.</returns>
        public static string GetModuleEnumJson()
        {
            // Builds a name-to-number map over every ModuleType member, e.g. "Notes" maps to 5 and
            // "ScanDocument" to 18. These are the numbers GetTypeFromErrorCode expects to find
            // inside a posted error code.
            Dictionary<string, int> enumValues = new Dictionary<string, int>();
            foreach (ModuleType value in Enum.GetValues(typeof(ModuleType)))
            {
                // Each member has a distinct name, so no entry overwrites another.
                enumValues[value.ToString()] = (int)value;
            }

            // Static and reads no instance fields, so a page can embed this map without running
            // the handler's localization.
            return MeldanixWebUtility.JSON.Instance.SerializeObject(enumValues);
        }

        /// <summary>
        /// Localize all of the strings.
        /// </summary>
        private void LocalizeStrings()
        {
            // Fills the instance string fields from localization keys. It must run before
            // LocalizeForSession, whose templates copy these fields; otherwise every template
            // would carry the fields' initial empty strings.
            var localizeStrings = MeldanixWebUtility.LocalizeStrings.Instance;

            strRcCatchallErrorClosing = localizeStrings.Localize("STR_RC_CATCHALL_ERROR_CLOSING");
            strRcLoggingOut = localizeStrings.Localize("STR_RC_LOGGINGOUT");
            strRcActionRequired = localizeStrings.Localize("STR_RC_ACTION_REQUIRED");
            // Continue and Return-to-client are loaded before the prompts below that take them as
            // an argument. Moving these lines later would feed those prompts an empty string.
            strRcContinue = localizeStrings.Localize("STR_RC_CONTINUE");
            strRcReturnToClient = localizeStrings.Localize("STR_RC_RETURN_TO_CLIENT");
            strRcOk = localizeStrings.Localize("STR_RC_OK");
            strRcCancel = localizeStrings.Localize("STR_RC_CANCEL");
            strRcStayOnPage = localizeStrings.Localize("STR_RC_STAY_ON_PAGE");
            strRcLeavePage = localizeStrings.Localize("STR_RC_LEAVE_PAGE");
            strRcWorkviewInvalidData = localizeStrings.Localize("STR_RC_WORKVIEW_INVALID_DATA");
            strRcExecutingTaskOnClose = localizeStrings.Localize("STR_RC_EXECUTING_TASK_ON_CLOSE");
            strRcUnloadPageTitle = localizeStrings.Localize("STR_RC_UNLOAD_PAGE_TITLE");
            strRcAttentionItems = localizeStrings.Localize("STR_RC_ATTENTION_ITEMS");
            strRcSelectActionPrompt = localizeStrings.Localize("STR_RC_SELECT_ACTION_RPOMPT");
            strRcCloseConsequencePrompt = localizeStrings.Localize("STR_RC_CLOSE_CONSEQUENCE_PROMPT");
            strRcPreObuContinuePrompt = localizeStrings.Localize("STR_RC_PRE_OBU_CONTINUE_PROMPT", EscapeType.None, this.strRcContinue);
            strRcAutosavePrompt = localizeStrings.Localize("STR_RC_AUTOSAVE_PROMPT");
            strRcReturnToClientAction = localizeStrings.Localize("STR_RC_RETURN_TO_CLIENT_ACTION", EscapeType.None, this.strRcReturnToClient);
            strRcAutosaveAction = localizeStrings.Localize("STR_RC_AUTOSAVE_ACTION", EscapeType.None, this.strRcContinue);
            strRcDocumentPacketGenerating = localizeStrings.Localize("STR_RC_PACKETGENERATING_WINDOW_CLOSE");
            strRcDocumentIssueCategory = localizeStrings.Localize("STR_RC_DOCUMENT_ISSUE_CATEGORY");
            strRcWorkflowIssueCategory = localizeStrings.Localize("STR_RC_WORKFLOW_ISSUE_CATEGORY");
            strRcWorkViewIssueCateogry = localizeStrings.Localize("STR_RC_WORKVIEW_ISSUE_CATEGORY");
            strRcGeneralCategory = localizeStrings.Localize("STR_RC_GENERAL_ISSUE_CATEGORY");
            strRcWorkflowTaskIssue = localizeStrings.Localize("STR_RC_WORKFLOW_TASK_ISSUE");
            strRcWorkviewUnsavedIssue = localizeStrings.Localize("STR_RC_WORKVIEW_UNSAVED_ISSUE");
            // strRcWorkviewInvalidData is assigned a second time here, so the Workview_Invalid
            // template shows this issue text rather than the one loaded earlier.
            strRcWorkviewInvalidData = localizeStrings.Localize("STR_RC_WORKVIEW_INVALID_DATA_ISSUE");
            strRcWorkviewFilterIssue = localizeStrings.Localize("STR_RC_WORKVIEW_EDITABLE_FILTER_ISSUE");
            strRcUnsavedNotesIssue = localizeStrings.Localize("STR_RC_UNSAVED_NOTES_ISSUE");
            strRcUnsavedFormsIssue = localizeStrings.Localize("STR_RC_UNSAVED_FORMS_ISSUE");
            strRcOverLimitNotesIssue = localizeStrings.Localize("STR_RC_OVERLIMIT_NOTES_ISSUE");
            strRcImportedDocsPendingIssue = localizeStrings.Localize("STR_RC_IMPORTED_DOCS_PENDING_ISSUE");
            strRcComplianceTestingIssue = localizeStrings.Localize("STR_RC_COMPLIANCE_TESTING_ISSUE");
            strRcUnsavedKeywordsIssue = localizeStrings.Localize("STR_RC_UNSAVED_KEYWORDS_ISSUE");
            strRcWorkflowTaskConsequence = localizeStrings.Localize("STR_RC_WORKFLOW_TASK_CONSEQUENCE");
            strRcWorkviewUnsavedConsequence = localizeStrings.Localize("STR_RC_WORKVIEW_UNSAVED_CONSEQUENCE");
            strRcWorkviewInvalidConsequence = localizeStrings.Localize("STR_RC_WORKVIEW_INVALID_CONSEQUENCE");
            strRcWorkviewFilterConsequence = localizeStrings.Localize("STR_RC_WORKVIEW_EDITABLE_FILTER_CONSEQUENCE");
            strRcUnsavedNotesConsequence = localizeStrings.Localize("STR_RC_UNSAVED_NOTES_CONSEQUENCE");
            strRcUnsavedFormsConsequence = localizeStrings.Localize("STR_RC_UNSAVED_FORMS_CONSEQUENCE");
            strRcOverLimitNotesConsequence = localizeStrings.Localize("STR_RC_OVERLIMIT_NOTES_CONSEQUENCE");
            strRcImportedDocsPendingConsequence = localizeStrings.Localize("STR_RC_IMPORTED_DOCS_PENDING_CONSEQUENCE");
            strRcComplianceTestingConsequence = localizeStrings.Localize("STR_RC_COMPLIANCE_TESTING_CONSEQUENCE");
            strRcUnsavedKeywordsConsequence = localizeStrings.Localize("STR_RC_UNSAVED_KEYWORDS_CONSEQUENCE");
            // From here on the strings come through MeldanixWebBase.Localize rather than the
            // LocalizeStrings instance.
            strRcUnsavedStatusViewSettings = Meldanix.Applications.Web.MeldanixWebBase.Localize("STR_RC_UNSAVED_STATUSVIEW_SETTINGS");
            strRcUnsavedStatusViewSettingsConsequence = Meldanix.Applications.Web.MeldanixWebBase.Localize("STR_RC_UNSAVED_STATUSVIEW_SETTINGS_CONSEQUENCE");
            strRcUnsavedMarkupsIssue = Meldanix.Applications.Web.MeldanixWebBase.Localize("STR_RC_UNSAVED_MARKUPS_ISSUE");
            strRcUnsavedMarkupsConsequence = Meldanix.Applications.Web.MeldanixWebBase.Localize("STR_RC_UNSAVED_MARKUPS_CONSEQUENCE");
            strRcUnsavedRedactions = Meldanix.Applications.Web.MeldanixWebBase.Localize("STR_RC_UNSAVED_REDACTIONS_ISSUE");
            strRcUnsavedRedactionsConsequence = Meldanix.Applications.Web.MeldanixWebBase.Localize("STR_RC_UNSAVED_REDACTIONS_CONSEQUENCE");
            strRcUnsavedDocument = Meldanix.Applications.Web.MeldanixWebBase.Localize("STR_RC_UNSAVED_DOCUMENT_ISSUE");
            strRcUnsavedDocumentConsequence = Meldanix.Applications.Web.MeldanixWebBase.Localize("STR_RC_UNSAVED_DOCUMENT_CONSEQUENCE");
            strRcScanInProgress = MeldanixWebBase.Localize("STR_RC_SCANNING_IN_PROGRESS");
        }

        /// <summary>
        /// Initalizes the HTML page that will be used for this.
        /// </summary>
        /// <param name="page">Base page to initialize.</param>
        /// <param name="htmlElem">Root HTML element.</param>
        /// <param name="head">Head element.</param>
        /// <param name="body">Body element.</param>
        /// <param name="title">Title element.</param>
        private void InitPage(MeldanixBasePage page, HtmlGenericControl htmlElem, HtmlGenericControl head,
                              HtmlGenericControl body, HtmlGenericControl title)
        {
            // Script element that loads OBCommon.js through an embedded web resource URL, resolved
            // against the page passed in.
            HtmlGenericControl commonJsNode = new HtmlGenericControl("script");
            commonJsNode.Attributes["type"] = "text/javascript";
            commonJsNode.Attributes["src"] = EmbeddedScripts.GetWebResourceUrl(page, "Meldanix.Web.Resources.Scripts.OBCommon.js");

            // Title goes into head before the script; the caller sets the title text after this
            // method returns.
            head.Controls.Add(title);
            head.Controls.Add(commonJsNode);

            // Head, then body, go under the root html node, so rendering the root emits the whole
            // document. Body stays empty.
            htmlElem.Controls.Add(head);
            htmlElem.Controls.Add(body);

            // Passing false selects Stay on page / Leave page wording rather than the OK/Cancel
            // wording of the JSON path. It also rebuilds the template map, although the frame
            // output uses only the title.
            LocalizeForSession(false);
        }

        /// <summary>
        /// Performs localization based on If the prompt is using the default confirm prompt.
        /// </summary>
        /// <param name="localizeForJSConfirm">If the prompt is using the default confirm prompt.</param>
        private void LocalizeForSession(bool localizeForJSConfirm = true)
        {
            // Builds _errorCodeMappings with one UnloadErrorTemplateModel per ModuleType member.
            // Stay and leave instructions are worded for the kind of dialog the client shows. The
            // whole map is replaced on each call, so the labels from the latest call win.
            var localizeStrings = MeldanixWebUtility.LocalizeStrings.Instance;

            // IE before version 9 gets the Cancel/OK wording even for the custom prompt. For
            // example, IE 8 with localizeForJSConfirm false yields (Cancel, OK), while other
            // browsers get (Stay on page, Leave page).
            bool isOldIE = (Utility.GetBrowser() == Browser.IE && Utility.GetBrowserVersion() < 9.0);

            // Item1 is the label for staying and feeds every StayInstructions string; Item2 is the
            // label for leaving and feeds LeaveInstructions. One branch below always replaces this
            // empty starting pair.
            var stayLeaveStrings = new Tuple<string, string>(string.Empty, string.Empty);
            if (localizeForJSConfirm)
            {
                // Native confirm wording: Cancel is the stay label and OK the leave label.
                stayLeaveStrings = new Tuple<string, string>(strRcCancel, strRcOk);
            }
            else
            {
                stayLeaveStrings = new Tuple<string, string>((isOldIE ? strRcCancel : strRcStayOnPage), (isOldIE ? strRcOk : strRcLeavePage));
            }

            // Generic actions shared by the None, Packet_Generation, markup, redaction and
            // Document_Modified templates. They are computed before the map so its initializer can
            // read them.
            strRcGenericReviewItemsAction = localizeStrings.Localize("STR_RC_GENERIC_REVIEW_ITEMS_ACTION", EscapeType.None, stayLeaveStrings.Item1);
            strRcGenericDiscardChangesAction = localizeStrings.Localize("STR_RC_GENERIC_DISCARD_CHANGES_ACTION", EscapeType.None, stayLeaveStrings.Item2);

            // Every ModuleType member has an entry here, which lets GetErrorsByCategory index the
            // map without checking for a missing key. A new enum member needs a new entry, or its
            // lookup throws KeyNotFoundException. Properties not set in an initializer keep the
            // constructor's empty string, e.g. None has an empty Consequence.
            _errorCodeMappings = new Dictionary<ModuleType, UnloadErrorTemplateModel>
            {
                {
                    ModuleType.None, new UnloadErrorTemplateModel
                    {
                        ErrorDetail = strRcCatchallErrorClosing,
                        StayInstructions = this.strRcGenericReviewItemsAction,
                        LeaveInstructions = this.strRcGenericDiscardChangesAction
                    }
                },
                {
                    ModuleType.Workflow,
                    new UnloadErrorTemplateModel
                        {
                            ErrorDetail = strRcWorkflowTaskIssue,
                            Consequence = strRcWorkflowTaskConsequence,
                            StayInstructions = localizeStrings.Localize("STR_RC_WORKFLOW_REVIEW_TASK_ACTION", EscapeType.None, stayLeaveStrings.Item1),
                            LeaveInstructions = localizeStrings.Localize("STR_RC_WORKFLOW_ABORT_TASK_ACTION", EscapeType.None, stayLeaveStrings.Item2),
                        }
                },
                {
                    ModuleType.Packet_Generation,
                    new UnloadErrorTemplateModel
                        {
                            ErrorDetail = this.strRcDocumentPacketGenerating,
                            StayInstructions = this.strRcGenericReviewItemsAction,
                            LeaveInstructions = this.strRcGenericDiscardChangesAction
                        }
                },
                {
                    ModuleType.Workview_Unsaved,
                    new UnloadErrorTemplateModel
                    {
                        ErrorDetail = strRcWorkviewUnsavedIssue,
                        Consequence = strRcWorkviewUnsavedConsequence,
                        StayInstructions = localizeStrings.Localize("STR_RC_WORKVIEW_STAY_ACTION", EscapeType.None, stayLeaveStrings.Item1),
                        LeaveInstructions = localizeStrings.Localize("STR_RC_WORKVIEW_DISCARD_CHANGES_ACTION", EscapeType.None, stayLeaveStrings.Item2),
                    }
                },
                {
                    ModuleType.Workview_Invalid,
                    new UnloadErrorTemplateModel
                    {
                        ErrorDetail = strRcWorkviewInvalidData,
                        Consequence = strRcWorkviewInvalidConsequence,
                        StayInstructions = localizeStrings.Localize("STR_RC_WORKVIEW_STAY_ACTION", EscapeType.None, stayLeaveStrings.Item1),
                        LeaveInstructions = localizeStrings.Localize("STR_RC_WORKVIEW_DISCARD_CHANGES_ACTION", EscapeType.None, stayLeaveStrings.Item2),
                    }
                },
                {
                    ModuleType.Workview_Filter,
                    new UnloadErrorTemplateModel
                    {
                        ErrorDetail = strRcWorkviewFilterIssue,
                        Consequence = strRcWorkviewFilterConsequence,
                        StayInstructions = localizeStrings.Localize("STR_RC_WORKVIEW_STAY_ACTION", EscapeType.None, stayLeaveStrings.Item1),
                        LeaveInstructions = localizeStrings.Localize("STR_RC_WORKVIEW_DISCARD_CHANGES_ACTION", EscapeType.None, stayLeaveStrings.Item2),
                    }
                },
                {
                    ModuleType.Notes,
                    new UnloadErrorTemplateModel
                    {
                        ErrorDetail = strRcUnsavedNotesIssue,
                        Consequence = strRcUnsavedNotesConsequence,
                        StayInstructions = localizeStrings.Localize("STR_RC_NOTES_SAVE_ACTION", EscapeType.None, stayLeaveStrings.Item1),
                        LeaveInstructions = localizeStrings.Localize("STR_RC_NOTES_DISCARD_CHANGES_ACTION", EscapeType.None, stayLeaveStrings.Item2),
                        AutosaveAction = localizeStrings.Localize("STR_RC_UNSAVED_NOTES_ACTION")
                    }
                },
                {
                    ModuleType.Notes_Unsaved,
                    new UnloadErrorTemplateModel
                    {
                        ErrorDetail = strRcUnsavedNotesIssue,
                        Consequence = strRcUnsavedNotesConsequence,
                        StayInstructions = localizeStrings.Localize("STR_RC_OVERLIMIT_NOTES_ACTION", EscapeType.None, stayLeaveStrings.Item1),
                        LeaveInstructions = localizeStrings.Localize("STR_RC_NOTES_DISCARD_CHANGES_ACTION", EscapeType.None, stayLeaveStrings.Item2),
                    }
                },
                {
                    ModuleType.Notes_OverLimit,
                    new UnloadErrorTemplateModel
                    {
                        ErrorDetail = strRcOverLimitNotesIssue,
                        Consequence = strRcOverLimitNotesConsequence,
                        StayInstructions = localizeStrings.Localize("STR_RC_OVERLIMIT_NOTES_ACTION", EscapeType.None, stayLeaveStrings.Item1),
                        LeaveInstructions = localizeStrings.Localize("STR_RC_NOTES_DISCARD_CHANGES_ACTION", EscapeType.None, stayLeaveStrings.Item2),
                    }
                },
                {
                    ModuleType.Forms,
                    new UnloadErrorTemplateModel
                    {
                        ErrorDetail = strRcUnsavedFormsIssue,
                        Consequence = strRcUnsavedFormsConsequence,
                        StayInstructions = localizeStrings.Localize("STR_RC_FORMS_SAVE_ACTION", EscapeType.None, stayLeaveStrings.Item1),
                        LeaveInstructions = localizeStrings.Localize("STR_RC_FORMS_DISCARD_CHANGES_ACTION", EscapeType.None, stayLeaveStrings.Item2),
                    }
                },
                {
                    ModuleType.DocumentImport,
                    new UnloadErrorTemplateModel
                    {
                        ErrorDetail = strRcImportedDocsPendingIssue,
                        Consequence = strRcImportedDocsPendingConsequence,
                        StayInstructions = localizeStrings.Localize("STR_RC_DOC_IMPORT_STAY_ACTION", EscapeType.None, stayLeaveStrings.Item1),
                        LeaveInstructions = localizeStrings.Localize("STR_RC_DOC_IMPORT_DISCARD_ACTION", EscapeType.None, stayLeaveStrings.Item2),
                    }
                },
                {
                    ModuleType.ComplianceTesting,
                    new UnloadErrorTemplateModel
                    {
                        ErrorDetail = strRcComplianceTestingIssue,
                        Consequence = strRcComplianceTestingConsequence,
                        StayInstructions = localizeStrings.Localize("STR_RC_COMPLIANCE_TESTING_STAY_ACTION", EscapeType.None, stayLeaveStrings.Item1),
                        LeaveInstructions = localizeStrings.Localize("STR_RC_COMPLIANCE_TESTING_DISCARD_ACTION", EscapeType.None, stayLeaveStrings.Item2),
                    }
                },
                {
                    ModuleType.KeywordsUnsaved,
                    new UnloadErrorTemplateModel
                    {
                        ErrorDetail = strRcUnsavedKeywordsIssue,
                        Consequence = strRcUnsavedKeywordsConsequence,
                        StayInstructions = localizeStrings.Localize("STR_RC_KEYWORDS_SAVE_ACTION", EscapeType.None, stayLeaveStrings.Item1),
                        LeaveInstructions = localizeStrings.Localize("STR_RC_KEYWORDS_DISCARD_CHANGES_ACTION", EscapeType.None, stayLeaveStrings.Item2),
                    }
                },
                {
                    ModuleType.StatusView_SettingsChanged,
                    new UnloadErrorTemplateModel
                    {
                        ErrorDetail = this.strRcUnsavedStatusViewSettings,
                        Consequence = this.strRcUnsavedStatusViewSettingsConsequence,
                        StayInstructions = Web.MeldanixWebBase.Localize("STR_RC_STATUSVIEW_SAVE_ACTION", EscapeType.None, stayLeaveStrings.Item1),
                        LeaveInstructions = Web.MeldanixWebBase.Localize("STR_RC_STATUSVIEW_DISCARD_CHANGES_ACTION", EscapeType.None, stayLeaveStrings.Item2),
                    }
                },
                {
                    ModuleType.ScanDocument,
                    new UnloadErrorTemplateModel
                    {
                        ErrorDetail = strRcScanInProgress,
                        Consequence = strRcImportedDocsPendingConsequence,
                        StayInstructions = localizeStrings.Localize("STR_RC_DOC_IMPORT_STAY_ACTION", EscapeType.None, stayLeaveStrings.Item1),
                        LeaveInstructions = localizeStrings.Localize("STR_RC_DOC_IMPORT_DISCARD_ACTION", EscapeType.None, stayLeaveStrings.Item2),
                    }
                },
                {
                    ModuleType.UnsavedMarkups,
                    new UnloadErrorTemplateModel
                    {
                        ErrorDetail = this.strRcUnsavedMarkupsIssue,
                        Consequence = this.strRcUnsavedMarkupsConsequence,
                        StayInstructions = Web.MeldanixWebBase.Localize("STR_RC_MARKUPS_SAVE_ACTION", EscapeType.None, stayLeaveStrings.Item1),
                        LeaveInstructions = this.strRcGenericDiscardChangesAction,
                    }
                },
                {
                    ModuleType.HTMLViewer_UnsavedMarkups,
                    new UnloadErrorTemplateModel
                    {
                        ErrorDetail = this.strRcUnsavedMarkupsIssue,
                        Consequence = this.strRcUnsavedMarkupsConsequence,
                        StayInstructions = Web.MeldanixWebBase.Localize("STR_RC_MARKUPS_SAVE_ACTION", EscapeType.None, stayLeaveStrings.Item1),
                        LeaveInstructions = this.strRcGenericDiscardChangesAction,
                    }
                },
                {
                    ModuleType.ActiveXViewer_UnsavedRedactions,
                    new UnloadErrorTemplateModel
                    {
                        ErrorDetail = this.strRcUnsavedRedactions,
                        Consequence = this.strRcUnsavedRedactionsConsequence,
                        StayInstructions = Web.MeldanixWebBase.Localize("STR_RC_REDACTIONS_SAVE_ACTION", EscapeType.None, stayLeaveStrings.Item1),
                        LeaveInstructions = this.strRcGenericDiscardChangesAction,
                    }
                },
                {
                    ModuleType.Document_Modified,
                    new UnloadErrorTemplateModel
                    {
                        ErrorDetail = this.strRcUnsavedDocument,
                        Consequence = this.strRcUnsavedDocumentConsequence,
                        StayInstructions = Meldanix.Applications.Web.MeldanixWebBase.Localize("STR_RC_TS_UNSAVEDCHANGES", Meldanix.Applications.Web.EscapeType.None, stayLeaveStrings.Item1),
                        LeaveInstructions = this.strRcGenericDiscardChangesAction,
                    }
                },
            };
        }

        /// <summary>
        /// Extracts the type enumeration from the error code.
        /// </summary>
        /// <param name="errorString">Error string.</param>
        /// <returns>The associated type of the error code.</returns>
        private ModuleType GetTypeFromErrorCode(string errorString)
        {
            // Falls back to None for null or empty input, for text that does not match, for digits
            // too large for an int, and for numbers that are not enum members.
            ModuleType type = ModuleType.None;
            int typeInt = 0;
            // Accepts optional letters, one run of digits, then optional letters, and nothing
            // else. For example, "ERR5" gives 5 (Notes), "007" gives 7 (Notes_Unsaved) and "a5b"
            // gives 5. "5x2", " 5" with a leading space, and "E5-1" do not match.
            Regex expression = new Regex("^[a-zA-Z]*(\\d+)[a-zA-Z]*$",
                                         RegexOptions.Compiled | RegexOptions.IgnoreCase);
            if (!StringUtils.IsNullOrEmpty(errorString))
            {
                MatchCollection matches = expression.Matches(errorString);
                // The anchors allow at most one match, so matches[0] is the whole string and group
                // 1 holds its digits. TryParse fails on runs too large for an int, e.g.
                // "E99999999999", and IsDefined rejects numbers outside 0 to 18, e.g. "E42"; both
                // cases leave None.
                if (matches.Count > 0 && int.TryParse(matches[0].Groups[1].Value, out typeInt) 
                    && Enum.IsDefined(typeof(ModuleType), typeInt))
                {
                    type = (ModuleType)typeInt;
                }
            }

            return type;
        }

        /// <summary>
        /// Gets the types of warnings from a set of error codes.
        /// </summary>
        /// <param name="errorCodes">The collection of error codes.</param>
        /// <returns>Associated list of types.</returns>
        private List<ModuleType> GetTypesFromErrors(IEnumerable<string> errorCodes)
        {
            // Keeps the first occurrence of each type, in input order. For example,
            // ["E5","N5","W1",""] yields [Notes, Workflow, None], with the empty code mapping to
            // None.
            List<ModuleType> types = new List<ModuleType>();

            foreach (string errorString in errorCodes)
            {
                ModuleType type = GetTypeFromErrorCode(errorString);
                if (!types.Contains(type))
                {
                    types.Add(type);
                }
            }

            return types;
        }

        /// <summary>
        /// Gets a list of errors separated by category.
        /// </summary>
        /// <param name="errors">Collection of errors.</param>
        /// <returns>Errors separated into their respective categories.</returns>
        private Dictionary<string, List<UnloadErrorTemplateModel>> GetErrorsByCategory(IEnumerable<string> errors)
        {
            // Parses and de-duplicates the raw codes, then hands the types to the ModuleType
            // overload.
            return GetErrorsByCategory(GetTypesFromErrors(errors));
        }

        /// <summary>
        /// Gets a list of errors separated by category.
        /// </summary>
        /// <param name="errors">Collection of errors.</param>
        /// <returns>Errors separated into their respective categories.</returns>
        private Dictionary<string, List<UnloadErrorTemplateModel>> GetErrorsByCategory(IEnumerable<ModuleType> errors)
        {
            // Groups template models under their localized category heading. Keys are the
            // localized category texts rather than the types, so the JSON property names are what
            // the user reads. If two category strings localize to the same text, their items share
            // one list.
            var errorsByCategory = new Dictionary<string, List<UnloadErrorTemplateModel>>();
            // Input types are expected to be distinct; a repeated type would add the same model
            // twice to its category.
            foreach (ModuleType type in errors)
            {
                // Cannot miss for values from GetTypeFromErrorCode, which only returns defined
                // members, all of which are in the map. If LocalizeForSession has not run yet, the
                // map is null and this line throws.
                var errorTemplateModel = _errorCodeMappings[type];
                var categoryString = string.Empty;
                switch (type)
                {
                    // Document-level items: notes, forms, imports, compliance testing and
                    // keywords.
                    case ModuleType.Notes:
                    case ModuleType.Notes_OverLimit:
                    case ModuleType.Notes_Unsaved:
                    case ModuleType.Forms:
                    case ModuleType.DocumentImport:
                    case ModuleType.ComplianceTesting:
                    case ModuleType.KeywordsUnsaved:
                        categoryString = strRcDocumentIssueCategory;
                        break;
                    case ModuleType.Workview_Unsaved:
                    case ModuleType.Workview_Invalid:
                    case ModuleType.Workview_Filter:
                        categoryString = strRcWorkViewIssueCateogry;
                        break;
                    case ModuleType.Workflow:
                        categoryString = strRcWorkflowIssueCategory;
                        break;
                    // Every type not listed above lands in the general category. That includes
                    // None, Packet_Generation, StatusView_SettingsChanged, ScanDocument, markups,
                    // redactions and Document_Modified.
                    default:
                        categoryString = strRcGeneralCategory;
                        break;
                }

                // Lists are created on first use, so categories with no items never appear, and
                // empty input yields an empty dictionary. Within a list, items keep the order
                // their types arrived in.
                if (!errorsByCategory.ContainsKey(categoryString))
                {
                    errorsByCategory[categoryString] = new List<UnloadErrorTemplateModel>();
                }

                errorsByCategory[categoryString].Add(errorTemplateModel);
            }

            return errorsByCategory;
        }

        /// <summary>
        /// Identifies if the items that have been passed in are only those that support autosaving.
        /// </summary>
        /// <param name="items">The collection of items to identify.</param>
        /// <returns><c>true</c> if there are only those modules that support autosaving.</returns>
        private bool ContainsOnlyAutosaveItems(IEnumerable<ModuleType> items)
        {
            // True when every item is in _autosaveTypes, which holds only Notes. [Notes] gives
            // true and [Notes, Forms] gives false; an empty sequence also gives true, because
            // Except leaves nothing.
            return !(items.Except(_autosaveTypes).Any());
        }

        /// <summary>
        /// Gets the collection of error codes from the page request.
        /// </summary>
        /// <returns>Collection of error code associated wiht the page.</returns>
        private string[] GetErrorCodes()
        {
            // Reads the POST form field, not the query string. A missing field becomes an empty
            // string and then an empty array.
            string errorString = System.Web.HttpContext.Current.Request.Form["errorCodes"] ?? String.Empty;

            string[] errorCodes = new string[0];
            if (errorString != String.Empty)
            {
                // Split keeps empty and whitespace pieces. "E5,,E1" gives three codes, the middle
                // one empty; it parses to None and brings in the catch-all warning.
                errorCodes = errorString.Split(',');
            }

            // Never null, so callers can enumerate the result directly.
            return errorCodes;
        }

        /// <summary>
        /// Generates the JSON that is used to generate the output for the user including categorization.
        /// </summary>
        /// <param name="errorCodes">The error messages.</param>
        private string GenerateIssueJson(string[] errorCodes)
        {
            // Uses the default true, so the instructions name OK and Cancel. It must come before
            // GetErrorsByCategory because it builds the map that method reads.
            LocalizeForSession();

            // Produces a JSON object whose property names are category headings and whose values
            // are arrays of template models.
            return MeldanixWebUtility.JSON.Instance.SerializeObject(GetErrorsByCategory(errorCodes));
        }
        
        #region Internal Components

        /// <summary>
        /// Override for determining if the session should be refreshed on each request.
        /// </summary>
        protected override bool ShouldRefreshSession
        {
            // Always false for this handler, whatever the request type.
            get { return false; }
        }

        /// <summary>
        /// Processes the response for the handler.
        /// </summary>
        /// <param name="context">The response of the handler.</param>
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;
            string output = String.Empty;

            // type selects the output: unloadframe gives the HTML page, and any other value, or
            // none, gives the issue JSON.
            string requestType = request.QueryString["type"] ?? string.Empty;
            // Codes are read on both paths, though only the JSON path uses them.
            string[] errorCodes = GetErrorCodes();
            var unloadFrame = false;

            // Must run before either branch, because both LocalizeForSession and the page title
            // read the fields it fills.
            LocalizeStrings();

            switch (requestType)
            {
                case "unloadframe":
                    unloadFrame = true;
                    break;
                default:
                    // Only this path sets the JSON content type.
                    output = GenerateIssueJson(errorCodes);
                    response.ContentType = "application/json";
                    break;
            }

            if (unloadFrame)
            {
                // The page exists so EmbeddedScripts has a Page to resolve the script URL against.
                // All these controls are disposed once rendering finishes.
                using (MeldanixBasePage dummyPage = new MeldanixBasePage())
                using (HtmlGenericControl headNode = new HtmlGenericControl("head"))
                using (HtmlGenericControl titleNode = new HtmlGenericControl("title"))
                using (HtmlGenericControl htmlNode = new HtmlGenericControl("html"))
                using (HtmlGenericControl bodyNode = new HtmlGenericControl("body"))
                {
                    this.InitPage(dummyPage, htmlNode, headNode, bodyNode, titleNode);
                    // Set after InitPage, which only adds the title element to head.
                    titleNode.InnerText = this.strRcUnloadPageTitle;

                    var builder = new StringBuilder();
                    // The builder is seeded with the doctype and a newline. Because the
                    // StringWriter wraps this same builder, the rendered markup is appended after
                    // them, and writer.ToString() returns the doctype followed by the page.
                    builder.Append(_docType + Environment.NewLine);
                    using (var writer = new System.IO.StringWriter(builder))
                    using (var htmlWriter = new HtmlTextWriter(writer))
                    {
                        htmlNode.RenderControl(htmlWriter);
                        output = writer.ToString();
                    }
                }
            }

            // Writes either the JSON text or the HTML page. A non-frame request with no codes
            // still writes the JSON of an empty category map.
            response.Write(output);
        }
        #endregion

        #region Local Attributes
        /// <summary>
        /// These fields start empty and are filled per request by LocalizeStrings; any template
        /// built before that call would show empty text.
        /// </summary>
        private String strRcCatchallErrorClosing = String.Empty;
        private String strRcLoggingOut = String.Empty;
        private String strRcActionRequired = String.Empty;
        private String strRcContinue = String.Empty;
        private String strRcOk = String.Empty;
        private String strRcCancel = String.Empty;
        private String strRcStayOnPage = String.Empty;
        private String strRcLeavePage = String.Empty;
        private String strRcWorkviewInvalidData = String.Empty;
        private String strRcExecutingTaskOnClose = String.Empty;
        private String strRcUnloadPageTitle = String.Empty;
        private String strRcAfterObuInstructions = String.Empty;
        private String strRcAttentionItems = String.Empty;
        private String strRcCloseConsequencePrompt = String.Empty;
        private String strRcPreObuContinuePrompt = String.Empty;
        /// <summary>
        /// These two are filled by LocalizeForSession, not LocalizeStrings, because their wording
        /// depends on the chosen stay/leave labels.
        /// </summary>
        private String strRcGenericReviewItemsAction = String.Empty;
        private String strRcGenericDiscardChangesAction = String.Empty;
        private String strRcReturnToClientAction = String.Empty;
        private String strRcAutosaveAction = String.Empty;
        private String strRcDocumentPacketGenerating = String.Empty;
        private String strRcReturnToClient = String.Empty;
        private String strRcAutosavePrompt = String.Empty;
        private String strRcDocumentIssueCategory = String.Empty;
        private String strRcWorkflowIssueCategory = String.Empty;
        private String strRcWorkViewIssueCateogry = String.Empty;
        private String strRcGeneralCategory = String.Empty;
        private String strRcSelectActionPrompt = String.Empty;

        // Error string message contents
        private String strRcWorkflowTaskIssue = String.Empty;
        private String strRcWorkviewUnsavedIssue = String.Empty;
        private String strRcWorkviewInvalidDataIssue = String.Empty;
        private String strRcWorkviewFilterIssue = String.Empty;
        private String strRcUnsavedNotesIssue = String.Empty;
        private String strRcUnsavedFormsIssue = String.Empty;
        private String strRcOverLimitNotesIssue = String.Empty;
        private String strRcImportedDocsPendingIssue = String.Empty;
        private String strRcComplianceTestingIssue = String.Empty;
        private String strRcUnsavedKeywordsIssue = String.Empty;

        // Error string consequence contents
        private String strRcWorkflowTaskConsequence = String.Empty;
        private String strRcWorkviewUnsavedConsequence = String.Empty;
        private String strRcWorkviewInvalidConsequence = String.Empty;
        private String strRcWorkviewFilterConsequence = String.Empty;
        private String strRcUnsavedNotesConsequence = String.Empty;
        private String strRcUnsavedFormsConsequence = String.Empty;
        private String strRcOverLimitNotesConsequence = String.Empty;
        private String strRcImportedDocsPendingConsequence = String.Empty;
        private String strRcComplianceTestingConsequence = String.Empty;
        private String strRcUnsavedKeywordsConsequence = String.Empty;
        private String strRcUnsavedStatusViewSettings = String.Empty;
        private String strRcUnsavedStatusViewSettingsConsequence = String.Empty;
        private String strRcUnsavedMarkupsIssue = String.Empty;
        private String strRcUnsavedMarkupsConsequence = String.Empty;
        private String strRcUnsavedRedactions = String.Empty;
        private String strRcUnsavedRedactionsConsequence = String.Empty;
        private String strRcUnsavedDocument = String.Empty;
        private String strRcUnsavedDocumentConsequence = String.Empty;
        private String strRcScanInProgress = String.Empty;
        #endregion

        #region Attributes
        /// <summary>
        /// Doctype that should be used for the unload page.
        /// </summary>
        private static readonly string _docType = "<!DOCTYPE html>";

        /// <summary>
        /// The types of an module error that are to be classified as autosavable.
        /// </summary>
        private static ModuleType[] _autosaveTypes = new ModuleType[] { ModuleType.Notes };

        /// <summary>
        /// Possible types of warnings.
        /// </summary>
        private enum ModuleType
        {
            /// <summary>
            /// Values are implicit, 0 to 18 in declaration order. Posted error codes and
            /// GetModuleEnumJson carry these numbers, so inserting or reordering members changes
            /// what existing codes mean.
            /// </summary>
            None = 0,
            Workflow,
            Workview_Unsaved,
            Workview_Invalid,
            Workview_Filter,
            /// <summary>
            /// Notes is 5 and is the only member listed in _autosaveTypes.
            /// </summary>
            Notes,
            Notes_OverLimit,
            Notes_Unsaved,
            Forms,
            DocumentImport,
            ComplianceTesting,
            KeywordsUnsaved,
            StatusView_SettingsChanged,
            UnsavedMarkups,
            ActiveXViewer_UnsavedRedactions,
            HTMLViewer_UnsavedMarkups,
            Document_Modified,
            Packet_Generation,
            ScanDocument,
        }

        /// <summary>
        /// Null until LocalizeForSession runs; each call to it replaces the map.
        /// </summary>
        private Dictionary<ModuleType, UnloadErrorTemplateModel> _errorCodeMappings;

        /// <summary>
        /// Model mapping for the unload error template.  It contains all parts of a warning for an error that
        /// can be displayed to the user.
        /// </summary>
        private sealed class UnloadErrorTemplateModel
        {
            /// <summary>
            /// Serialized as-is into the issue JSON. ErrorDetail states the problem, Consequence
            /// what leaving loses, and the two instruction strings name the stay and leave buttons.
            /// </summary>
            public string ErrorDetail { get; set; }
            public string Consequence { get; set; }
            public string StayInstructions { get; set; }
            public string LeaveInstructions { get; set; }
            /// <summary>
            /// Neither constructor sets this, so it stays null unless an initializer sets it; only
            /// the Notes template does.
            /// </summary>
            public string AutosaveAction { get; set; }

            /// <summary>
            /// Chains to the four-argument constructor with empty strings, so models made through
            /// initializers hold no null text apart from AutosaveAction.
            /// </summary>
            public UnloadErrorTemplateModel() : this(string.Empty, string.Empty, string.Empty, string.Empty)
            {
            }

            public UnloadErrorTemplateModel(string errorDetail, string consequence, string stayInstructions, string leaveInstructions)
            {
                ErrorDetail = errorDetail;
                Consequence = consequence;
                StayInstructions = stayInstructions;
                LeaveInstructions = leaveInstructions;
            }
        }
        #endregion
    }
}
