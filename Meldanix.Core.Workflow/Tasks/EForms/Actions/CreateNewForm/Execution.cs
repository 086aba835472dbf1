/*
 * Runs a workflow action that creates an electronic form document of a configured or looked-up
 * document type, optionally shows it to the user, and finishes the work when the client resumes
 * the action. Execute resolves the form type and gathers keyword records in a fixed order:
 * inherited, document handle, auto-increment, configured, then HTML defaults. It then either
 * returns a create-form suspended task carrying rendered HTML, with nothing stored yet, or stores
 * the form at once and may return a display suspended task. Resume dispatches on the returned
 * task, and lifecycle input started by a submitted form is wrapped in a container and resumed
 * again. args.LastExecutionStatus starts as Failed and becomes Succeeded only on paths that return
 * no further suspended task.
 */
#pragma warning disable 618
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Forms;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.HTML;
using Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.CreateEForm;
using Meldanix.Keywords;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.Security;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Internal;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Workflow.Core.TaskExecution.SuspendedTasks;
using Guard = Meldanix.Common.Guard;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using CreateEFormSuspendedTask = Meldanix.Workflow.SuspendedTasks.CreateEFormSuspendedTask;
using WorkflowUtils = Meldanix.Workflow.Core.WorkflowUtils;
using SuspendedTaskContainer = Meldanix.Workflow.SuspendedTasks.SuspendedTaskContainer;

namespace Meldanix.Core.Workflow.Tasks.EForms.Actions.CreateNewForm
{
	/// <summary>
	/// Create New Form task execution
	/// </summary>
	internal class Execution : ExecutionBase<Configuration.EForms.Actions.CreateEForm.Configuration, IWorkItem>
	{
		#region Private Members
		
		/// <summary>
		/// Keyword type ID used in both directions: on the new form it holds the primary document's
		/// ID, and on the primary document it holds the new form's ID. Each use first checks that
		/// the relevant document type carries this keyword type.
		/// </summary>
		private const long DocumentHandleKeywordTypeID = 19;

		/// <summary>
		/// Gives access to property bags, work item conversion and keyword copy helpers; every
		/// execute and resume path reads the property bag through it.
		/// </summary>
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		/// <summary>
		/// Used to turn property bag values into keywords and to resume suspended task containers.
		/// </summary>
		private readonly ILegacyWorkflow _legacyWorkflow;
		/// <summary>
		/// Used only after a displayed form is submitted, to add the form to lifecycles.
		/// </summary>
		private readonly IWorkflowService _workflowService;

		#endregion Private Members

		#region Public Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="Execution"/> class.
		/// </summary>
		/// <param name="taskExecutionUtils">The task execution utils.</param>
		/// <param name="legacyWorkflow">The legacy workflow.</param>
		/// <param name="workflowService">The workflow service.</param>
		public Execution(ITaskExecutionUtils taskExecutionUtils, ILegacyWorkflow legacyWorkflow, IWorkflowService workflowService)
		{
			// All three dependencies are required; the resume paths call each of them, so a null
			// one is rejected here rather than at first use.
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));
			Guard.VerifyArgumentNotNull(workflowService, nameof(workflowService));

			_taskExecutionUtils = taskExecutionUtils;
			_legacyWorkflow = legacyWorkflow;
			_workflowService = workflowService;
		}
		#endregion Public Constructors

		#region ITask Implementation
		/// <summary>
		/// Perform a Create/Display E-Form action on a work item in a workflow
		/// </summary>
		/// <param name="sessionIn">Session to be used</param>
		/// <param name="item">The item in the workflow being worked on</param>
		/// <param name="queue">The workflow queue the work item is in</param>
		/// <param name="configuration">The task configuration object</param>
		/// <param name="args">The task execution arguments (auxillary data)</param>
		/// <returns></returns>
		public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration.EForms.Actions.CreateEForm.Configuration configuration, ITaskExecutionArgs args)
		{
			// The queue argument is not checked because it is not read anywhere in this method.
			Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			// The cast assumes the concrete session type; the storage, security override and data
			// source helpers below all take Session rather than ISession.
			Session session = (Session)sessionIn;

			// The property bag is fetched once and shared by form type lookup, configured keywords
			// and the document handle property.
			Meldanix.Workflow.PropertyBags.IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(sessionIn, configuration.PropertyBagType, item, args);
			ExecutionResult result = ExecutionResult.None;
			// Pessimistic default: every early return below leaves the status as Failed unless a
			// later branch explicitly sets Succeeded.
			args.LastExecutionStatus = LastExecutionStatus.Failed;
			// A null type means no document type matched the fixed ID, keyword value or property
			// value, so the action cannot continue.
			DocumentType documentType = GetDocumentTypeFromConfig(session, configuration, item, propertyBag);
			if (documentType == null)
			{
				throw new TaskTypeConfigurationException("Invalid eform document type configured {0}", configuration.DocumentTypeID);
			}
			// True only when the form is both shown and saved on submit; in that case nothing is
			// stored now, and the form is created later from what the client posts back.
			bool createEformOnWFInput = configuration.DisplayFormForInput && configuration.SaveOnSubmit;
			bool displayFormOnWFInput = configuration.DisplayFormForInput && !configuration.SaveOnSubmit && configuration.InitiateWorkflowOnSubmit
				|| configuration.DisplayFormForInput && configuration.SaveOnSubmit;

			// When the action must show UI, the client has to support the needed suspended task
			// types. With DisplayFormForInput and SaveOnSubmit both set, CreateEForm and
			// DisplayEForm must both be supported. Otherwise the method returns None and leaves
			// the status as Failed.
			if ((createEformOnWFInput && !args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.CreateEForm))
				|| (configuration.DisplayFormForInput && !args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.DisplayEForm)))
			{
				args.WorkflowTrace.Write("Cannot create eform type [{0}] {1} as the action cannot display any UI", documentType.ID, documentType.Name);
				return result;
			}

			// Keywords are gathered before either branch, so the rendered HTML of a create task
			// and a directly stored form start from the same record list.
			KeywordRecordList inheritedKeywordList = GetInheritedKeywordRecordList(session, item, documentType, propertyBag, configuration, args);

			if (createEformOnWFInput)
			{
				// Example: DisplayFormForInput=true and SaveOnSubmit=true gives
				// createEformOnWFInput=true, so this returns a CreateEForm suspended task and
				// Resume later stores the document.
				result = GetCreateEformSuspendedTask(session, item, documentType, inheritedKeywordList);
			}
			else //Display or Create only
			{
				bool success = true;
				// The data source's Unicode setting picks UTF-8 or the platform default encoding
				// for the generated form data; the same choice is made wherever form data is built
				// in this class.
				Encoding dataEncoding = DataSourceManager.Get(session.DataSourceName).UseUnicode ? Encoding.UTF8 : Encoding.Default;
				PostData postData = HTMLServices.CreateFormDiskgroupData(session, documentType, inheritedKeywordList, dataEncoding);
				// Empty form data is replaced by a single dummy field with an empty value, so the
				// page data built from it always has at least one field.
				if (postData.IsEmpty)
				{
					postData = new PostData();
					postData.Add("OBDummy", String.Empty);
				}

				// InitiateWorkflowOnSubmit is passed as skipWorkflow. When workflow is meant to
				// start on submit, storing now skips it, and ResumeAction_DisplayEForm adds the
				// form to lifecycles after submission instead.
				Document eFormDocument = CreateEFormDocument(session, postData, documentType, inheritedKeywordList, configuration.InitiateWorkflowOnSubmit);
				// The handle is only written back when the work item is a document and keywords
				// may be edited. A false return makes success false, which keeps the status Failed
				// when no form is displayed.
				if (configuration.FillDocumentHandle && item.WorkItemType == WorkItemType.Document && !args.IsKeywordsReadOnly)
				{
					Document primaryDocument = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
					success = ApplyDocumentHandleKwToPrimaryDocument(session, eFormDocument, primaryDocument, args.WorkflowTrace);
				}
				if (!createEformOnWFInput && configuration.CopyDocHandleToProperty)
				{
					// The new form's document ID is stored under the configured property name, so
					// later actions in the workflow can find the form.
					propertyBag.Set(configuration.DocHandlePropertyName, eFormDocument.ID);
				}
				if (configuration.DisplayFormForInput)
				{
					// The display task carries the stored form and a security clearance built for
					// it, so the client can open the form for input; completion is handled in
					// ResumeAction_DisplayEForm.
					result = new ExecutionResult(new DisplayElectronicFormSuspendedTask(item)
					{
						EForm = eFormDocument,
						SecurityClearances = WorkflowSecurityClearance.For(session, eFormDocument, true).CreateUnmanagedClearance().AsSerializable().AsEnumerable()
					});
				}
				else if (success)
				{
					// create eform, and goto next ssignment 
					args.LastExecutionStatus = LastExecutionStatus.Succeeded;
				}
			}

			return result;
		}
		/// <summary>
		/// Resume a task that was suspended by a previous execution of this action on a work item in a workflow
		/// </summary>
		/// <param name="sessionIn">Session to be used</param>
		/// <param name="item">The item in the workflow being worked on</param>
		/// <param name="queue">The workflow queue the work item is in</param>
		/// <param name="configuration">The task configuration object</param>
		/// <param name="args">The task execution arguments (auxillary data)</param>
		/// <param name="resumedTask"></param>
		/// <returns></returns>
		public override ExecutionResult Resume(ISession sessionIn, IWorkItem item, IQueue queue, Configuration.EForms.Actions.CreateEForm.Configuration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
		{
			// The same checks as Execute, plus the resumed task, which selects the branch below.
			Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

			Session session = (Session)sessionIn;

			ExecutionResult result = ExecutionResult.None;
			// Starts true so that only the create path, through
			// ApplyDocumentHandleKwToPrimaryDocument, can turn a successful resume into Failed.
			bool addedKeywords = true;
			// A container carries the lifecycle input that a submitted form started; it is resumed
			// through the display handler until no input is left.
			if (resumedTask is SuspendedTaskContainer)
			{
				// A container reports no Success or Abort result of its own, so status is
				// Succeeded as soon as no further task comes back; otherwise the returned
				// container is resumed again later.
				result = ResumeAction_DisplayEForm(session, item, resumedTask, configuration.PropertyBagType, args, configuration);
				if (result == ExecutionResult.None)
				{
					args.LastExecutionStatus = LastExecutionStatus.Succeeded;
				}
				return result;
			}
			// DisplayEForm and CreateEForm tasks are the only kinds this action returns besides
			// containers; any other type is treated as an error.
			switch (resumedTask.Type)
			{
				case SuspendedTaskType.DisplayEForm:
					result = ResumeAction_DisplayEForm(session, item, resumedTask, configuration.PropertyBagType, args, configuration);
					break;
				case SuspendedTaskType.CreateEForm:
					CreateEFormSuspendedTask resumeTask = (CreateEFormSuspendedTask)resumedTask;
					result = ResumeAction_CreateEForm(session, item, resumeTask, configuration.PropertyBagType, args, configuration, out addedKeywords);
					break;
				default:
					throw new InvalidOperationException("Unexpected suspended task type");
			}

			SuspendedTaskResult resumeResult;
			// Reads the client's outcome from whichever concrete task type came back; it decides
			// both the status and whether the workflow is aborted.
			if (resumedTask is CreateEFormSuspendedTask)
			{
				resumeResult = ((CreateEFormSuspendedTask)resumedTask).Result;
			}
			else if (resumedTask is DisplayElectronicFormSuspendedTask)
			{
				resumeResult = ((DisplayElectronicFormSuspendedTask)resumedTask).Result;
			}
			else
			{
				throw new InvalidOperationException("Unexpected suspended task type");
			}

			// Status is only settled when no further suspended task is pending. Example: Success
			// with addedKeywords=false, because the primary document type lacks the handle
			// keyword, still gives Failed.
			if (result == ExecutionResult.None)
			{
				if (resumeResult == SuspendedTaskResult.Success && addedKeywords)
				{
					args.LastExecutionStatus = LastExecutionStatus.Succeeded;
				}
				else
				{
					args.LastExecutionStatus = LastExecutionStatus.Failed;
				}
			}

			// An aborted task ends the whole run with BreakAll whatever result the handlers
			// produced; otherwise their result, None or a new container, is passed on.
			return resumeResult == SuspendedTaskResult.Abort
				? ExecutionResult.BreakAll
				: result;
		}

		#endregion ITask Implementation

		/// <summary>
		/// Stores a new form document from the given form data and keyword records; skipWorkflow
		/// keeps the stored document out of workflow so the caller can add it explicitly.
		/// </summary>
		private Document CreateEFormDocument(Session session, PostData postData, DocumentType eformDocType, KeywordRecordList inheritedKW, bool skipWorkflow)
		{
			Guard.VerifyArgumentNotNull(postData, nameof(postData));
			Guard.VerifyArgumentNotNull(eformDocType, nameof(eformDocType));

			// Storage properties are filled in one place so both Execute and
			// ResumeAction_CreateEForm store forms the same way.
			DocumentStorageProperties sp = new DocumentStorageProperties();

			// SaveOBTrans is always set; SkipWorkflow is added only on request.
			sp.StorageOptions |= StorageOptions.SaveOBTrans;
			if (skipWorkflow)
			{
				sp.StorageOptions |= StorageOptions.SkipWorkflow;
			}

			sp.DocumentProperties.DocumentType = eformDocType;
			sp.SystemProperties.FileType = eformDocType.FileType;
			// Only document types whose file type does not display as an electronic form are
			// switched to the crform file type; matching types keep their own file type.
			if (eformDocType.FileType.DisplayType != DisplayType.EForm && eformDocType.FileType.DisplayType != DisplayType.OnBase5EForm)
			{
				//Since most of the code that uses OB Smart Forms looks at the crform file type, if the file type is wrong it still works
				//A crform has filetype id 24
				sp.SystemProperties.FileType = FileType.FromID(session.DataSourceName, FileTypes.CrformExtensionID);
			}
			// The gathered records go in as the new document's keywords.
			sp.KeywordProperties.KeywordRecords = inheritedKW;

			Document result;
			// The page data is disposed as soon as the store call returns, whether or not it
			// succeeds.
			using (PageData pd = postData.CreatePageData(session.DataSourceName))
			{
				// The create privilege check on the document type is overridden only for the
				// duration of this using block, so a workflow user can create the form without
				// that privilege.
				using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Create))
				{
					//StoreNewDocument already adds the keyword records
					result = new StorageProvider(session).StoreNewDocument(pd, sp);
				}
			}
			return result;
		}

		/// <summary>
		/// Builds the form's initial keyword records. Order matters: later steps see what earlier
		/// ones added, and HTML defaults come last so they only fill types that are still blank.
		/// </summary>
		private KeywordRecordList GetInheritedKeywordRecordList(Session session, IWorkItem primaryContent, DocumentType eformDocumentType, Meldanix.Workflow.PropertyBags.IPropertyBag propertyBag, Configuration.EForms.Actions.CreateEForm.Configuration configuration, ITaskExecutionArgs args)
		{
			// For a non-document work item this empty list is the starting point, because
			// inheritance and the handle keyword need a source document.
			KeywordRecordList result = new KeywordRecordList();

			if (primaryContent.WorkItemType == WorkItemType.Document)
			{
				//Inherit the keywords from the source doc
				if (configuration.InheritKeywords)
				{
					// The list is replaced by the records collected on a scratch document of the
					// form type, and the steps below add to that returned list.
					result = InheritedKeywordRecords(session, args, (Document)primaryContent, eformDocumentType, configuration, result);
				}
				//Provide the document handle in a keyword
				if (configuration.FillDocumentHandle)
				{
					// The handle keyword is only added when the form type carries that keyword
					// type; see AddDocumentHandleKeyword.
					AddDocumentHandleKeyword(session, (Document)primaryContent, eformDocumentType, result);
				}
			}

			//Add any required auto keywords
			foreach (KeywordType kt in eformDocumentType.KeywordTypes)
			{
				// Each auto-increment keyword type on the form type gets its next value here on
				// every execution, before any configured or default values are added.
				if (kt.IsAutoIncrement)
				{
					Keyword keyword = AutoIncrementKeywordManager.GetNextKeyword(session, kt);

					ActionKeywordUtility.AddKeywordToKeyRecordCollection(session, eformDocumentType, result, keyword, false);
				}
			}

			// Configured keywords are added after inherited and auto values, through the same
			// helper.
			AddCreateNewFormKeywords(session, eformDocumentType, args.WorkflowTrace, propertyBag, configuration, result);

			// Runs last on purpose: IsDefaultValueToBeInserted rejects a default when a non-blank
			// value of that type is already present.
			AddDefaultValuesFromHtml(session, eformDocumentType, result);

			return result;
		}

		/// <summary>
		/// Extracts any default keyword values defined in the eform HTML and adds these to the keyword records
		/// </summary>
		/// <param name="session"></param>
		/// <param name="eformDocumentType"></param>
		/// <param name="resultList"></param>
		private void AddDefaultValuesFromHtml(Session session, DocumentType eformDocumentType, KeywordRecordList resultList)
		{
			// Same encoding choice as in Execute, based on the data source's Unicode setting.
			Encoding dataEncoding = DataSourceManager.Get(session.DataSourceName).UseUnicode ? Encoding.UTF8 : Encoding.Default;

			PostData htmlDefaultKeywords = HTMLServices.CreateFormKeyDefaultData(session, eformDocumentType, dataEncoding);

			if (!htmlDefaultKeywords.IsEmpty)
			{
				// Defaults are turned into keywords and then handled one keyword type at a time.
				KeywordList formKeywords = Meldanix.Common.Core.Forms.HTMLUtil.GetKeywordsFromPostData(session, htmlDefaultKeywords);

				// Each pass takes the first keyword, decides once whether its type may receive
				// defaults, then removes that keyword and every other keyword of the same type.
				// The list shrinks on each pass, so the loop ends.
				while (formKeywords.Count > 0)
				{
					Keyword keyword = formKeywords[0];

					// Validity is checked before anything of this type is added; checking again
					// after the first add would reject the remaining values of the same type.
					bool htmlKeywordIsValid = IsDefaultValueToBeInserted(eformDocumentType, resultList, keyword.KeywordType);

					if (htmlKeywordIsValid)
					{
						//Default keyword values will always be overwritten
						ActionKeywordUtility.AddKeywordToKeyRecordCollection(session, eformDocumentType, resultList, keyword, false);
					}

					formKeywords.RemoveAt(0);

					// Add all other default keywords of the same keyword type
					for (int i = formKeywords.Count - 1; i >= 0; i--)
					{
						Keyword keywordOther = formKeywords[i];
						if (keywordOther.KeywordType.ID == keyword.KeywordType.ID)
						{
							if (htmlKeywordIsValid)
							{
								//Default keyword values will always be overwritten
								ActionKeywordUtility.AddKeywordToKeyRecordCollection(session, eformDocumentType, resultList, keywordOther, false);
							}
							formKeywords.RemoveAt(i);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds keyword values that are specified in the action configuration.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="eformDocumentType"></param>
		/// <param name="trace"></param>
		/// <param name="propertyBag"></param>
		/// <param name="configuration"></param>
		/// <param name="resultList"></param>
		private void AddCreateNewFormKeywords(Session session, DocumentType eformDocumentType, IWorkflowTrace trace, Meldanix.Workflow.PropertyBags.IPropertyBag propertyBag, Configuration.EForms.Actions.CreateEForm.Configuration configuration, KeywordRecordList resultList)
		{
			//Add the keywords that are specified in the action config
			KeywordTypeList allKws = KeywordType.GetKeywordTypes(session.DataSourceName);
			// Each configured entry is resolved against every keyword type in the data source; an
			// entry whose ID is not found is skipped without a trace message.
			foreach(CreateFormKeywordInfo info in configuration.CreateFormWithKeywords)
			{
				KeywordType kt = allKws.Find(info.KeywordTypeID.DatabaseID);
				if (kt != null)
				{
					List<Keyword> keywordsToAdd = new List<Keyword>();
					// Date and DateTime types are handled apart because their literal values are
					// parsed with fixed database formats rather than set as normalized strings.
					if (kt.DataType == KeywordDataType.Date ||
						kt.DataType == KeywordDataType.DateTime)
					{
						if (info.ValueSource == KeywordValueSource.Property)
						{
							object propertyValue = null;

							// A missing or null property skips this configured entry entirely and
							// moves on to the next one.
							if (!propertyBag.TryGetValue(info.KeywordValue, out propertyValue) || propertyValue == null)
								continue;

							// An array property yields one keyword per element, so a multi-valued
							// property becomes several keywords of the same type; an empty array
							// adds nothing.
							if (propertyValue.GetType().IsArray)
							{
								Array arrayValue = (Array)propertyValue;

								if (arrayValue.Length > 0)
								{
									foreach (object o in arrayValue)
									{
										// The legacy workflow converts the raw property value into
										// a keyword of this type; a null result means the value
										// could not be converted and is only traced.
										Keyword kw = (Keyword)_legacyWorkflow.WFUtility_CreateKeywordFromWFPropertyObjectValue(
															session,
															trace,
															kt,
															o);

										if (kw != null)
											keywordsToAdd.Add(kw);
										else
											trace.Write("Property {0} does not have valid value: {1}", info.KeywordValue, o.ToString());
									}
								}
							}
							else
							{
								Keyword kw = (Keyword)_legacyWorkflow.WFUtility_CreateKeywordFromWFPropertyObjectValue(
																session,
																trace,
																kt,
																propertyValue);

								if (kw != null)
									keywordsToAdd.Add(kw);
								else
									trace.Write("Property {0} does not have valid value: {1}", info.KeywordValue, propertyValue.ToString());
							}							
						}
						else
						{
							//Since Eforms do not support relative dates, we do not assume that the KeywordValue property will contain just the number of days in this case.
							//Rather it will be date as a string such as "5/16/2011 12:00:00 AM" UTC
							//NOTE: The user may have entered the string using any of SEVERAL different cultures
							//      so the specific culture that originated this string is unknown to us

							bool dateParseSucceeded = false;
							// Any value source other than Property lands here for date types, and
							// the configured string is parsed as a date.
							DateTime dt = DateTime.MinValue;

							if (kt.DataType == KeywordDataType.Date)
							{								
								// A null format provider makes TryParseExact use the current
								// culture, but the format string itself comes from the fixed
								// database date format.
								dateParseSucceeded = DateTime.TryParseExact(
															info.KeywordValue,
															DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.IECTASK_DB),
															null,
															DateTimeStyles.None,
															out dt);
							}
							else if (kt.DataType == KeywordDataType.DateTime)
							{
								// DateTime keywords use the separate database date-and-time
								// format, so a date-only string fails to parse here.
								dateParseSucceeded = DateTime.TryParseExact(
															info.KeywordValue,
															DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.IECTASK_DB_DATETIME),
															null,
															DateTimeStyles.None,
															out dt);
							}
							else
							{
								continue;
							}

							// A string that does not match the format adds nothing and writes no
							// trace.
							if (dateParseSucceeded)
							{
								Keyword kw = KeywordType.CreateKeyword(session, kt);
								kw.SetValue(dt);
								keywordsToAdd.Add(kw);
							}

						}
					}
					else
					{
						// For non-date types, a property value goes through the same conversion as
						// for dates.
						if (info.ValueSource == KeywordValueSource.Property)
						{
							object propertyValue = null;

							if (!propertyBag.TryGetValue(info.KeywordValue, out propertyValue) || propertyValue == null)
								continue;

							if (propertyValue.GetType().IsArray)
							{
								Array arrayValue = (Array)propertyValue;

								if (arrayValue.Length > 0)
								{
									foreach (object o in arrayValue)
									{
										Keyword kw = (Keyword)_legacyWorkflow.WFUtility_CreateKeywordFromWFPropertyObjectValue(
															session,
															trace,
															kt,
															o);

										if (kw != null)
											keywordsToAdd.Add(kw);
										else
											trace.Write("Property {0} does not have valid value: {1}", info.KeywordValue, o.ToString());
									}
								}
							}
							else
							{
								Keyword kw = (Keyword)_legacyWorkflow.WFUtility_CreateKeywordFromWFPropertyObjectValue(
																session,
																trace,
																kt,
																propertyValue);

								if (kw != null)
									keywordsToAdd.Add(kw);
								else
									trace.Write("Property {0} does not have valid value: {1}", info.KeywordValue, propertyValue.ToString());
							}
						}
						else if (info.ValueSource == KeywordValueSource.InvariantCultureText)
						{
							// Literal text is set through SetNormalizedString; value sources other
							// than Property and InvariantCultureText add nothing for non-date
							// types.
							Keyword kw = KeywordType.CreateKeyword(session, kt);
							
							//NOTE: Keyword.SetNormalizedString() accepts it's inputs as per the invariant culture
							kw.SetNormalizedString(info.KeywordValue);

							keywordsToAdd.Add(kw);
						}
					}

					// Keywords are gathered first and added afterwards, so an entry that yields
					// nothing leaves the result list untouched.
					foreach (Keyword keywordToAdd in keywordsToAdd)
					{
						ActionKeywordUtility.AddKeywordToKeyRecordCollection(session, eformDocumentType, resultList, keywordToAdd, false);
					}
				}
			}
		}

		/// <summary>Obtain the value of the given property as a DateTime. You can
		/// set the value using a property picker property. Example: Today()</summary>
		/// <remarks>
		/// Reproduces the functionality of the legacy class Meldanix.Action.Property.GetPropertyValueAsDateTime
		///	</remarks>
		/// <param name="propertyBag">The propertyBag from with to read the item.</param>
		/// <param name="propertyName">The name of the custom property.</param>
		/// <param name="dateTime">The DateTime.</param>
		/// <returns>True if get the date time successfuly.</returns>
		private bool TryGetPropertyValueAsDateTime(Meldanix.Workflow.PropertyBags.IPropertyBag propertyBag, string propertyName, out DateTime dateTime)
		{
			// Any exception from the property bag, such as a value that is not a DateTime, is
			// swallowed and reported as not found.
			try
			{
				if (propertyBag.TryGetValue(propertyName, out dateTime))
				{
					return true;
				}
			}
			catch (Exception) { }
			
			// On every failure path the out value is reset to DateTime.MinValue, so the caller
			// never sees a partial value.
			dateTime = DateTime.MinValue;
			return false;
		}

		/// <summary>
		/// Add the document handle keyword to the key record collection if this document type uses it
		/// </summary>
		/// <param name="session"></param>
		/// <param name="primaryDocument"></param>
		/// <param name="eformDocumentType"></param>
		/// <param name="resultList"></param>
		private void AddDocumentHandleKeyword(Session session, Document primaryDocument, DocumentType eformDocumentType, KeywordRecordList resultList)
		{
			//See if the eform has the document handle keyword
			if (WorkflowUtils.IsKeywordTypeOnDocumentType(eformDocumentType, DocumentHandleKeywordTypeID))
			{
				//Create the doc handle keyword with a value of the primary doc handle
				KeywordType kt = KeywordType.GetKeywordTypes(session.DataSourceName).Find(DocumentHandleKeywordTypeID);
				// If the keyword type is missing from the data source list, nothing is added even
				// though the form type claims it.
				if (kt != null)
				{
					Keyword kw = KeywordType.CreateKeyword(session, kt);
					// The primary document's ID is stored as a decimal, which is the type handed
					// to SetValue for this keyword.
					kw.SetValue((decimal)primaryDocument.ID);
					ActionKeywordUtility.AddKeywordToKeyRecordCollection(session, eformDocumentType, resultList, kw, false);
				}
			}
		}

		/// <summary>
		/// Copies keywords from the primary document onto a scratch, never-stored document of the
		/// form type and returns that document's records. Keywords that the form type forbids are
		/// dropped by the copy option.
		/// </summary>
		private KeywordRecordList InheritedKeywordRecords(Session session, ITaskExecutionArgs args, Document primaryDocument, DocumentType eformDocumentType, Configuration.EForms.Actions.CreateEForm.Configuration configuration, KeywordRecordList resultList)
		{
			Document copyDoc = eformDocumentType.CreateDocument(session);
			//Always use copy strategy for HTML Form to avoid concurrency error
			IKeywordRecordCopyCreationStrategy copyStrategy = new KeywordRecordCopyCreationStrategy();
			// With InheritSelectedKeywords only the configured keyword type IDs are copied;
			// otherwise every keyword the form type allows is copied.
			if (configuration.InheritSelectedKeywords)
			{
				ICoreObjectList<IKeywordType> keywordTypes = _taskExecutionUtils.Keywords.GetKeywordTypesForIDs(session.DataSourceName, configuration.SelectedKeyTypesToInherit);

				_taskExecutionUtils.Keywords.CopyKeywordsToOtherDocument(session,
					args.WorkflowTrace,
					primaryDocument,
					copyDoc,
					keywordTypes,
					CopyKeywordsOptions.DoNotCopyKeywordsForbiddenOnDestDocument,
					copyStrategy);
			}
			else
			{
				_taskExecutionUtils.Keywords.CopyAllKeywordsToOtherDocument(session,
					args.WorkflowTrace,
					primaryDocument,
					copyDoc,
					CopyKeywordsOptions.DoNotCopyKeywordsForbiddenOnDestDocument,
					copyStrategy);
			}

			// The scratch document's records become the start of the form's keyword list.
			return copyDoc.KeywordRecords;
		}

		/// <summary>
		/// Takes the document handle of the created document and adds it to the primary document as a keyword
		/// </summary>
		/// <param name="session"></param>
		/// <param name="eformDocument"></param>
		/// <param name="primaryDocument"></param>
		/// <param name="trace"></param>
		/// <returns>true if keyword successfully added to primary document</returns>
		private bool ApplyDocumentHandleKwToPrimaryDocument(Session session, Document eformDocument, Document primaryDocument, IWorkflowTrace trace)
		{
			// Stays false when the primary document's type lacks the handle keyword type or the
			// keyword type is not found, so the caller reports Failed.
			bool success = false;
			if (WorkflowUtils.IsKeywordTypeOnDocumentType(primaryDocument.DocumentType, DocumentHandleKeywordTypeID))
			{
				// Mirror of AddDocumentHandleKeyword: here the form's ID is written onto the
				// primary document.
				KeywordType kt = KeywordType.GetKeywordTypes(session.DataSourceName).Find(DocumentHandleKeywordTypeID);
				if (kt != null)
				{
					Keyword kw = KeywordType.CreateKeyword(session, kt);
					kw.SetValue((decimal)eformDocument.ID);
					// The keyword is added and the primary document is then stored as a
					// modification, so the new value is saved at once.
					success = _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, trace, primaryDocument, kw);
					// Also save the primary document with the updated keyword
					WorkflowServerUtils.StoreDocument(session, primaryDocument, StorageType.Modify, StorageOptions.Normal, true);
				}
			}

			return success;

		}

		/// <summary>
		/// Renders the form for the client without storing anything; the returned CreateEForm task
		/// carries the HTML and the keyword records that ResumeAction_CreateEForm later needs to
		/// build the document.
		/// </summary>
		private static ExecutionResult GetCreateEformSuspendedTask(Session session, IWorkItem content, DocumentType eformDocumentType, KeywordRecordList inheritedKeywordRecordList)
		{
			ExecutionResult result;

			// Viewer and admin client privileges are overridden only while the form revision is
			// loaded and rendered.
			using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.eFormAdmin | ClientPrivilege.eFormViewer))
			{
				ElectronicForm elecForm = ElectronicForm.GetElectronicFormRevision(session, eformDocumentType, 0, eformDocumentType.RevisionID, 0);

				//get the displaypage using the PostData of the inheritedKeyRecordlist, the eformDocumentType, and the electronicForm
				KeywordRecordList eformDisplayPageOutputKeyRecordList;
				// Rendering also produces the keyword records that appear on the form itself; they
				// travel with the task separately from the inherited records.
				using (PageData displayPg = HtmlFormRenderer.RenderElectronicFormTemplate(session, eformDocumentType, inheritedKeywordRecordList, elecForm, out eformDisplayPageOutputKeyRecordList))
				{
					// A null page is treated as an error and reported with the work item and form
					// type.
					if (displayPg == null)
						throw new InvalidOperationException(string.Format("Item {0} Null HTML Page for Eform Type {1}'{2}'", content.IdentificationStringLong, eformDocumentType.ID, eformDocumentType.Name));

					string outputHtml = string.Empty;

					// read page stream into byte array
					int length = Meldanix.Common.OnBaseUtility.ConvertToInt32(displayPg.Stream.Length);
					byte[] buffer = new byte[length];

					// Rewinds to the start so the read begins at the first byte, whatever position
					// rendering left the stream at.
					displayPg.Stream.Seek(0, SeekOrigin.Begin);
					displayPg.Stream.Read(buffer, 0, length);

					// get string from buffer
					outputHtml = Encoding.UTF8.GetString(buffer);

					// Only the first document-level record is handled. It is taken out, passed
					// with the form's output records to SetKeywordsToBlankInRecordList, and
					// appended back at the end of the list.
					if (inheritedKeywordRecordList != null)
					{
						KeywordRecord removeKeyRec = null;
						int removeKeyRecIndex = -1;
						for (int i = 0; i < inheritedKeywordRecordList.Count; i++)
						{
							if (inheritedKeywordRecordList[i].Type == KeywordStorageType.Document)
							{
								removeKeyRecIndex = i;
								removeKeyRec = inheritedKeywordRecordList[i];
								break;
							}
						}
						if (removeKeyRec != null)
						{
							inheritedKeywordRecordList.RemoveAt(removeKeyRecIndex);

							//update options keywords
							KeywordRecordList tempRecordList = new KeywordRecordList();
							tempRecordList.Add(removeKeyRec);
							KeywordRecordUtility.SetKeywordsToBlankInRecordList(tempRecordList, eformDisplayPageOutputKeyRecordList);

							inheritedKeywordRecordList.Add(removeKeyRec);
						}
					}

					//return the suspended task
					result = new ExecutionResult(
						new CreateEFormSuspendedTask(content)
						{
							HTML = outputHtml,
							KeywordRecordsExcludingKeywordsOnEForm = inheritedKeywordRecordList,
							KeywordsOnEForm = eformDisplayPageOutputKeyRecordList.Keywords,
							EFormDocumentType = eformDocumentType
						}
					);
				}
			}

			return result;
		}

		/// <summary>
		/// Returns false when the form type lacks the keyword type, or when a record of the
		/// matching record type already holds a non-blank value of it. Example: an inherited
		/// non-blank value of that type blocks the HTML default, while a blank one lets it through.
		/// </summary>
		private bool IsDefaultValueToBeInserted(DocumentType eformDocType, KeywordRecordList keyRecords, KeywordType keyType)
		{
			bool htmlKeywordIsValid = true;

			if (eformDocType.KeywordTypes.Find(keyType.ID) == null)
			{
				htmlKeywordIsValid = false;
			}
			else
			{
				IKeywordRecordType recType = null;

				// If no record type is found for the keyword type, the default is accepted without
				// scanning existing records.
				if (eformDocType.GetKeywordRecordTypeForKeywordType(keyType, out recType))
				{
					foreach (KeywordRecord keyRecord in keyRecords)
					{
						if (keyRecord.KeywordRecordTypeID == recType.ID)
						{
							foreach (Keyword keyword in keyRecord.Keywords)
							{
								if (keyword.KeywordType.ID == keyType.ID && !keyword.IsBlank)
								{
									htmlKeywordIsValid = false;
									break;
								}
							}
						}

						// Stops scanning records once one non-blank value has been found.
						if (!htmlKeywordIsValid)
						{
							break;
						}
					}
				}
			}

			return htmlKeywordIsValid;
		}

		/// <summary>
		/// Finishes a create task. It does nothing unless the client reported Success, and
		/// addedKeywords stays true unless writing the handle back onto the primary document fails.
		/// </summary>
		private ExecutionResult ResumeAction_CreateEForm(Session session, IWorkItem content, CreateEFormSuspendedTask resumeTask, PropertyBagType propertyBagType, ITaskExecutionArgs args, Configuration.EForms.Actions.CreateEForm.Configuration configuration, out bool addedKeywords)
		{
			ExecutionResult result = ExecutionResult.None;
			addedKeywords = true;

			// The property bag is fetched again here because resume runs in a separate call from
			// Execute.
			Meldanix.Workflow.PropertyBags.IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, propertyBagType, content, args);

			if (resumeTask.Result == SuspendedTaskResult.Success)
			{
				// The form type is resolved again from configuration and current values rather
				// than taken from the task.
				DocumentType eformDocumentType = GetDocumentTypeFromConfig(session, configuration, content, propertyBag);
				if (eformDocumentType == null)
				{
					throw new TaskTypeConfigurationException("Invalid eform document type configured {0}", configuration.DocumentTypeID);
				}

				// A new list is built from the task's records, so the RemoveAt below changes this
				// list and not the one held by the task.
				KeywordRecordList resumeKeyRecords = new KeywordRecordList(resumeTask.KeywordRecordsExcludingKeywordsOnEForm.Cast<KeywordRecord>());

				Document doc;

				StorageOptions outputStorageOptions = StorageOptions.SaveOBTrans;

				// A non-zero NewEFormID means a document was already created for this form, so it
				// is loaded and given the inherited records instead of being created again.
				if (resumeTask.NewEFormID != 0)
				{
					long newEFormID = resumeTask.NewEFormID;
					// The query security override lets the document be loaded whatever the current
					// user's document query rights.
					using (session.Security.OverrideDocumentQuerySecurityChecks())
					{
						doc = Document.FromID(session, newEFormID);
					}

					// if the eform was created by another action, just add the inherited keywords to it
					if (doc != null && resumeKeyRecords != null && resumeKeyRecords.Count > 0)
					{
						IKeywordRecordCopyCreationStrategy copyStrategy2 = new KeywordRecordCopyCreationStrategy();
						Document tempDoc = eformDocumentType.CreateDocument(session);
						tempDoc.ApplyKeywordRecords(resumeKeyRecords);
						_taskExecutionUtils.Keywords.CopyAllKeywordsToOtherDocument(session, args.WorkflowTrace, tempDoc, doc, CopyKeywordsOptions.DoNotCopyKeywordsForbiddenOnDestDocument, copyStrategy2);
						WorkflowServerUtils.StoreDocument(session, doc, StorageType.Modify, outputStorageOptions, true, true);
					}
					else if (doc == null)
					{
						string message = string.Format("Failed to find new EForm with DocID '{0}'", Convert.ToString(newEFormID));
						args.WorkflowTrace.Write(message);
						throw new TaskTypeConfigurationException(message);
					}

					// A form found by ID is added to workflow here, whether or not records were
					// copied onto it.
					DocumentListener.AddDocumentToWorkflow(session, doc);
				}
				else
				{
					//otherwise create a new eform...
					Document tempEformDoc = eformDocumentType.CreateDocument(session);

					//pop out the keyrecord with keywords that are not on the eform itself...
					KeywordRecord extractedKeyRec = null;
					if (resumeKeyRecords != null)
					{
						int removeKeyRecIndex = -1;
						for (int i = 0; i < resumeKeyRecords.Count; i++)
						{
							// Only the first document-level record is held back, matching the
							// record moved to the end in GetCreateEformSuspendedTask.
							if (resumeKeyRecords[i].Type == KeywordStorageType.Document)
							{
								removeKeyRecIndex = i;
								extractedKeyRec = resumeKeyRecords[i];
								break;
							}
						}
						if (extractedKeyRec != null)
						{
							resumeKeyRecords.RemoveAt(removeKeyRecIndex);
						}

						//add the remainder to the new eform
						tempEformDoc.ApplyKeywordRecords(resumeKeyRecords);
					}

					// The task's own keyword records are copied onto the scratch document after
					// the inherited ones.
					ExecutionUtils.CopyKeywordRecords(new KeywordRecordList(resumeTask.KeywordRecords.Cast<KeywordRecord>()), tempEformDoc, true, session);

					//now re-add the extracted keyword record to the new eform
					if (extractedKeyRec != null)
					{
						foreach (Keyword extractedKw in extractedKeyRec.Keywords)
						{
							// Only non-blank keywords from the held-back record are added, so
							// blanked values do not reach the stored form.
							if (!extractedKw.IsBlank)
							{
								tempEformDoc.AddKeyword(extractedKw);
							}
						}
					}

					PostData postData = null;
					// Form fields posted by the client take priority; without them, form data is
					// regenerated from the assembled keyword records.
					if(resumeTask.PostData != null)
					{
						postData = PostData.FromNameValueCollection(resumeTask.PostData.FormFields);
					}
					else
					{
						Encoding dataEncoding = DataSourceManager.Get(session.DataSourceName).UseUnicode ? Encoding.UTF8 : Encoding.Default;
						postData = HTMLServices.CreateFormDiskgroupData(session, eformDocumentType, tempEformDoc.KeywordRecords, dataEncoding);
					}

					// Stored with workflow skipped and then added to workflow explicitly once the
					// store has returned a document.
					doc = CreateEFormDocument(session, postData, eformDocumentType, tempEformDoc.KeywordRecords, true);

					if (doc == null)
					{
						string message = string.Format("Failed to create new EForm of type \"{0}\"[#{1}] from postdata", eformDocumentType.Name, eformDocumentType.ID);
						args.WorkflowTrace.Write(message);
						throw new TaskTypeConfigurationException(message);
					}
					else
					{
						DocumentListener.AddDocumentToWorkflow(session, doc);
					}
				}

				// Runs for both the found form and the new form, so later steps can read the
				// form's ID from the property.
				if (configuration.CopyDocHandleToProperty)
				{
					propertyBag.Set(configuration.DocHandlePropertyName, doc.ID);
				}

				// Same guard as in Execute; a false result here makes Resume report Failed.
				if (configuration.FillDocumentHandle && content.WorkItemType == WorkItemType.Document && !args.IsKeywordsReadOnly)
				{
					Document primaryDocument = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(content);
					addedKeywords = ApplyDocumentHandleKwToPrimaryDocument(session, doc, primaryDocument, args.WorkflowTrace);
				}
			}

			return result;
		}

		/// <summary>
		/// Handles a finished display task or a container. Any suspended task produced by
		/// lifecycles is wrapped in a new container, so the next Resume call returns here until
		/// nothing is left.
		/// </summary>
		private ExecutionResult ResumeAction_DisplayEForm(Session session, IWorkItem content, ISuspendedTask resumeTask, PropertyBagType propertyBagType, ITaskExecutionArgs args, Configuration.EForms.Actions.CreateEForm.Configuration configuration)
		{
			// Same property bag lookup as the create path.
			Meldanix.Workflow.PropertyBags.IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, propertyBagType, content, args);

			ISuspendedTask newSuspendTask = null;
			ExecutionResult result = ExecutionResult.None;

			if (resumeTask is SuspendedTaskContainer)
			{
				// A container is resumed through the legacy workflow; whatever it returns becomes
				// the next suspended task, or null when it is done.
				newSuspendTask = (resumeTask as SuspendedTaskContainer).Resume(_legacyWorkflow);
			}
			else
			{
				DisplayElectronicFormSuspendedTask resumeSuspendedTask = (DisplayElectronicFormSuspendedTask)resumeTask;
				IDocument formDoc = resumeSuspendedTask.EForm;
				// Unless the user aborted, the stored form gets its folder hierarchy and is
				// refreshed before its ID is copied to the property.
				if (resumeSuspendedTask.Result != SuspendedTaskResult.Abort)
				{
					Document doc = formDoc as Document;
					if (doc == null)
					{
						args.WorkflowTrace.Write(WorkflowTraceLevel.Warning, "Work Item {0} is not a document", ((IWorkItem)formDoc).IdentificationStringShort);
					}
					else //is a document
					{
						// create the doc folder hierarchy
						FolderManager.GetFolderManager(session).CreateFolderHierarchyForDocument(doc, true, true);
						// Refreshes the document after its folders are created, before its ID is
						// read.
						doc.Refresh();

						if (configuration.CopyDocHandleToProperty)
						{
							propertyBag.Set(configuration.DocHandlePropertyName, doc.ID);
						}
					}
				}

				if (resumeSuspendedTask.Result == SuspendedTaskResult.Success)
				{
					// Same flag combination as in Execute: the form is added to lifecycles only
					// after a successful submit when it is saved on submit, or not saved but set
					// to start workflow on submit.
					if ((configuration.DisplayFormForInput && configuration.SaveOnSubmit)
					|| (configuration.DisplayFormForInput && !configuration.SaveOnSubmit && configuration.InitiateWorkflowOnSubmit))
					{
						// initiate
						newSuspendTask = _workflowService.AddWorkItemToLifeCycles(session, (IWorkItem)formDoc, args.AllowedSuspendedTaskTypes);
					}
				}
			}

			

			// None means there is no further input to collect; Resume then sets the final status.
			if (newSuspendTask != null)
			{
				result = new ExecutionResult(new SuspendedTaskContainer(newSuspendTask));
			}
			return result;
		}

		/// <summary>
		/// Finds the form's document type by a fixed ID, by the value of a keyword on the work
		/// item, or by a property value. A name that is missing, empty or unmatched gives null, and
		/// callers treat null as a configuration error.
		/// </summary>
		private DocumentType GetDocumentTypeFromConfig(Session session, Configuration.EForms.Actions.CreateEForm.Configuration configuration, IWorkItem item, Meldanix.Workflow.PropertyBags.IPropertyBag propertyBag)
		{
			DocumentType documentType = null;
			DocumentTypeList docTypes = DocumentType.GetDocumentTypes(session.DataSourceName);
			// The Fixed source looks up by ID only, without the file type filter applied to name
			// lookups.
			if (configuration.FormTypeSource == FormSourceEnum.Fixed)
			{
				documentType = docTypes.Find(configuration.DocumentTypeID);
			}
			else
			{
				string docTypeName = null;

				if (configuration.FormTypeSource == FormSourceEnum.KTValue)
				{
					// Zero means no keyword type was configured; the checks below give each
					// configuration error its own message.
					if (configuration.FormTypeKeyTypeID == 0)
					{
						throw new TaskTypeConfigurationException("Keyword type not configured");
					}

					KeywordType kt = KeywordType.FromID(session.DataSourceName, configuration.FormTypeKeyTypeID);

					if (kt == null)
					{
						throw new TaskTypeConfigurationException("Invalid keyword type configured");
					}

					if (item is IWorkItemWithKeywords == false)
					{
						throw new TaskTypeConfigurationException("You cannot use Keywords property on a work item that cannot have keywords");
					}

					Keyword keyword;
					// Only the first keyword of the type is used, through its localized string; an
					// item with no such keyword leaves the name null.
					if (((IWorkItemWithKeywords)item).GetKeywordsOfType(kt).Cast<Keyword>().TryGetFirstItem(out keyword))
					{
						docTypeName = keyword.GetLocalizedString();
					}
				}
				else if (configuration.FormTypeSource == FormSourceEnum.CWPropertyValue)
				{
					if (StringUtils.IsNullOrEmpty(configuration.FormTypePropertyName))
					{
						throw new TaskTypeConfigurationException("Property is not configured");
					}
					else if (!propertyBag.TryGetValue(configuration.FormTypePropertyName, out docTypeName))
					{
						throw new TaskTypeConfigurationException("Property " + configuration.FormTypePropertyName + " is not set");
					}
				}

				// only looking at eform file types, since that is all that create eForm allows currently
				if (StringUtils.IsNotNullOrWhiteSpace(docTypeName))
				{
					// The match ignores case and is limited to types using the crform file type.
					// Example: a property value "expense form" matches a crform type named
					// "Expense Form", and the first such type in list order wins.
					documentType = docTypes.Where(dt => dt.FileTypeID == (long)FileTypes.CrformExtensionID
							&& String.Compare(dt.Name, docTypeName, true) == 0)
							.FirstOrDefault();
				}
			}

			return documentType;
		}
	}
}
#pragma warning restore 618
