/*
 * Sends a notification for a workflow item whose WorkView object is looked up from the item.
 * Execute first checks the configuration. It then either runs a stored notification found by ID,
 * or builds an ad hoc email whose fields are filtered through a report processor against the
 * object and the configured property bag, and enqueues it. buildDocumentAttachmentList collects
 * document IDs for both paths from one configured source plus an optional comma-separated property
 * value. Any exception thrown inside the try block, including configuration errors, is passed to
 * HandleExecutionException, and its result is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;
using Meldanix.Common.Core;
using Meldanix.Core.Applications;
using Meldanix.Core.Distribution;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SendNotification;
using Meldanix.Drawing;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Enumerations;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.SendNotification
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SendNotification.Configuration;

    /// <summary>
    /// Workflow task execution for SendNotification; the base class supplies GetWorkviewObject,
    /// GetLoggingHelper and HandleExecutionException, and the object and attribute providers go
    /// only to the base constructor.
    /// </summary>
    internal class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
    {
        #region Constructor

        /// <summary>
        /// Kept here as well as in the base so that property bags can be read in both Execute and
        /// buildDocumentAttachmentList.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly INotificationProvider _notificationProvider;
        private readonly IReportProcessorFactory _reportProcessorFactory;
        /// <summary>
        /// Used only to wrap the WorkView object as a work item when querying portfolio relations
        /// and portfolio types.
        /// </summary>
        private readonly IWorkflowUtilityFactory _workflowUtilityFactory;
        private readonly IWorkItemMetaService _workItemMetaService;
        private readonly IPortfolioTypeProvider _portfolioTypeProvider;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IObjectProvider objectProvider, IAttributeProvider attributeProvider, INotificationProvider notificationProvider, IReportProcessorFactory reportProcessorFactory, IWorkflowUtilityFactory workflowUtilityFactory, IWorkItemMetaService workItemMetaService, IPortfolioTypeProvider portfolioTypeProvider)
            : base(taskExecutionUtils, objectProvider, attributeProvider)
        {
            // Each dependency is checked before use, so a missing registration fails at
            // construction rather than mid-task.
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));
            Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider));
            Guard.VerifyArgumentNotNull(notificationProvider, nameof(notificationProvider));
            Guard.VerifyArgumentNotNull(reportProcessorFactory, nameof(reportProcessorFactory));
            Guard.VerifyArgumentNotNull(workflowUtilityFactory, nameof(workflowUtilityFactory));
            Guard.VerifyArgumentNotNull(workItemMetaService, nameof(workItemMetaService));
            Guard.VerifyArgumentNotNull(portfolioTypeProvider, nameof(portfolioTypeProvider));

            _taskExecutionUtils = taskExecutionUtils;
            _notificationProvider = notificationProvider;
            _reportProcessorFactory = reportProcessorFactory;
            _workflowUtilityFactory = workflowUtilityFactory;
            _workItemMetaService = workItemMetaService;
            _portfolioTypeProvider = portfolioTypeProvider;
        }
        #endregion Constructor

        #region ITaskExecutionProvider Members

        /// <summary>
        /// Executes a SendNotification task, sending a WorkView Notification or Email to its configured recipients.
        /// </summary>
        /// <param name="sessionIn">The current open WorkView session.</param>
        /// <param name="itemIn">The Workflow Item being processed.</param>
        /// <param name="queue">The Queue that itemIn resides in.</param>
        /// <param name="configuration">The configuration of this Notification task.</param>
        /// <param name="args">The context in which this task is being executed.</param>
        /// <returns>
        /// 		<see cref="ExecutionResult.True"/> once the task completes execution
        /// 		and updates the argument list and/or target items if applicable.
        /// 	<see cref="ExecutionResult.Error"/> if an unhandled exception occurs.
        ///   </returns>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            // These checks run outside the try block, so a null argument throws to the caller
            // instead of being turned into an execution result.
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(itemIn, nameof(itemIn));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Also outside the try: a session that is not the concrete Session type throws
            // InvalidCastException directly to the caller.
            var session = (Session)sessionIn;
            // Created before the try so the catch block can pass it to HandleExecutionException.
            SessionDiagnosticsHelper diagnosticsHelper = GetLoggingHelper(session, "SendNotification");
            try
            {
                // Status is set to Success before any validation; every failure below is reported
                // through HandleExecutionException.
                args.LastExecutionStatus = LastExecutionStatus.Success;
                if (configuration.NotificationSource == NotificationSource.None)
                {
                    // A plain Exception, not TaskTypeConfigurationException, but the catch below
                    // still handles it the same way.
                    throw new Exception("No notification source has been set");
                }

                // Assigned only in the ExistingNotification branch; the ad hoc email path never
                // uses it.
                long notificationID;
                NotificationSource notificationSource = configuration.NotificationSource;
                // The property name is required only when this option is on; otherwise it stays
                // empty, which tells buildDocumentAttachmentList to skip appending IDs from a
                // property.
                bool appendIDsFromProperty = configuration.DocumentIDsFromProperty;
                string appendIDsFromPropertyName = "";
                if (appendIDsFromProperty)
                {
                    if (configuration.PropertyName.IsNullOrEmpty())
                    {
                        throw new Exception("No property name has been set for ID(s) from property option");
                    }
                    appendIDsFromPropertyName = configuration.PropertyName;
                }
                // Passed to a stored notification's Execute, or set on the email request as
                // SendAttachmentsAsUPop.
                bool sendAsUnityPopLinks = configuration.SendAsUnityPopLinks;

                // With no configured limit the cap is long.MaxValue. A value such as "3" limits
                // attachments to three, and a non-numeric value makes Convert.ToInt64 throw a
                // FormatException, which the catch handles.
                long maxAttachments = long.MaxValue;
                string maxAttachmentsConfig = configuration.MaxAttachments;
                if (maxAttachmentsConfig.IsNotNullOrEmpty())
                {
                    maxAttachments = Convert.ToInt64(maxAttachmentsConfig);
                }

                //Get Workview Object.
                IObject itemObject = (itemIn.ClassID == 0)
                    ? null
                    : GetWorkviewObject(session, itemIn);

                // new ROAR style notification
                if (notificationSource == NotificationSource.ExistingNotification)
                {
                    // A notification ID of zero is treated as not configured.
                    if (configuration.NotificationID == 0)
                    {
                        // invalid or empty notification
                        throw new TaskTypeConfigurationException("No valid notification was configured");
                    }

                    // get notification record
                    notificationID = configuration.NotificationID;
                    // Notifications are looked up by data source name, not through the session
                    // itself.
                    ISystemNotification notification = _notificationProvider.FromID(session.DataSourceName, notificationID);
                    // Because of the null-conditional call, when no notification is found for the
                    // ID, nothing is executed, the attachment list is never built, and the task
                    // still returns True.
                    notification?.Execute(session, itemObject, true,
                        buildDocumentAttachmentList(session, configuration, args, itemObject, appendIDsFromPropertyName, itemIn), maxAttachments, sendAsUnityPopLinks);

                }
                // legacy email style notification
                else if (notificationSource == NotificationSource.AdHocEmail)
                {
                    // 1. some validation
                    if (configuration.From.IsNullOrEmpty())
                    {
                        // All four of FROM, TO, SUBJECT and the message body must be non-empty
                        // before any filtering happens; CC and BCC are optional.
                        throw new TaskTypeConfigurationException("No FROM value was configured for this notification");
                    }
                    if (configuration.To.IsNullOrEmpty())
                    {
                        throw new TaskTypeConfigurationException("No TO value was configured for this notification");
                    }
                    if (configuration.Subject.IsNullOrEmpty())
                    {
                        throw new TaskTypeConfigurationException("No SUBJECT value was configured for this notification");
                    }
                    if (configuration.Message.IsNullOrEmpty())
                    {
                        throw new TaskTypeConfigurationException("No Message body was configured for this notification");
                    }

                    // 2. then, filter elements of notification prior to sending.
                    string from = configuration.From;
                    // Copies of the configured values are taken so the configuration object itself
                    // is never changed by filtering.
                    string to = configuration.To;
                    string cc = configuration.Cc;
                    string bcc = configuration.Bcc;
                    string subject = configuration.Subject;
                    string message = configuration.Message;

                    // get an instance of report processor to assist with embedded queries within email message subject & body
                    IReportProcessor reportProcessor = _reportProcessorFactory.CreateReportProcessor(session);
                    // The property bag is chosen by PropertyBagType for this item and must be
                    // attached before the FilterString calls so that embedded references can use
                    // its values.
                    reportProcessor.SourceWFPropertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                        args.Session, configuration.PropertyBagType, itemIn, args);

                    // filter all of our properties
                    from = reportProcessor.FilterString(from, itemObject);
                    // Each field is filtered against the same object; itemObject can be null here
                    // when the item's ClassID is 0.
                    to = reportProcessor.FilterString(to, itemObject);
                    subject = reportProcessor.FilterString(subject, itemObject);
                    message = reportProcessor.FilterString(message, itemObject);

                    // build node
                    EmailRequest notificationRequest = new EmailRequest(from);

                    // build recipients
                    EmailRecipientList recips = new EmailRecipientList(to, EmailRecipientType.To);
                    // TO recipients are added first; CC and BCC lists are appended afterwards to
                    // the same request.
                    notificationRequest.AddRecipients(recips);

                    notificationRequest.Subject = subject;
                    notificationRequest.Body = message;

                    // pull optional recips
                    if (cc.IsNotNullOrEmpty())
                    {
                        // CC is filtered only when its configured value is non-empty, so an empty
                        // CC adds no recipient list.
                        cc = reportProcessor.FilterString(cc, itemObject);
                        recips = new EmailRecipientList(cc, EmailRecipientType.Cc);
                        notificationRequest.AddRecipients(recips);
                    }
                    // BCC follows the same rule as CC: filtered and added only when configured.
                    if (bcc.IsNotNullOrEmpty())
                    {
                        bcc = reportProcessor.FilterString(bcc, itemObject);
                        recips = new EmailRecipientList(bcc, EmailRecipientType.Bcc);
                        notificationRequest.AddRecipients(recips);
                    }

                    // maps string of IDs from QCs and object output generators to string[] of ids.
                    List<long> attachmentIDs = new List<long>();
                    // The attachment list is read from the report processor only after all fields
                    // have been filtered.
                    string attachmentList = reportProcessor.GetAttachmentList();
                    if (attachmentList.IsNotNullOrEmpty())
                    {
                        // Resolved from the service provider at call time rather than injected
                        // through the constructor.
                        var utilityService = ServiceProvider.GetRequiredService<IWorkViewUtility>();
                        // The comma-separated string is converted to IDs, which are placed ahead
                        // of the IDs from the task configuration.
                        attachmentIDs.AddRange(utilityService.StringToIDList(attachmentList, ','));
                    }

                    // get attachments from task configuration ux
                    attachmentIDs.AddRange(buildDocumentAttachmentList(session, configuration, args, itemObject, appendIDsFromPropertyName, itemIn));

                    // check for path-based attachment style (assessment determines there are attachments from task config)
                    // and proceed to either add IDs to notification request (IDs -or- native paths)
                    if (attachmentIDs.Count > 0)
                    {
                        // Counts only non-zero IDs toward the cap. For example, with a cap of 2
                        // and IDs 5, 0, 7, 9, the request gets 5 and 7: the zero is skipped and
                        // not counted, and 9 is cut off. Duplicate IDs are not removed here.
                        long attachCount = 0;
                        foreach (long attachmentID in attachmentIDs)
                        {
                            if (attachmentID != 0)
                            {
                                notificationRequest.AddAttachment(attachmentID);
                                if (++attachCount >= maxAttachments)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // check for path-based attachment style for UPop mails
                    if (sendAsUnityPopLinks)
                    {
                        // Only ever set to true; when the option is off, the request's own setting
                        // is left unchanged.
                        notificationRequest.SendAttachmentsAsUPop = true;
                    }

                    // we're all good, send to queue.
                    EmailRequest.Enqueue(session, notificationRequest);

                }

                // Reached after either branch completes, or when the source is neither
                // ExistingNotification nor AdHocEmail.
                return ExecutionResult.True;
            }
            catch (Exception ex)
            {
                // Every exception from the try block, including those thrown by
                // buildDocumentAttachmentList, ends up here.
                return HandleExecutionException("SendNotification execution failed", queue, args, ex, diagnosticsHelper);
            }
        }

        /// <summary>
        /// Builds the attachment ID list from the source chosen by AttachmentSource, then appends
        /// IDs read from the named property bag value when a property name is given; an
        /// unrecognized source adds nothing from the first step.
        /// </summary>
        private List<long> buildDocumentAttachmentList(Session session, Configuration configuration, ITaskExecutionArgs args, IObject item, string appendIDsFromPropertyName, IWorkItem content)
        {
            List<long> attachmentIDs = new List<long>();
            long attachmentDocumentID = 0;
            switch (configuration.AttachmentSource)
            {
                case AttachmentSourceOption.DocumentAttribute:
                    // The attribute address must be configured; an empty one is a configuration
                    // error even when other sources could supply attachments.
                    if (configuration.DocumentAttributeAddress.IsNullOrEmpty())
                    {
                        throw new TaskTypeConfigurationException("No attachment document attribute data address found.");
                    }
                    string documentAttributeAddress = configuration.DocumentAttributeAddress;
                    string documentAttributeString = item.GetAttributeValueBy(documentAttributeAddress, false);

                    // Only a value that parses as a whole number and is not zero is added; for
                    // example "1234" adds 1234, while "" or "abc" add nothing without raising an
                    // error.
                    if (documentAttributeString.IsNotNullOrEmpty() && long.TryParse(documentAttributeString, out attachmentDocumentID))
                    {
                        if (attachmentDocumentID != 0)
                        {
                            attachmentIDs.Add(attachmentDocumentID);
                        }
                    }
                    break;
                case AttachmentSourceOption.Folder:
                    // A folder ID of zero means no folder was configured.
                    if (configuration.FolderID == 0)
                    {
                        throw new TaskTypeConfigurationException("No attachment source folder was configured");
                    }
                    long folderID = configuration.FolderID;
                    ICoreObjectList<IObjectDocument> objectDocs = null;
                    // -1 selects all documents on the object itself rather than one of its
                    // folders.
                    if (folderID == -1)
                    {
                        objectDocs = item.Documents;
                    }
                    else
                    {
                        // A folder ID the object does not have raises a configuration error naming
                        // that ID.
                        IDocFolder attachmentFolder = item.Folders.Find(folderID);
                        if (attachmentFolder == null)
                        {
                            throw new TaskTypeConfigurationException("Specified attachment source folder was not found.  ID: " + folderID);
                        }
                        objectDocs = attachmentFolder.GetDocuments(session, item);
                    }
                    foreach (IObjectDocument objDoc in objectDocs)
                    {
                        // The document's ItemNum is used as its attachment ID.
                        attachmentIDs.Add(objDoc.ItemNum);
                    }
                    break;
                case AttachmentSourceOption.PortfolioRelation:
                    if (configuration.PortfolioID == 0)
                    {
                        throw new TaskTypeConfigurationException("No attachment source portfolio relation was configured");
                    }

                    RelatedItemQueryOptions relatedItemQueryOptions = new RelatedItemQueryOptions();
                    // The relation is looked up among all relations for the data source, and the
                    // object is wrapped as a work item to serve as the query root.
                    IPortfolioRelation relation = PortfolioRelation.GetAllPortfolioRelations(session.DataSourceName).Find(configuration.PortfolioID);
                    var queryService = _workItemMetaService.CreateRelatedItemsQuery(session, relation, relatedItemQueryOptions);
                    var workItems = queryService.GetWorkItems(_workflowUtilityFactory.WorkflowUtility.MakeWorkItem(session, item), Enumerable.Empty<IWorkItem>());

                    foreach (IWorkItem relatedWorkItem in workItems)
                    {
                        // Related items may be of any type; only documents are kept as
                        // attachments.
                        if (relatedWorkItem.WorkItemType == WorkItemType.Document)
                        {
                            attachmentIDs.Add(relatedWorkItem.ID);
                        }
                    }
                    break;
                case AttachmentSourceOption.PortfolioType:
                    if (configuration.PortfolioTypeID == 0)
                    {
                        throw new TaskTypeConfigurationException("No attachment source portfolio type was configured");
                    }
                    RelatedItemQueryOptions relatedItemQueryOptionsType = new RelatedItemQueryOptions();
                    IPortfolioType type = _portfolioTypeProvider.GetPortfolioType(session.DataSourceName, configuration.PortfolioTypeID);
                    // The query is restricted to WorkView objects and documents by the two type
                    // lists, and the loop below keeps only the documents.
                    var query = new PortfolioQuery(session, type, relatedItemQueryOptionsType,
                        EnumerableUtils.AsEnumerable(WorkItemType.WorkViewObject), EnumerableUtils.AsEnumerable(WorkItemType.Document));
                    IEnumerable<IWorkItem> results = query.GetItems(_workflowUtilityFactory.WorkflowUtility.MakeWorkItem(session, item));

                    foreach (IWorkItem relatedWorkItem in results)
                    {
                        if (relatedWorkItem.WorkItemType == WorkItemType.Document)
                        {
                            attachmentIDs.Add(relatedWorkItem.ID);
                        }
                    }
                    break;
                default:
                    // skip default
                    break;
            }

            // also support appending a list of doc ids from a property
            if (appendIDsFromPropertyName.IsNotNullOrEmpty())
            {
                string documentAttributeString = null;
                // When the property is not present in the bag, nothing is appended; when it is,
                // its value is split on commas into IDs and added after the source-based IDs.
                if (_taskExecutionUtils.PropertyBags.GetPropertyBag(
                        session, configuration.PropertyBagType, content, args).TryGetValue(appendIDsFromPropertyName, out documentAttributeString))
                {
                    var workView = ServiceProvider.GetRequiredService<IWorkViewUtility>();
                    attachmentIDs.AddRange(workView.StringToIDList(documentAttributeString, ','));
                }
            }

            // The list may contain duplicates; the ad hoc email path filters out zeros and applies
            // the attachment cap afterwards.
            return attachmentIDs;
        }
        #endregion
    }
}
