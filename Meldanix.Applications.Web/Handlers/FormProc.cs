/*
 * Handles a posted electronic form: it copies the posted fields, works out which form button,
 * keyset button or custom-query button was pressed, and turns that into back-end service requests
 * that save, create, reload or expand the form. The results of those calls are kept in instance
 * fields: the returned document bytes and content type, an error key, and keyset, query and
 * redirect state. ProcessHandlerRequest then reads those fields to write the response, which is a
 * redirect, the returned document followed by client scripts, or a script-only page. The steps
 * must run in the order initialize, ProcessFormAndReturnAction, then output, because each step
 * reads the cleaned copy of the form and the session privileges that initialize sets up. Requests
 * coming through the login form proc are limited to a narrower set of actions, and their back-end
 * session is disconnected at the end whether or not an error occurred.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Configuration;
using System.Web.SessionState;
using System.Web.Services;
using System.Web.UI;

using Meldanix.Logging;
using Meldanix.Common.Core;
using Meldanix.Localization;
using Meldanix.Applications.Web.Security.AntiForgery.Modules;
using Meldanix.Applications.Web.ConfigSections;
using Meldanix.Applications.Web.DataAccess;
using Meldanix.Applications.Web.EmbeddedResourceProvider;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Applications.Web.WindowsManager;
using Meldanix.Public;
using Meldanix.Types;
using static Meldanix.Applications.Web.DataAccess.DataAccess;
using static Meldanix.Localization.Strings;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Utility = Meldanix.Public.Utility;


namespace Meldanix.Applications.Web.Handlers
{
	/// <summary>
	/// Handler for posted forms; ProcessHandlerRequest is its entry point, and every other member
	/// serves that one request.
	/// </summary>
	[WebService(Namespace="http://tempuri.org/")]
	[WebServiceBinding(ConformsTo=WsiProfiles.BasicProfile1_1)]
	public class FormProc : MeldanixBaseHandler
	{
        /// <summary>
        /// Returns the shared WebClientConfig instance on every read; GetSuppressionScriptBlock
        /// reads it for AllowViewSource.
        /// </summary>
        private WebClientConfig Configuration
        {
            get { return WebClientConfig.Instance; }
        }

        #region private member variables

        /// <summary>
        /// Working copy of the posted fields, with page-state and login keys stripped by
        /// initialize. Most form-derived properties, and every service request that sends the form,
        /// read this copy rather than Request.Form.
        /// </summary>
        private NameValueCollection _form;
		/// <summary>
		/// Content type of the document a service call returned; it is written out together with
		/// _formData.
		/// </summary>
		private string      _contentType            = string.Empty;
		/// <summary>
		/// Cache for SessionId; it stays null until the first read.
		/// </summary>
		private string      _sessionId;
		/// <summary>
		/// Document bytes decoded from the base64 text a service call returned. BinaryWritePageData
		/// writes them out unchanged.
		/// </summary>
		private byte[]      _formData;
		/// <summary>
		/// Full posted name of the keyset button that triggered the request. It is kept whole so
		/// the autofill dialog script can find that button and click it again.
		/// </summary>
		private string      _keysetButtonName       = string.Empty;
		/// <summary>
		/// Text after the custom-query button prefix. ExecuteCustomQuery parses it as the query id,
		/// so key OBBtnCQ42 gives 42.
		/// </summary>
		private string      _customQueryId          = string.Empty;
        /// <summary>
        /// Query contract built by ExecuteCustomQuery and serialized by CreateCustomQueryScript, so
        /// the query must be executed before that script is built.
        /// </summary>
        private HtmlCustomQueryDocQueryExecuteContract _htmlCustomQueryContract;
        /// <summary>
        /// Keyset id and instance id parsed from the button name; both are 0 for the expand-all
        /// button.
        /// </summary>
        private long		_keysetNum;
		private long		_keysetInstanceNum;
        /// <summary>
        /// Optional data-instance text that follows a double underscore in the button name. It
        /// stays null when absent and is then left out of expand requests.
        /// </summary>
        private string _keysetDataInstanceNum;
        /// <summary>
        /// Backing field of RedirectPath. CreateNewForm overwrites it to send the user to a newly
        /// created document, and initialize may fill it from session privileges.
        /// </summary>
        private string _redirectLocation            = string.Empty;
        /// <summary>
        /// Nullable caches in this group use null to mean "not read from the form yet".
        /// CreateNewForm may also set _documentID from the service response.
        /// </summary>
        private long?         _documentID;
        private long?         _xRefDocId;
        /// <summary>
        /// Set only by DisplayXRefItemNum, from the document-validity response. CreateXRefScript
        /// opens the referenced document only when this is true.
        /// </summary>
        private bool		_xrefDocIdValid;
        /// <summary>
        /// Cache for FormTemplateId; -1 once read means the eFormDocID field was empty.
        /// </summary>
        private long?          _formTemplateId;
        /// <summary>
        /// Cache for NewForm; null until IsNewForm has been evaluated once.
        /// </summary>
        private bool?		_newForm;
        private string      _finalTargetPage;
        private bool?		_returnReadOnlyCopy;
        private bool?		_noClose;
        private bool        _promptCreateNewForm        = true; // show prompt to create another form by default.
        /// <summary>
        /// Localization key or message taken from the last service response. Any non-empty value
        /// sends ProcessHandlerRequest down its error path instead of the per-action output.
        /// </summary>
        private string      _errorMessage;
        private long?		_institutionId;
        /// <summary>
        /// Flags copied from the session's DocumentPrivileges in initialize. They stay false when
        /// no DocGuid is given or when the privileges belong to another document.
        /// </summary>
        private bool        _fromMedicalRecords;
        private bool        _fromWorkflow;
        /// <summary>
        /// The value -1 marks the document type as not yet read; DocTypeID fills it on first
        /// access.
        /// </summary>
        private long        _docTypeId = -1;
        /// <summary>
        /// Cache for RevisionComment; only a non-empty value stops further lookups.
        /// </summary>
        private string      _revisionComment            = string.Empty;
        private string      _wfUserInterfaceKey;
        /// <summary>
        /// Guid under which the workflow-task path stores the posted data in session.
        /// ProcessHandlerRequest appends it to the redirect as PostDataGuid.
        /// </summary>
        private string      _postDataGuid;
        /// <summary>
        /// Read-only flag from session privileges. When it is set, it is passed with each request
        /// built by GetFormRequest and it blocks save-type actions in ValidFormAction.
        /// </summary>
        private bool?         _readOnly;
        private string      _qstring;
        /// <summary>
        /// Primary keyword value for which a keyset expand returned several autofill matches. A
        /// non-empty value causes the selection dialog script to be written.
        /// </summary>
        private string      _primaryValueWithMultipleAutofillResults;
		/// <summary>
		/// Cache for StyleSheet, built once per handler instance.
		/// </summary>
		private string		_styleSheet;
		/// <summary>
		/// Cache for FormElementList, built on first read from the cleaned form.
		/// </summary>
		private ElementList _formElementList;
		private	string		_docGuid;

        #endregion

        #region private methods

        /// <summary>
        /// Must run before anything else reads _form, because the properties and service calls
        /// below use this copy. When the query string names a DocGuid, the DocumentPrivileges entry
        /// stored under "priv_" plus that guid is expected to exist in session. That entry supplies
        /// the workflow, medical-record and read-only flags.
        /// </summary>
        private void initialize()
        {
			//We are working with nameValueCollections - modifying these and will need to re-use multiple times,
			//so create copies for easy reset later.
			// Make a deep copy of the collection, as shallow copies still point to the same
			// NameValueCollection resulting in a clone method not actually making a copy.
			_form = new NameValueCollection(Request.Form);
			// Page-state, anti-forgery and language fields are removed so they are not sent to the
			// service as form content when _form is turned into an element list.
			_form.Remove( AntiForgeryModule.TOKEN_NAME );
			_form.Remove("__VIEWSTATE");
			_form.Remove("__VIEWSTATEGENERATOR");
			_form.Remove("__EVENTVALIDATION");
			_form.Remove("languageParam");
			//When LoginFormProc needs to handle a Session Lock, this flag is set on the
			//second trip through the form proc, which prevents us from trying to... 
			//...handle session locks - we need to let OnBase figure out what to do.
			_form.Remove("fromloginformproc");
			// The lfpKey field is removed from the copy only; SessionId still reads it from
			// Request.Form.
			_form.Remove("lfpKey");
			
			if (StringUtils.IsNotNullOrEmpty(DocGuid))
			{
				DocumentPrivileges docPrivs = (DocumentPrivileges)Session["priv_" + DocGuid];
				// Privileges are ignored when they were stored for a different document than the
				// posted item number (which resolves to -1 for a new form).
				if (DocumentId == docPrivs.DocumentId)
				{
					_fromWorkflow = docPrivs.FromWorkflow;
					_fromMedicalRecords = docPrivs.MedicalRecords;
                    if (docPrivs.ReadOnly.HasValue)
                    {
                        _readOnly = docPrivs.ReadOnly.Value;
                    }

					// Reading RedirectPath here caches the request's OBWeb_Redirect value in
					// _redirectLocation.
					string redirect = RedirectPath;
					// In a workflow, a redirect given with this request is saved back into the
					// session privileges so a later post for the same DocGuid can reuse it. The
					// return only ends initialize, since this is its last step.
					if (_fromWorkflow)
					{
						if (StringUtils.IsNotNullOrEmpty(redirect))
						{
							docPrivs.RedirectPath = redirect;
							Session["priv_" + DocGuid] = docPrivs;
							return;
						}
						
						// With no redirect in this request, the one saved by an earlier post is
						// restored, which keeps FromWorkflowTask true across reloads of the same
						// document.
						if (StringUtils.IsNotNullOrEmpty(docPrivs.RedirectPath))
						{
							RedirectPath = docPrivs.RedirectPath;
						}
					}
				}
			}
		}

        /// <summary>
        /// Picks the action, validates it, and runs it. A FormAction query-string value replaces
        /// what the form keys gave. It must match an enum name exactly (case-sensitive) or a
        /// numeric value: "OBBtn_Save" and "2" both give OBBtn_Save, while "save" gives Undefined.
        /// </summary>
        private FormAction ProcessFormAndReturnAction()
        {
            FormAction action = RetrieveFormAction();

            // RetrieveFormAction has already run at this point, so the keyset and custom-query
            // fields it parsed stay set even when the query-string value replaces its result.
            if (!string.IsNullOrEmpty(this.FormButtonName) && !Enum.TryParse(this.FormButtonName, out action))
            {
                action = FormAction.Undefined;
            }

            // Undefined always executes, even when ValidFormAction rejects it, as it does for
            // login form proc. Any other rejected action only records the invalid-action key, and
            // no service call is made.
            if (!ValidFormAction(action, this.FromLoginFormProc) && action != FormAction.Undefined)
            {
                _errorMessage = "STR_RC_WFINVALIDACTION";
                if (this.FromLoginFormProc)
                {
                    ErrorViewerWriter.Write(0, "This action is not available when using LoginFormProc.", LogLevel.Error);
                }
            }
            else
            {
                ExecuteFormAction(action);
            }
            return action;
        }

        /// <summary>
        /// Checks the fixed button fields in a set order and takes the first whose value is
        /// non-empty, so a post carrying both OBBtn_Save and OBBtn_Cancel counts as Save. Only when
        /// none of them is present are the keys scanned, in posted order, for keyset and
        /// custom-query buttons. In that scan the key's presence alone decides, and the first match
        /// wins.
        /// </summary>
        private FormAction RetrieveFormAction()
        {
            var actionType = FormAction.Undefined;

            if (!string.IsNullOrEmpty(_form["OBBtn_CrossReference"]))
            {
                actionType = FormAction.OBBtn_CrossReference;
            }
            else if (!string.IsNullOrEmpty(_form["OBBtn_xRefItemnum"]))
            {
                // The OBBtn_xRefItemnum field maps to the OBKey_xRefItemNum action.
                actionType = FormAction.OBKey_xRefItemNum;
            }
            else if (!string.IsNullOrEmpty(_form["OBBtn_Yes"]))
            {
                actionType = FormAction.OBBtn_Yes;
            }
            else if (!string.IsNullOrEmpty(_form["OBBtn_Save"]))
            {
                actionType = FormAction.OBBtn_Save;
            }
            else if (StringUtils.IsNotNullOrEmpty(_form["OBBtn_SaveAndClose"]))
            {
                actionType = FormAction.OBBtn_SaveAndClose;
            }
            else if (!string.IsNullOrEmpty(_form["OBBtn_SaveNoClose"]))
            {
                actionType = FormAction.OBBtn_SaveNoClose;
            }
            else if (!string.IsNullOrEmpty(_form["OBBtn_Cancel"]))
            {
                actionType = FormAction.OBBtn_Cancel;
            }
            else if (!string.IsNullOrEmpty(_form["OBBtn_No"]))
            {
                actionType = FormAction.OBBtn_No;
            }
            else if (!string.IsNullOrEmpty(_form["OBBtn_Autosave"]))
            {
                actionType = FormAction.OBBtn_Autosave;
            }
            else if (_fromMedicalRecords && !string.IsNullOrEmpty(_form["MedRecords_Autosave"]))
            {
                // This case should only be hit if the Medical Records Print pop-up is the
                // sole thing keeping us out of the editor, e.g. the PatientUpdateOptions
                // element is the only element on a medical record.
                actionType = FormAction.OBBtn_Save;
            }
            else
            {
                foreach (string key in _form.AllKeys)
                {
                    // The expand-all keyset button carries no ids, so both numbers are reset to 0.
                    if (string.Compare(key, "OBBtn_Keyset", true, CultureInfo.InvariantCulture) == 0)
                    {
                        actionType = FormAction.OBBtn_Keyset;
                        _keysetNum = 0;
                        _keysetInstanceNum = 0;
                        _keysetButtonName = key;
                        break;
                    }
                    else if (key.StartsWith("OBBtn_KS", StringComparison.OrdinalIgnoreCase))
                    {
                        actionType = FormAction.OBBtn_KSNum;
                        ParseKeysetButtonName(key, "OBBtn_KS");
                        break;
                    }
                    else if (key.StartsWith("OBBtn_ExpandKS", StringComparison.OrdinalIgnoreCase))
                    {
                        actionType = FormAction.OBBtn_ExpandKsNum;
                        ParseKeysetButtonName(key, "OBBtn_ExpandKS");
                        break;
                    }
                    else if (key.StartsWith("OBBtnCQ", StringComparison.OrdinalIgnoreCase))
                    {
                        actionType = FormAction.OBBtn_CqNum;
                        _customQueryId = key.Substring("OBBtnCQ".Length);
                        break;
                    }
                    else if (key.StartsWith("OBBtn_CQ", StringComparison.OrdinalIgnoreCase))
                    {
                        actionType = FormAction.OBBtn_CqNum;
                        _customQueryId = key.Substring("OBBtn_CQ".Length);
                        break;
                    }
                }
            }
            return actionType;
        }

        /// <summary>
        /// Splits the text after the prefix as keyset[_instance][__dataInstance], looking for the
        /// double underscore first so it is not mistaken for the single one. For example,
        /// "OBBtn_KS12_3__7" gives the chunk "12_3__7", data instance "7", instance 3 and keyset
        /// 12, while "OBBtn_KS12" gives keyset 12 and instance 0. Non-numeric parts make
        /// Convert.ToInt64 throw, and ProcessHandlerRequest's catch reports that as a server error.
        /// </summary>
        private void ParseKeysetButtonName(string key, string keyType)
        {
            string keysetChunk = key.Substring(keyType.Length);

            int pos = keysetChunk.IndexOf("__");
            if (pos != -1)
            {
                string dataInstance = keysetChunk.Substring(pos + 2);
                keysetChunk = keysetChunk.Substring(0, keysetChunk.Length - dataInstance.Length - 2);
                // The data instance is kept as text and passed to the service unparsed.
                _keysetDataInstanceNum = dataInstance;
            }

            pos = keysetChunk.IndexOf('_');
            if (pos != -1)
            {
                string instance = keysetChunk.Substring(pos + 1);
                keysetChunk = keysetChunk.Substring(0, keysetChunk.Length - instance.Length - 1);

                _keysetInstanceNum = Convert.ToInt64(instance);
            }
            else
                _keysetInstanceNum = 0;

            _keysetNum = Convert.ToInt64(keysetChunk);
            _keysetButtonName = key;
        }

        /// <summary>
        /// Writes the service's document bytes at the start of the response. Scripts written after
        /// this call are appended behind the document content.
        /// </summary>
        private void BinaryWritePageData(string contentType, byte[] pageData)
        {
            Response.ContentType = contentType;
            Response.BinaryWrite(pageData);
        }

        /// <summary>
        /// Builds an alert that navigates to redirectLocation once dismissed, preceded by the
        /// common scripts. Braces are doubled because of AppendFormat. The message is localized and
        /// escaped for JavaScript, and the URL is JavaScript-string encoded.
        /// </summary>
        private string CreateErrorAndRedirectScript(string errorMessage, string redirectLocation)
        {
            StringBuilder scriptBuilder = new StringBuilder(64);
            scriptBuilder.AppendFormat(@"
				{2}
				<script type=""text/javascript"">
					$OB.notification.alert(""{0}"").then(function() 
                    {{ 
					    return $OB.deferredNavigate(""{1}"");
                    }});
				</script>
				", MeldanixWebBase.Localize( errorMessage, EscapeType.JavaScript), HttpUtility.JavaScriptStringEncode( redirectLocation ), CommonScripts );
            return scriptBuilder.ToString();
        }

		/// <summary>
		/// Alert only: the document written before it stays on screen behind the message.
		/// </summary>
		private string CreateErrorMessageScript(string errorMessage)
		{
			return string.Format(@"
				<script type=""text/javascript"">
					$OB.notification.alert(""{0}"");
				</script>
				", MeldanixWebBase.Localize( errorMessage, EscapeType.JavaScript));
		}

		/// <summary>
		/// Built once per instance: the main stylesheet link under VirtualRoot, plus a second link
		/// to the session's __fontCss value when one is stored.
		/// </summary>
		private string StyleSheet
		{
            get
            {
                if (_styleSheet == null)
                {
                    _styleSheet = $"<link rel=\"stylesheet\" type=\"text/css\" href=\"{VirtualRoot}/styles/CSS/onbasemain-en.min.css\"/>";
                    if (Session["__fontCss"] != null)
                    {
                        _styleSheet += $"<link rel=\"stylesheet\" type=\"text/css\" href=\"{Session["__fontCss"]}\"/>";
                    }
                }
                return _styleSheet;
            }

        }

        /// <summary>
        /// Writes the stylesheet to the response immediately, so it comes before whatever the
        /// caller writes from the returned script. A WorkView post gets a success alert that closes
        /// the hosting windows. SaveAndClose gets the close-window script with a message. Next
        /// comes the new-form prompt when its conditions hold. Otherwise the page navigates to
        /// FinalTargetPage or prints the submitted message.
        /// </summary>
        private string CreatePromptNewFormScript()
        {
            Response.Write(StyleSheet);
            var scriptBuilder = new StringBuilder(256);
            if (this.FromWorkView)
            {
                scriptBuilder.AppendFormat(@"
                    <script type=""text/javascript"">
                        $OB(window).addEvent(""load"", function(evt)
                        {{
                            $OB.notification.alert(""{0}"").then(function()
                            {{
                                if (!(/NavPanel.aspx/i.test(top.window.location.href)) && /viewObject.aspx/i.test(top.window.location.href))
                                {{
                                    parent.window.open('','_parent','');
                                    parent.window.close();
                                }}
                                else
                                {{
                                    top.window.open('','_top', '');
                                    top.window.close();
                                }}

                                if (window.opener)
                                {{
                                    window.opener.open('', '_self', '');
                                    window.opener.close();
                                }}
                            }});
                        }});
                    </script>
                    ", Strings.GetString("STR_RC_FORMCREATIONSUCCESSFUL",StringEscapeType.JavaScript));
            }
            else if (this.SaveAndClose)
            {
                scriptBuilder.Append(CreateCloseWindowScript(true));
            }
            else if (_promptCreateNewForm &&
                     (!this.FromLoginFormProc || EnableLoginFormProcPrompt()) &&
                       string.IsNullOrEmpty(this.FormButtonName))
            {
                // Reached only without a FormAction query value. _promptCreateNewForm starts true
                // and is replaced by the service's PromptCreateNewForm value only after a
                // successful create.
                CreateProcessingCompleteScript(scriptBuilder);
            }
            else
            {
                scriptBuilder.AppendLine("<script type=\"text/javascript\">");
                if (!string.IsNullOrEmpty(this.FinalTargetPage))
                {
                    // FinalTargetPage takes precedence over the submitted message.
                    scriptBuilder.AppendFormat("$OB.deferredNavigate(\"{0}\");", HttpUtility.JavaScriptStringEncode(this.FinalTargetPage));
                }
                else if (!this.NoClose)
                {
                    // With NoClose set and no target page, the script block stays empty.
                    scriptBuilder.AppendFormat("document.write(\"<p style='padding:10px'>{0}</p>\");", Strings.GetString("STR_RC_EFORM_FOR_DOCTYPE_SUBMITTED", StringEscapeType.JavaScript, HttpUtility.HtmlEncode(this.DocTypeName)));
                }
                scriptBuilder.AppendLine("</script>");
            }
            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Prompts the user with a confirmation dialog to allow them to try and start a new form and continue
        /// </summary>
        /// <param name="scriptBuilder">StringBuilder to have JS appended to</param>
        private void CreateProcessingCompleteScript(StringBuilder scriptBuilder)
        {
            // Resolves the name through the service every time, so login form proc posts also show
            // the stored type name here rather than the posted one.
            var docTypeName = GetDocTypeName(Convert.ToInt64(this.DocTypeID));

            // The service handles navigation to the document when it ran FormProc versus LoginFormProc
            var startNewEFormServiceRedirectUrl = this.FromLoginFormProc
                ? this.RedirectPath
                : $"{VirtualRoot}/NewEForm.aspx?docTypeId={this.DocTypeID}&OBToken={OBTokenUrlEncoded}";

            // Fills four slots: {0} is the submitted message that replaces the page body, {1} is
            // the confirm question, and {2} is the URL opened after the StartNewEFormLoading
            // publish settles. {3} is the script run when the user declines: navigate to
            // FinalTargetPage, otherwise close the window unless NoClose is set, otherwise
            // nothing.
            scriptBuilder.AppendFormat(
            /* Language=HTML */
            @"<script type=""text/javascript"">
            $OB(window).addEvent('load', function(e)
            {{
                document.body.innerHTML = '<p style=""padding:10px"">{0}</p>';

                $OB.notification.confirm(""{1}"").then(function(success)
                {{
                    var p = Promise.resolve();
                    if(success)
                    {{
                        var messenger;
                        $OB.utils.resolve(""Messenger"", {{
                            success: function ( messenger)
                            {{
                                p = messenger.publishAsync(""StartNewEFormLoading"");
                            }}
                        }});

                        p.then(function()
                        {{
                            $OB.deferredNavigate(""{2}"");
                        }});
                    }}
                    else
                    {{
                        {3}
                    }}
                }});
            }});
            </script>",
            Strings.GetString("STR_RC_EFORM_FOR_DOCTYPE_SUBMITTED", StringEscapeType.JavaScript,HttpUtility.HtmlEncode(docTypeName)),
            HttpUtility.JavaScriptStringEncode(Strings.GetString("STR_RC_COMPLETEANOTHERFORM")),
            HttpUtility.JavaScriptStringEncode(startNewEFormServiceRedirectUrl),
            !string.IsNullOrEmpty(this.FinalTargetPage)
                ? $@"$OB.deferredNavigate(""{HttpUtility.JavaScriptStringEncode(this.FinalTargetPage)}"");"
                : !this.NoClose
                    ? "window.close();"
                    : "");
        }

        /// <summary>
        /// Built only for existing forms, embedding DocumentId as a number. It asks the
        /// grandparent's WindowsManager for a sibling window and falls back to the parent's manager
        /// when the grandparent has none; undefined also fails the != null test. New forms get an
        /// empty string.
        /// </summary>
        private string CreateCrossReferenceScript()
        {
            StringBuilder strBldr = null;
            if (!IsNewForm())
            {
                strBldr = new StringBuilder(256);
                strBldr.AppendLine("<script type=\"text/javascript\">");
                strBldr.AppendLine("var params = { 'action' : 'CrossReference', 'DocID' : " + DocumentId + " };");
                strBldr.AppendLine("var winManager = window.parent.parent.WindowsManager;");
                strBldr.AppendLine("if (winManager != null)");
                strBldr.AppendLine("{");
                strBldr.AppendLine("var doc = winManager.CreateSiblingWindow('ExecuteEFormCustomQuery', params);");
                strBldr.AppendLine("}");
                strBldr.AppendLine("else");
                strBldr.AppendLine("{");
                strBldr.AppendLine("var doc = window.parent.WindowsManager.CreateChildWindow('ExecuteEFormCustomQuery', params);");
                strBldr.AppendLine("}");
                strBldr.AppendLine("</script>");
            }

            if (strBldr == null)
            {
                return string.Empty;
            }

            return strBldr.ToString();
        }

        /// <summary>
        /// Opens the cross-referenced document only when XRefDocId is positive, DisplayXRefItemNum
        /// found it valid in this request, and the form is already stored. Otherwise it returns an
        /// empty string.
        /// </summary>
        private string CreateXRefScript()
        {
            StringBuilder strBldr = null;
            if (this.XRefDocId > 0 && _xrefDocIdValid && !IsNewForm())
            {
                strBldr = new StringBuilder(256);
                strBldr.AppendLine("<script type=\"text/javascript\">");
                strBldr.AppendLine("var params = { 'docHandle' : " + this.XRefDocId + " };");
                strBldr.AppendLine("var winManager = window.parent.parent.WindowsManager;");
                strBldr.AppendLine("if (winManager != null)");
                strBldr.AppendLine("{");
                strBldr.AppendLine("var doc = winManager.CreateSiblingWindow('ViewDocumentInNewWindow', params);");
                strBldr.AppendLine("}");
                strBldr.AppendLine("else");
                strBldr.AppendLine("{");
                strBldr.AppendLine("var doc = window.parent.WindowsManager.CreateChildWindow('ViewDocumentInNewWindow', params);");
                strBldr.AppendLine("}");
                strBldr.AppendLine("</script>");
            }

            if (strBldr == null)
            {
                return string.Empty;
            }

            return strBldr.ToString();
        }

        /// <summary>
        /// Slot {0} switches between showing the message and closing or navigating. Slot {1} is the
        /// submitted text for new forms and the saved text for existing ones. Slot {2} tests, for
        /// new forms, whether the top window is the form handler itself, and for existing ones,
        /// whether a single-document view hosts it. NewForm reads the posted item number, so it
        /// stays true after a create in this request.
        /// </summary>
        private string CreateCloseWindowScript(bool showMessage)
        {
            var scriptBuilder = new StringBuilder(128);

            scriptBuilder.AppendFormat(@"
                <script type=""text/javascript"">
                    window.eformSaved = true;

                    window.onload = function()
                    {{
                        var showMessage = {0};
                        var message = ""<p style='padding:10px'>{1}</p>""; 
                        var fromDocPop = /docpop.aspx/i.test(window.top.location.href);
                        var singleDocument = (fromDocPop ? getDocSelectList(window.parent.parent) : getDocSelectList(top)) || 
                        /formproc.ashx/i.test(top.window.location.href);

                        //if the top window is formproc.ashx - the navpanel is minimized and form is being created in separate window close formproc.ashx window
                        // OR
                        //if DocPop is the top window or DocSelectPage is the top window and single eform is being displayed by the viewer, close the docSelectPage window
                        if ({2})
                        {{
                            if (showMessage)
                            {{
                                $OB(document.body).html(message);
                            }}   
                            else
                            {{
                                top.window.close();
                            }}
                        }}
                        else
                        {{
                            if (showMessage)
                            {{
                                $OB(document.body).html(message);
                            }}
                            else
                            {{
                                $OB.deferredNavigate(""{3}/blank.aspx"");
                            }}
                        }}
                    }}

                    function getDocSelectList(win)
                    {{
                        var singleDocument = false;
                        var docSelectPage = /DocumentSelectContainer.aspx/i.test(win.location.href) ? win.document.getElementById(""SelectList"") : null;
                        if (docSelectPage)
                        {{
                            var isSingleDoc = win.Page.Get(""SingleDocument"");
                            singleDocument = typeof isSingleDoc == ""boolean"" && isSingleDoc;
                        }}
                        else if(top.Page && typeof top.Page.Get(""DocViewer"") == ""boolean"" && top.Page.Get(""DocViewer""))
                        {{
                            singleDocument = true;
                        }}
                        return singleDocument;
                    }}
                </script>",(showMessage ? "true" : "false"),
                (this.NewForm ? Strings.GetString("STR_RC_EFORM_FOR_DOCTYPE_SUBMITTED", StringEscapeType.JavaScript, HttpUtility.HtmlEncode(this.DocTypeName)) :
                    Strings.GetString("STR_RC_EFORM_FOR_DOCTYPE_SAVED",StringEscapeType.None,HttpUtility.HtmlEncode(this.DocTypeName))),(this.NewForm ? "/formproc.ashx/i.test(top.window.location.href)" : "singleDocument"), VirtualRoot);
            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Built only for existing forms, after ExecuteCustomQuery has filled
        /// _htmlCustomQueryContract. It opens the query window, waits for that window's
        /// CustomQueryDocumentListLoaded message, then publishes the serialized contract to it and
        /// unsubscribes so the query is sent once. New forms get an empty string.
        /// </summary>
        private string CreateCustomQueryScript()
        {
            StringBuilder strBldr = new StringBuilder();
            if (!IsNewForm())
            {
                strBldr = new StringBuilder();
                strBldr.AppendLine("<script type=\"text/javascript\">");

				strBldr.AppendLine(@"			
				var params = { QueryType: 'CustomQuery' };
				var winManager = window.parent.parent.WindowsManager;
				var newWin;
				if (winManager !== null) {
					newWin = winManager.CreateSiblingWindow('ExecuteEFormCustomQuery', params);
				}
				// In the case of the UnityViewer, use WindowsManager in the parent window
				else {
					newWin = window.parent.WindowsManager.CreateChildWindow('ExecuteEFormCustomQuery', params);
				}

				  $OB.utils.resolve('Messenger', function (Messenger)
					{
					// Users are able to run Document Retrieval Queries and Custom Queries via the Query History
					function continueWhenLoaded()
					{
						newWin.then(function(newWin){" );

                strBldr.AppendFormat("var queryData = {{ Type: 'HTML', Query: {0} }};", MeldanixWebBase.Json.SerializeObject(this._htmlCustomQueryContract));
                strBldr.AppendLine("Messenger.publish('CustomQueryDocumentResult', queryData, newWin);");

				strBldr.AppendLine("Messenger.unsubscribe('CustomQueryDocumentListLoaded', continueWhenLoaded);");
				strBldr.AppendLine("						});" );
				strBldr.AppendLine("					}" );
				strBldr.AppendLine("					Messenger.subscribe('CustomQueryDocumentListLoaded', continueWhenLoaded);" );
				strBldr.AppendLine("				});" );
                strBldr.AppendLine("</script>");
            }
            return strBldr.ToString();
        }

        /// <summary>
        /// Asks the parent's note control, when one exists, to re-render notes over this page after
        /// load. It is written whenever an existing document is shown again.
        /// </summary>
        private string CreateRefreshNotesScript()
        {
            StringBuilder strBldr = new StringBuilder(128);
            strBldr.AppendLine("<script type=\"text/javascript\">");
            strBldr.AppendLine("if( typeof(parent.OBNoteControl) !== 'undefined'){");
            strBldr.Append("    $OB(window).addEvent(\"load\", function() { parent.OBNoteControl.reRender(window, window.document.body); } );");
            strBldr.AppendLine("}");
            strBldr.AppendLine("</script>");
            return strBldr.ToString();
        }

        /// <summary>
        /// Registers an UnloadManager validator that returns an error structure for every unload
        /// except a submit, so leaving the page after a keyset expansion is flagged while saving is
        /// not. The UnloadManager script must already be on the page; the keyset output writes it
        /// just before this script.
        /// </summary>
        private string CreateMarkDirtyScript()
        {
            StringBuilder strBldr = new StringBuilder(128);
            strBldr.AppendLine("<script type=\"text/javascript\">");
            strBldr.AppendLine(@"$OB(window).addEvent(""load"", function(){
                if($OB.utils.exists(window.UnloadManager))
                {
                    UnloadManager.RegisterValidator(function(e)
                    {
                        // doing any action that submits (saves) an E-Form should not be subject to reporting an error
                        if(e.type !== ""submit"")
                        {
							return new ErrorStruct(UnloadManager.Enums.Modules.Forms); 
                        }
                    });
                }
            });");
            strBldr.AppendLine("</script>");
            return strBldr.ToString();
        }

        /// <summary>
        /// Emits, in load order: the WorkflowTaskHandler script, UnloadManager client data, the
        /// UnloadManager script, and finally code that creates the task handler. That code hides
        /// the executing message on load and shows it again as an unload finalizer.
        /// WFUserInterfaceKey is either empty or a parsed GUID string, which is why it is embedded
        /// without further encoding.
        /// </summary>
        private string CreateWorkflowScripts()
        {
            StringBuilder strBldr = new StringBuilder(512);
			// A throwaway Page supplies the context needed to build the web-resource URL and is
			// disposed right afterwards.
			using (Page page = new Page())
			{
				string taskScriptUrl = EmbeddedScripts.GetWebResourceUrl(page, "Meldanix.Web.Resources.Scripts.WorkflowTaskHandler.js");
				strBldr.AppendFormat("<script type=\"text/javascript\" src=\"{0}\"></script>{1}", HttpUtility.HtmlAttributeEncode(taskScriptUrl), Environment.NewLine);
			}

            strBldr.AppendLine("<script type=\"text/javascript\">");
            strBldr.Append(UnloadManagerHelper.GenerateClientSideData());
            strBldr.AppendLine("</script>");

            strBldr.AppendLine(this.GetUnloadManagerScript);

            strBldr.AppendLine("<script type=\"text/javascript\">");
            strBldr.AppendFormat("var taskHandler = new WorkflowTaskHandler(\"{0}\");{1}", this.WFUserInterfaceKey, Environment.NewLine);
            strBldr.AppendLine("$OB(window).addEvent(\"load\",");
            strBldr.AppendLine("    function()");
            strBldr.AppendLine("    {");
            strBldr.AppendLine("        taskHandler.hideTaskExecutingMessage();");
            strBldr.AppendLine("    }");
            strBldr.AppendLine(");");
            strBldr.AppendLine();
            strBldr.AppendLine("UnloadManager.RegisterFinalizer(");
            strBldr.AppendLine("    function()");
            strBldr.AppendLine("    {");
            strBldr.AppendLine("        taskHandler.displayTaskExecutingMessage();");
            strBldr.AppendLine("    }");
            strBldr.AppendLine(");");
            strBldr.AppendLine();
            strBldr.AppendLine("</script>");

            return strBldr.ToString();
        }

        /// <summary>
        /// Shows a single-select dialog for the keyset and the primary value that matched several
        /// autofill rows. When the user picks a row, the triggering button is renamed to its name
        /// plus "__" plus the InstanceID and clicked, so the next post carries the data instance in
        /// the form ParseKeysetButtonName reads. For example, OBBtn_KS12_3 becomes OBBtn_KS12_3__45
        /// for instance 45.
        /// </summary>
        private string CreateAutofillSelectScript()
        {
            StringBuilder scriptBuilder = new StringBuilder();
            scriptBuilder.AppendLine("<script type=\"text/javascript\">");

            scriptBuilder.AppendFormat(@"
                DialogManager.show({{
                    url: ""{0}/AutofillSelect.aspx?singleSelectOnly=true&keywordSetID={1}&primaryKeywordValue="" + encodeURIComponent(""{2}""),
                    width: '60%',
                    height: '60%',
                    partiallyBlock: true,
                    args: {{
                        from: ""formproc""
                    }}
                }}).then(function(response)
                {{
                    if (response)
                    {{
                        var keysetDataInstances = JSON.parse(response);
                        if (keysetDataInstances.length > 0)
                        {{
                            var button = document.getElementsByName(""{3}"")[0];
                            button.name = button.name + ""__"" + keysetDataInstances[0].InstanceID;
                            button.click();
                        }}
                    }}
                }});", VirtualRoot, _keysetNum, HttpUtility.JavaScriptStringEncode(_primaryValueWithMultipleAutofillResults), HttpUtility.JavaScriptStringEncode(_keysetButtonName));

            scriptBuilder.AppendLine("</script>");
            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Posts that do not come from the login form proc go to CreateNewForm(redirect). The login
        /// form proc sends form, type, institution and ReturnReadOnlyCopy in one call and ignores
        /// redirect. It keeps the document bytes whenever both DocumentData and ContentType come
        /// back, which is what the read-only-copy output writes.
        /// </summary>
        private void CreateNewForm(bool frmLoginFormProc, bool redirect)
        {
            if (!frmLoginFormProc)
            {
                this.CreateNewForm(redirect);
            }
            else
            {
                IRequest request = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "Form\\CreateNewFormLoginFormProc", this.SessionId);
                request.AddParameter("Form", Utility.ToElementList(_form));
                request.AddParameter("DocumentTypeId", DocTypeID);
                request.AddParameter("InstitutionId", InstitutionId);
                request.AddParameter("ReturnReadOnlyCopy", ReturnReadOnlyCopy);
                if (StringUtils.IsNotNullOrEmpty(this.RevisionComment))
                {
                    request.AddParameter("RevisionComment", this.RevisionComment);
                }

                Meldanix.Types.Response response = (Meldanix.Types.Response)MeldanixWebBase.Soa.ExecuteRequest(request);
                if (response["DocumentData"] != null && response["ContentType"] != null)
                {
                    _formData = Convert.FromBase64String((string)response["DocumentData"]);
                    _contentType = (string)response["ContentType"];
                }

                // The prompt flag is taken from the response only on success; on error it keeps
                // its default of true.
                _errorMessage = (string)response["ErrorMessage"];
                if (string.IsNullOrEmpty(_errorMessage))
                {
                    _promptCreateNewForm = Convert.ToBoolean(response["PromptCreateNewForm"]);
                }
            }
        }

        /// <summary>
        /// Builds a request to the Form service method named by formMethod, carrying the values
        /// every form call shares. When addForm is set, the cleaned _form is sent as an element
        /// list. ReadOnly is added only when session privileges supplied a value.
        /// </summary>
        private IRequest GetFormRequest(string formMethod, bool addForm)
        {
            IRequest request = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", $"Form\\{formMethod}", SessionId);
            request.AddParameter("VirtualRoot", this.VirtualRoot);
            request.AddParameter("DocGuid", this.DocGuid);
            request.AddParameter("PathToFormProc", this.PathToFormProc);

            if (addForm)
            {
                request.AddParameter("Form", Utility.ToElementList(_form));
            }

            if (_readOnly != null)
            {
                request.AddParameter("ReadOnly", _readOnly);
            }

            return request;
        }

        //Create new form returns redirect location
        private void CreateNewForm(bool redirect)
        {
            // A workflow task only validates the new form here and parks the posted data in
            // session for the redirect target. All other posts create the document at once.
            if (!FromWorkflowTask)
            {
                IRequest request = this.GetFormRequest("CreateNewForm", true);
                request.AddParameter("QueryString", this.QueryString);
                request.AddParameter("DocumentTypeId", DocTypeID);
                request.AddParameter("InstitutionId", InstitutionId);
                if (StringUtils.IsNotNullOrEmpty(this.RevisionComment))
                {
                    request.AddParameter("RevisionComment", this.RevisionComment);
                }

                Meldanix.Types.Response response = (Meldanix.Types.Response)MeldanixWebBase.Soa.ExecuteRequest(request);
                // Setting _documentID here makes DocumentId return the new document's id when the
                // redirect URL is built below.
                if (response["DocumentID"] != null)
                {
                    _documentID = Convert.ToInt64(response["DocumentID"]);
                }
                _errorMessage = (string)response["ErrorMessage"];
                if (string.IsNullOrEmpty(_errorMessage))
                {
                    _promptCreateNewForm = Convert.ToBoolean(response["PromptCreateNewForm"]);
                    // Writing _redirectLocation makes RedirectPath non-empty, so the save branch
                    // in ProcessHandlerRequest redirects to the new document's view. The URL
                    // starts with VirtualRoot, so it passes IsLocalRedirect when that root is a
                    // path.
                    if (redirect)
                    {
                        _redirectLocation = VirtualRoot + "/ViewDocumentEx.aspx?dochandle=" + DocumentId + "&OBToken=" + OBTokenUrlEncoded;
                    }
                }
                else if (response["FormData"] != null && response["ContentType"] != null)
                {
                    _formData = Convert.FromBase64String((string)response["FormData"]);
                    _contentType = (string)response["ContentType"];
                }
            }
            else
            {
                IRequest request = this.GetFormRequest("ValidateNewForm", addForm: true);
                request.AddParameter("DocumentTypeId", DocTypeID);
                if (StringUtils.IsNotNullOrEmpty(this.WFUserInterfaceKey))
                {
                    request.AddParameter("WFUserInterfaceKey", this.WFUserInterfaceKey);
                }

                Meldanix.Types.Response response = (Meldanix.Types.Response)MeldanixWebBase.Soa.ExecuteRequest(request);
                _errorMessage = (string)response["ErrorMessage"];
                if (string.IsNullOrEmpty(_errorMessage))
                {
                    // The guid keys the session entry "wf_eform_" plus the guid, and
                    // ProcessHandlerRequest appends it to the redirect as PostDataGuid.
                    _postDataGuid = Guid.NewGuid().ToString();
                    Session["wf_eform_" + _postDataGuid] = PostData.FromNameValueCollection(_form);
                }
                else if (response["FormData"] != null && response["ContentType"] != null)
                {
                    _formData = Convert.FromBase64String((string)response["FormData"]);
                    _contentType = (string)response["ContentType"];
                }
            }
        }

        /// <summary>
        /// Saves an existing document, passing the posted item number as text. The returned
        /// document is kept whenever it is present, even alongside an error, so the error path can
        /// redisplay it.
        /// </summary>
        private void SubmitExistingForm()
        {
            IRequest request = this.GetFormRequest("SaveExistingForm", addForm: true);
            request.AddParameter("DocumentId", _form.Get("OBProperty_ItemNum"));
            request.AddParameter("InstitutionId", InstitutionId);
            if (StringUtils.IsNotNullOrEmpty(this.WFUserInterfaceKey))
            {
                request.AddParameter("WFUserInterfaceKey", this.WFUserInterfaceKey);
            }
            if (StringUtils.IsNotNullOrEmpty(this.RevisionComment))
            {
                request.AddParameter("RevisionComment", this.RevisionComment);
            }

            Meldanix.Types.Response response = (Meldanix.Types.Response)MeldanixWebBase.Soa.ExecuteRequest(request);
            _errorMessage = (string)response["ErrorMessage"];
            if (response["DocumentData"] != null && response["ContentType"] != null)
            {
                _formData = Convert.FromBase64String((string)response["DocumentData"]);
                _contentType = (string)response["ContentType"];
            }
        }

        /// <summary>
        /// Saves and returns the refreshed document for continued editing. The document is read
        /// only on success, so on error _formData stays empty and the error path
        /// alerts-and-redirects or goes to the message page.
        /// </summary>
        private void SaveWorkAndReloadForm()
        {
            IRequest request = this.GetFormRequest("SaveWorkAndReloadForm", addForm: true);
            request.AddParameter("DocumentId", _form.Get("OBProperty_ItemNum"));
            request.AddParameter("InstitutionId", InstitutionId);
            if (StringUtils.IsNotNullOrEmpty(this.RevisionComment))
            {
                request.AddParameter("RevisionComment", this.RevisionComment);
            }
            if (StringUtils.IsNotNullOrEmpty(this.WFUserInterfaceKey))
            {
                request.AddParameter("WFUserInterfaceKey", this.WFUserInterfaceKey);
            }

            Meldanix.Types.Response response = (Meldanix.Types.Response)MeldanixWebBase.Soa.ExecuteRequest(request);
            _errorMessage = (string)response["ErrorMessage"];
            if (string.IsNullOrEmpty(_errorMessage))
            {
                _formData = Convert.FromBase64String((string)response["DocumentData"]);
                _contentType = (string)response["ContentType"];
            }
        }

        /// <summary>
        /// Reloads the stored document without sending the posted values, because addForm is false.
        /// </summary>
        private void RefreshFormWithoutSaving()
        {
            IRequest request = this.GetFormRequest("RetrieveFormData",addForm: false);
            request.AddParameter("DocumentId", _form.Get("OBProperty_ItemNum"));
            if (StringUtils.IsNotNullOrEmpty(this.WFUserInterfaceKey))
            {
                request.AddParameter("WFUserInterfaceKey", this.WFUserInterfaceKey);
            }

            Meldanix.Types.Response response = (Meldanix.Types.Response)MeldanixWebBase.Soa.ExecuteRequest(request);
            _errorMessage = (string)response["ErrorMessage"];
            if (string.IsNullOrEmpty(_errorMessage))
            {
                _formData = Convert.FromBase64String((string)response["DocumentData"]);
                _contentType = (string)response["ContentType"];
            }
        }

        /// <summary>
        /// Re-renders a form that has no stored document yet, from the posted values plus the query
        /// string built by QueryString.
        /// </summary>
        private void RefreshUnsubmittedForm()
        {
            IRequest request = this.GetFormRequest("RetrieveUnsubmittedFormData", true);
            request.AddParameter("QueryString", this.QueryString);

            if (StringUtils.IsNotNullOrEmpty(this.WFUserInterfaceKey))
            {
                request.AddParameter("WFUserInterfaceKey", this.WFUserInterfaceKey);
            }

            Meldanix.Types.Response response = (Meldanix.Types.Response)MeldanixWebBase.Soa.ExecuteRequest(request);
            _errorMessage = (string)response["ErrorMessage"];
            if (string.IsNullOrEmpty(_errorMessage))
            {
                _formData = Convert.FromBase64String((string)response["DocumentData"]);
                _contentType = (string)response["ContentType"];
            }
        }

        /// <summary>
        /// The expand-all button always takes the unsubmitted-form path, with keyset 0 and instance
        /// 0 as set by RetrieveFormAction, whether or not the document already exists.
        /// </summary>
        private void ExpandAllKeysets()
        {
            ExpandKeysetUnsubmittedForm();
        }

        /// <summary>
        /// Existing documents expand with their document id and always send the instance id, even
        /// when it is 0; new forms use the unsubmitted variant. The multiple-autofill value is read
        /// regardless of errors, and Convert.ToString turns a missing value into an empty string,
        /// which suppresses the dialog.
        /// </summary>
        private void ExpandKeyset()
        {
            if (!IsNewForm())
            {
                IRequest request = this.GetFormRequest("ExpandKeyset", true);
                request.AddParameter("DocumentId", DocumentId);
                request.AddParameter("KeySetId", _keysetNum);
                request.AddParameter("KeySetInstanceId", _keysetInstanceNum);
                if (StringUtils.IsNotNullOrEmpty(_keysetDataInstanceNum))
                {
                    request.AddParameter("KeySetDataInstanceId", _keysetDataInstanceNum);
                }
                if (StringUtils.IsNotNullOrEmpty(this.WFUserInterfaceKey))
                {
                    request.AddParameter("WFUserInterfaceKey", this.WFUserInterfaceKey);
                }

                Meldanix.Types.Response response = (Meldanix.Types.Response)MeldanixWebBase.Soa.ExecuteRequest(request);
                _errorMessage = (string)response["ErrorMessage"];
                if (response["DocumentData"] != null && response["ContentType"] != null)
                {
                    _formData = Convert.FromBase64String((string)response["DocumentData"]);
                    _contentType = (string)response["ContentType"];
                }
                _primaryValueWithMultipleAutofillResults = Convert.ToString(response["PrimaryValueWithMultipleAutofillResults"]);
            }
            else
            {
                ExpandKeysetUnsubmittedForm();
            }
        }

        /// <summary>
        /// Unlike ExpandKeyset, the instance id is sent only when it is positive, so instance 0 is
        /// left out of the request.
        /// </summary>
        private void ExpandKeysetUnsubmittedForm()
        {
            IRequest request = this.GetFormRequest("ExpandKeysetOnNewForm", true);
            request.AddParameter("QueryString", this.QueryString);
            request.AddParameter("KeySetId", _keysetNum);
            if (_keysetInstanceNum > 0)
                request.AddParameter("KeySetInstanceId", _keysetInstanceNum);
            if (StringUtils.IsNotNullOrEmpty(_keysetDataInstanceNum))
            {
                request.AddParameter("KeySetDataInstanceId", _keysetDataInstanceNum);
            }
            if (StringUtils.IsNotNullOrEmpty(this.WFUserInterfaceKey))
            {
                request.AddParameter("WFUserInterfaceKey", this.WFUserInterfaceKey);
            }

            Meldanix.Types.Response response = (Meldanix.Types.Response)MeldanixWebBase.Soa.ExecuteRequest(request);
            _errorMessage = (string)response["ErrorMessage"];
            if (response["DocumentData"] != null && response["ContentType"] != null)
            {
                _formData = Convert.FromBase64String((string)response["DocumentData"]);
                _contentType = (string)response["ContentType"];
            }
            _primaryValueWithMultipleAutofillResults = Convert.ToString(response["PrimaryValueWithMultipleAutofillResults"]);
        }

        /// <summary>
        /// Writes the close script immediately, ahead of anything ProcessHandlerRequest writes for
        /// this action afterwards.
        /// </summary>
        private void CloseForm()
        {
            Response.Write("<script type='text/javascript'>window.close();</script>");
        }

        /// <summary>
        /// Reloads the stored form through a one-item request list and reads its document without
        /// checking ErrorMessage. It then builds the custom-query contract from the id parsed from
        /// the button suffix (non-numeric text throws), with distinct results and custom-query
        /// keywords only. Names and values are copied into post data for every field except
        /// OBToken.
        /// </summary>
        private void ExecuteCustomQuery()
        {
            IRequestList requestList = MeldanixWebBase.Soa.CreateRequestList();

            IRequest requestFormData = this.GetFormRequest("RetrieveFormData", false);
            requestFormData.AddParameter("DocumentId", _form.Get("OBProperty_ItemNum"));
            if (StringUtils.IsNotNullOrEmpty(this.WFUserInterfaceKey))
            {
                requestFormData.AddParameter("WFUserInterfaceKey", this.WFUserInterfaceKey);
            }
            // Add returns the index used to pick this request's response out of the response list.
            int pos = requestList.Add(requestFormData);

            IResponseList responseList = MeldanixWebBase.Soa.ExecuteRequestList(requestList);

            Meldanix.Types.Response formDataResponse = (Meldanix.Types.Response)responseList[pos];
            _formData = Convert.FromBase64String((string)formDataResponse["DocumentData"]);

            _contentType = (string)formDataResponse["ContentType"];

            this._htmlCustomQueryContract = new HtmlCustomQueryDocQueryExecuteContract()
            {
                CustomQueryId = Convert.ToInt64(this._customQueryId),
                DistinctResults = true,
                useOnlyCQKeywords = true
            };
            PostData pd = PostData.FromNameValueCollection(this._form);
            foreach (string f in pd.FieldNames)
            {
                HtmlPostData formInput = new HtmlPostData();
                if(!f.Equals("OBToken"))
                {
                    formInput.Name = f;
                    foreach (string v in pd.GetValues(f))
                    {
                        formInput.Values.Add(v);
                    }
                }

                this._htmlCustomQueryContract.PostData.Add(formInput);
            }
        }

        /// <summary>
        /// Sends two requests in one batch: the stored form, and a validity check for XRefDocId.
        /// The validity flag is read only when the form call succeeded, so an error leaves
        /// _xrefDocIdValid false and no cross-reference window opens.
        /// </summary>
        private void DisplayXRefItemNum()
        {
            IRequestList requestList = MeldanixWebBase.Soa.CreateRequestList();

            IRequest requestFormData = this.GetFormRequest("RetrieveFormData",addForm: false);
            requestFormData.AddParameter("DocumentId", _form.Get("OBProperty_ItemNum"));
            if (StringUtils.IsNotNullOrEmpty(this.WFUserInterfaceKey))
            {
                requestFormData.AddParameter("WFUserInterfaceKey", this.WFUserInterfaceKey);
            }
            int pos = requestList.Add(requestFormData);


            IRequest requestValidateDocumentId = MeldanixWebBase.Soa.CreateRequest("CANVAS", "Core\\Document\\GetIfDocumentIsValid", this.SessionId);
            requestValidateDocumentId.AddParameter("id", this.XRefDocId);
            int posValidateDocumentId = requestList.Add(requestValidateDocumentId);

            IResponseList responseList = MeldanixWebBase.Soa.ExecuteRequestList(requestList);

            Meldanix.Types.Response formDataResponse = (Meldanix.Types.Response)responseList[pos];
            _errorMessage = (string)formDataResponse["ErrorMessage"];
            if (string.IsNullOrEmpty(_errorMessage))
            {
                _formData = Convert.FromBase64String((string)formDataResponse["DocumentData"]);
                _contentType = (string)formDataResponse["ContentType"];

                Meldanix.Types.Response validateDocumentIdResponse = (Meldanix.Types.Response)responseList[posValidateDocumentId];
                _xrefDocIdValid = Convert.ToBoolean(validateDocumentIdResponse["valid"]);
            }
        }

        /// <summary>
        /// For the login form proc no request is made, and ProcessHandlerRequest writes nothing for
        /// this action in that case either.
        /// </summary>
        private void DisplayXRefItemNum(bool frmLoginFormProc)
        {
            if (!frmLoginFormProc)
            {
                this.DisplayXRefItemNum();
            }
        }

        /// <summary>
        /// Maps each action to its service call, mostly choosing by whether the post has a stored
        /// document (NewForm). Results go into _formData, _contentType, _errorMessage and the
        /// keyset, query or redirect fields that ProcessHandlerRequest reads afterwards; Cancel
        /// makes no call.
        /// </summary>
        private void ExecuteFormAction(FormAction action)
        {
            switch (action)
            {
                //Save form and close eform.  
                case FormAction.OBBtn_Yes:
                case FormAction.OBBtn_Save:
                case FormAction.OBBtn_Autosave:
                case FormAction.OBBtn_SaveAndClose:
                    if (!this.NewForm)
                    {
                        this.SubmitExistingForm();
                    }
                    else
                    {
                        // New forms are created without a redirect here, so the save output shows
                        // the prompt or close script instead.
                        this.CreateNewForm(this.FromLoginFormProc, false);
                    }
                    break;

                //Save changes to form, reload form but keep it active.
                case FormAction.OBBtn_SaveNoClose:
                    if (!NewForm)
                    {
                        this.SaveWorkAndReloadForm();
                    }
                    else
                    {
                        // do not redirect if a new form - redirect only if an existing form.
                        bool redirect = true;
                        // Workflow posts never redirect to the new document, so RedirectPath keeps
                        // whatever the request or session privileges supplied.
                        if (this.FromWorkflow)
                            redirect = false;
                        this.CreateNewForm(this.FromLoginFormProc, redirect);
                    }
                    break;

                //Reload form without saving any changes.
                case FormAction.OBBtn_CrossReference:
                    if (!NewForm)
                    {
                        RefreshFormWithoutSaving();
                    }
                    else
                    {
                        RefreshUnsubmittedForm();
                    }
                    break;

                case FormAction.OBKey_xRefItemNum:
                    if (!NewForm)
                    {
                        DisplayXRefItemNum(FromLoginFormProc);
                    }
                    else
                    {
                        RefreshUnsubmittedForm();
                    }
                    break;

                case FormAction.OBBtn_Keyset:
                    ExpandAllKeysets();
                    break;

                case FormAction.OBBtn_KSNum:
                case FormAction.OBBtn_ExpandKsNum:
                    ExpandKeyset();
                    break;

                case FormAction.OBBtn_No:
                    if (!this.NewForm)
                    {
                        this.RefreshFormWithoutSaving();
                    }
                    else
                    {
                        // A new form answered with No has nothing stored to reload, so the window
                        // is closed.
                        CloseForm();
                    }
                    break;

                case FormAction.OBBtn_CqNum:
                    // IsNewForm and NewForm give the same answer; NewForm only caches it.
                    if (!this.IsNewForm())
                    {
                        this.ExecuteCustomQuery();
                    }
                    else
                    {
                        this.RefreshUnsubmittedForm();
                    }
                    break;

                case FormAction.OBBtn_Cancel:
                    break;

                case FormAction.Undefined:
                    // Without a recognized button the form is simply redisplayed, while the login
                    // form proc makes no service call here.
                    if (!this.FromLoginFormProc)
                    {
                        if (!this.NewForm)
                        {
                            this.RefreshFormWithoutSaving();
                        }
                        else
                        {
                            this.RefreshUnsubmittedForm();
                        }
                    }
                    break;

                default:
                    break;
            }
        }
        #endregion

        #region private properties
        /// <summary>
        /// Parsed lazily from OBProperty_ItemNum, giving -1 when that field is empty. CreateNewForm
        /// may set the backing field first, to the created id. A non-numeric value throws on first
        /// read.
        /// </summary>
        private long DocumentId
        {
            get
            {
                if (!_documentID.HasValue)
                {
                    string documentId = null;
                    documentId = _form.Get("OBProperty_ItemNum");
                    if (!string.IsNullOrEmpty(documentId))
                    {
                        _documentID = Convert.ToInt64(documentId);
                    }
                    else
                    {
                        _documentID = -1;
                    }
                }

                return _documentID.Value;
            }
        }
        /// <summary>
        /// Parsed from eFormDocID on first read, giving -1 when the field is absent or empty.
        /// </summary>
        private long FormTemplateId
        {
            get
            {
                if (!_formTemplateId.HasValue)
                {
                    string templateId = _form.Get("eFormDocID");
                    if (!string.IsNullOrEmpty(templateId))
                    {
                        _formTemplateId = Convert.ToInt64(templateId);
                    }
                    else
                    {
                        _formTemplateId = -1;
                    }
                }

                return _formTemplateId.Value;
            }
        }

        /// <summary>
        /// Cached IsNewForm result. It depends only on the posted item number, so it does not
        /// change when a document is created during the request.
        /// </summary>
        private bool NewForm
        {
            get
            {
                if (!_newForm.HasValue)
                {
                    _newForm = IsNewForm();
                }

                return _newForm.Value;
            }
        }

        /// <summary>
        /// Gets/Sets a value indicating whether the request is coming through 
        /// the login form proc or not.
        /// </summary>
        public bool FromLoginFormProc
        {
            get;
            set;
        }

        /// <summary>
        /// The login form proc keeps the back-end session id in session under the key posted as
        /// lfpKey. That key is read from Request.Form because initialize removed it from _form.
        /// Other requests use the id stored at login. Convert.ToString turns a missing entry into
        /// an empty string, which is then cached like any other value.
        /// </summary>
        public string SessionId
        {
            get
            {
                if (_sessionId == null)
                {
                    if (this.FromLoginFormProc)
                    {
                        // LFP_Key will exist as form POST data because we can directly read it from login form
                        string key = Request.Form["lfpKey"];
                        _sessionId = Convert.ToString(Session[key]);
                    }
                    else
                    {
                        // session must be set during login
                        _sessionId = Convert.ToString(Session["sessionId"]);
                    }
                }
                return _sessionId;
            }
            set
            {
                _sessionId = value;
            }
        }

        /// <summary>
        /// Element list of the cleaned form, with an OBDocumentType element appended when the form
        /// lacks one and DocTypeID is not -1. Without that field DocTypeID normally resolves to 0,
        /// because Convert.ToInt64 of null is 0, so 0 is the value appended.
        /// </summary>
        private ElementList FormElementList
        {
            get
            {
                if (_formElementList == null)
                {
                    _formElementList = Utility.ToElementList(_form);
                    if (StringUtils.IsNullOrEmpty(_form["OBDocumentType"]) && this.DocTypeID != -1)
                    {
                        Element docType = new Element();
                        docType.Properties.Add("name", "OBDocumentType");
                        docType.Properties.Add("value", DocTypeID);
                        _formElementList.Add(docType);
                    }
                }

                return _formElementList;
            }
        }

        /// <summary>
        /// Read on first use. Login form proc posts that give only OBDocTypeName are resolved
        /// through the service; everything else parses OBDocumentType, where a missing field yields
        /// 0 and non-numeric text throws. -1 doubles as the "not read yet" marker, so a resolved -1
        /// is looked up again on every read.
        /// </summary>
        private long DocTypeID
        {
            get
            {
                if (_docTypeId == -1)
                {
                    var docTypeId = _form["OBDocumentType"];
                    var docTypeName = _form["OBDocTypeName"];

                    if (FromLoginFormProc && StringUtils.IsNullOrEmpty(docTypeId) && StringUtils.IsNotNullOrEmpty(docTypeName))
                    {
                        _docTypeId = GetDocTypeID(docTypeName);
                    }
                    else
                    {
                        _docTypeId = Convert.ToInt64(_form["OBDocumentType"]);
                    }
                }

                return _docTypeId;
            }
        }

        /// <summary>
        /// Returns 0 when the lookup fails; the exception is logged, not rethrown.
        /// </summary>
        private long GetDocTypeID(string docTypeName)
        {
            long docTypeId = 0;

            try
            {
                var req = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "DocumentData\\GetDocTypeIdByName", SessionId);
                req.AddParameter("docTypeName", docTypeName);
                var docTypeIdResponse = MeldanixWebBase.Soa.ExecuteRequest(req);
                docTypeId = Convert.ToInt64(docTypeIdResponse.Parameters.Values["docTypeId"]);
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, null, LogLevel.Error);
            }

            return docTypeId;
        }

        /// <summary>
        /// Not cached: unless the login form proc supplied the name, each read calls the service.
        /// CreateCloseWindowScript and CreatePromptNewFormScript may each read it.
        /// </summary>
        private string DocTypeName
        {
            get
            {
                var submittedDocTypeName = _form["OBDocTypeName"];
                if (FromLoginFormProc && StringUtils.IsNotNullOrEmpty(submittedDocTypeName))
                {
                    return submittedDocTypeName;
                }
                else
                {
                    return GetDocTypeName(DocTypeID);
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the response lacks docTypeName or the call throws; errors
        /// are only logged.
        /// </summary>
        private string GetDocTypeName(long docTypeID)
        {
            string docTypeName = string.Empty;

            try
            {
                var req = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "Retrieve\\GetDocumentTypeName", SessionId);
                req.AddParameter("docTypeId", docTypeID);
                var docTypeNameResponse = MeldanixWebBase.Soa.ExecuteRequest(req);
                if (docTypeNameResponse.Parameters.Values.ContainsKey("docTypeName"))
                {
                    docTypeName = Convert.ToString(docTypeNameResponse.Parameters.Values["docTypeName"]);
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, null, LogLevel.Error);
            }

            return docTypeName;
        }

        /// <summary>
        /// Returns false when the revision settings cannot be read; the exception is logged.
        /// </summary>
        private bool GetRevisableDocType(long docTypeID)
        {
            bool revisable = false;

            try
            {
                var req = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "Retrieve\\GetDocumentTypeRevisionSettings", SessionId);
                req.AddParameter("docTypeId", docTypeID);
                var docTypeNameResponse = MeldanixWebBase.Soa.ExecuteRequest(req);
                if (docTypeNameResponse.Parameters.Values.ContainsKey("revisable"))
                {
                    revisable = Convert.ToBoolean(docTypeNameResponse.Parameters.Values["revisable"]);
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, null, LogLevel.Error);
            }

            return revisable;
        }

        /// <summary>
        /// True only when the configured Prompt value equals "enable", ignoring case.
        /// </summary>
        private bool EnableLoginFormProcPrompt()
        {
            return string.Compare(LoginFormProcConfigSection.GetLoginFormProcSettings().Prompt.Value, "enable", true, CultureInfo.InvariantCulture) == 0;
        }

        /// <summary>
        /// Gets the value that indicates the button that was clicked.
        /// </summary>
        private string FormButtonName
        {
            get
            {
                // When present, this value overrides form-key detection in
                // ProcessFormAndReturnAction and turns off the new-form prompt in
                // CreatePromptNewFormScript.
                return this.Request.QueryString["FormAction"];
            }
        }

        /// <summary>
        /// Gets the value for the revision comment where applicable.
        /// </summary>
        private string RevisionComment
        {
            // The query-string comment wins over the posted OBRevisionComment. Only a non-empty
            // result is cached, so an empty value is looked up again on each read.
            get
            {
                if (StringUtils.IsNullOrEmpty(_revisionComment))
                {
                    if (this.Request.QueryString["comment"] != null)
                    {
                        _revisionComment = this.Request.QueryString["comment"];
                    }
                    else if (this.Request.Form["OBRevisionComment"] != null)
                    {
                        _revisionComment = this.Request.Form["OBRevisionComment"];
                    }
                }
                return _revisionComment;
            }
        }

        /// <summary>
        /// Gets/Sets the location to redirect to, read from the form or query string OBWeb_Redirect variable
        /// </summary>
        private string RedirectPath
        {
            // OBWeb_Redirect is read again from the query string or form while the field is empty.
            // Once CreateNewForm or initialize has set it, that value is returned instead.
            get
            {
                if (string.IsNullOrEmpty(_redirectLocation))
                {
                    _redirectLocation = MeldanixWebUtility.QueryStringOrForm(this.Request, "OBWeb_Redirect");
                }

                return _redirectLocation;
            }
            set
            {
                _redirectLocation = value;
            }
        }

        /// <summary>
        /// gets the value of the form OBWeb_FinalTargetPage variable
        /// </summary>
        private string FinalTargetPage
        {
            get
            {
                // Read only from the posted form; a missing field stays null and is looked up
                // again on the next read.
                if (_finalTargetPage == null)
                {
                    _finalTargetPage = this.Request.Form["OBWeb_FinalTargetPage"];
                }

                return _finalTargetPage;
            }
        }

        /// <summary>
        /// gets the value of the form OBWeb_ReturnReadOnlyCopy variable
        /// </summary>
        private bool ReturnReadOnlyCopy
        {
            get
            {
                // Convert.ToBoolean maps a missing field to false and accepts "true" or "false" in
                // any case; other text throws.
                if (!_returnReadOnlyCopy.HasValue)
                {
                    _returnReadOnlyCopy = Convert.ToBoolean(this.Request.Form["OBWeb_ReturnReadOnlyCopy"]);
                }

                return _returnReadOnlyCopy.Value;
            }
        }

        /// <summary>
        /// Gets the value indicating whether a Close prompt is should appear
        /// at the end of an EForm submission.
        /// </summary>
        private bool NoClose
        {
            // Presence alone decides: any non-null value from QueryStringOrForm, even "false",
            // sets NoClose.
            get
            {
                if (!_noClose.HasValue)
                {
                    if (MeldanixWebUtility.QueryStringOrForm(this.Request, "noClose") != null)
                    {
                        _noClose = true;
                    }
                    else
                    {
                        _noClose = false;
                    }
                }

                return _noClose.Value;
            }
        }

        /// <summary>
        /// Takes OBKey__19_1 first and falls back to OBKey_xRefItemNum_1, giving -1 when both are
        /// empty.
        /// </summary>
        private long XRefDocId
        {
            get
            {
                if (!_xRefDocId.HasValue)
                {
                    string crossReferenceDocId = _form.Get("OBKey__19_1");

                    if (string.IsNullOrEmpty(crossReferenceDocId))
                    {
                        crossReferenceDocId = _form.Get("OBKey_xRefItemNum_1");
                    }

                    if (string.IsNullOrEmpty(crossReferenceDocId))
                    {
                        _xRefDocId = -1;
                    }
                    else
                    {
                        _xRefDocId = Convert.ToInt64(crossReferenceDocId);
                    }
                }

                return _xRefDocId.Value;
            }
        }

        /// <summary>
        /// institutionID in the query string wins. The login form proc otherwise uses the
        /// LoginFormProcInstitutionID app setting, where a missing setting converts to 0. All other
        /// requests use 0.
        /// </summary>
        private long InstitutionId
        {
            get
            {
                if (!_institutionId.HasValue)
                {
                    if (this.Request.QueryString["institutionID"] != null)
                    {
                        _institutionId = Convert.ToInt64(this.Request.QueryString["institutionID"]);
                    }
                    else if (this.FromLoginFormProc)
                    {
                        _institutionId = Convert.ToInt64(WebConfigurationManager.AppSettings["LoginFormProcInstitutionID"]);
                    }
                    else
                    {
                        _institutionId = 0L;
                    }
                }

                return _institutionId.Value;
            }
        }

        /// <summary>
        /// Set only in initialize, from the session privileges.
        /// </summary>
        private bool FromMedicalRecords
        {
            get
            {
                return _fromMedicalRecords;
            }
        }

        private bool FromWorkflow
        {
            get
            {
                return _fromWorkflow;
            }
        }

		/// <summary>
		/// Becomes an empty string, never null, once read. initialize uses that emptiness to skip
		/// the privileges lookup.
		/// </summary>
		private string DocGuid
		{
			get
			{
				if (_docGuid == null)
				{
					_docGuid = Request.QueryString["DocGuid"] ?? "";
				}

				return _docGuid;
			}
		}

        /// <summary>
        /// Rebuilds the query string sent to new-form calls from the three values it needs. Both
        /// ids are parsed as numbers, which normalizes them and throws on non-numeric text. For
        /// example, eFormDocID=5 and docTypeID=12 give "eFormDocID=5&amp;docTypeID=12".
        /// </summary>
        private string QueryString
        {
            get
            {
                if (_qstring == null)
                {
                    string eFormDocId = Request.QueryString["eFormDocID"];
                    string docTypeId = Request.QueryString["docTypeID"];
                    _qstring = string.Empty;

                    if (StringUtils.IsNotNullOrEmpty(eFormDocId))
                    {
                        _qstring = $"eFormDocID={Convert.ToInt64(eFormDocId)}";
                    }

                    if (StringUtils.IsNotNullOrEmpty(docTypeId))
                    {
                        _qstring = $"{_qstring}&docTypeID={Convert.ToInt64(docTypeId)}";
                    }

                    if (StringUtils.IsNotNullOrEmpty(this.WFUserInterfaceKey))
                    {
                        _qstring = $"{_qstring}&WFUserInterfaceKey={this.WFUserInterfaceKey}";
                    }
                }

                return _qstring;
            }
        }

		/// <summary>
		/// A workflow post counts as a task only while a redirect path is known, whether from the
		/// request or restored from the session privileges.
		/// </summary>
		private bool FromWorkflowTask
		{
			get
			{
				return FromWorkflow && !string.IsNullOrEmpty(RedirectPath);
			}
		}
        /// <summary>
        /// Guid.Parse accepts the common GUID formats, and ToString rewrites the key as lowercase
        /// hyphenated digits; a malformed key throws. A missing key gives an empty string.
        /// </summary>
        private string WFUserInterfaceKey
        {
            get
            {
                if (_wfUserInterfaceKey == null)
                {
                    string wfKey = Request.QueryString["WFUserInterfaceKey"];
                    _wfUserInterfaceKey = StringUtils.IsNotNullOrEmpty(wfKey) ? System.Guid.Parse(wfKey).ToString() : string.Empty;
                }

                return _wfUserInterfaceKey;
            }
        }
        /// <summary>
        /// The PathFormProc app setting, or /FormProc.ashx when it is unset.
        /// </summary>
        private string PathToFormProc
        {
            get
            {
                if (WebConfigurationManager.AppSettings["PathFormProc"] == null)
                {
                    return "/FormProc.ashx";
                }
                else
                {
                    return WebConfigurationManager.AppSettings["PathFormProc"];
                }
            }
        }

        /// <summary>
        /// The dmsVirtualRoot app setting, or an empty string, which makes URLs built from it start
        /// at the site root.
        /// </summary>
        private string VirtualRoot
        {
            get
            {
                if (WebConfigurationManager.AppSettings["dmsVirtualRoot"] == null)
                {
                    return string.Empty;
                }
                else
                {
                    return WebConfigurationManager.AppSettings["dmsVirtualRoot"];
                }
            }
        }

        /// <summary>
        /// A missing value gives false; any other text goes through Convert.ToBoolean and throws
        /// unless it is "true" or "false".
        /// </summary>
        private bool fromGenericViewer
        {
            get
            {
                if (Request.QueryString["fromGenericViewer"] == null)
                {
                    return false;
                }
                else
                {
                    return Convert.ToBoolean(Request.QueryString["fromGenericViewer"]);
                }
            }
        }

        /// <summary>
        /// Static cache shared by all requests in the application. The block is built once, so
        /// later changes to AllowedFunctionKeyList, the debugging setting or AllowViewSource are
        /// not reflected; it is rebuilt only while the stored text is empty.
        /// </summary>
        private static string suppressionScriptBlock = null;
        /// <summary>
        /// Emits the page and keyboard scripts, then on load sets page flags and asks Keyboard to
        /// suppress browser shortcuts other than the allowed function keys. That call sits inside
        /// try/catch, so a missing Keyboard object does not stop the page.
        /// </summary>
        private string GetSuppressionScriptBlock
        {
            get
            {
                if (string.IsNullOrEmpty(suppressionScriptBlock))
                {
                    string pageScriptURL = "";
                    string keyboardScriptURL = "";

                    using (Page page = new Page())
                    {
                        pageScriptURL = page.ClientScript.GetWebResourceUrl(typeof(WebClientBase), "Meldanix.Applications.Web.ClientBase.WebPageScripts.js");
                        keyboardScriptURL = page.ClientScript.GetWebResourceUrl(typeof(EmbeddedScripts), "Meldanix.Web.Resources.Scripts.Keyboard.js");
                    }

                    StringBuilder strBldr = new StringBuilder(512);
                    strBldr.AppendFormat("<script type=\"text/javascript\" src=\"{0}\"></script>{1}", HttpUtility.HtmlAttributeEncode(pageScriptURL), Environment.NewLine);
                    strBldr.AppendFormat("<script type=\"text/javascript\" src=\"{0}\"></script>{1}", HttpUtility.HtmlAttributeEncode(keyboardScriptURL), Environment.NewLine);

                    strBldr.AppendLine("<script type=\"text/javascript\">");
                    strBldr.AppendLine("$OB(window).addEvent(\"load\", ");
                    strBldr.AppendLine("function() {");
                    string allowableFunctionKeys = WebConfigurationManager.AppSettings["AllowedFunctionKeyList"];
                    string isDebugging = Convert.ToString(HttpContext.Current.IsDebuggingEnabled).ToLower();
                    strBldr.AppendFormat("Page.Set(\"IsDebugging\",{0});", isDebugging);
                    strBldr.AppendFormat("Page.Set(\"AllowedFunctionKeyList\", '{0}');", allowableFunctionKeys);
                    strBldr.AppendFormat("Page.Set(\"DisableFunctionKeys\",true);");
                    strBldr.AppendFormat("Page.Set(\"DisableContextMenu\",{0});", Convert.ToString(!this.Configuration.AllowViewSource).ToLower());
                    strBldr.AppendFormat("try{{if(typeof Keyboard != \"undefined\"){{Keyboard.SuppressBrowserShortcuts({0}, '{1}');}}}}catch(eee){{}}", isDebugging, allowableFunctionKeys);
                    strBldr.AppendLine("});</script>");

                    suppressionScriptBlock = strBldr.ToString();
                }

                return suppressionScriptBlock;
            }
        }
        /// <summary>
        /// Lazy&lt;string&gt; builds the common script bundle once per application domain, and by
        /// default only one thread runs the factory. The bundle holds the shared scripts,
        /// client-side data, dialog manager and notification resources that most outputs write
        /// first.
        /// </summary>
        private static Lazy<string> _commonScripts = new Lazy<string>(() =>
        {
            EmbeddedResourceManager resourceManager = new EmbeddedResourceManager();
            resourceManager.Scripts
                .Include<EmbeddedScripts>("OBCommon", "Meldanix.Web.Resources.Scripts.OBCommon.js")
                .Include<EmbeddedScripts>("PromisesPolyfill", "Meldanix.Web.Resources.Scripts.PromisesPolyfill.js")
                .Include<EmbeddedScripts>("OBStorage", "Meldanix.Web.Resources.Scripts.OBStorage.js");

            DataAccess.DataAccess.Instance.RegisterClientsideData(resourceManager);
            MeldanixBasePage.AddDialogManager(resourceManager);
            MeldanixBasePage.AddObNotification(resourceManager);
            return resourceManager.RenderToString();
        });

        private string CommonScripts
        {
            get
            {
                return _commonScripts.Value;
            }
        }

        /// <summary>
        /// Static cache of the UnloadManager script tag, built once with a throwaway Page.
        /// </summary>
        private static string unloadManagerScriptURL = null;
        private string GetUnloadManagerScript
        {
            get
            {
                if (string.IsNullOrEmpty(unloadManagerScriptURL))
                {
                    using (Page page = new Page())
                    {
                        string scriptURL = EmbeddedScripts.GetWebResourceUrl(page, "Meldanix.Web.Resources.Scripts.UnloadManager.js");
                        unloadManagerScriptURL = string.Format("<script type=\"text/javascript\" src=\"{0}\"></script>", HttpUtility.HtmlAttributeEncode(scriptURL));
                    }
                }

                return unloadManagerScriptURL;
            }
        }

        /// <summary>
        /// The login form proc allows only Yes and Save. A read-only document additionally blocks
        /// Yes, No, each save variant, Autosave and single-keyset expansion, while Cancel,
        /// cross-reference, custom query and expand-all stay allowed. For example, a read-only
        /// existing form posting OBBtn_Save fails here, and the invalid-action key is recorded
        /// instead of saving.
        /// </summary>
        private bool ValidFormAction(FormAction action, bool fromLoginFormProc)
        {
            bool isValid = false;

            if (fromLoginFormProc)
            {
                isValid = (action == FormAction.OBBtn_Yes || action == FormAction.OBBtn_Save);
            }
            else
            {
                isValid = true;
            }

            if (isValid && _readOnly.HasValue && _readOnly.Value)
            {
                switch (action)
                {
                    case FormAction.OBBtn_Yes:
                    case FormAction.OBBtn_No:
                        isValid = false;
                        break;
                    default:
                        if (action == FormAction.OBBtn_Save ||
                            action == FormAction.OBBtn_SaveAndClose ||
                            action == FormAction.OBBtn_SaveNoClose ||
                            action == FormAction.OBBtn_Autosave ||
                            action == FormAction.OBBtn_KSNum ||
                            action == FormAction.OBBtn_ExpandKsNum)
                        {
                            isValid = false;
                        }
                        break;
                }
            }

            return isValid;
        }

        /// <summary>
        /// A post without OBProperty_ItemNum has no stored document yet.
        /// </summary>
        private bool IsNewForm()
        {
            return String.IsNullOrEmpty(_form["OBProperty_ItemNum"]);
        }

        /// <summary>
        /// Set only in the SaveAndClose output branch, just before CreatePromptNewFormScript reads
        /// it.
        /// </summary>
        private bool SaveAndClose { get; set; }

        /// <summary>
        /// True only when fromWV is present and converts to true; any text other than "true" or
        /// "false" throws.
        /// </summary>
        private bool FromWorkView => MeldanixWebUtility.QueryStringOrForm(this.Request, "fromWV") !=
                                     null && Convert.ToBoolean(MeldanixWebUtility.QueryStringOrForm(this.Request, "fromWV"));

        #endregion

        #region shortcut props

        /// <summary>
        /// These three shortcuts resolve from the current HttpContext on first use and are cached
        /// for the rest of the request.
        /// </summary>
        private HttpRequest Request
        {
            get
            {
                if (_request == null)
                {
                    _request = HttpContext.Current.Request;
                }
                return _request;
            }
        }

        private HttpResponse Response
        {
            get
            {
                if (_response == null)
                {
                    _response = HttpContext.Current.Response;
                }
                return _response;
            }
        }

        private HttpSessionState Session
        {
            get
            {
                if (_session == null)
                {
                    _session = HttpContext.Current.Session;
                }
                return _session;
            }
        }
        private HttpRequest _request;
        private HttpResponse _response;
        private HttpSessionState _session;
        #endregion

        /// <summary>
        /// Runs the whole request: initialize, pick and execute the action, then write output.
        /// Without an error, each action has its own output: a redirect, the returned document plus
        /// follow-up scripts, or a script-only page. With an error, a returned document is
        /// redisplayed with an alert; otherwise a workflow task alerts and returns as cancelled,
        /// and any other request goes to the message page.
        /// </summary>
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            try
            {
                initialize();

                FormAction action = ProcessFormAndReturnAction();
                if (String.IsNullOrEmpty(_errorMessage))
                {
                    switch (action)
                    {
                        case FormAction.OBBtn_Yes:
                        case FormAction.OBBtn_Save:
                        case FormAction.OBBtn_Autosave:
                        case FormAction.OBBtn_SaveAndClose:
                        case FormAction.OBBtn_SaveNoClose:
                            // Redirects only outside the login form proc and only to a local path;
                            // otherwise the branches below run.
                            if (!this.FromLoginFormProc && !string.IsNullOrEmpty(this.RedirectPath) && IsLocalRedirect(this.RedirectPath))
                            {
                                string eFormRedirectLocation = this.RedirectPath;
                                if (!string.IsNullOrEmpty(_postDataGuid))
                                {
                                    // IndexOf > 0 picks "&" when the path already has a query, so
                                    // "/a/task.aspx?x=1" becomes "/a/task.aspx?x=1&PostDataGuid="
                                    // followed by the guid.
                                    eFormRedirectLocation += eFormRedirectLocation.IndexOf("?") > 0 ? "&" : "?";
                                    eFormRedirectLocation = eFormRedirectLocation + "PostDataGuid=" + _postDataGuid;
                                }

                                if (this.FromWorkflow)
                                {
									// Once a workflow save completes, the stored privileges for
									// this document are removed from session.
									if (StringUtils.IsNotNullOrEmpty(DocGuid))
									{
										Session.Remove("priv_" + DocGuid);
									}

                                    eFormRedirectLocation += eFormRedirectLocation.IndexOf("?") > 0 ? "&" : "?";
                                    // The action name is added as both key and value, giving, for
                                    // example, "&OBBtn_Save=OBBtn_Save".
                                    eFormRedirectLocation += string.Format("{0}={0}", action.ToString());
                                }
                                // Inside the generic viewer, the parent window navigates through
                                // script with its unload checks forced off; elsewhere an HTTP
                                // redirect is sent. Redirect(url, false) does not end the
                                // response, so the finally block still runs.
                                if(fromGenericViewer)
                                {
                                    Response.Write(CommonScripts);
                                    Response.Write(CreateRedirectOnClientScript(eFormRedirectLocation));
                                }
                                else
                                {
                                    Response.Redirect(eFormRedirectLocation, false);
                                }
                            }
                            else if (action == FormAction.OBBtn_SaveAndClose)
                            {
                                this.SaveAndClose = true;
                                Response.Write(CommonScripts);
                                Response.Write(this.CreatePromptNewFormScript());
                            }
                            else if (!this.NewForm && !this.FromLoginFormProc)
                            {
                                this.BinaryWritePageData(_contentType, _formData);
                                Response.Write(CommonScripts);
                                Response.Write(CreateRefreshNotesScript());
                            }
                            else if (this.FromLoginFormProc && this.ReturnReadOnlyCopy)
                            {
                                this.BinaryWritePageData(_contentType, _formData);
                                Response.Flush();
                                Response.SuppressContent = true;
                            }
                            else
                            {
                                // New forms and login form proc posts without a read-only copy end
                                // on the prompt or message page, with browser shortcuts
                                // suppressed.
                                Response.Write(CommonScripts);
                                Response.Write(this.CreatePromptNewFormScript());
                                Response.Write(this.GetSuppressionScriptBlock);
                            }
                            break;

                        case FormAction.OBBtn_Cancel:
                        case FormAction.OBBtn_No:
                            // Cancel and No redirect the same way as saves, but without
                            // PostDataGuid and without removing the session privileges.
                            if (!this.FromLoginFormProc && !string.IsNullOrEmpty(this.RedirectPath) && IsLocalRedirect(this.RedirectPath))
                            {
                                string cancelRedirectLocation = this.RedirectPath;
                                if (this.FromWorkflow)
                                {
                                    cancelRedirectLocation += cancelRedirectLocation.IndexOf("?") > 0 ? "&" : "?";
                                    cancelRedirectLocation += string.Format("{0}={0}", action.ToString());
                                }

                                Response.Redirect(cancelRedirectLocation, false);
                            }
                            else if (!NewForm && action == FormAction.OBBtn_No)
                            {
                                // No on an existing form shows the reloaded document. Cancel, or
                                // No on a new form, falls through to the close script without a
                                // message.
                                this.BinaryWritePageData(_contentType, _formData);
                                Response.Write(CommonScripts);
                                Response.Write(CreateRefreshNotesScript());
                            }
                            else
                            {
                                Response.Write(CommonScripts);
                                Response.Write(this.CreateCloseWindowScript(false));
                                Response.Write(this.GetSuppressionScriptBlock);
                            }
                            break;

                        case FormAction.OBBtn_CrossReference:
                            // The document is written first, and the follow-up scripts are
                            // appended behind it.
                            this.BinaryWritePageData(_contentType, _formData);
                            Response.Write(CommonScripts);
                            if (!NewForm)
                            {
                                Response.Write(this.CreateCrossReferenceScript());
                                Response.Write(this.CreateRefreshNotesScript());
                            }

                            // Shortcut suppression is added only for new forms and workflow tasks.
                            if (this.NewForm || this.FromWorkflowTask)
                            {
                                Response.Write(this.GetSuppressionScriptBlock);                              
                            }

                            if (this.FromWorkflowTask)
                            {
                                Response.Write(this.CreateWorkflowScripts());
                            }
                            break;

                        case FormAction.OBKey_xRefItemNum:
                            // The login form proc writes nothing for this action.
                            if (!this.FromLoginFormProc)
                            {
                                this.BinaryWritePageData(_contentType, _formData);
                                Response.Write(CommonScripts);
                                if (!NewForm)
                                {
                                    Response.Write(this.CreateXRefScript());
                                    Response.Write(this.CreateRefreshNotesScript());
                                }

                                if (this.NewForm || this.FromWorkflowTask)
                                {
                                    Response.Write(this.GetSuppressionScriptBlock);
                                }

                                if (this.FromWorkflowTask)
                                {
                                    Response.Write(this.CreateWorkflowScripts());
                                }
                            }
                            break;

                        case FormAction.OBBtn_Keyset:
                        case FormAction.OBBtn_KSNum:
                        case FormAction.OBBtn_ExpandKsNum:
                            this.BinaryWritePageData(_contentType, _formData);
                            Response.Write(CommonScripts);
                            // UnloadManager data and script must come before
                            // CreateMarkDirtyScript, which registers its validator with that
                            // manager.
                            Response.Write(string.Format("<script type=\"text/javascript\">{0}</script>{1}", UnloadManagerHelper.GenerateClientSideData(), Environment.NewLine));
                            Response.Write(this.GetUnloadManagerScript);
                            Response.Write(this.CreateMarkDirtyScript());
                            if (!NewForm)
                            {
                                Response.Write(this.CreateRefreshNotesScript());
                            }

                            if (this.NewForm || this.FromWorkflowTask)
                            {
                                Response.Write(this.GetSuppressionScriptBlock);                                
                            }

                            if (this.FromWorkflowTask)
                            {
                                Response.Write(this.CreateWorkflowScripts());
                            }

                            // Set by the expand call when one primary value matched several
                            // autofill rows.
                            if (StringUtils.IsNotNullOrEmpty(_primaryValueWithMultipleAutofillResults))
                            {
                                Response.Write(CreateAutofillSelectScript());
                            }
                            break;


                        case FormAction.OBBtn_CqNum:
                            this.BinaryWritePageData(_contentType, _formData);
                            Response.Write(CommonScripts);
                            if (!NewForm)
                            {
                                Response.Write(this.CreateRefreshNotesScript());
                                // The custom-query script needs the contract built by
                                // ExecuteCustomQuery, which runs only for existing forms.
                                Response.Write(CreateCustomQueryScript());
                            }

                            if (this.NewForm || this.FromWorkflowTask)
                            {
                                Response.Write(this.GetSuppressionScriptBlock);
                            }

                            if (this.FromWorkflowTask)
                            {
                                Response.Write(this.CreateWorkflowScripts());
                            }
                            break;

                        case FormAction.Undefined:
                            // Outside the login form proc and without a redirect, the reloaded
                            // form is shown again. With a redirect the user is sent there, and
                            // workflows add OBBtn_Cancel. The login form proc without a redirect
                            // writes nothing.
                            if (!this.FromLoginFormProc && string.IsNullOrEmpty(this.RedirectPath))
                            {
                                this.BinaryWritePageData(_contentType, _formData);
                                Response.Write(CommonScripts);
                                Response.Write(this.CreateRefreshNotesScript());
                                Response.Write(this.GetSuppressionScriptBlock);
                            }
                            else if (!string.IsNullOrEmpty(this.RedirectPath))
                            {
                                string redirectLocation = this.RedirectPath;
                                if (this.FromWorkflow)
                                {
                                    redirectLocation += redirectLocation.IndexOf("?") > 0 ? "&" : "?";
                                    redirectLocation += "OBBtn_Cancel=OBBtn_Cancel";
                                }

                                Response.Redirect(redirectLocation, false);
                            }
                            break;

                        default:
                            break;
                    }
                }
                else
                {
                    // A returned document means the user's form can be shown again, with the error
                    // as an alert on top.
                    if (_formData != null && _formData.Length > 0 && !string.IsNullOrEmpty(_contentType))
                    {
                        this.BinaryWritePageData(_contentType, _formData);

                        Response.Write(CommonScripts);
                        if (!NewForm)
                        {
                            Response.Write(this.CreateRefreshNotesScript());
                        }

                        if (this.NewForm || this.FromWorkflowTask)
                        {
                            Response.Write(this.GetSuppressionScriptBlock);
                        }

                        if (this.FromWorkflowTask)
                        {
                            Response.Write(this.CreateWorkflowScripts());
                        }

                        Response.Write(this.CreateErrorMessageScript(_errorMessage));
                    }
                    else if (this.FromWorkflowTask && IsLocalRedirect(this.RedirectPath))
                    {
                        // A workflow task with no document to show alerts the user, then returns
                        // to the task marked as cancelled.
                        string redirectLocation = this.RedirectPath;
                        redirectLocation += redirectLocation.IndexOf("?") > 0 ? "&" : "?";
                        redirectLocation += "OBBtn_Cancel=OBBtn_Cancel";

                        Response.Write(CommonScripts);
                        Response.Write(this.CreateErrorAndRedirectScript(_errorMessage, redirectLocation));
                    }
                    else
                    {
                        // All other errors redirect to the message page with the error key in the
                        // query string, and the localized text is logged.
                        Response.Redirect($"{VirtualRoot}/response_message.aspx?icon=Information&localizedMessage={_errorMessage}", false);
                        ErrorViewerWriter.Write(0, MeldanixWebBase.Localize(_errorMessage, EscapeType.None), true, LogLevel.Error);
                    }
                }
                return;
            }
            catch (Exception e)
            {
                // A missing sessionID in session selects the session-expired message instead of
                // the generic server error.
                ErrorViewerWriter.Write(e, true, null, LogLevel.Error);
                string error = "STR_RC_SERVER_ERROR_CHANGES_NOT_SAVED";
                if (Session["sessionID"] == null)
                {
                    error = "STR_RC_CHANGES_NOT_SAVED_SESSION_EXPIRE";
                }

                Response.Write(MeldanixWebBase.Localize(error, EscapeType.HTML));
            }
            finally
            {
                try
                {
                    // Runs after exceptions and after SuppressContent as well. It disconnects the
                    // login form proc's back-end session and removes the session entry keyed by
                    // that session id; failures here are logged, not rethrown.
                    if (this.FromLoginFormProc)
                    {
                        //We must end the session in the login form proc even
                        //if there is an error, otherwise we will have no chance
                        //to timeout or close the session.
                        var logOffRequest = MeldanixWebBase.Soa.CreateRequest("OnBase\\Client", "Logout\\DisconnectSession", this.SessionId);
                        logOffRequest.AddParameter("SessionID", this.SessionId);
                        MeldanixWebBase.Soa.ExecuteRequest(logOffRequest);

                        Session.Remove(SessionId);
                    }
                }
                catch (Exception)
                {
                    ErrorViewerWriter.Write(new Exception("LoginFormProc failed to release Session."), null, LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// Rejects paths starting with "//", "/\" or "\", which browsers can treat as another host,
        /// and anything Uri cannot parse. Relative URIs pass; absolute ones pass only with http or
        /// https and the same host as the current request. For example, "/a/page.aspx" passes,
        /// while an https URL naming another host fails.
        /// </summary>
        private bool IsLocalRedirect(string url)
        {
            string trimmed = url.Trim();
            if (trimmed.StartsWith("//") || trimmed.StartsWith("/\\") || trimmed.StartsWith("\\"))
            {
                return false;
            }
            Uri uri;
            if (!Uri.TryCreate(trimmed, UriKind.RelativeOrAbsolute, out uri))
            {
                return false;
            }
            return !uri.IsAbsoluteUri ||
                   ((uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) &&
                    string.Equals(uri.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Used inside the generic viewer: on load, the parent's UnloadManager is told to close
        /// without checks, and the parent navigates to the JavaScript-encoded URL.
        /// </summary>
        private string CreateRedirectOnClientScript(string Url)
        {
            StringBuilder sb = new StringBuilder(256);
            sb.AppendFormat(@"
                    <script type=""text/javascript"">
                        $OB(window).addEvent(""load"", function(){{
                             window.parent.UnloadManager.SetForceClose(true);
                             window.parent.$OB.deferredNavigate('{0}');
                    }});
                        
                    </script>", HttpUtility.JavaScriptStringEncode( Url ) ); 
            return sb.ToString();
        }

        /// <summary>
        /// Member names match the FormAction query value parsed by Enum.TryParse. Numeric values
        /// follow the declaration order (Undefined 0, OBBtn_Yes 1, OBBtn_Save 2 and so on), so
        /// reordering members changes which number selects which action.
        /// </summary>
        private enum FormAction
        {
            Undefined = 0,
            OBBtn_Yes,
            OBBtn_Save,
            OBBtn_Autosave,
            OBBtn_SaveAndClose,
            OBBtn_SaveNoClose,
            OBBtn_CrossReference,
            OBKey_xRefItemNum,
            OBBtn_Keyset,
            OBBtn_KSNum,
            OBBtn_ExpandKsNum,
            OBBtn_Cancel,
            OBBtn_No,
            OBBtn_CqNum,
        }
    }
}
