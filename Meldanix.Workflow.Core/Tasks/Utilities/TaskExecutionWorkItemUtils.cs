namespace Meldanix.Workflow.Core.Tasks.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Meldanix;
    using Meldanix.Collaboration.KnowledgeTransfer;
    using Meldanix.Common.Core;
    using Meldanix.Core;
    using Meldanix.Core.Collaboration.KnowledgeTransfer;
    using Meldanix.Core.Security;
    using Meldanix.Data.Legacy;
    using Meldanix.Workflow.Core.Security;
    using Meldanix.Workflow.Internal.Security;
    using Meldanix.Workflow.Shared;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.Utilities;

    /// <summary>
    /// Collection of utilities that can be used against a single work item.
    /// </summary>
    [DependencyInjectedAttribute(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(ITaskExecutionWorkItemUtils))]
    internal class TaskExecutionWorkItemUtils : ITaskExecutionWorkItemUtils
    {
        private readonly Meldanix.Workflow.Providers.ILifeCycleProvider _lifeCycleProvider;

        /// <summary>Initializes a new instance of the <see cref="TaskExecutionWorkItemUtils" /> class.</summary>
        /// <param name="lifeCycleProvider">The lifeCycleProvider.</param>
        /// <exception cref="ArgumentNullException"><paramref name="lifeCycleProvider">lifeCycleProvider</paramref></exception>
        public TaskExecutionWorkItemUtils(Meldanix.Workflow.Providers.ILifeCycleProvider lifeCycleProvider)
        {
            Guard.VerifyArgumentNotNull(lifeCycleProvider, nameof(lifeCycleProvider));
            _lifeCycleProvider = lifeCycleProvider;
        }

        /// <summary>Gets related items of the provided primary work item.</summary>
        /// <param name="session">Current session.</param>
        /// <param name="primaryWorkItem">Primary work item.</param>
        /// <param name="includeItemsWithReadOnlyKeywords">Whether to include items with matching keywords that are read only.</param>
        /// <param name="executionArgs">Arguments when executing a task.</param>
        /// <param name="relatedConfiguration">Related items configuration.</param>
        /// <returns>The related items.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="session">session</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="primaryWorkItem">primaryWorkItem</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="executionArgs">executionArgs</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="relatedConfiguration">relatedConfiguration</paramref> is <c>null</c>.</exception>
        public Meldanix.Workflow.WorkItemQuery.Results.IRelatedWorkItemResults GetRelatedItems(ISession session, IWorkItem primaryWorkItem, bool includeItemsWithReadOnlyKeywords, ITaskExecutionArgs executionArgs, IRelatedTaskConfiguration relatedConfiguration)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(primaryWorkItem, nameof(primaryWorkItem));
            Guard.VerifyArgumentNotNull(executionArgs, nameof(executionArgs));
            Guard.VerifyArgumentNotNull(relatedConfiguration, nameof(relatedConfiguration));
            // This overload delegates with the default RelatedFilterType and a null ID list.
            return Meldanix.Workflow.Core.Module.GetRelatedItems(session, executionArgs.TaskTypeService, primaryWorkItem, includeItemsWithReadOnlyKeywords, executionArgs, relatedConfiguration, default(Meldanix.Workflow.Shared.RelatedFilterType), null);
        }

        /// <summary>Gets the work item as the specified interface.</summary>
        /// <typeparam name="TInterface">The type of the interface.</typeparam>
        /// <param name="item">The item.</param>
        /// <returns>The work item as TInterface.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="item">item</paramref> is <c>null</c></exception>
        /// <exception cref="InvalidOperationException">The task does not support the work item type: {item.IdentificationStringShort}</exception>
        public TInterface GetWorkItemAs<TInterface>(IWorkItem item)
            where TInterface : class
        {
            Guard.VerifyArgumentNotNull(item, nameof(item));
            // Any implementation of TInterface is returned as is. Otherwise the error names the
            // item by its short identification string.
            if (!(item is TInterface task))
            {
                throw new InvalidOperationException("The task does not support the work item type: " + item.IdentificationStringShort);
            }

            return task;
        }

        /// <summary>Determines whether a document is an eform.</summary>
        /// <param name="session">The session.</param>
        /// <param name="document">The document.</param>
        /// <param name="trace">The trace to log messages to.</param>
        /// <returns>
        ///   <c>true</c> if [is document an eform] [the specified data source name]; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="session">session</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="document">document</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="trace">trace</paramref> is <c>null</c>.</exception>
        public bool IsDocumentAnEform(ISession session, IDocument document, IWorkflowTrace trace)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));
            bool isEform = false;

            ISecurityOverride security = session.Security;
            List<DocumentPrivilege> privileges = new List<DocumentPrivilege>();
            privileges.Add(DocumentPrivilege.EditIndex);
            privileges.Add(DocumentPrivilege.AutoPrintEnabled);

            // Page access is wrapped in an override of the EditIndex and AutoPrintEnabled document
            // type privilege checks. The scope ends when the using block is disposed, so the pages
            // must be read inside it.
            using (security.OverrideDocumentTypePrivilegeChecks(privileges))
            {
                // A document with no pages in the default rendition of its latest revision is not
                // an e-form. Only the display type of the first page is checked.
                isEform = document.DefaultRenditionOfLatestRevision.Pages.Count > 0 && document.DefaultRenditionOfLatestRevision.Pages[0].DisplayTypeID == DisplayType.Eform;
            }

            if (!isEform)
            {
                trace.Write(WorkflowTraceLevel.Detail, string.Format("Document {0} '{1}' is not an e-form", document.ID, document.Name));
                return false;
            }

            return true;
        }

        /// <summary>Adds a document to the knowledge transfer if its document type is in at least one reading group.</summary>
        /// <param name="sessionIn">Instance of the session object.</param>
        /// <param name="document">Instance of the document object.</param>
        /// <param name="documentTypeID">Document type ID to be checked.</param>
        /// <exception cref="ArgumentNullException"><paramref name="sessionIn">sessionIn</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="document">document</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">The value of <paramref name="documentTypeID">documentTypeID</paramref> must be greater than 0.</exception>
        public void AddToDocumentKnowledgeTransfer(ISession sessionIn, IDocument document, long documentTypeID)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentGreaterThanZero(documentTypeID, nameof(documentTypeID));

            // The cast requires sessionIn to be the concrete Session type. Any other ISession
            // implementation throws InvalidCastException here.
            Session session = (Session)sessionIn;
            Meldanix.Core.Collaboration.KnowledgeTransfer.KnowledgeTransfer knowledgeTransfer = new Meldanix.Core.Collaboration.Module(session).GetKnowledgeTransfer();
            bool isDocTypeInReadingGroup = false;
            // The outer loop stops at the first reading group whose document types include
            // documentTypeID. This guarantees AutoAddDocument runs at most once, even when several
            // groups contain the type. The document is added with its MaximumRevisionID.
            foreach (Meldanix.Core.Collaboration.KnowledgeTransfer.ReadingGroup readingGroup in knowledgeTransfer.ReadingGroups)
            {
                foreach (Meldanix.Collaboration.KnowledgeTransfer.IDocumentType docType in readingGroup.GetDocumentTypes(session))
                {
                    if (docType.OnbaseDocumentTypeID == documentTypeID)
                    {
                        isDocTypeInReadingGroup = true;
                        // This break only leaves the inner loop. The flag check below stops the
                        // outer loop.
                        break;
                    }
                }

                if (isDocTypeInReadingGroup)
                {
                    long revID = document.MaximumRevisionID;
                    knowledgeTransfer.AutoAddDocument(document.ID, revID, documentTypeID);
                    break;
                }
            }
        }

        /// <summary>Gets the system keyword value.</summary>
        /// <param name="session">The session.</param>
        /// <param name="item">The item.</param>
        /// <param name="keywordTypeID">The system keyword type ID.</param>
        /// <param name="stripTimeFromDates"><c>true</c> to strip time from dates.</param>
        /// <param name="lifeCycleID">The life cycle ID.</param>
        /// <param name="createArray">If an Array should be created in the case of returning system keyword values that support multiple values.</param>
        /// <returns>The value of the system keyword.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="session">session</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="item">item</paramref> is <c>null</c></exception>
        /// <exception cref="InvalidOperationException">Keyword Type {keywordTypeID} is not a System Keyword Type</exception>
        /// <exception cref="NotSupportedException">System Keyword Type {keywordTypeID} not supported for work item {item.IdentificationStringShort}</exception>
        /// <exception cref="NotSupportedException">Action/rule does not support the system keyword {keywordTypeID}</exception>
        public object GetSystemKeywordValue(ISession session, IWorkItem item, long keywordTypeID, bool stripTimeFromDates, long lifeCycleID, bool createArray)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(keywordTypeID);
            Guard.DoNotVerify(lifeCycleID);

            object value = null;
            // System keyword types have negative IDs, so any ID of zero or above is rejected
            // before the cast to DefaultKeywordTypes. For example, -5 is accepted and 7 throws.
            if (keywordTypeID >= 0)
            {
                throw new InvalidOperationException(string.Format("Keyword Type {0} is not a System Keyword Type", keywordTypeID));
            }

            switch ((DefaultKeywordTypes)keywordTypeID)
            {
                case DefaultKeywordTypes.WorkItemId:
                    value = item.ID;
                    break;
                case DefaultKeywordTypes.WorkItemName:
                    value = item.Name;
                    break;
                case DefaultKeywordTypes.DocumentDateStored:
                    if (stripTimeFromDates)
                    {
                        value = item.InitialDate.Date;
                    }
                    else
                    {
                        value = item.InitialDate;
                    }

                    break;
                case DefaultKeywordTypes.DocumentDate:
                    if (stripTimeFromDates)
                    {
                        value = item.Date.Date;
                    }
                    else
                    {
                        value = item.Date;
                    }

                    break;
                case DefaultKeywordTypes.WorkItemType:
                    if (!(item is IDocument document))
                    {
                        throw new NotSupportedException(string.Format("System Keyword Type {0} not supported for item {1}", keywordTypeID, item.IdentificationStringShort));
                    }

                    value = document.DocumentType.Name;
                    break;
                case DefaultKeywordTypes.WorkItemEntryDate:
                    // If the lifecycle is not found or has no entry date for the item, the value
                    // stays null and no exception is thrown.
                    ILifeCycle lifeCycle = this._lifeCycleProvider.GetLifeCycle(session.DataSourceName, lifeCycleID);
                    if (lifeCycle != null && lifeCycle.TryGetEntryDateForWorkItem(session.DataSourceName, item, out DateTime entryDate))
                    {
                        value = entryDate;
                    }

                    break;
                case DefaultKeywordTypes.WorkItemAssignments:
                    List<string> assignments = new List<string>();
                    ILifeCycle workflow = this._lifeCycleProvider.GetLifeCycle(session.DataSourceName, lifeCycleID);
                    IQueue queue = null;
                    if (workflow != null)
                    {
                        queue = workflow.GetQueueContainingWorkItem(session.DataSourceName, item);
                    }

                    if (queue != null)
                    {
                        assignments.AddRange(queue.GetAssignmentNames(session, item));
                    }

                    // With createArray, an empty array is returned when no queue or no assignments
                    // are found. Without it, only the first assignment name is returned, or null
                    // when there are none.
                    if (createArray)
                    {
                        value = assignments.ToArray();
                    }
                    else
                    {
                        if (assignments.Count > 0)
                        {
                            value = assignments[0];
                        }
                    }

                    break;
                case DefaultKeywordTypes.WorkItemRevisions:
                    if (!(item is IDocument docToCheck))
                    {
                        throw new NotSupportedException(string.Format("System Keyword Type {0} not supported for work item {1}", keywordTypeID, item.IdentificationStringShort));
                    }

                    // Revisions are counted under a temporary override of the EditIndex privilege
                    // check. The override ends at the end of the using block.
                    using (var o = session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.EditIndex))
                    {
                        value = docToCheck.Revisions.Count;
                    }

                    break;
                case DefaultKeywordTypes.DocumentLatestVersion:
                    if (!(item is IDocument verDoc))
                    {
                        throw new NotSupportedException(string.Format("System Keyword Type {0} not supported for work item {1}", keywordTypeID, item.IdentificationStringShort));
                    }

                    value = verDoc.HighestVersion;
                    break;
                case DefaultKeywordTypes.DocumentBatchID:
                    if (!(item is IDocument batchDoc))
                    {
                        throw new NotSupportedException(string.Format("System Keyword Type {0} not supported for work item {1}", keywordTypeID, item.IdentificationStringShort));
                    }

                    value = batchDoc.BatchID;
                    break;
                case DefaultKeywordTypes.DocumentImportUser:
                    if (!(item is IDocument userDoc))
                    {
                        throw new NotSupportedException(string.Format("System Keyword Type {0} not supported for work item {1}", keywordTypeID, item.IdentificationStringShort));
                    }

                    Meldanix.Core.User user = Meldanix.Core.User.FromID(session.DataSourceName, userDoc.UserID);
                    // If the import user cannot be found, an empty string is returned instead of
                    // null.
                    value = user == null ? string.Empty : user.Name;
                    break;
                case DefaultKeywordTypes.DocumentPages:
                    if (!(item is IDocument pagesDoc))
                    {
                        throw new NotSupportedException(string.Format("System Keyword Type {0} not supported for work item {1}", keywordTypeID, item.IdentificationStringShort));
                    }

                    List<string> pagePath = new List<string>();
                    IRendition pagesRend;
                    using (var o = session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.EditIndex, DocumentPrivilege.AutoPrintEnabled }))
                    {
                        pagesRend = pagesDoc.DefaultRenditionOfLatestRevision;
                    }

                    // Relative paths are de-duplicated in first-seen order, so pages sharing one
                    // file give a single entry. For example, paths a, a, b give [a, b], or "a"
                    // when createArray is false.
                    foreach (IDocumentPage page in pagesRend.Pages)
                    {
                        if (!pagePath.Contains(page.RelativePath))
                        {
                            pagePath.Add(page.RelativePath);
                        }
                    }

                    if (createArray)
                    {
                        value = pagePath.ToArray();
                    }
                    else
                    {
                        // When createArray is false and there are no pages, the value stays null.
                        if (pagePath.Count > 0)
                        {
                            value = pagePath[0];
                        }
                    }

                    break;
                case DefaultKeywordTypes.DocumentPagesNameOnly:
                    if (!(item is IDocument documentPagesOnly))
                    {
                        throw new NotSupportedException(string.Format("System Keyword Type {0} not supported for work item {1}", keywordTypeID, item.IdentificationStringShort));
                    }

                    List<string> pageNames = new List<string>();
                    IRendition docFilesRend = null;

                    // This case overrides client privilege checks for uploading to and deleting
                    // from DOCPOP, while the DocumentPages case overrides document type
                    // privileges. The pages are read after the using block ends.
                    using (var o = session.Security.OverrideClientPrivilegeChecks(new System.Collections.Generic.List<ClientPrivilege>() { ClientPrivilege.UploadToDOCPOP, ClientPrivilege.DeleteFromDOCPOP }))
                    {
                        docFilesRend = documentPagesOnly.DefaultRenditionOfLatestRevision;
                    }

                    foreach (IDocumentPage page in docFilesRend.Pages)
                    {
                        // Only file names are compared, so the same name in different folders
                        // counts once. For example, x/p.tif and y/p.tif give the single entry
                        // "p.tif".
                        string fileName = Path.GetFileName(page.RelativePath);
                        if (!pageNames.Contains(fileName))
                        {
                            pageNames.Add(fileName);
                        }
                    }

                    if (createArray)
                    {
                        value = pageNames.ToArray();
                    }
                    else
                    {
                        if (pageNames.Count > 0)
                        {
                            value = pageNames[0];
                        }
                    }

                    break;
                default:
                    throw new NotSupportedException(string.Format("Action/rule does not support the system keyword {0}", keywordTypeID));
            }

            return value;
        }

        /// <summary>Sets the system keyword value.</summary>
        /// <param name="session">The session.</param>
        /// <param name="trace">The workflow trace.</param>
        /// <param name="item">The item.</param>
        /// <param name="keywordTypeID">The keyword type ID.</param>
        /// <param name="value">The value.</param>
        /// <param name="lifeCycleID">The life cycle ID.</param>
        /// <param name="throwExceptionOnError">If an exception should be thrown upon an error.</param>
        /// <returns>If the set attempted has succeeded.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="session">session</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="trace">trace</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="item">item</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="value">value</paramref> is <c>null</c>.</exception>
        /// <exception cref="InvalidOperationException">Missing/Invalid System Keyword Type {keywordTypeID}</exception>
        /// <exception cref="Exception">Failed to set system keyword {keywordTypeID} to value {value}</exception>
        /// <exception cref="NotSupportedException">Unsupported System Keyword Type {keywordTypeID}</exception>
        public bool SetSystemKeywordValue(ISession session, IWorkflowTrace trace, IWorkItem item, long keywordTypeID, object value, long lifeCycleID, bool throwExceptionOnError)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(keywordTypeID);
            Guard.VerifyArgumentNotNull(value, nameof(value));
            Guard.DoNotVerify(lifeCycleID);

            Exception supportException = null;
            // This check is looser than the one in GetSystemKeywordValue: an ID of zero passes
            // here and falls through to the switch, where it throws NotSupportedException unless
            // zero matches a supported case.
            if (keywordTypeID > 0)
            {
                throw new InvalidOperationException(string.Format("Missing/Invalid System Keyword Type {0}", keywordTypeID));
            }

            switch ((DefaultKeywordTypes)keywordTypeID)
            {
                case DefaultKeywordTypes.DocumentDate:
                    try
                    {
                        // Convert.ToDateTime throws on values it cannot convert, such as "abc" or
                        // an unsupported type. That exception is caught below and becomes the
                        // failure result. The trace is written only after the assignment succeeds.
                        item.Date = Convert.ToDateTime(value);
                        trace.Write("Attempting to set document date to " + item.Date.ToShortDateString());
                    }
                    catch (Exception exception)
                    {
                        supportException = exception;
                    }

                    break;
                case DefaultKeywordTypes.WorkItemEntryDate:
                    try
                    {
                        ILifeCycle lifeCycle = this._lifeCycleProvider.GetLifeCycle(session.DataSourceName, lifeCycleID);
                        DateTime entryDate = Convert.ToDateTime(value);
                        // The entry date counts as set only when the lifecycle exists and
                        // SetEntryDateForWorkItem reports success. A missing lifecycle and a work
                        // item outside it produce the same "not in lifecycle" error.
                        if (lifeCycle == null || !lifeCycle.SetEntryDateForWorkItem(session.DataSourceName, item, entryDate))
                        {
                            supportException = new Exception(string.Format("Work item {0} is not in lifecycle #{1}", item.IdentificationStringShort, lifeCycleID));
                        }
                        else
                        {
                            trace.Write("Attempting to set workflow queue entry date to " + entryDate.ToShortDateString());
                        }
                    }
                    catch (Exception exception)
                    {
                        supportException = exception;
                    }

                    break;
                default:
                    throw new NotSupportedException(string.Format("Unsupported System Keyword Type {0}", keywordTypeID));
            }

            // When throwExceptionOnError is false, a failed conversion or a lifecycle mismatch is
            // only reported through the false return value, and the inner exception is discarded.
            // A NotSupportedException for an unknown type is still always thrown, because it
            // bypasses this flag.
            if (supportException != null && throwExceptionOnError)
            {
                throw new Exception(string.Format("Failed to set system keyword {0} to value {1}", keywordTypeID, value), supportException);
            }

            return supportException == null;
        }

        /// <summary>Gets related items of the provided primary work item.</summary>
        /// <param name="session">Current session.</param>
        /// <param name="primaryWorkItem">Primary work item.</param>
        /// <param name="includeItemsWithReadOnlyKeywords">Whether to include items with matching keywords that are read only.</param>
        /// <param name="executionArgs">Arguments when executing a task.</param>
        /// <param name="relatedConfiguration">Related items configuration.</param>
        /// <param name="filtertype">Filter type.</param>
        /// <param name="filterids">Document Type IDs to filter by.</param>
        /// <returns>The related items.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="session">session</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="primaryWorkItem">primaryWorkItem</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="executionArgs">executionArgs</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="relatedConfiguration">relatedConfiguration</paramref> is <c>null</c>.</exception>
        public Meldanix.Workflow.WorkItemQuery.Results.IRelatedWorkItemResults GetRelatedItems(ISession session, IWorkItem primaryWorkItem, bool includeItemsWithReadOnlyKeywords, ITaskExecutionArgs executionArgs, IRelatedTaskConfiguration relatedConfiguration, Meldanix.Workflow.Shared.RelatedFilterType filtertype, IEnumerable<long> filterids)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(primaryWorkItem, nameof(primaryWorkItem));
            Guard.VerifyArgumentNotNull(executionArgs, nameof(executionArgs));
            Guard.VerifyArgumentNotNull(relatedConfiguration, nameof(relatedConfiguration));
            Guard.DoNotVerify(filterids);
            return Meldanix.Workflow.Core.Module.GetRelatedItems(session, executionArgs.TaskTypeService, primaryWorkItem, includeItemsWithReadOnlyKeywords, executionArgs, relatedConfiguration, filtertype, filterids);
        }

        /// <summary>Handles the print.</summary>
        /// <param name="sessionIn">The session in.</param>
        /// <param name="args">The arguments.</param>
        /// <param name="item">The item.</param>
        /// <param name="documentList">The document list.</param>
        /// <param name="printQueueID">The print queue identifier. (0 for default)</param>
        /// <param name="printFormatID">The print format identifier. (0 for default)</param>
        /// <param name="isPrintDlgShowed">The is print dialog showed.</param>
        /// <param name="isFirstRevPrinted">if set to <c>true</c> [is first revision printed].</param>
        /// <param name="printRange">The print range.</param>
        /// <param name="pageStart">The page start.</param>
        /// <param name="pageEnd">The page end.</param>
        /// <param name="isPlatformRestApi">
        ///   <c>true</c> if Platform Rest Api; otherwise, <c>false</c>.
        /// </param>
        /// <returns>The execution result.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="sessionIn">sessionIn</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="args">args</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="item">item</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="documentList">documentList</paramref> is <c>null</c>.</exception>
        public Meldanix.Workflow.Tasks.ExecutionResult HandlePrint(ISession sessionIn, ITaskExecutionArgs args, IWorkItem item, IEnumerable<IDocument> documentList, long printQueueID, long printFormatID, bool isPrintDlgShowed, bool isFirstRevPrinted, bool printRange, long pageStart, long pageEnd, bool isPlatformRestApi)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(documentList, nameof(documentList));
            Guard.VerifyArgumentGreaterThanEqualZero(printQueueID, nameof(printQueueID));
            Guard.VerifyArgumentGreaterThanEqualZero(printFormatID, nameof(printFormatID));
            Guard.VerifyArgumentGreaterThanEqualZero(pageStart, nameof(pageStart));
            Guard.VerifyArgumentGreaterThanEqualZero(pageEnd, nameof(pageEnd));

            Session session = (Session)sessionIn;
            ExecutionResult result = ExecutionResult.None;
            // The queue lookup may return null. In that case only the dialog or queue-ID-0-or-1
            // conditions can select the suspended task path.
            DataObjectListBase<PrintQueue> printQueues = PrintQueue.GetPrintQueues(session);

            PrintQueue printQueue = printQueues.Find(printQueueID);

            // The code sends a print suspended task to the client when the queue ID is 0 (default) or 1, when a
            // Desktop or Web client targets a queue of type Printer or shows the print dialog, or
            // when a REST API caller (by platform or by flag) shows the print dialog. In every
            // other case the documents are added to the server-side print queue. The && in the
            // REST API clause binds tighter than the surrounding ||, so isPrintDlgShowed is needed
            // for both REST API checks.
            if ((printQueueID == 0 || printQueueID == 1) ||
                ((
                (args.ClientPlatform == ClientPlatforms.Desktop) || (args.ClientPlatform == ClientPlatforms.Web))
                && ((printQueue != null && printQueue.PrintQueueType == PrintQueueType.Printer)
                || isPrintDlgShowed))
                || (args.ClientPlatform == ClientPlatforms.RestApi || isPlatformRestApi) && isPrintDlgShowed)
            {
                // If the client does not support print suspended tasks, nothing is printed and the
                // method returns ExecutionResult.None. The code does not fall back to the print
                // queue in that case.
                if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.Print))
                {
                    var printSuspendedTask = new Meldanix.Workflow.SuspendedTasks.PrintSuspendedTask(item)
                    {
                        ShowPrintDialog = isPrintDlgShowed,
                        FirstRevision = isFirstRevPrinted,
                        PrintQueueID = printQueueID,
                        PrintFormatID = printFormatID,
                        PrintRange = printRange
                    };

                    // Page bounds are copied only for a range print, so the suspended task keeps
                    // its own defaults otherwise.
                    if (printRange)
                    {
                        printSuspendedTask.PageStart = pageStart;
                        printSuspendedTask.PageEnd = pageEnd;
                    }

                    List<IWorkItem> docs = new List<IWorkItem>();
                    List<IWorkflowSecurityClearanceBroker> clearances = new List<IWorkflowSecurityClearanceBroker>();

                    foreach (var doc in documentList)
                    {
                        docs.Add((IWorkItem)doc);
                        // Each document is cast to IWorkItem to build a serializable security
                        // clearance, and the clearances are kept in the same order as the
                        // documents. A document that does not implement IWorkItem throws
                        // InvalidCastException.
                        clearances.Add(WorkflowSecurityClearance.For(session, (IWorkItem)doc, false).CreateUnmanagedClearance().AsSerializable());
                    }

                    printSuspendedTask.Documents = docs;
                    printSuspendedTask.SecurityClearances = clearances;

                    result = new ExecutionResult(printSuspendedTask);
                }
            }
            else
            {
                // Add to print queue
                this.AddDocumentsToPrintQueue(session, documentList, isFirstRevPrinted, printQueueID, printFormatID, printRange, pageStart, pageEnd);
            }

            return result;
        }

        /// <summary>Sends the given document list to the print queue.</summary>
        /// <param name="session">The session.</param>
        /// <param name="documentList">The document list.</param>
        /// <param name="printFirstRevision">True to print the first revision, false to skip</param>
        /// <param name="printQueueID">The print queue identifier. (0 for default)</param>
        /// <param name="printFormatID">The print format identifier. (0 for default)</param>
        /// <param name="printRange">[true] to print specified page range; [false] to print all pages</param>
        /// <param name="pageStart">The first page of the specified page range.</param>
        /// <param name="pageEnd">The last page of the specified page range.</param>
        /// <exception cref="ArgumentNullException"><paramref name="session">session</paramref> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="documentList">documentList</paramref> is <c>null</c>.</exception>
        private void AddDocumentsToPrintQueue(Session session, IEnumerable<IDocument> documentList, bool printFirstRevision, long printQueueID, long printFormatID, bool printRange, long pageStart, long pageEnd)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(documentList, nameof(documentList));
            Guard.VerifyArgumentGreaterThanEqualZero(printQueueID, nameof(printQueueID));
            Guard.VerifyArgumentGreaterThanEqualZero(printFormatID, nameof(printFormatID));
            Guard.VerifyArgumentGreaterThanEqualZero(pageStart, nameof(pageStart));
            Guard.VerifyArgumentGreaterThanEqualZero(pageEnd, nameof(pageEnd));

            // Find the print queue
            PrintQueue printQueue = PrintQueue.GetPrintQueues(session.DataSourceName).Find(printQueueID);
            // If no print queue matches printQueueID, nothing is printed and no error is raised.
            if (printQueue != null)
            {
                // Create a new print request for this print queue
                PrintRequest printRequest = new PrintRequest(session) { PrintQueue = printQueue };

                // Find the specified print format
                PrintFormat printFormat = null;
                PrintFormatList formats = PrintFormat.GetPrintFormats(session.DataSourceName);
                // When the format ID is not found, the first available format is used. When no
                // formats exist, the request keeps its own default format.
                if (formats.Count > 0)
                {
                    printFormat = formats.Find(printFormatID);

                    // If the specified print format was not found, default to the first one.
                    if (printFormat == null)
                    {
                        printFormat = formats[0];
                    }
                }

                if (printFormat != null)
                {
                    printRequest.PrintFormat = printFormat;
                }

                if (printRange)
                {
                    // The page bounds are passed through without checking that pageStart is no
                    // greater than pageEnd.
                    printRequest.PrintRange = "range";

                    printRequest.PageStart = pageStart;
                    printRequest.PageEnd = pageEnd;
                }
                else
                {
                    printRequest.PrintRange = "all";
                }

                foreach (IDocument document in documentList)
                {
                    // The document list is enumerated twice: once here and once in the revision
                    // loop below.
                    printRequest.AddDocument(document.ID);
                }

                // When printFirstRevision is false, one RevisionID is set for the whole request.
                // It comes from the first document in list order whose MaximumRevisionID is above
                // zero, and it applies to every document added above. When printFirstRevision is
                // true, RevisionID is left unset.
                if (!printFirstRevision)
                {
                    foreach (IDocument document in documentList)
                    {
                        if (document.MaximumRevisionID > 0)
                        {
                            printRequest.RevisionID = document.MaximumRevisionID;
                            break;
                        }
                    }
                }

                // Send the print request
                printRequest.Execute();
            }
        }
    }
}
