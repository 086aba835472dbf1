/*
 * Changes the document type of a document work item, or of each document reached through a
 * configured related-items query, by reindexing it through a storage provider. Execute resolves
 * the target DocumentType once through GetDocumentTypeFromConfig. The type comes either from a
 * fixed configured ID or from a property bag value holding a name or an ID, and the method throws
 * if none is found. InternalExecute then builds the storage properties, reindexes under two
 * temporary privilege overrides, reloads the keywords and adds the document to knowledge transfer.
 * args.LastExecutionStatus starts as NotExecuted and is set to Executed by each reindex that
 * completes.
 */
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetDocumentType;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetDocumentType
{
	/// <summary>
	/// This is the execute task that will be executed during the life cycle process.
	/// </summary>
	class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;

        /// <summary>
        /// Ctor
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils,
                         IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        /// <summary>
        /// Execute Task
        /// </summary>
        /// <param name="sessionIn"></param>
        /// <param name="item"></param>
        /// <param name="queue"></param>
        /// <param name="config"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue,
			TaskConfiguration config, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(config, nameof(config));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			// InternalExecute and StorageProvider need the concrete Session type, so an ISession
			// of any other type throws InvalidCastException at this cast.
			var session = (Session)sessionIn;

            var document = _taskExecutionUtils.WorkItems.GetWorkItemAs<Document>(item);
			// The type is resolved before any branch is chosen. A missing or invalid type
			// therefore throws even when the related query would return no items.
			var documentType = GetDocumentTypeFromConfig(session, config, args, item);

			var result = ExecutionResult.None;
			args.LastExecutionStatus = LastExecutionStatus.NotExecuted;

            if (config.RelatedConfiguration == null)
            {
                // When the item's keywords are read-only, nothing is reindexed, the status stays
                // NotExecuted and the result stays None.
                if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
                {
                    result = InternalExecute(session, document, documentType, config.KeepCommonKeywords, args);
                }
            }
            else
            {
                // The using block disposes the related-items enumerator even if a reindex throws
                // partway through the loop.
                using (var relatedItemsResults = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, false,
                           args, config.RelatedConfiguration))
                {
                    var executed = false;

                    while (relatedItemsResults.MoveNext())
                    {
                        // The flag is set for every returned item, including items skipped below
                        // because they are not documents.
                        executed = true;

                        if (!(relatedItemsResults.Current is Document relatedDocument))
                        {
                            args.WorkflowTrace.Write(WorkflowTraceLevel.Error,
                                $@"Work Item {relatedItemsResults.Current} is not a document");
                            continue;
                        }

                        // The ExecutionResult of each related reindex is not kept, so this branch
                        // returns None.
                        InternalExecute(session, relatedDocument, documentType, config.KeepCommonKeywords, args);
                    }

                    // This overwrites the Executed status set inside InternalExecute. Any returned
                    // related item gives Executed, and an empty result gives NotExecuted.
                    args.LastExecutionStatus = executed ? LastExecutionStatus.Executed : LastExecutionStatus.NotExecuted;
                }
            }

			return result;
		}

        /// <summary>
        /// Reindexes a single document to the given type and marks the task as Executed. Any
        /// failure in the reindex propagates as an exception before the status changes.
        /// </summary>
        private ExecutionResult InternalExecute(Session session, Document document, DocumentType documentType,
                                                bool keepCommonKeywords, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(documentType, nameof(documentType));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var documentStorageProperties = new DocumentStorageProperties();
            documentStorageProperties.DocumentProperties.Document = document;
            documentStorageProperties.DocumentProperties.DocumentType = documentType;
            documentStorageProperties.KeywordProperties.DeleteInvalidKeywords = keepCommonKeywords;
            documentStorageProperties.SystemProperties.AllowLogging = true;
            // The |= operator adds the minimum-keywords override to whatever options are already
            // set, without clearing them.
            documentStorageProperties.StorageOptions |= StorageOptions.AllowUserOverrideForMinKeywords;

            // Both privilege overrides stay active for the whole reindex. The nested using blocks
            // dispose them in reverse order once it finishes or throws.
            using (session.Security.OverrideClientPrivilegeChecks(
                       ClientPrivilege.ReindexDocumentsIncludingPublished))
            using (session.Security.OverrideClientPrivilegeChecks(
                       ClientPrivilege.UndeleteDocumentVersions))
            {
                var provider = new StorageProvider(session);
                provider.ReindexDocument(documentStorageProperties);
            }

            // The keywords are reloaded after the reindex, so the Document object and the
            // knowledge transfer step below work with the stored keywords.
            document.RefreshKeywords();
            _taskExecutionUtils.WorkItems.AddToDocumentKnowledgeTransfer(session, document, documentType.ID);

            args.LastExecutionStatus = LastExecutionStatus.Executed;
            return ExecutionResult.None;
        }

        /// <summary>
        /// Returns the correct document type ID
        /// </summary>
        private DocumentType GetDocumentTypeFromConfig(Session session, TaskConfiguration config,
			ITaskExecutionArgs args, IWorkItem item)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(config, nameof(config));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			Guard.VerifyArgumentNotNull(item, nameof(item));

			// Looks up the document types of the session's data source. Both the configured ID and
			// the property value are resolved against this list.
			var typeList = DocumentType.GetDocumentTypes(session.DataSourceName);
			DocumentType documentType = null;

			if (!config.IsDocFromProp)
			{
				// An ID of 0 or less skips the lookup, so documentType stays null and the check at
				// the end throws TaskTypeConfigurationException.
				if (config.DocumentTypeID > 0)
				{
					documentType = typeList.Find(config.DocumentTypeID);
				}
			}
			else
			{
				var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, config.PropertyBagType, item, args);

				if (_propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace, config.DocPropertyName, out string documentTypeIDorName))
				{
					// The value is tried as a name first and only then as a number. For example,
					// "42" is looked up as a name, then parsed to 42 and looked up as an ID. A
					// type actually named "42" is therefore chosen over the type whose ID is 42.
					documentType = typeList.Find(documentTypeIDorName);
					if ((documentType == null) && (long.TryParse(documentTypeIDorName, out var documentTypeIDorNameValue)))
					{
						documentType = typeList.Find(documentTypeIDorNameValue);
					}
				}

				// This also runs when the property could not be read. The message then shows
				// whatever TryGetProperty left in the out parameter.
				if (documentType == null)
				{
					var logMessage = "The value '" + documentTypeIDorName + "' of property " + config.DocPropertyName +
									 " does not contain a valid document name/id";
                    ErrorViewerWriter.Write(0, logMessage, Microsoft.Extensions.Logging.LogLevel.Error);
					args.WorkflowTrace.Write(WorkflowTraceLevel.Verbose, logMessage);
				}
			}

			// Reached by both paths, so an unset fixed ID and an unresolved property value fail in
			// the same way.
			if (documentType == null)
			{
				throw new TaskTypeConfigurationException("Document type has not been configured or is invalid");
			}

			return documentType;
		}
	}
}
