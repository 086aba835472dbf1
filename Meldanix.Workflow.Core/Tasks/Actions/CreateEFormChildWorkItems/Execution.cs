/*
 * Creates one new e-form document for each keyword record of a configured type on a work item, and
 * returns those documents as child work items. Execute selects the records through
 * GetKeywordRecords and resolves the e-form document type and the form encoding. It then calls
 * CreateEFormDocument once per record, which builds the child's keyword records, renders them as
 * form data and stores the document. When document-handle filling is on and the parent permits it,
 * each child's ID is then written back to the parent as a document-handle keyword and the parent
 * is re-stored.
 */
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Core.HTML;
using Meldanix.Keywords;
using Meldanix.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CreateEFormChildWorkItems;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.Workflow.Core.Tasks.Actions.CreateEFormChildWorkItems
{
	internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		/// <summary>
		/// Used only to choose between UTF-8 and the default encoding for form data.
		/// </summary>
		private readonly IDataSourceProvider _dataSourceProvider;

		public Execution(ITaskExecutionUtils taskExecutionUtils, IDataSourceProvider dataSourceProvider)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
			Guard.VerifyArgumentNotNull(dataSourceProvider, "dataSourceProvider");

			_taskExecutionUtils = taskExecutionUtils;
			_dataSourceProvider = dataSourceProvider;
		}

		public override ExecutionResult Execute(Meldanix.ISession sessionIn, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");

			// Set before any work, so every path that does not throw reports success, including
			// the early return when no records match.
			args.LastExecutionStatus = LastExecutionStatus.SuccessContinue;
			// The concrete Session is needed for DataSourceName and the storage calls; any other
			// ISession implementation throws InvalidCastException here.
			var session = (Session)sessionIn;

			// Fetched up front so that its keyword-data lock can be checked before handles are
			// written back.
			var document = _taskExecutionUtils.WorkItems.GetWorkItemAs<Document>(item);

			var childWIs = new List<IDocument>();

			var keywordRecords = GetKeywordRecords(configuration, item);
			if (keywordRecords.Count == 0)
			{
				args.WorkflowTrace.Write($"The item {item.IdentificationStringShort} does not contain any keyword records");
				// No children are produced: for example, an item whose three records are all of
				// other types ends here.
				return ExecutionResult.None;
			}

			// A missing document type is treated as a configuration error, not as an empty result.
			var eformDocumentType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(configuration.EFormDocumentTypeID);
			if (eformDocumentType == null)
			{
				throw new TaskTypeConfigurationException($"Unable to find eform document type {configuration.EFormDocumentTypeID}");
			}

			// The encoding is chosen once and shared by every child.
			var formEncoding = _dataSourceProvider.GetDataSource(session.DataSourceName).UseUnicode ? UTF8Encoding.UTF8 : Encoding.Default;
			// Two matching records yield two children, and each child is seeded with its own
			// record.
			foreach (KeywordRecord keywordRecord in keywordRecords)
			{
				var newDocument = CreateEFormDocument(configuration, item, session, eformDocumentType, formEncoding, keywordRecord);
				childWIs.Add(newDocument);
			}

			// Write-back needs the option, an unlocked parent, and a document-handle keyword type
			// on the parent; otherwise the children are still returned and the parent stays
			// unchanged.
			if (configuration.FillDocumentHandleKeywords
				&& !document.IsLocked(LockTypes.KeywordData)
				&& WorkflowUtils.IsKeywordTypeOnDocument(item, (long)Meldanix.Common.Core.DefaultKeywordTypes.DocumentHandle))
			{
				foreach (var newDocument in childWIs)
				{
					// Each child adds its own handle value, so three children add three keywords.
					_taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, args.WorkflowTrace, item, (long)Meldanix.Common.Core.DefaultKeywordTypes.DocumentHandle,
						Convert.ToDecimal(newDocument.ID));
				}

				WorkflowServerUtils.StoreDocument(session, item, StorageType.KeywordData, StorageOptions.SuppressSynchEClientData, true);
			}

			return ExecutionResult.CreateForChildWorkItems(childWIs);
		}

		private KeywordRecordList GetKeywordRecords(TaskConfiguration configuration, IWorkItemWithKeywords item)
		{
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(item, "item");

			// Zero counts as not configured and is rejected before anything is created.
			if (configuration.KeywordRecordTypeID == 0)
			{
				throw new TaskTypeConfigurationException("Keyword record type not configured");
			}

			var keywordRecords = new KeywordRecordList();
			foreach (KeywordRecord keywordRecord in item.KeywordRecords)
			{
				if (keywordRecord.KeywordRecordType.ID == configuration.KeywordRecordTypeID)
				{
					keywordRecords.Add(keywordRecord);
				}
			}
			return keywordRecords;
		}

		private IDocument CreateEFormDocument(TaskConfiguration configuration, IWorkItemWithKeywords parentDocument, Session session, DocumentType eformDocumentType, Encoding formEncoding, KeywordRecord keywordRecord)
		{
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(parentDocument, "parentDocument");
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(eformDocumentType, "eformDocumentType");
			Guard.VerifyArgumentNotNull(formEncoding, "formEncoding");
			Guard.VerifyArgumentNotNull(keywordRecord, "keywordRecord");

			var keywordRecords = new KeywordRecordList();
			keywordRecords.Add(keywordRecord);

			if (configuration.InheritKeywords)
			{
				if (configuration.InheritKeywordsType == TaskConfiguration.InheritKeywordsTypeEnum.AllKeywordRecords)
				{
					// This replaces the list with copies of every parent record, and those copies
					// already include the source record.
					keywordRecords = WorkflowUtils.DuplicateKeywordRecords(session, parentDocument.KeywordRecords);
				}
				else if (configuration.InheritKeywordsType == TaskConfiguration.InheritKeywordsTypeEnum.SelectedKeywordTypes
					&& configuration.InheritSelectedKeywordTypes.Count() > 0)
				{
					// An empty selection skips inheritance entirely.
					var keywordTypes = _taskExecutionUtils.Keywords.GetKeywordTypesForIDs(session.DataSourceName, configuration.InheritSelectedKeywordTypes);

					foreach (KeywordRecord parentKeywordRecord in parentDocument.KeywordRecords)
					{
						// Created lazily, so a parent record with no selected keywords adds no
						// empty record.
						KeywordRecord eformKeywordRecord = null;
						foreach (var parentKeyword in parentKeywordRecord.Keywords)
						{
							var parentKeywordType = keywordTypes.Find(parentKeyword.KeywordType.ID);
							if (parentKeywordType != null)
							{
								if (eformKeywordRecord == null)
								{
									eformKeywordRecord = parentKeywordRecord.KeywordRecordType.CreateKeywordRecord(session);
								}
								var clonedKeyword = (Keyword)parentKeyword.Clone();
								// Single-value record types overwrite, so the last matching
								// keyword wins, while multi-value types keep them all; any other
								// storage type drops the clone.
								switch (eformKeywordRecord.KeywordRecordType.Type)
								{
									case KeywordStorageType.ManualEntry:
									case KeywordStorageType.Selectable:
										eformKeywordRecord.SetKeyword(clonedKeyword);
										break;

									case KeywordStorageType.MultipleValues:
										eformKeywordRecord.AddKeyword(clonedKeyword);
										break;
								}
							}
						}

						if (eformKeywordRecord != null)
						{
							keywordRecords.Add(eformKeywordRecord);
						}
					}
				}
			}

			// Added only when an ID is configured and its type belongs to the e-form document
			// type.
			if (configuration.KeywordTypeID != 0 && eformDocumentType.KeywordTypes.Find(configuration.KeywordTypeID) != null)
			{
				var keyword = KeywordType.FromID(session.DataSourceName, configuration.KeywordTypeID).CreateKeyword(session);
				keyword.SetNormalizedString(configuration.KeywordValueNormalizedText);
				ActionKeywordUtility.AddKeywordToKeyRecordCollection(session, eformDocumentType, keywordRecords, keyword, true);
			}

			if (configuration.FillDocumentHandleKeywords)
			{
				// Links the child back to its parent through the parent's ID.
				string handleToString = parentDocument.ID.ToString();
				var keyword = KeywordType.FromID(session.DataSourceName, (long)Meldanix.Common.Core.DefaultKeywordTypes.DocumentHandle).CreateKeyword(session);
				keyword.SetNormalizedString(handleToString);
				ActionKeywordUtility.AddKeywordToKeyRecordCollection(session, eformDocumentType, keywordRecords, keyword, true);
			}

			var postData = HTMLServices.CreateFormDiskgroupData(session, eformDocumentType, keywordRecords, formEncoding);
			var properties = new DocumentStorageProperties();
			properties.DocumentProperties.DocumentType = eformDocumentType;
			properties.SystemProperties.FileType = eformDocumentType.FileType;

			// Types that display as neither HTML nor ScanPlus are stored with the file type whose
			// ID equals DisplayType.HTML.
			if (eformDocumentType.FileType.DisplayType != DisplayType.HTML &&
				eformDocumentType.FileType.DisplayType != DisplayType.ScanPlus)
			{
				properties.SystemProperties.FileType = FileType.FromID(session.DataSourceName, (long)DisplayType.HTML);
			}

			properties.KeywordProperties.KeywordRecords = keywordRecords;
			properties.StorageOptions = StorageOptions.SuppressSynchEClientData | StorageOptions.ProcessKeywordAndDocTypeTransactions;

#pragma warning disable CS0618 // Type or member is obsolete
			// The page data is disposed after StoreNewDocument returns.
			using (var pageData = postData.CreatePageData(session.DataSourceName))
			{
				var documentStorage = new StorageProvider(session);
				return documentStorage.StoreNewDocument(pageData, properties);
			}
#pragma warning restore CS0618 // Type or member is obsolete
		}
	}
}
