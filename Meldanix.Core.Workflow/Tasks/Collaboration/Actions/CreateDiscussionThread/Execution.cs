/*
 * Workflow action that starts a discussion thread on the document behind a work item. Execute
 * expands the configured subject and body tokens, clips them to fixed lengths, and either creates
 * the thread at once or, when the edit flag is set and the client can show HTML, suspends with an
 * editable form. Resume reads the posted form fields and creates the thread only if both are
 * non-empty. Both paths meet in CreateDiscussionThreadOnDocument, and the nested Configuration
 * class supplies the subject, body, flag and length limits.
 */
using Meldanix.Common;
using Meldanix.Core.Collaboration.Data;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using System;
using System.Net;

namespace Meldanix.Core.Workflow.Tasks.Collaboration.Actions.CreateDiscussionThread
{
   using ActionConfiguration = Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateDiscussionThread.Configuration;

   internal class Execution : ExecutionBase<ActionConfiguration, IWorkItem>
   {
      #region Fields
      /// <summary>
      /// Resolves the work item as a document and supplies the property bag used for token
      /// expansion.
      /// </summary>
      private readonly Meldanix.Workflow.Tasks.ITaskExecutionUtils _taskExecutionUtils;
      /// <summary>
      /// Builds the text formatter that expands tokens in the subject and body.
      /// </summary>
      private readonly Meldanix.Workflow.Providers.ITextFormatterProvider _textFormatterProvider;
      #endregion
      public Execution(Meldanix.Workflow.Tasks.ITaskExecutionUtils taskExecutionUtils,
                       Meldanix.Workflow.Providers.ITextFormatterProvider textFormatterProvider)
      {
         Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
         Guard.VerifyArgumentNotNull(textFormatterProvider, nameof(textFormatterProvider));

         _taskExecutionUtils = taskExecutionUtils;
         _textFormatterProvider = textFormatterProvider;
      }

      public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, ActionConfiguration configuration, ITaskExecutionArgs args)
      {
         Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
         Guard.VerifyArgumentNotNull(item, nameof(item));
         Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
         Guard.VerifyArgumentNotNull(args, nameof(args));

         // The collaboration module and HTML settings need the concrete Session type, so any other
         // ISession implementation fails this cast.
         var session = (Session)sessionIn;
         // In dark mode, extra CSS recolours text and inputs; it fills placeholder {10} at the top
         // of the style block, and otherwise that slot is empty.
         var cTheme = Meldanix.Workflow.Core.Module.GetHTMLProperties(session).DarkMode ? @"
				form, td, input[type=text], textarea { color: #ffffff; }
				input[type=text], textarea { background-color: #212121; border: 1px solid #757575; }" : string.Empty;
         // Extract our configuration properties.
         Configuration config = new Configuration(configuration.TaskConfiguration);
         // Configuration here is the nested private class below, built from the raw task
         // configuration, not the ActionConfiguration alias; each expansion is clipped, so a
         // 250-character subject keeps only its first 200 characters.
         string subject = ExpandTokens(session, item, queue, config.Subject, config.SubjectMaxLength, args, configuration);
         string body = ExpandTokens(session, item, queue, config.Body, config.BodyMaxLength, args, configuration);

         // Create post from supplied parameters.
         if (config.IsPostDisplayedForEdit && args.IsSuspendedTaskTypeSupportedByClient(Meldanix.Workflow.Tasks.SuspendedTaskType.HTMLDisplay))
         {
            // Labels and alert messages are localized, and every string is HTML-encoded before it
            // goes into the form.
            string htmlSubjectTxt = Localization.Strings.GetString("STR_COLLAB_SUBJECT");
            string htmlSaveTxt = Localization.Strings.GetString("STR_RC_SAVE");
            string htmlCancelTxt = Localization.Strings.GetString("STR_RC_CANCEL");
            string strPostSubject = Localization.Strings.GetString("STR_COLLAB_ENTERPOSTSUBJECT");
            string strPostText = Localization.Strings.GetString("STR_COLLAB_ENTERPOSTTEXT");
            string strPostSubjectText = Localization.Strings.GetString("STR_COLLAB_ENTERSUBJECTANDTEXT");
            // Arguments map to the template as: {0} subject label, {1} subject, {2} body, {3} save
            // label, {4} subject maxlength, {5} body limit for truncateInput, {6} cancel label,
            // {7} to {9} validation alerts for both, subject or body missing, and {10} theme CSS.
            string html = String.Format(POST_EDIT_HTML_TEMPLATE, WebUtility.HtmlEncode(htmlSubjectTxt), WebUtility.HtmlEncode(subject), WebUtility.HtmlEncode(body), WebUtility.HtmlEncode(htmlSaveTxt), config.SubjectMaxLength, config.BodyMaxLength, WebUtility.HtmlEncode(htmlCancelTxt), WebUtility.HtmlEncode(strPostSubjectText), WebUtility.HtmlEncode(strPostSubject), WebUtility.HtmlEncode(strPostText), cTheme);

            // Returning the suspended task ends Execute without creating a thread; the thread is
            // created in Resume once the form is posted back.
            return new ExecutionResult(new DisplayHTMLSuspendedTask(item)
            {
               HTML = html
            });
         }
         var document = (IDocument)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
         return CreateDiscussionThreadOnDocument(session, document.ID, subject, body);
      }

      /// <summary>
      /// Handles the posted form of the suspended task; txtSubject and txtBody match the input
      /// names in the template.
      /// </summary>
      public override ExecutionResult Resume(ISession sessionIn, IWorkItem item, IQueue queue, ActionConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTaskIn)
      {
         Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
         Guard.VerifyArgumentNotNull(item, nameof(item));
         Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
         Guard.VerifyArgumentNotNull(args, nameof(args));
         Guard.VerifyArgumentNotNull(resumedTaskIn, nameof(resumedTaskIn));

         var session = (Session)sessionIn;
         // The cast assumes the resumed task is the DisplayHTMLSuspendedTask created in Execute;
         // any other type throws InvalidCastException.
         PostData result = ((DisplayHTMLSuspendedTask)resumedTaskIn).PostData;
         // Posted values are used as received, limited only by the form's maxlength and
         // truncateInput.
         string subject = result.GetFirstValue("txtSubject");
         string body = result.GetFirstValue("txtBody");
         // The Cancel button clears both fields before submitting, so a cancelled form arrives
         // with empty values and ends in BreakAll; the client script blocks a normal submit when
         // either field is blank.
         if (!(string.IsNullOrEmpty(subject) || string.IsNullOrEmpty(body)))
         {
            var document = (IDocument)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            return CreateDiscussionThreadOnDocument(session, document.ID, subject, body);
         }
         return ExecutionResult.BreakAll;
      }

      /// <summary>
      /// Shared by Execute and Resume: creates a thread on the document and returns None so the
      /// workflow continues; a post ID of zero or less counts as failure and is thrown as
      /// CollaborationUnknownException.
      /// </summary>
      private ExecutionResult CreateDiscussionThreadOnDocument(Session session, long documentId, string subject, string body)
      {
         // Create post from supplied parameters.
         var module = new Meldanix.Core.Collaboration.Module(session);
         var post = (Post)module.CreateNewThread(subject, body, Meldanix.Core.Collaboration.PostObjectType.Document, documentId);

         if (post.ID <= 0)
         {
            throw new Core.Collaboration.CollaborationUnknownException(string.Format("An error occurred while creating a discussion thread on document ID: {0}.", documentId));
         }

         return ExecutionResult.None;
      }

      /// <summary>
      /// Builds a property bag for the item, expands tokens in the text with encrypted keyword
      /// values masked, and clips the result to maxLength. The formatter gets the queue's lifecycle
      /// when a queue is given and null otherwise.
      /// </summary>
      private string ExpandTokens(ISession session, IWorkItem item, IQueue queue, string text, int maxLength, ITaskExecutionArgs args, ActionConfiguration configuration)
      {
         IPropertyBag pb = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);
         text = _textFormatterProvider.Create(session, item, queue != null ? queue.LifeCycle : null, queue, pb).ExpandTextMaskAllEncryptedKWs(text);
         if (text.Length > maxLength)
         {
            text = text.Substring(0, maxLength);
         }
         return text;
      }

      #region Constants
      /// <summary>
      /// Format template where doubled braces are literal braces for String.Format and single-brace
      /// numbers are the slots filled in Execute. The script blocks submission until both fields
      /// hold non-whitespace text, clips the body as the user types, and Cancel submits empty
      /// fields.
      /// </summary>
      private const string POST_EDIT_HTML_TEMPLATE = @"
              <html>
	            <head>
		            <meta http-equiv=""Content-Type"" content=""text/html;charset=utf-8"" />
		            <style type='text/css'>
						{10}
						form {{ padding: 5px; }}
			            div {{ margin-bottom: 5px; }}
						
						input#txtSubject {{ width: 100%; }}
						textarea {{ height: 100px; width: 100%; }}
						input[type='submit'] {{ padding-left: 20px; padding-right: 20px; }}
						
						.buttonContainer {{ text-align: right; }}
			            .error {{ border: 2px solid #ff0000 !important;	background-color: #ffeeee !important; }}
		            </style>
		            <script type='text/javascript'>
						function btnSubmit_Click(){{
							if (validateInputs() === true) {{
								submit();
								return true;
							}}	
							return false;
						}}

						function btnCancel_Click(){{
							document.getElementById('txtSubject').value = '';
				            document.getElementById('txtBody').value = '';
							submit();
						}}
						
						function submit() {{
							document.getElementById('form1').submit();
						}}	

			            function validateInputs() {{
				            var txtSubject = document.getElementById('txtSubject');
				            var txtBody = document.getElementById('txtBody');
				
				            var isSubjectValid = validateRequired(txtSubject);
							var isTextValid = validateRequired(txtBody);
							var isValid = isSubjectValid && isTextValid;

							if (!isSubjectValid && !isTextValid) {{
								alert('{7}');
							}}
							else if (!isSubjectValid) {{
								alert('{8}');
							}}
							else if (!isTextValid) {{
								alert('{9}');
							}}
								
							return isValid;
			            }}	
			
			            function validateRequired(input) {{
				            if (input && input.value && isNullOrWhitespace(input.value) === false) {{
									input.className = '';
									return true;
				            }}
				            input.className = 'error';
				            return false;
			            }}
						
						function truncateInput(element, maxLength) {{
							if (element != null && !element.readOnly && !isNaN(maxLength) && maxLength >= 0) {{
								if (element.value.length > maxLength) {{
									element.value = element.value.substring(0, maxLength);
									if (element.onchange) {{
										element.onchange.apply(element);
									}}
								}}
							}}
						}}

					    // Returns true if a string is null, empty, or contains only whitespace characters.
						function isNullOrWhitespace(stringValue) {{
							if (stringValue) {{
								return trim(stringValue).length === 0;
							}}
							return true;
						}}

						// Removes leading and trailing whitespace from a string.
						function trim(stringValue) {{
							return stringValue.replace(/^\s*([\S\s]*?)\s*$/, '$1');
						}}
		            </script>
	            </head>
	            <body>
		            <form method='post' id='form1' onsubmit='return btnSubmit_Click();'>
			            <div class='subject'>
							<!-- Subject -->
							<table>
								<tr>
									<td style='white-space: nowrap;'>{0}</td>
									<td style='width: 100%;'>
										<input type='text' id='txtSubject' name='txtSubject' onblur='validateRequired(this);' maxlength='{4}' value='{1}'>
									</td>
								</tr>
							</table>
			            </div>
			            <div>
							<!-- Body -->
				            <textarea id='txtBody' name='txtBody' onblur='validateRequired(this);' onkeyup='truncateInput(this, {5});'>{2}</textarea>
			            </div>
			            <div class='buttonContainer'>
							<!-- Submit -->
				            <input type='button' id='btnSubmit' value='{3}' onclick='btnSubmit_Click();'>
							<!-- Cancel -->
				            <input type='button' id='btnCancel' value='{6}' onclick='btnCancel_Click();'>
			            </div>
                    </form>
                </body>
            </html>";

      #endregion

      /// <summary>
      /// Typed view over the raw task configuration: the subject and body masks are read on each
      /// access and throw TaskTypeConfigurationException when their keys are missing, while the
      /// flags are read once in the constructor.
      /// </summary>
      private class Configuration
      {
         #region Fields
         private  Meldanix.Workflow.Tasks.ITaskConfiguration _config;
         #endregion

         #region Flags values
         // Configuration flags are now read from the task configuration
         private long lFlags;
         #endregion

         #region Constructors/Virtual Methods
         public Configuration(Meldanix.Workflow.Tasks.ITaskConfiguration config)
         {
            _config = config;
            // Reads the Flags value once; IsPostDisplayedForEdit tests it against
            // PostDisplayedForEdit.
            config.TryGetValue("Flags", out lFlags);
         }
         #endregion

         #region Properties
         public string Subject
         {
            get
            {
               string text = string.Empty;
               if (_config.TryGetValue("SubjectProperty", out text))
               {
                  return text;
               }
               else
               {
                  throw new Meldanix.Workflow.Tasks.TaskTypeConfigurationException("No subject was configured");
               }
            }
         }

         public string Body
         {
            get
            {
               string text = string.Empty;
               if (_config.TryGetValue("BodyProperty", out text))
               {
                  return text;
               }
               else
               {
                  throw new Meldanix.Workflow.Tasks.TaskTypeConfigurationException("No body was configured.");
               }
            }
         }

         public bool IsPostDisplayedForEdit { get { return FlagUtility.IsFlagSet(lFlags, ActionFlags.PostDisplayedForEdit); } }
         /// <summary>
         /// Fixed limits of 200 and 4096 are used both to clip expanded text and as the form's
         /// maxlength and truncateInput bounds.
         /// </summary>
         public int SubjectMaxLength { get { return 200; } }
         public int BodyMaxLength { get { return 4096; } }
         #endregion
      }
   }
}
