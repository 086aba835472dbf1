/*
 * Stores a workflow message item as a new document. Execute resolves the configured document type
 * and picks a file extension and file type. It takes the content either from a base64 value in the
 * property bag or from the message item's blob. It builds keyword records from auto-increment
 * keyword types plus configured constant or property values, then stores the document. Afterwards
 * it can copy the new document ID into a property and add the document to workflow life cycles.
 * Adding it may suspend the task, and Resume later continues a suspended task through the legacy
 * workflow.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Keywords;
using Meldanix.Configuration;
using Meldanix.Core.Audit;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SaveAsDocument;
using Meldanix.Data.Legacy;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Keywords;
using Meldanix.Logging.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.SaveAsDocument
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SaveAsDocument.Configuration;
    using Guard = Meldanix.Common.Guard;
    using Keyword = Meldanix.Common.Core.Keywords.Keyword;

    /// <summary>
    /// Although typed on IWorkItem, Execute only accepts items that are MessageItemWorkItem
    /// instances and rejects any other work item.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {

		#region Private Fields
		
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		/// <summary>
		/// Used in two places: to turn property bag values into keywords, and to resume suspended
		/// tasks in Resume.
		/// </summary>
		private readonly ILegacyWorkflow _legacyWorkflow;
		/// <summary>
		/// Used only to add the stored document to workflow life cycles after storage.
		/// </summary>
		private readonly IWorkflowService _workflowService;

		#endregion Private Fields

		#region Constructors

		public Execution(ITaskExecutionUtils taskExecutionUtils, ILegacyWorkflow legacyWorkflow, IWorkflowService workflowService)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
			Guard.VerifyArgumentNotNull(legacyWorkflow, "legacyWorkflow");
			Guard.VerifyArgumentNotNull(workflowService, "workflowService");

			_taskExecutionUtils = taskExecutionUtils;
			_legacyWorkflow = legacyWorkflow;
			_workflowService = workflowService;
		}

		#endregion Constructors

		#region Execution Members

		/// <summary>
		/// Returns ExecutionResult.None when the document is stored and no suspension occurs.
		/// Returns a SuspendedTaskContainer result when adding to workflow yields a suspended task;
		/// in that case the logging and the Succeeded status at the end are skipped.
		/// </summary>
		public override ExecutionResult Execute(Meldanix.ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // The direct cast means any ISession implementation other than Session throws
            // InvalidCastException here.
            Session session = (Session)sessionIn;

            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);

            ExecutionResult executionResult = ExecutionResult.None;

            // Set to Failed before any work, so every exception thrown below leaves the task
            // marked as failed. Only the final completion path sets Succeeded.
            args.LastExecutionStatus = LastExecutionStatus.Failed;

            // Find returns null when the configured ID is not a document type in this data source,
            // which is treated as a configuration error.
            var docType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(configuration.DocumentTypeID);

            if (docType == null)
            {
                throw new TaskTypeConfigurationException("Invalid document type configured {0}", configuration.DocumentTypeID);
            }

            // The `as` cast yields null for any other work item type, and that null is rejected
            // here before the cast result is dereferenced on the next line.
            Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull((item as MessageItemWorkItem), "MessageItemWorkItem");
            EISMessageItem messageItem = (item as MessageItemWorkItem).MessageItem;
            Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull(messageItem, "EISMessageItem");

            string extension;
            FileType defaultFileType;
            // Resolved before the content is read because both PageData constructors below need
            // the extension.
            getdocumentFileType(session, configuration, propertyBag, docType, out extension, out defaultFileType);

            var documentCreateOption = configuration.DocumentCreateOptions;

            // A value of 0 means the create option was never configured. Any other value is cast
            // to DocumentOptions and compared against the two handled options.
            if (documentCreateOption == 0)
            {
                throw new TaskTypeConfigurationException("Document create option not configured");
            }

            var documentOption = (DocumentOptions)documentCreateOption;

            PageData pageData = null;
            Document savedDocument;

            if (documentOption == DocumentOptions.ExtractedDocument)
            {
                // This initial value is always replaced by TryGetValue's output or an exception is
                // thrown first.
                object extractedDocument = string.Empty;
                var extractedDocPropertyName = configuration.PropertyNameHoldingDocBytes;

                if (!string.IsNullOrEmpty(extractedDocPropertyName))
                {
                    if (!propertyBag.TryGetValue(extractedDocPropertyName, out extractedDocument) || (extractedDocument == null))
                    {
                        throw new TaskTypeConfigurationException($"Property with name '{extractedDocPropertyName}' not found");
                    }
                }
                else
                {
                    throw new TaskTypeConfigurationException("Property holding the extracted document not configured");
                }

                // A multi-valued property arrives as an array. Only a single value can become one
                // document, so arrays are rejected rather than picking one element.
                if (extractedDocument.GetType().IsArray)
                {
                    throw new TaskTypeConfigurationException("Multiple data streams were found in the property. This operation requires a single data stream to create a document.");
                }

                // The property's string form must be base64 text. Text that is not valid base64
                // makes Convert.FromBase64String throw FormatException.
                var documentInBytes = Convert.FromBase64String(extractedDocument.ToString());

                pageData = new PageData(documentInBytes, extension);
            }
            else if (documentOption == DocumentOptions.MessageItemBlobData)
            {

                Stream blobStream = messageItem.GetMessageBlob(session);
                // A null blob stream is rejected, and DataBlobNum is passed along for context in
                // the failure.
                Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull(blobStream, "EISMessageItem.DataBlobNum", messageItem.DataBlobNum);
                pageData = new PageData(blobStream, extension);

            }

            // Disposes the page data, and with it any blob stream it wraps, once storage has
            // finished or failed.
            using (pageData)
            {

                StorageProvider storageProvider = new StorageProvider(session);

                var documentStorageProperties = new DocumentStorageProperties();
                documentStorageProperties.DocumentProperties.DocumentType = docType;
                documentStorageProperties.SystemProperties.FileType = defaultFileType;

                documentStorageProperties.DocumentProperties.TextEncoding = Encoding.UTF8;
                documentStorageProperties.StorageOptions = StorageOptions.AutoGenerateKeywords | StorageOptions.PerformAutoImportProcessing | StorageOptions.SuppressNotifications | StorageOptions.SkipPackActivation | StorageOptions.ScanForVirusesIfConfigured;
                documentStorageProperties.DocumentProperties.StorageType = 0;

                documentStorageProperties.KeywordProperties.KeywordRecords = GetKeywordRecordList(session, docType, args.WorkflowTrace, propertyBag, configuration);
                // Storage fails if the built keyword list leaves out a keyword the document type
                // requires, so configured keywords must cover those types.
                documentStorageProperties.KeywordProperties.KeywordStorageValidationOptions = Meldanix.Keywords.KeywordStorageValidationOptions.FailOnMissingRequiredKeywords;
                documentStorageProperties.KeywordProperties.RefreshKeywords = false;

                // Grants DX_STORE only for the duration of this block. The store therefore
                // succeeds even when the session user lacks that privilege for the document type,
                // and disposal ends the override.
                using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<Meldanix.DocumentPrivilege> { Meldanix.DocumentPrivilege.DX_STORE }))
                {
                    //  Store the document in the system
                    savedDocument = storageProvider.StoreNewDocument(pageData, documentStorageProperties);
                }
            }

            if (configuration.CopyDocHandleToProperty)
            {
                // Stores the new document's ID under the configured property name, so later
                // workflow steps can find the document.
                propertyBag.Set(configuration.DocHandlePropertyName, savedDocument.ID);
                args.WorkflowTrace.Write("Setting property {0} to {1}", configuration.DocHandlePropertyName, savedDocument.ID);
            }

            if (configuration.AddToWorkflow)
            {
                // Only a result that is an ISuspendedTask causes an early return wrapped in a
                // container. Any other result falls through to logging and success.
                if (_workflowService.AddWorkItemToLifeCycles(session, savedDocument, args.AllowedSuspendedTaskTypes, args.ScopedPropertyBag) is ISuspendedTask suspendedTask)
                    return new ExecutionResult(new SuspendedTaskContainer(suspendedTask));
            }
            EISWorkflowMessagingLogger.LogMessageItemSavedAsDocument(session, messageItem.ID, savedDocument.ID);
            args.LastExecutionStatus = LastExecutionStatus.Succeeded;
            return executionResult;
        }

        /// <summary>
        /// Sets extension to the matched extension without leading dots. Example: a constant of
        /// ".PDF" becomes "PDF" and is matched case-insensitively against the import file types. If
        /// no import type matches, fileType falls back to the document type's file type while
        /// extension stays "PDF".
        /// </summary>
        private static void getdocumentFileType(Session session, Configuration configuration, IPropertyBag propertyBag, DocumentType selectedDocumentType,
            out string extension, out FileType fileType)
        {
            var extensionOverride = configuration.OverrideOptions;

            // A value of 0 means no override option was set. An unrecognised nonzero option
            // matches no branch, which leaves extension empty and fileType set to the document
            // type's file type.
            if (extensionOverride == 0)
            {
                throw new TaskTypeConfigurationException("Extension override option not configured");
            }

            var extensionOption = (OverrideOptions)extensionOverride;

            extension = string.Empty;
            fileType = null;

            string matchExtension = string.Empty;
            if (extensionOption == OverrideOptions.ConstantValue)
            {
                matchExtension = configuration.ConstantExtensionValue;

                if (string.IsNullOrEmpty(matchExtension))
                {
                    throw new TaskTypeConfigurationException($"File extension constant is not configured");
                }

                if (matchExtension.StartsWith("."))
                {
                    // TrimStart removes every leading dot, so "..pdf" becomes "pdf".
                    matchExtension = matchExtension.TrimStart('.');
                }

                fileType = FileType.GetFileTypesForImport(session.DataSourceName).Find(ft => string.Equals(matchExtension, ft.Extension, StringComparison.InvariantCultureIgnoreCase));
            }
            else if (extensionOption == OverrideOptions.PropertyValue)
            {
                var extensionPropertyName = configuration.ExtensionPropertyName;

                if (!string.IsNullOrEmpty(extensionPropertyName))
                {
                    // A missing property is a configuration error here, unlike missing keyword
                    // properties, which are skipped silently.
                    if (!propertyBag.TryGetValue(extensionPropertyName, out matchExtension))
                    {
                        throw new TaskTypeConfigurationException($"Property with name '{extensionPropertyName}' not found");
                    }

                    if (matchExtension.StartsWith("."))
                    {
                        matchExtension = matchExtension.TrimStart('.');
                    }

                    fileType = FileType.GetFileTypesForImport(session.DataSourceName).Find(ft => string.Equals(matchExtension, ft.Extension, StringComparison.InvariantCultureIgnoreCase));
                }
                else
                {
                    throw new TaskTypeConfigurationException("Property holding the file extension not configured");
                }

            }
            else if (extensionOption == OverrideOptions.UseDocType)
            {
                // Takes both the extension and the file type from the document type itself, so no
                // lookup is needed.
                matchExtension = selectedDocumentType.FileType.Extension;
                fileType = selectedDocumentType.FileType;
            }

            // Covers both an unmatched extension and an option that no branch handled.
            if (fileType == null)
            {
                fileType = selectedDocumentType.FileType;
            }

            extension = matchExtension;
        }

        /// <summary>
        /// Unwraps the container and resumes it through the legacy workflow. A non-null result
        /// means the workflow suspended again, so it is rewrapped and the status stays Failed. A
        /// null result means the workflow finished, and the status becomes Succeeded. A resumedTask
        /// that is not a SuspendedTaskContainer makes the cast throw.
        /// </summary>
        public override ExecutionResult Resume(Meldanix.ISession session, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // Failed is set before resumedTask is checked, so a null task also leaves a failed
            // status.
            args.LastExecutionStatus = LastExecutionStatus.Failed;

            Guard.VerifyArgumentNotNull(resumedTask, "resumedTask");

            ExecutionResult executionResult = ExecutionResult.None;
            ISuspendedTask workflowSuspendedTask = ((SuspendedTaskContainer)resumedTask).Resume(_legacyWorkflow);

            if (workflowSuspendedTask != null)
            {
                executionResult = new ExecutionResult(new SuspendedTaskContainer(workflowSuspendedTask));
            }
            else
            {
                 args.LastExecutionStatus = LastExecutionStatus.Succeeded;
            }

            return executionResult;
        }

		#endregion Execution Members

		/// <summary>
		/// Builds one keyword per auto-increment keyword type of the document type. The configured
		/// keywords are then appended by AddCreateDocumentKeywords, so auto-increment values come
		/// first in the list.
		/// </summary>
		private KeywordRecordList GetKeywordRecordList(Session session, DocumentType documentType, IWorkflowTrace trace, IPropertyBag propertyBag, Configuration config)
		{
			var resultKeyRecordCollection = new KeywordRecordList();

			foreach (KeywordType keywordType in documentType.KeywordTypes)
			{
				if (keywordType.IsAutoIncrement)
				{
					Keyword incrementedKeyword = AutoIncrementKeywordManager.GetNextKeyword(session, keywordType);
					ActionKeywordUtility.AddKeywordToKeyRecordCollection(session, documentType,
						 resultKeyRecordCollection, incrementedKeyword, false);
				}
			}
			//  Add the generated workflow keywords
			AddCreateDocumentKeywords(session, documentType, trace, propertyBag, config, resultKeyRecordCollection);

			return resultKeyRecordCollection;
		}

		/// <summary>
		/// For each configured keyword entry, the keyword type is looked up by database ID among
		/// all keyword types in the data source. Unknown IDs are skipped without a trace. Date and
		/// DateTime types take constants through exact parsing, while every other type takes
		/// constants as normalized strings. Property-sourced values go through the legacy
		/// conversion in both cases.
		/// </summary>
		private void AddCreateDocumentKeywords(Session session, DocumentType eformDocumentType, IWorkflowTrace trace, IPropertyBag propertyBag, Configuration config, KeywordRecordList resultList)
		{
			KeywordTypeList allTypes = KeywordType.GetKeywordTypes(session.DataSourceName);

			foreach (var ki in config.KeywordInfoCollection.Keywords)
			{
				var keywordType = allTypes.Find(ki.KeywordTypeID.DatabaseID);

				if (keywordType != null)
				{
					var keywords = new List<Keyword>();

					if (keywordType.DataType == KeywordDataType.Date || keywordType.DataType == KeywordDataType.DateTime)
					{
						if (ki.ValueSource == KeyValueSource.PropertyValue)
						{
							// Here KeywordValue holds the property name. A missing property skips
							// this keyword entry without error or trace.
							if (!propertyBag.TryGetValue(ki.KeywordValue, out object propValue))
							{
								continue;
							}

							//one of the property value could be empty.

							if (propValue != null)
							{
								// Each array element becomes its own keyword, and an empty array
								// adds none. Elements that fail conversion are traced and dropped,
								// and the rest are still kept.
								if (propValue.GetType().IsArray)
								{
									var multiValues = (System.Array)propValue;

									if (multiValues.Length > 0)
									{
										foreach (object multiVal in multiValues)
										{
											Keyword multiKeyword = (Keyword)_legacyWorkflow.WFUtility_CreateKeywordFromWFPropertyObjectValue(session, trace, keywordType, multiVal);
											if (multiKeyword != null)
											{
												keywords.Add(multiKeyword);
											}
											else
											{
												trace.Write("Property {0} does not have valid value: {1}", ki.KeywordValue, multiVal.ToString());
											}

										}
									}
								}
								else
								{
									Keyword propertyKeyword = (Keyword)_legacyWorkflow.WFUtility_CreateKeywordFromWFPropertyObjectValue(session, trace, keywordType, propValue);

									if (propertyKeyword != null)
									{
										keywords.Add(propertyKeyword);
									}
									else
									{
										trace.Write("Property {0} does not have valid value: {1}", ki.KeywordValue, propValue.ToString());
									}
								}
							}
						}
						else
						{
							// In this branch KeywordValue holds the literal date text. It must
							// match the configured date or date-time format exactly, with the
							// current culture as provider because null is passed. A failed parse
							// adds nothing and writes no trace.
							bool parseSucceeded = false;

							DateTime parseResult = DateTime.MinValue;

							if (keywordType.DataType == KeywordDataType.Date)
							{
								parseSucceeded = DateTime.TryParseExact(ki.KeywordValue, DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.Date), null, DateTimeStyles.None, out parseResult);
							}
							else if (keywordType.DataType == KeywordDataType.DateTime)
							{
								parseSucceeded = DateTime.TryParseExact(ki.KeywordValue, DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.DateTime), null, DateTimeStyles.None, out parseResult);
							}
							else //should never get here.
							{
								// The enclosing condition already limits the data type to Date or
								// DateTime, so this branch is not taken.
								continue;
							}

							if (parseSucceeded)
							{
								// The keyword is created for this keyword type and given the
								// parsed DateTime value directly.
								var Datekeyword = KeywordType.CreateKeyword(session, keywordType);

								Datekeyword.SetValue(parseResult);

								keywords.Add(Datekeyword);
							}
						}

					}
					else
					{
						if (ki.ValueSource == KeyValueSource.PropertyValue)
						{
							// Same handling as the date branch: KeywordValue names the property,
							// and a missing property skips this entry.
							if (!propertyBag.TryGetValue(ki.KeywordValue, out object propValue))
							{
								continue;
							}

							//one of the property value could be empty.

							if (propValue != null)
							{
								if (propValue.GetType().IsArray)
								{
									var multiValues = (System.Array)propValue;

									if (multiValues.Length > 0)
									{
										foreach (object multiVal in multiValues)
										{
											Keyword multiKeyword = (Keyword)_legacyWorkflow.WFUtility_CreateKeywordFromWFPropertyObjectValue(session, trace, keywordType, multiVal);
											if (multiKeyword != null)
											{
												keywords.Add(multiKeyword);
											}
											else
											{
												trace.Write("Property {0} does not have valid value: {1}", ki.KeywordValue, multiVal.ToString());
											}

										}
									}
								}
								else
								{
									Keyword propertyKeyword = (Keyword)_legacyWorkflow.WFUtility_CreateKeywordFromWFPropertyObjectValue(session, trace, keywordType, propValue);

									if (propertyKeyword != null)
									{
										keywords.Add(propertyKeyword);
									}
									else
									{
										trace.Write("Property {0} does not have valid value: {1}", ki.KeywordValue, propValue.ToString());
									}
								}
							}
						}
						else if (ki.ValueSource == KeyValueSource.ConstantValue)
						{
							// Constants for non-date types are set as normalized strings. Value
							// sources other than property or constant add no keyword for this
							// entry.
							var keyword = KeywordType.CreateKeyword(session, keywordType);
							keyword.SetNormalizedString(ki.KeywordValue);
							keywords.Add(keyword);
						}

					}

					// Every keyword collected for this entry, including multiple values from one
					// array property, is added to the shared result list against the document
					// type.
					foreach (var keyword in keywords)
					{
						ActionKeywordUtility.AddKeywordToKeyRecordCollection(session, eformDocumentType, resultList, keyword, false);

					}
				}
			}
		}

	}
}
