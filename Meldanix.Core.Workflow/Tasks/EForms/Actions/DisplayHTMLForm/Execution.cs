using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Forms;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Core.HTML;
using Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.DisplayHTMLForm;
using Meldanix.Keywords;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.Options;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;
using Microsoft.Extensions.Options;

namespace Meldanix.Core.Workflow.Tasks.EForms.Actions.DisplayHTMLForm
{
	using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.DisplayHTMLForm.Configuration;
	using WorkflowUtils = Meldanix.Workflow.Core.WorkflowUtils;

	internal class Execution : ExecutionBase<Configuration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly IPropertyBagService _propertyBagService;
		private readonly IUserFormProvider _userFormProvider;
		private readonly IHTMLBuilderService _htmlBuilder;
		private readonly IOptions<WorkflowOptions> _workflowOptions;

		public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, IUserFormProvider userFormProvider, IHTMLBuilderService htmlBuilder, IOptions<WorkflowOptions> workflowOptions)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
			Guard.VerifyArgumentNotNull(userFormProvider, nameof(userFormProvider));
			Guard.VerifyArgumentNotNull(htmlBuilder, nameof(htmlBuilder));
			Guard.VerifyArgumentNotNull(workflowOptions, nameof(workflowOptions));
			this._taskExecutionUtils = taskExecutionUtils;
			this._propertyBagService = propertyBagService;
			this._userFormProvider = userFormProvider;
			this._htmlBuilder = htmlBuilder;
			this._workflowOptions = workflowOptions;
		}

		public override ExecutionResult Execute(Meldanix.ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			Session session = (Session)sessionIn;
			var retVal = ExecutionResult.None;

			// Every task can either be based on the parent or have a related configuration, so handle that first
			if (configuration.RelatedConfiguration == null)
			{
				// Check to see if their session has permission to remove keywords on the content item
				// If they don't then gracefully skip the action instead of throwing an exception.
				if (!this._taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
					retVal = InternalExecute(session, item, item, configuration, configuration.PropertyBagType, args);
			}
			else
			{
				IRelatedWorkItemResults relatedItems = null;
				try
				{
					// Status starts as Failure so that an exception, or an empty related-item set,
					// leaves the step marked failed; InternalResume sets it later.
					args.LastExecutionStatus = LastExecutionStatus.Failure;
					relatedItems = this._taskExecutionUtils.WorkItems.GetRelatedItems(session, item,
						false, args, configuration.RelatedConfiguration);

					// Only the first related item is shown now; each later one is started from
					// Resume after the previous form is submitted, one form per suspension.
					if (relatedItems.MoveNext())
					{//Only handle the split again, others will be subseqently executed
						retVal = InternalExecute(session, item, relatedItems.Current, configuration, configuration.PropertyBagType, args);

						if (retVal.Type == ExecutionResultType.SuspendedTask)
							((DisplayFormSuspendedTask)retVal.SuspendedTask).RelatedItems = relatedItems;
					}
				}
				finally
				{
					// The enumerator is disposed here only when no suspended task took it over; on
					// an exception retVal is still None, so it is disposed then too.
					if (retVal.Type != ExecutionResultType.SuspendedTask && relatedItems != null)
						relatedItems.Dispose();
				}
			}
			return retVal;
		}

		public override ExecutionResult Resume(Meldanix.ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTaskIn)
		{
			Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			Guard.VerifyArgumentNotNull(resumedTaskIn, nameof(resumedTaskIn));
			var session = (Session)sessionIn;
			var resumeTask = (DisplayFormSuspendedTask)resumedTaskIn;

			var retVal = ExecutionResult.None;
			// Every task can either be based on the parent or have a related configuration, so handle that first
			IWorkItem workItem = (configuration.RelatedConfiguration == null) ?
				item : resumeTask.RelatedItems.Current;
			retVal = this.InternalResume(session, workItem, configuration, resumeTask, configuration, args);

			// A form that suspends again keeps the same enumerator so later items are still
			// reachable.
			if (retVal.Type == ExecutionResultType.SuspendedTask)
				((DisplayFormSuspendedTask)retVal.SuspendedTask).RelatedItems = resumeTask.RelatedItems;
			else if (retVal.Type == ExecutionResultType.Break)
			{
				// Break ends the whole run, so the remaining related items are dropped and the
				// enumerator is released.
				if (resumeTask.RelatedItems != null)
					resumeTask.RelatedItems.Dispose();
			}
			else if (configuration.RelatedConfiguration != null)
			{
				//Related configurations, may have extra objects that need this action, if so then, set it up here and return accordingly.
				IRelatedWorkItemResults relatedItems = null;
				try
				{
					// The enumerator came from the suspended task; from here this method owns it
					// and disposes it unless a new suspended task takes it over.
					relatedItems = resumeTask.RelatedItems;
					//Done with the current one, moving to the next one
					if (relatedItems.MoveNext())
					{
						// The primary item is passed as the task owner while the next related item
						// supplies the form content.
						retVal = InternalExecute(session, item, relatedItems.Current, configuration, configuration.PropertyBagType, args);
						if (retVal.Type == ExecutionResultType.SuspendedTask)
							((DisplayFormSuspendedTask)retVal.SuspendedTask).RelatedItems = relatedItems;
					}
				}
				finally
				{
					if (retVal.Type != ExecutionResultType.SuspendedTask && relatedItems != null)
						relatedItems.Dispose();
				}
			}
			return retVal;
		}

		private ExecutionResult InternalExecute(Session session, IWorkItem primaryWorkItem, IWorkItem workItem, Configuration config,
			PropertyBagType propertyBagType, ITaskExecutionArgs args)
		{
			var retVal = ExecutionResult.None;
			var isURL = false;
			var html = string.Empty;
			KeywordTypeList keywordsOnFormForDynamicCheck = null;

			//See if we can use a custom form instead of generating one
			if (config.UserFormID > 0)
			{
				var userForm = this._userFormProvider.GetUserForm(session.DataSourceName, config.UserFormID);
				if (userForm == null)
					throw new TaskTypeConfigurationException("User form ID {0} does not exist", config.UserFormID);

				SuspendedTaskType suspendedTaskType = userForm.IsURL ? SuspendedTaskType.WebPageURL : SuspendedTaskType.HTML;
				// Check if the type of this task is supported by the client
				if (!args.IsSuspendedTaskTypeSupportedByClient(suspendedTaskType))
				{
					args.LastExecutionStatus = LastExecutionStatus.Success;
					// Allow it to not do ANYTHING in this case to keep the existing workflow rules intact
					// Definitely means that the other Rules evaluated to NO and none of these are supposed to happen.
					return ExecutionResult.None;
				}
				if (userForm.IsURL)
				{
					html = userForm.URL;
					isURL = true;
				}
				else
				{
					Stream formStream = null;
					try
					{
						using (Stream baseStream = userForm.GetStream(session))
						{
							var useUnicode = DataSourceManager.Get(session.DataSourceName).UseUnicode;
							var encoding = StreamUtils.GetEncodingForSystem(session.DataSourceName, baseStream, useUnicode ? DisplayType.HTMLFormUnicode : DisplayType.HTMLForm);

							// If this is a document, we need to replace the character constant <##DOCNUM##>
							// with the document number for each portion of the stream as early as possible
							if (workItem.WorkItemType == WorkItemType.Document)
							{
								// The replaced stream is a new stream, so the base stream is
								// disposed here and formStream takes its place; otherwise the base
								// stream itself is used and disposed once in the finally block.
								formStream = WorkflowUtils.ReplaceDocumentNumTag((Document)this._taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(workItem), baseStream, encoding);
								baseStream.Dispose();
							}
							else
								formStream = baseStream;

							// Both stay null unless filling is configured, so the renderer gets no
							// values and the form shows empty.
							IKeywordContainer keywordContainer = null;
							IDictionary<string, object> workflowPropertyDictionary = null;
							if (config.FillFormWithKeywordValues)
							{
								keywordContainer = workItem as IKeywordContainer;
								var propertyBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, propertyBagType, workItem, args);
								workflowPropertyDictionary = this._propertyBagService.CopyToDictionary(propertyBag, session, workItem);
							}

							//Keywords on form
							if (workItem is IWorkItemWithKeywords)
							{
								// The keyword types on the form are recorded before display so
								// that, on resume, values for fields added to the page later can
								// be ignored.
								if (config.CheckForDynamicKeywordFieldsAdded)
									keywordsOnFormForDynamicCheck = HTMLUtil.GetKeywordTypesForHtmlForm(session.DataSourceName, formStream, HtmlControlType.All);
							}

							//Render form with keywords, if an error occurs now, parsing of the form happens when rendering the html, this it should come back with a good html error page
							using (PageData pageData = HtmlFormRenderer.RenderWorkflowUserForm(session, keywordContainer, formStream, workflowPropertyDictionary))
							{
								// The rendered page is decoded as UTF-8 whatever encoding was
								// detected for the source stream.
								html = Encoding.UTF8.GetString(StreamUtils.CopyStreamToByteArray(pageData.Stream));
							}
						}
					}
					finally
					{
						if (formStream != null)
							formStream.Dispose();
					}
				}
			}
			else
			{
				if (workItem is IWorkItemWithKeywords)
				{
					html = GenerateAutoForm(session, workItem, config.FillFormWithKeywordValues, config, args.TaskID, args, propertyBagType);
				}
				else
					throw new InvalidOperationException($"Auto-generate form is not supported for content type: {workItem.WorkItemType}");
			}

			if (isURL)
			{
				// The document ID is added only for documents on the web platform and only when a
				// URL is present.
				if (primaryWorkItem.WorkItemType == WorkItemType.Document &&
					this._workflowOptions.Value.Platform == Platforms.Web &&
					!string.IsNullOrWhiteSpace(html))
				{
					// Appends docID with the right separator: "form.aspx" gives
					// "form.aspx?docID=5", "form.aspx?" gives "form.aspx?docID=5", and
					// "form.aspx?a=1" gives "form.aspx?a=1&docID=5".
					if (html.Contains("?"))
					{
						if (html.LastIndexOf('?') == (html.Length - 1))
							html = string.Format("{0}docID={1}", html, primaryWorkItem.ID);
						else
							html = string.Format("{0}&docID={1}", html, primaryWorkItem.ID);
					}
					else
						html = string.Format("{0}?docID={1}", html, primaryWorkItem.ID);
				}
				retVal = new ExecutionResult(new DisplayFormURLSuspendedTask(primaryWorkItem) { URL = html, FormWorkItem = workItem });
			}
			else
			{
				var displayFormSuspendedTask = new DisplayFormSuspendedTask(primaryWorkItem) { HTML = html, FormWorkItem = workItem };
				// The list is attached only when it was collected; a null list turns the
				// dynamic-field filter off on resume.
				if (workItem is IWorkItemWithKeywords && config.CheckForDynamicKeywordFieldsAdded &&
					keywordsOnFormForDynamicCheck != null)
					displayFormSuspendedTask.KeywordTypesOnFormBeforeDisplay = keywordsOnFormForDynamicCheck;
				retVal = new ExecutionResult(displayFormSuspendedTask);
			}
			return retVal;
		}

		private ExecutionResult InternalResume(Session session, IWorkItem content, Configuration configuration,
			DisplayFormSuspendedTask resumeTask, Configuration config, ITaskExecutionArgs args)
		{
			var retVal = ExecutionResult.None;

			if (resumeTask.Result == SuspendedTaskResult.Success)
			{
				//First update Keyword record with the response items
				if (content is IWorkItemWithKeywords)
				{
					var fillFormWithRecords = config.FillFormWithKeywordValues;
					var displayFormSuspendedTask = resumeTask;
					//Go through all of the keywords on the records and set them to blank, unless they are masked
					if (fillFormWithRecords && config.UserFormID > 0)
					{
						// If we were able to fill in the values from the web page keywords, then blank out
						// all keywords on the content item not masked, then merge back in
						var userForm = this._userFormProvider.GetUserForm(session.DataSourceName, config.UserFormID);
						// URL forms are not rendered by this code, so their fields are never known
						// and nothing is blanked.
						fillFormWithRecords = fillFormWithRecords && !userForm.IsURL;
						if (fillFormWithRecords)
						{
							var allKeywordsOnForm = new KeywordTypeList();

							using (var formStream = userForm.GetStream(session))
							{

								// Only input controls count here, and fields masked for this
								// session are left out so hidden values are not wiped.
								foreach (KeywordType keywordType in HTMLUtil.GetKeywordTypesForHtmlForm(session.DataSourceName, formStream, HtmlControlType.Input))
								{
									if (keywordType != null && !((IWorkItemWithKeywords)content).KeywordTypeContainer.IsKeywordTypeSecurityMaskedForSession(session, keywordType))
										allKeywordsOnForm.Add(keywordType);
								}
							}

							KeywordRecordUtility.SetKeywordsToBlankInRecordList(((IWorkItemWithKeywords)content).KeywordRecords, allKeywordsOnForm);
						}
					}

					// Remove the security masked keywords
					var keywordsToDelete = new KeywordList();
					foreach (Meldanix.Common.Core.Keywords.KeywordRecord record in resumeTask.KeywordRecords)
					{
						foreach (Meldanix.Common.Core.Keywords.Keyword keyword in record.Keywords)
						{
							// Masked keyword values are dropped even when posted, so a user cannot
							// write a field they may not see.
							if (((IWorkItemWithKeywords)content).KeywordTypeContainer.IsKeywordTypeSecurityMaskedForSession(session, keyword.KeywordType) ||
								// If we are checking for dynamic fields, ignore data collected from fields that weren't on form before display
								(config.CheckForDynamicKeywordFieldsAdded && displayFormSuspendedTask != null &&
								displayFormSuspendedTask.KeywordTypesOnFormBeforeDisplay != null &&
								displayFormSuspendedTask.KeywordTypesOnFormBeforeDisplay.Find(keyword.KeywordType.ID) == null &&
								// URL forms do not generate custom html to enable this checking, so skip it for this condition.
								!(displayFormSuspendedTask is DisplayFormURLSuspendedTask)
								))
							{
								keywordsToDelete.Add(keyword);
							}
						}
						// Remove from the record those keywords we don't want to add/merge back in
						if (keywordsToDelete.Count > 0)
						{
							foreach (Meldanix.Common.Core.Keywords.Keyword keyword in keywordsToDelete)
								record.RemoveKeyword(keyword);
						}
					}

					//Now copy into the content item and store
					ExecutionUtils.CopyKeywordRecords(new KeywordRecordList(resumeTask.KeywordRecords.Cast<Meldanix.Common.Core.Keywords.KeywordRecord>()), content, fillFormWithRecords, session);
					// The item is stored only for content with keywords; property bag updates
					// below do not depend on it.
					WorkflowServerUtils.StoreDocument(session, content, StorageType.Database, StorageOptions.None, true);
				}
				UpdateWorkflowPropertyBag(session, resumeTask, configuration.PropertyBagType, args, content, config.FillFormWithKeywordValues);
				// Mark execution results as good
				args.LastExecutionStatus = LastExecutionStatus.Success;
			}
			else
			{
				// Mark execution results as failure
				if (configuration.RelatedConfiguration != null)
					args.LastExecutionStatus = LastExecutionStatus.Success;
				else
					args.LastExecutionStatus = LastExecutionStatus.Failure;
			}

			// Break stops all further workflow processing; other non-success results return None.
			if (resumeTask.Result == SuspendedTaskResult.Break)
				retVal = ExecutionResult.BreakAll;
			return retVal;
		}

		private string GenerateAutoForm(Session session, IWorkItem workItem, bool fillInValues, Configuration config, long actionID, ITaskExecutionArgs args, PropertyBagType propertyBagType)
		{
			var localizedInstructions = LocalizedConfigItem.GetLocalizedInstructions(session.DataSourceName, Meldanix.ConfigurationItemType.EFormsStepAction, actionID);
			// A translated instruction text, when one exists, takes the place of the configured
			// text.
			string instructions = localizedInstructions == null ? config.Instructions : localizedInstructions.TranslatedValue;
			bool includeCancel = config.IncludeCancelButton;
			var propertyBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(session, propertyBagType, workItem, args);
			return this._htmlBuilder.CreateInputHtmlForm(session, instructions, workItem, config.AutoGenerateFormFields, fillInValues, includeCancel, propertyBag);
		}

		private void UpdateWorkflowPropertyBag(Session session, DisplayFormSuspendedTask displayFormSuspendedTask, PropertyBagType propertyBagType, ITaskExecutionArgs args, IWorkItem content, bool valuesWereDisplayed)
		{
			Dictionary<string, object> propertiesPosted = GetWorkflowPropertyValues(session, displayFormSuspendedTask);
			if (propertiesPosted.Count > 0)
			{
				var propertyBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, propertyBagType, content, args);
				foreach (KeyValuePair<string, object> workflowProperty in propertiesPosted)
				{
					// If it wasn't shown, and it is null, we don't care about it
					if (valuesWereDisplayed || workflowProperty.Value != null)
						this._propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, workflowProperty.Key, workflowProperty.Value);
				}
			}
		}

		public Dictionary<string, object> GetWorkflowPropertyValues(Session session, DisplayFormSuspendedTask resumeTask)
		{
			// Property names are matched without regard to case under the current culture, so
			// postings differing only in case merge into one entry.
			var retVal = new Dictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);
			var postData = PostData.FromNameValueCollection(resumeTask.PostData.FormFields);
			// With no posted data the result is an empty dictionary, and the caller then changes
			// no properties.
			if (!postData.IsEmpty)
				HTMLServices.GetPropertiesFromPostData(postData, retVal);
			return retVal;
		}
	}
}
