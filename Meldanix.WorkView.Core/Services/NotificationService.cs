/*
 * Decides whether a configured notification should fire for a WorkView object or filter, and turns
 * it into queued email requests. NotificationService is a thin entry point. Each public call
 * builds a fresh executor that holds the session, the notification and the injected services, so
 * no per-call state outlives the call. NotificationExecutor runs the send tests, renders a
 * template named after the notification ID, and turns leading '@' control lines into sender,
 * recipients and subject through GenerateEmailRequest before enqueuing. The tests are attribute
 * comparisons, filter result counts and created or deleted status. SystemNotificationExecutor
 * reuses the same Send path for system notifications, with its own test switch, its own iteration
 * over filter results and its own attachment limits.
 */
using Meldanix.Common;
using Meldanix.Core.Distribution;
using Meldanix.Logging;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Text;
using System.Web;

namespace Meldanix.WorkView.Core.Services
{
    /// <summary>
    /// Stateless facade over the executors: every call forwards the stored services plus the
    /// caller's session and notification into a new executor, so one instance can serve many
    /// sessions.
    /// </summary>
    internal class NotificationService : INotificationService
    {
        /// <summary>
        /// Injected services that are handed unchanged to every executor this class creates; the
        /// class itself only reads them.
        /// </summary>
        private readonly IFilterQueryService _filterQueryService;
        private readonly IProviderAccess _providerAccess;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly ICoreAbsStrings _strings;
        private readonly ISecurityResolverFactory _securityResolverFactory;
        private readonly IReportProcessorFactory _reportProcessorFactory;
        private readonly Meldanix.Providers.IUserProvider _userProvider;

        public NotificationService(
            IFilterQueryService filterQueryService,
            IProviderAccess providerAccess,
            IDataObjectHelper dataObjectHelper,
            ICoreAbsStrings strings,
            ISecurityResolverFactory securityResolverFactory,
            IReportProcessorFactory reportProcessorFactory,
            Meldanix.Providers.IUserProvider userProvider)
        {
            Guard.VerifyArgumentNotNull(filterQueryService, nameof(filterQueryService));
            Guard.VerifyArgumentNotNull(providerAccess, nameof(providerAccess));
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            Guard.VerifyArgumentNotNull(strings, nameof(strings));
            Guard.VerifyArgumentNotNull(securityResolverFactory, nameof(securityResolverFactory));
            Guard.VerifyArgumentNotNull(reportProcessorFactory, nameof(reportProcessorFactory));
            Guard.VerifyArgumentNotNull(userProvider, nameof(userProvider));

            _filterQueryService = filterQueryService;
            _providerAccess = providerAccess;
            _dataObjectHelper = dataObjectHelper;
            _strings = strings;
            _securityResolverFactory = securityResolverFactory;
            _reportProcessorFactory = reportProcessorFactory;
            _userProvider = userProvider;
        }

        /// <summary>
        /// Reads the filter provider through provider access on each use rather than caching it, so
        /// it always reflects whatever provider access currently returns.
        /// </summary>
        private IFilterProvider FilterProvider
        {
            get
            {
                return _providerAccess.FilterProvider;
            }
        }

        public static EmailRequest GenerateEmailRequest(string emailBody)
        {
            string sender = string.Empty;
            string sendTo = string.Empty;
            string subject = string.Empty;
            string sendCC = string.Empty;
            string sendBCC = string.Empty;
            // Index of the start of the line being examined; after the loop it is the offset where
            // the body begins.
            int pos = 0;
            // Parsing stops at the first line that does not start with '@', so a later '@' line
            // inside the body is left as body text.
            while (pos < emailBody.Length && emailBody[pos] == '@')
            {
                string mailControlLine;
                // The search starts at the '@' itself, so any newline found lies past pos. A last
                // control line with no newline is taken to the end of the text.
                int nextPos = emailBody.IndexOf('\n', pos);
                if (nextPos > 0)
                    mailControlLine = emailBody.Substring(pos + 1, nextPos - pos - 1);
                else
                    mailControlLine = emailBody.Substring(pos + 1);
                // A control line must have a colon after at least one character. '@:x' and lines
                // without a colon are skipped, but still consumed as control lines.
                int valueStartPos = mailControlLine.IndexOf(':');
                if (valueStartPos > 0)
                {
                    // Trim also strips a trailing '\r', so templates with Windows line endings
                    // produce clean values.
                    string mailValue = mailControlLine.Substring(valueStartPos + 1).Trim();
                    // Only the first character after '@' selects the field, case-insensitively.
                    // '@To:', '@T:' and '@tx:' all set the To list. Unknown letters are ignored,
                    // and a repeated letter keeps the last value.
                    switch( mailControlLine[0])
                    {
                        case 'F':
                        case 'f':
                            sender = mailValue;
                            break;
                        case 't':
                        case 'T':
                            sendTo = mailValue;
                            break;
                        case 's':
                        case 'S':
                            subject = mailValue;
                            break;
                        case 'c':
                        case 'C':
                            sendCC = mailValue;
                            break;
                        case 'b':
                        case 'B':
                            sendBCC = mailValue;
                            break;
                    }
                }
                // Advances to the character after the newline. A -1 from IndexOf ends the loop
                // with pos still -1, and running past the end of the text also ends it.
                pos = nextPos;
                if (pos < 0)
                    break;
                pos++;
                if (pos >= emailBody.Length)
                    break;
            }
            // When the control lines reach the end of the text without a trailing newline, pos is
            // -1 here and the body is left as the whole input. When no line started with '@', pos
            // is 0 and the body is unchanged.
            if (pos > 0)
                emailBody = emailBody.Substring(pos);

            // The request is created empty and then filled from the parsed values; the To, CC and
            // BCC lists are added in that order from the raw strings.
            EmailRequest emailRequest = new EmailRequest("", null, "", "", null, MailPriority.Normal);
            emailRequest.Sender = sender;
            emailRequest.Subject = subject;
            emailRequest.Body = emailBody;

            EmailRecipientList recipientList = new EmailRecipientList(sendTo, EmailRecipientType.TO);
            emailRequest.AddRecipients(recipientList);

            recipientList = new EmailRecipientList(sendCC, EmailRecipientType.CC);
            emailRequest.AddRecipients(recipientList);

            recipientList = new EmailRecipientList(sendBCC, EmailRecipientType.BCC);
            emailRequest.AddRecipients(recipientList);

            return emailRequest;
        }

        /// <summary>
        /// Creates a per-call executor for a general notification. Passing true for the bypass flag
        /// skips the should-send tests but not the notification-type and ownership checks.
        /// </summary>
        public bool Execute(ISession session, INotification notification, IObject wvObject, bool bypassLogicToDetermineIfTheNotificationShouldBeSent)
        {
            NotificationExecutor<INotification> notificationExecutor = new NotificationExecutor<INotification>(session, notification, _filterQueryService, _providerAccess, _dataObjectHelper, _strings, _securityResolverFactory, _reportProcessorFactory, _userProvider);
            return notificationExecutor.Execute(wvObject, bypassLogicToDetermineIfTheNotificationShouldBeSent);
        }

        /// <summary>
        /// System notifications go through SystemNotificationExecutor.ExecuteNotification, which
        /// evaluates the system test and may iterate filter results. The optional attachment IDs,
        /// limit and link flag are passed through unchanged.
        /// </summary>
        public void ExecuteNotification(
            ISession session,
            ISystemNotification notification,
            IObject wvObject,
            bool bypassLogicToDetermineIfTheNotificationShouldBeSent = false,
            List<long> attachmentIDs = null,
            long maxAttachments = long.MaxValue,
            bool sendAsUPopLinks = false)
        {
            SystemNotificationExecutor notificationExecutor = new SystemNotificationExecutor(session, notification, _filterQueryService, _providerAccess, _dataObjectHelper, _strings, _securityResolverFactory, _reportProcessorFactory, _userProvider);
            notificationExecutor.ExecuteNotification(wvObject, bypassLogicToDetermineIfTheNotificationShouldBeSent, attachmentIDs, maxAttachments, sendAsUPopLinks);
        }

        /// <summary>
        /// Sends directly through Send without evaluating any test. A supplied filterQuery is only
        /// run when the loaded template references an object list.
        /// </summary>
        public void SendNotification(
            ISession session,
            ISystemNotification notification,
            object wvObject,
            IFilterQuery filterQuery = null,
            List<long> attachmentIDs = null,
            long maxAttachments = long.MaxValue,
            bool sendAsUPopLinks = false)
        {
            SystemNotificationExecutor notificationExecutor = new SystemNotificationExecutor(session, notification, _filterQueryService, _providerAccess, _dataObjectHelper, _strings, _securityResolverFactory, _reportProcessorFactory, _userProvider);
            notificationExecutor.Send(session, wvObject, filterQuery, attachmentIDs, maxAttachments, sendAsUPopLinks);
        }

        /// <summary>
        /// Holds the session, the notification and the services for one execution. The test methods
        /// decide whether to send, and the send methods render the template and enqueue the email.
        /// Derived executors reach the same fields through protected access.
        /// </summary>
        private class NotificationExecutor<T> where T : class, INotification
        {
            protected readonly IFilterQueryService _filterQueryService;
            protected readonly IProviderAccess _providerAccess;
            protected readonly IDataObjectHelper _dataObjectHelper;
            protected readonly ICoreAbsStrings _strings;
            protected readonly ISecurityResolverFactory _securityResolverFactory;
            protected readonly IReportProcessorFactory _reportProcessorFactory;
            protected readonly Meldanix.Providers.IUserProvider _userProvider;

            /// <summary>
            /// Session used for every provider, filter and enqueue call; it is fixed for the
            /// executor's lifetime.
            /// </summary>
            protected readonly ISession _session;
            protected readonly T _notification;

            public NotificationExecutor(
                ISession session,
                T notification,
                IFilterQueryService filterQueryService,
                IProviderAccess providerAccess,
                IDataObjectHelper dataObjectHelper,
                ICoreAbsStrings strings,
                ISecurityResolverFactory securityResolverFactory,
                IReportProcessorFactory reportProcessorFactory,
                Meldanix.Providers.IUserProvider userProvider)
            {
                Guard.VerifyArgumentNotNull(session, nameof(session));
                Guard.VerifyArgumentNotNull(notification, nameof(notification));
                Guard.VerifyArgumentNotNull(filterQueryService, nameof(filterQueryService));
                Guard.VerifyArgumentNotNull(providerAccess, nameof(providerAccess));
                Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
                Guard.VerifyArgumentNotNull(strings, nameof(strings));
                Guard.VerifyArgumentNotNull(securityResolverFactory, nameof(securityResolverFactory));
                Guard.VerifyArgumentNotNull(reportProcessorFactory, nameof(reportProcessorFactory));
                Guard.VerifyArgumentNotNull(userProvider, nameof(userProvider));

                _session = session;
                _notification = notification;
                _filterQueryService = filterQueryService;
                _providerAccess = providerAccess;
                _dataObjectHelper = dataObjectHelper;
                _strings = strings;
                _securityResolverFactory = securityResolverFactory;
                _reportProcessorFactory = reportProcessorFactory;
                _userProvider = userProvider;
            }

            private IObjectProvider ObjectProvider
            {
                get
                {
                    return _providerAccess.ObjectProvider;
                }
            }

            private IFilterProvider FilterProvider
            {
                get
                {
                    return _providerAccess.FilterProvider;
                }
            }
            /// <summary>
            /// Convenience overload that always runs the send tests.
            /// </summary>
            public bool Execute(IObject wvObject)
            {
                return Execute(wvObject, false);
            }

            /// <summary>
            /// Notifications of type VB are rejected up front with false. A notification with a
            /// negative owner object type and an owner ID of zero or less is global: it is tested
            /// with ShouldExecuteGlobalNotification and may iterate filter results. Any other
            /// notification is tied to an object and is tested against that object.
            /// </summary>
            public bool Execute(IObject wvObject, bool bypassLogicToDetermineIfTheNotificationShouldBeSent)
            {
                if (_notification.NotificationType == NotificationTypes.VB)
                {
                    return false;
                }
                bool bResult = false;

                // Both conditions must hold to count as global. An owner type of -1 with an owner
                // ID of 5 goes to the object-associated branch instead.
                if( (((int)(_notification.OwnerObjectType) < 0) && (_notification.OwnerObjectID <= 0)))
                {
                    if (bypassLogicToDetermineIfTheNotificationShouldBeSent || ShouldExecuteGlobalNotification(wvObject))
                    {
                        // With no test type, the global notification renders once against the
                        // passed object; otherwise the configured filter supplies the objects.
                        if( _notification.TestType == NotificationTestType.None)
                        {
                            bResult = SendNotification(wvObject);
                        }
                        else
                        {
                            // The filter comes from the notification and is scoped to the passed
                            // object when one is given.
                            IFilterQuery pFilterQuery = GetFilterQueryFromNotification(wvObject);
                            IQueryResults pResults = pFilterQuery.Execute(1000L, false);
                            _ = pFilterQuery.Filter.Class;
                            // The iteration flags decide how the query results become emails: one
                            // email for all of them, one per object, or one per run of equal
                            // first-sort values.
                            switch (_notification.IterationFlags)
                            {
                                case NotificationIterationType.None:
                                    Meldanix.Common.Core.CoreObjectList<IObject> sourceObjectList = new Meldanix.Common.Core.CoreObjectList<IObject>();
                                    // An empty result sends nothing. Otherwise every result is
                                    // loaded as an existing object and all of them are rendered
                                    // into a single email.
                                    if (pResults.Count > 0)
                                    {
                                        foreach (IViewData viewObject in pResults)
                                        {
                                            IObject obj = ((Meldanix.WorkView.Core.ViewData)viewObject).GetObject(GetObjectFlags.ReturnExistingObjectOnly);
                                            sourceObjectList.Add(obj);
                                        }
                                        bResult = SendNotification(sourceObjectList);
                                    }
                                    break;

                                // Sends one email per result row; bResult becomes true once any
                                // send reports success.
                                case NotificationIterationType.PerObject:
                                    foreach (IViewData viewObject in pResults)
                                    {
                                        IObject obj = ((Meldanix.WorkView.Core.ViewData)viewObject).GetObject(GetObjectFlags.ReturnExistingObjectOnly);
                                        if (SendNotification(obj))
                                        {
                                            if (!bResult)
                                                bResult = true;
                                        }
                                    }
                                    break;

                                // Groups rows by the value of the filter's first fixed sort. The
                                // grouping only works because the query returns rows ordered by
                                // that sort, so equal values arrive next to each other.
                                case NotificationIterationType.PerOwnerValue:
                                    {
                                        IFilter filter = pFilterQuery.Filter;
                                        // Without a fixed sort there is no grouping key, so
                                        // configuration errors surface as an ApplicationException
                                        // naming the notification.
                                        if (filter.FixedSorts.Count == 0)
                                        {
                                            System.Text.StringBuilder sb = new StringBuilder(300);
                                            sb.AppendFormat("The notification [{0} - {1}] being executed is configured incorrectly. ", _notification.Name, _notification.ID);
                                            sb.Append("The notification is configured with an Interation = 'Per unique source value'. For this configuration, the configured ");
                                            sb.Append("Filter must have at least one fixed sort. The fixed sort defines how to determine if the Object is unique.");
                                            throw new ApplicationException(sb.ToString());
                                        }
                                        string dataAddress = filter.FixedSorts[0].DataAddress;
                                        bool firstTime = true;
                                        String previousSortField = String.Empty;
                                        String currentSortField = String.Empty;
                                        Meldanix.Common.Core.CoreObjectList<IObject> uniqueList = new Meldanix.Common.Core.CoreObjectList<IObject>();
                                        // For sorted values "A", "a", "B", the first two rows form
                                        // one group because the comparison ignores case. "B" then
                                        // flushes that group and starts a new one, and the final
                                        // group is sent after the loop.
                                        foreach (ViewData viewData in pResults)
                                        {
                                            IObject obj = viewData.GetObject(GetObjectFlags.ReturnExistingObjectOnly);
                                            object attributeValue;
                                            // The sort value is taken from the row's view data
                                            // when present; otherwise it is read from the loaded
                                            // object by data address.
                                            if (!viewData.TryGetFieldValueBy(dataAddress, out attributeValue))
                                            {
                                                attributeValue = obj.GetAttributeValueBy(dataAddress);
                                            }
                                            currentSortField = Convert.ToString(attributeValue);
                                            if (firstTime)
                                            {
                                                firstTime = false;
                                                previousSortField = currentSortField;
                                            }
                                            else
                                            {
                                                if (String.Compare(previousSortField, currentSortField, true) != 0)
                                                {
                                                    if (SendNotification(uniqueList))
                                                    {
                                                        if (!bResult)
                                                            bResult = true;
                                                    }
                                                    uniqueList = new Meldanix.Common.Core.CoreObjectList<IObject>();
                                                    previousSortField = currentSortField;
                                                }
                                            }
                                            // The current object joins the group after any flush,
                                            // so it always starts or extends the group for its own
                                            // value.
                                            uniqueList.Add(obj);
                                        }
                                        // Sends the last group, which the loop never flushes
                                        // because no later value differs.
                                        if ((uniqueList.Count > 0) && SendNotification(uniqueList))
                                        {
                                            if (!bResult)
                                                bResult = true;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
                else if (bypassLogicToDetermineIfTheNotificationShouldBeSent || ShouldExecuteNotificationAssociatedToAnObject(wvObject))
                {
                    // Object-associated notifications render against the single passed object; the
                    // bypass flag skips ShouldExecuteNotificationAssociatedToAnObject and with it
                    // the null-object check.
                    return SendNotification(wvObject);
                }
                return false;
            }

            /// <summary>
            /// User-defined notifications use the opt-in change-history email built from the
            /// object's recent changes. Every other notification renders its template and goes
            /// through GenerateEmailAndSend.
            /// </summary>
            private bool SendNotification(IObject wvObject)
            {
                IUserDefinedNotification userDefinedNotification = _notification as IUserDefinedNotification;
                if (userDefinedNotification != null)
                    SendUserDefinedNotification(wvObject, userDefinedNotification);
                else
                {
                    string emailBody = GenerateEmailBody(wvObject);
                    return GenerateEmailAndSend(emailBody);
                }
                return false;
            }

            /// <summary>
            /// Shared send path for system notifications. wvObject may be null, one IObject or a
            /// sequence of IObject; any other type throws before anything is rendered. It loads the
            /// notification's template, merges attachment IDs from the template with the caller's,
            /// applies the attachment limit and enqueues the email.
            /// </summary>
            public void Send(
                ISession session,
                object wvObject,
                IFilterQuery filterQuery = null,
                List<long> attachmentIDs = null,
                long maxAttachments = long.MaxValue,
                bool sendAsUPopLinks = false)
            {
                if (wvObject != null && !(wvObject is IObject) && !(wvObject is System.Collections.Generic.IEnumerable<IObject>))
                {
                    throw new Exception("Failed to find usable source object interface for notification processing - pObject is an invalid type");
                }

                // VB notifications are silently skipped; nothing is rendered or enqueued.
                if (_notification.NotificationType != NotificationTypes.VB)
                {
                    long notificationId = _notification.ID;
                    // Template name built from the notification ID, for example ID 42 gives
                    // "TMPL42.txt".
                    string templateName = string.Format("TMPL{0}.txt", notificationId);

                    IReportProcessor reportProcessor = _reportProcessorFactory.CreateReportProcessor(session);
                    // ForEmail is set before LoadTemplate, so the processor is already in email
                    // mode when the template loads.
                    reportProcessor.ForEmail = true;
                    reportProcessor.LoadTemplate(templateName);

                    // The query runs only when the template asks for an object list. Its results
                    // become the external list, and the first result replaces the passed object as
                    // the rendering context.
                    if ((filterQuery != null) && reportProcessor.TemplateReferencesObjectList())
                    {
                        IQueryResults results = filterQuery.Execute(2000L, false);
                        List<IObject> objList = new List<IObject>();
                        foreach (IViewData result in results)
                        {
                            objList.Add(result.GetObject(GetObjectFlags.ReturnExistingObjectOnly));
                        }
                        reportProcessor.ExternalObjectList = objList;
                        if (objList.Count > 0)
                        {
                            wvObject = objList[0];
                        }
                    }

                    // Null is passed as the template name because the template was already loaded
                    // above.
                    string emailBody = reportProcessor.FilterTemplate(null, wvObject);

                    // Attachment IDs named by the rendered template come back as a comma-separated
                    // string and are parsed into a list; the caller's IDs are then appended after
                    // them.
                    string attachmentList = reportProcessor.GetAttachmentList();
                    List<long> attachmentIds = _dataObjectHelper.WorkViewUtility.StringToIDList(attachmentList, ',');

                    if (attachmentIDs != null)
                    {
                        attachmentIds.AddRange(attachmentIDs);
                    }

                    // A limit of 0 or long.MaxValue means no limit. Trimming only happens when the
                    // list is longer than the limit.
                    if ((maxAttachments != 0) && (maxAttachments < long.MaxValue))
                    {
                        long uiAttachmentCount = 0;
                        // Trimming keeps the first distinct IDs in order. With a limit of 2 and
                        // IDs [5, 5, 0, 7], the first 5 is kept, the second is skipped as a
                        // duplicate, and 0 counts toward the limit without being added. The loop
                        // then stops, leaving [5].
                        if (attachmentIds.Count > maxAttachments)
                        {
                            List<long> temp = new List<long>((int)maxAttachments);
                            foreach (long attachmentId in attachmentIds)
                            {
                                if (!temp.Contains(attachmentId))
                                {
                                    if (attachmentId != 0)
                                    {
                                        temp.Add(attachmentId);
                                    }
                                    if (++uiAttachmentCount >= maxAttachments)
                                    {
                                        break;
                                    }
                                }
                            }
                            attachmentIds = temp;
                        }
                    }

                    // Parses '@' control lines out of the rendered body, so a template can set its
                    // own sender, recipients and subject.
                    EmailRequest emailRequest = GenerateEmailRequest(emailBody);

                    // The 16 is assigned rather than OR-ed, so it must happen before the link flag
                    // below is OR-ed in. A body over 63998 characters with links requested ends
                    // with Flags 17.
                    if (emailBody.Length > 63998)
                    {
                        emailRequest.Flags = 16L;
                    }
                    if (sendAsUPopLinks)
                    {
                        emailRequest.SendAttachmentsAsUPop = sendAsUPopLinks;
                        emailRequest.Flags |= 1L;
                    }

                    // The notification's configured recipients are used only when the template
                    // named none through '@' lines.
                    if (!emailRequest.HasRecipients)
                    {
                        emailRequest.AddRecipients(new EmailRecipientList(this._notification.Recipients, EmailRecipientType.TO));
                    }

                    // When bit 1 of DeliveryFlags is set, each recipient gets a separate queue
                    // entry with the attachments as a comma-separated ID string. Otherwise one
                    // request carrying all recipients and attachments is enqueued.
                    if (((int)this._notification.DeliveryFlags & 1) != 0)
                    {
                        attachmentList = WorkViewUtility.ToIDListString(attachmentIds, ',');
                        foreach (EmailRecipient emailRecipient in emailRequest.Recipients)
                        {
                            _dataObjectHelper.LegacyWorkView.EmailRequest_Enqueue(session, emailRequest.Sender, emailRecipient.GetAssembledEmailAddress(), emailRequest.Subject, emailRequest.Body, attachmentList, emailRequest.Flags);
                        }
                    }
                    else
                    {
                        // Zero IDs are dropped here because the trimming step above can leave them
                        // in the list when no limit applied.
                        foreach (long attachmentId in attachmentIds)
                        {
                            if (attachmentId != 0)
                            {
                                emailRequest.AddAttachment(attachmentId);
                            }
                        }
                        this._dataObjectHelper.LegacyWorkView.EmailRequest_Enqueue(session, emailRequest);
                    }
                }
            }
            /// <summary>
            /// Asks a security resolver for the attribute IDs the given user may view on the class,
            /// resolved against the session's data source.
            /// </summary>
            private List<long> GetViewableAttributeIds(ISession session, IClass wvClass, IUser user)
            {
                return _securityResolverFactory.CreateSecurityResolver(session.DataSourceName, 0).GetViewableAttributes(user, wvClass);
            }

            /// <summary>
            /// Builds an HTML table of recent attribute changes that the notification's user may
            /// see and mails it to the configured recipients. It returns false without sending when
            /// there are no recent changes, no recipients, no usable user, or no visible change
            /// rows.
            /// </summary>
            private bool SendUserDefinedNotification(IObject wvObject, IUserDefinedNotification udfNotification)
            {
                if (wvObject.RecentChanges != null && !string.IsNullOrEmpty(_notification.Recipients))
                {
                    // The user is resolved from the notification's UserNum, not from the session,
                    // so visibility follows the notification's user. A missing or locked user
                    // sends nothing.
                    IUser user = _userProvider.GetUser(_session.DataSourceName, udfNotification.UserNum);
                    if (user != null && !user.IsLocked)
                    {
                        // Initial capacity only, sized at 512 characters per change; the builder
                        // grows as needed.
                        StringBuilder historyRows = new StringBuilder(512 * wvObject.RecentChanges.Count);
                        List<long> viewableAttributesIds = GetViewableAttributeIds(_session, wvObject.Class, user);
                        foreach (IObjectHistory history in wvObject.RecentChanges)
                        {
                            // Changes to attributes the user cannot view are left out entirely, so
                            // a change set with only hidden attributes produces no email.
                            if (viewableAttributesIds.Contains(history.AttributeID))
                            {
                                string startValue = history.GetStartValue();
                                string endValue = history.GetEndValue();
                                IAttribute attribute = history.Attribute;
                                // Relation values are reduced to a readable form by
                                // fixRelatedAttributeValueForDisplay before they are encoded into
                                // the table.
                                if (attribute.Type == AttributeType.Relation)
                                {
                                    IClass relatedClass = attribute.RelatedClass;
                                    fixRelatedAttributeValueForDisplay(relatedClass.Name, ref startValue);
                                    fixRelatedAttributeValueForDisplay(relatedClass.Name, ref endValue);
                                }
                                // The attribute name and both values are HTML-encoded because they
                                // are user data placed inside markup.
                                historyRows.AppendFormat("<tr><td class=\"cellWithLeftBorder\" align=right width=\"10%\"><span>{0}</span></td>", HttpUtility.HtmlEncode(history.AttributeDisplayName));
                                // Empty values render as &nbsp;, so the table cell does not
                                // collapse.
                                historyRows.AppendFormat("<td width=\"45%\"><span>{0}</span></td>", string.IsNullOrEmpty(startValue) ? "&nbsp;" : HttpUtility.HtmlEncode(startValue));
                                historyRows.AppendFormat("<td width=\"45%\"><span>{0}</span></td></tr>", string.IsNullOrEmpty(endValue) ? "&nbsp;" : HttpUtility.HtmlEncode(endValue));
                            }
                        }
                        if (historyRows.Length > 0)
                        {
                            // The object's name is used as link text; an empty name falls back to
                            // the class's localized display name.
                            string template = EmbeddedResource.GetUserOptInNotificationTemplate();
                            string name = wvObject.Name;
                            if (string.IsNullOrEmpty(name))
                            {
                                name = wvObject.Class.DisplayNameLocalized;
                            }
                            // Each placeholder in the embedded template is replaced with literal
                            // text. The link carries the class and object IDs, and the column
                            // headings come from localized strings.
                            template = template.Replace("<<@InsertLinkHere@>>", string.Format("<a href=\"onbase://wv/object/?classid={0}&objectid={1}\">{2}</a>",
                                wvObject.ClassID, wvObject.ID, HttpUtility.HtmlEncode(name)));
                            template = template.Replace("<<@InsertHistoryChangesHere@>>", historyRows.ToString());
                            template = template.Replace("<<@InsertNewValueStringHere>>", HttpUtility.HtmlEncode(_strings.GetString("STR_RC_WV_NEWVALUE")));
                            template = template.Replace("<<@InsertOriginalValueStringHere>>", HttpUtility.HtmlEncode(_strings.GetString("STR_RC_WV_ORIGINALVALUE")));
                            // The subject is a localized format filled with the object's name and
                            // the session user's display name, which may differ from the
                            // notification's user.
                            string subject = _strings.GetString("STR_RC_WV_HASBEENUPDATED", new object[] { wvObject.Name, _session.User.DisplayName });

                            // The same 63998-character threshold as the other send paths decides
                            // whether option 16 is passed.
                            long options = 0;
                            if (template.Length > 63998)
                            {
                                options = 16L;
                            }
                            // Sender is empty and there are no attachments; recipients are the
                            // notification's raw recipient string.
                            enqueueEmailRequest(_session, string.Empty, _notification.Recipients, subject, template, "", options);
                            return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Thin wrapper that enqueues a fully specified email through the data object helper.
            /// </summary>
            private void enqueueEmailRequest(ISession session, string from, string to, string subject, string template, string attachments, long flags)
            {
                _dataObjectHelper.LegacyWorkView.EmailRequest_Enqueue(session, from, to, subject, template, attachments, flags);
            }

            /// <summary>
            /// Display form for a relation value of the shape "&lt;id&gt; - &lt;text&gt;". "1234 -
            /// Acme" becomes "Acme". "1234 - " has nothing after the separator, so it becomes the
            /// class name followed by " #1234". A separator found before index 4, or none at all,
            /// leaves the value unchanged.
            /// </summary>
            private void fixRelatedAttributeValueForDisplay(string className, ref string relValue)
            {
                int dashPos = relValue.IndexOf(" - ");
                if (dashPos >= 4)
                {
                    if (relValue.Length > dashPos + 3)
                    {
                        relValue = relValue.Substring(dashPos + 3);
                    }
                    else
                    {
                        relValue = className + " #" + relValue.Substring(0, dashPos);
                    }
                }
            }

            /// <summary>
            /// Renders the template against a list of objects and then sends it the same way as a
            /// single-object body.
            /// </summary>
            private bool SendNotification(IEnumerable<IObject> list)
            {
                string emailBody = GenerateEmailBody(list);
                return GenerateEmailAndSend(emailBody);
            }

            /// <summary>
            /// Common tail for the NotificationExecutor send paths: parse control lines, set the
            /// size flag, fall back to configured recipients, then enqueue. It returns true once
            /// enqueuing finishes without throwing.
            /// </summary>
            private bool GenerateEmailAndSend(string emailBody)
            {
                EmailRequest emailRequest = GenerateEmailRequest(emailBody);

                // Bodies longer than 63998 characters get Flags set to 16, matching the threshold
                // used in Send.
                if (emailBody.Length > 63998)
                {
                    emailRequest.Flags = 16L;
                }

                // The template's '@To' line takes priority; the notification's recipient string is
                // only a fallback.
                if (!emailRequest.HasRecipients)
                {
                    emailRequest.AddRecipients(new EmailRecipientList(this._notification.Recipients, EmailRecipientType.TO));
                }

                // Per-recipient delivery sends each assembled address as its own queue entry with
                // no attachments; otherwise the whole request is enqueued once.
                if (((int)this._notification.DeliveryFlags & 1) != 0)
                {
                    foreach (EmailRecipient emailRecipient in emailRequest.Recipients)
                    {
                        _dataObjectHelper.LegacyWorkView.EmailRequest_Enqueue(_session, emailRequest.Sender, emailRecipient.GetAssembledEmailAddress(), emailRequest.Subject, emailRequest.Body, "", emailRequest.Flags);
                    }
                }
                else
                {
                    _dataObjectHelper.LegacyWorkView.EmailRequest_Enqueue(_session, emailRequest);
                }
                return true;
            }
            /// <summary>
            /// Send test for global notifications. No test always passes, legacy script tests are
            /// logged and fail, and a filter-count test passes when the filter's count meets the
            /// condition. Any other test type fails.
            /// </summary>
            private bool ShouldExecuteGlobalNotification(IObject wvObject)
            {
                bool bResult = false;
                switch (_notification.TestType)
                {
                    case NotificationTestType.None:
                        bResult = true;
                        break;

                    // Legacy script tests are no longer run; a message is written and the result
                    // stays false.
                    case NotificationTestType.VbLong:
                    case NotificationTestType.VbBool:
                        ErrorViewerWriter.WriteMessage("Notification: {0} ({1}) is configured to execute a legacy (vb) script that is no longer supported.", new object[] { _notification.Name, _notification.ID });
                        break;

                    // The filter is scoped to the passed object when one is given, then judged by
                    // ShouldExecuteForFilterQuery.
                    case NotificationTestType.FilterResultCount:
                        {
                            IFilterQuery pFilterQuery = this.GetFilterQueryFromNotification(wvObject);
                            bResult = this.ShouldExecuteForFilterQuery(pFilterQuery);
                            break;
                        }
                }
                return bResult;
            }

            /// <summary>
            /// Send test for notifications owned by an object. A null object throws. Filter tests
            /// take precedence over attribute tests, which take precedence over legacy script
            /// tests, and the test type is treated as a set of flags.
            /// </summary>
            private bool ShouldExecuteNotificationAssociatedToAnObject(IObject wvObject)
            {
                if (wvObject == null)
                {
                    throw new ApplicationException(string.Format("The Notification [{0} - {1}] being executed requires the context of a WorkView Object.", _notification.Name, _notification.ID));
                }

                NotificationTestType oTestType = _notification.TestType;
                // AttrRecentlyAdded widens the working flags with OnCreate and OnPageView. Only
                // the local copy changes; the notification keeps its stored test type.
                if (FlagUtility.IsFlagSet(_notification.TestType, NotificationTestType.AttrRecentlyAdded))
                {
                    oTestType |= NotificationTestType.OnCreate;
                    oTestType |= NotificationTestType.OnPageView;
                }

                // When OnDocDelete is set, the test continues only if the object is deleted.
                // Otherwise the notification is not sent.
                if (FlagUtility.IsFlagSet(oTestType, NotificationTestType.OnDocDelete) && (wvObject.ActiveStatus != ObjectStatus.Deleted))
                {
                    return false;
                }

                // Starts as true, so a test type that matches none of the branches below lets the
                // notification send.
                bool bShouldExecute = true;
                // Any of the three filter flags makes the filter count decide the result, whatever
                // other flags are set.
                if (FlagUtility.IsFlagSet(oTestType, NotificationTestType.FilterResultCount) ||
                    FlagUtility.IsFlagSet(oTestType, NotificationTestType.FilterRelatedExists) ||
                    FlagUtility.IsFlagSet(oTestType, NotificationTestType.FilterExists))
                {
                    IFilterQuery filterQuery = GetFilterQueryFromNotification(wvObject);
                    // FilterRelatedExists limits the query to objects related to this one.
                    // Otherwise FilterExists adds a constraint matching this object's ID.
                    if (FlagUtility.IsFlagSet(oTestType, NotificationTestType.FilterRelatedExists))
                    {
                        filterQuery.ConstrainToRelatedObject(wvObject.ClassID, wvObject.ID, null, false, 0);
                    }
                    else if (FlagUtility.IsFlagSet(oTestType, NotificationTestType.FilterExists))
                    {
                        filterQuery.AddConstraint(new Meldanix.WorkView.Core.FilterQuery.FilterQueryConstraintProps(Convert.ToString(1), wvOperator.None, Convert.ToString(wvObject.ID)));
                    }
                    // The count test uses the notification's Value and AttributeOperator, with
                    // count > 0 as the default when Value is empty.
                    bShouldExecute = ShouldExecuteForFilterQuery(filterQuery);
                }
                else if (FlagUtility.IsFlagSet(oTestType, NotificationTestType.AttrChanged) || FlagUtility.IsFlagSet(oTestType, NotificationTestType.AttrDelta) || FlagUtility.IsFlagSet(oTestType, NotificationTestType.AttrRecentlyAdded))
                {
                    // The attribute to test is looked up by the notification's data address. When
                    // it is not on the class, no comparison runs and the earlier true stands.
                    IAttribute attribute = wvObject.Class.Attributes.Find(_notification.AttributeDataAddress);
                    if (attribute != null)
                    {
                        IAttributeValue attributeValue = wvObject.GetAttributeValue(attribute);
                        // AttrDelta and AttrRecentlyAdded stop here with false once the attribute
                        // is found, before any value comparison.
                        if (FlagUtility.IsFlagSet(oTestType, NotificationTestType.AttrDelta))
                        {
                            return false;
                        }
                        if (FlagUtility.IsFlagSet(oTestType, NotificationTestType.AttrRecentlyAdded))
                        {
                            return false;
                        }
                        // Test values containing '%' or '~' are treated as macros and resolved
                        // against the object before comparing.
                        string testValue = _notification.Value;
                        if ((testValue.IndexOf('%') != -1) || (testValue.IndexOf('~') != -1))
                        {
                            testValue = _dataObjectHelper.MacroStringManagerFactory.CreateMacroStringManager(wvObject).ResolveMacros(testValue);
                        }
                        // The comparison value works like a CompareTo result: its sign says
                        // whether the attribute is below, equal to or above the test value. The
                        // operator switch below turns that sign into the decision.
                        double comparisonValue = -1.0;
                        switch (attribute.Type)
                        {
                            case AttributeType.Character:
                            case AttributeType.TransDefType:
                            case AttributeType.Relation:
                            case AttributeType.OL_ID:
                                {
                                    string valueText;
                                    // For these types a non-empty value is compared numerically as
                                    // whole numbers. Non-numeric text in either value throws a
                                    // FormatException from Convert. An empty value is compared as
                                    // a string instead.
                                    if (!string.IsNullOrEmpty(valueText = attributeValue?.Value))
                                    {
                                        comparisonValue = Convert.ToInt64(valueText) - Convert.ToInt64(testValue);
                                    }
                                    else
                                    {
                                        comparisonValue = string.Compare(valueText, testValue);
                                    }
                                    break;
                                }
                            // Both sides are normalized boolean literals converted to numbers, so
                            // the difference is zero when they agree.
                            case AttributeType.Boolean:
                                {
                                    long attributeBoolean = Convert.ToInt64(WorkViewUtility.NormalizeBooleanLiteral(attributeValue?.Value));
                                    comparisonValue = attributeBoolean - Convert.ToInt64(WorkViewUtility.NormalizeBooleanLiteral(testValue));
                                    break;
                                }
                            // Dates are compared as doubles when the attribute has a value; an
                            // empty value falls back to a case-insensitive string compare.
                            case AttributeType.Date:
                                {
                                    string valueText;
                                    if (!string.IsNullOrEmpty(valueText = attributeValue?.Value))
                                    {
                                        comparisonValue = Convert.ToDouble(valueText) - Convert.ToDouble(testValue);
                                    }
                                    else
                                    {
                                        comparisonValue = string.Compare(valueText, testValue, true);
                                    }
                                    break;
                                }
                            case AttributeType.Numeric:
                            case AttributeType.Currency:
                                {
                                    string valueText;
                                    if (!string.IsNullOrEmpty(valueText = attributeValue?.Value))
                                    {
                                        // The subtraction is done in decimal and only the
                                        // difference is converted to double. For example "12.5"
                                        // against "10" gives 2.5, which passes Greater.
                                        comparisonValue = Convert.ToDouble((Convert.ToDecimal(valueText) - Convert.ToDecimal(testValue)));
                                    }
                                    else
                                    {
                                        comparisonValue = string.Compare(valueText, testValue, true);
                                    }
                                    break;
                                }
                            case AttributeType.Time:
                            case AttributeType.MultItem:
                            case AttributeType.DateTime:
                            case AttributeType.Text:
                            case AttributeType.FormattedText:
                                {
                                    string valueText;
                                    // For equality and inequality the test value acts as a
                                    // wildcard pattern against the attribute text. Ordering
                                    // operators use a case-insensitive string compare instead.
                                    if ((_notification.AttributeOperator == wvOperator.None) || (this._notification.AttributeOperator == wvOperator.NotEqual))
                                    {
                                        comparisonValue = Meldanix.Core.CoreUtility.StringCompareToWildcard(testValue, valueText = attributeValue?.Value);
                                    }
                                    else
                                    {
                                        comparisonValue = string.Compare(valueText = attributeValue?.Value, testValue, true);
                                    }
                                    break;
                                }
                            default:
                                throw new ApplicationException(string.Format("The notification [{0} - {1}] is configured with a condition with an unknown data type.", _notification.Name, _notification.ID));
                        }
                        // The null and empty operators look at the raw attribute value and ignore
                        // the comparison value. Any operator not listed throws an
                        // ApplicationException naming the notification.
                        switch (_notification.AttributeOperator)
                        {
                            case wvOperator.None:
                                bShouldExecute = comparisonValue == 0.0;
                                break;
                            case wvOperator.NotEqual:
                                bShouldExecute = comparisonValue != 0.0;
                                break;
                            case wvOperator.Less:
                                bShouldExecute = comparisonValue < 0.0;
                                break;
                            case wvOperator.LessOrEqual:
                                bShouldExecute = comparisonValue <= 0.0;
                                break;
                            case wvOperator.Greater:
                                bShouldExecute = comparisonValue > 0.0;
                                break;
                            case wvOperator.GreaterOrEqual:
                                bShouldExecute = comparisonValue >= 0.0;
                                break;
                            case wvOperator.NullOrEmpty:
                                bShouldExecute = string.IsNullOrEmpty(attributeValue?.Value);
                                break;
                            case wvOperator.NotNullOrEmpty:
                                bShouldExecute = !string.IsNullOrEmpty(attributeValue?.Value);
                                break;
                            default:
                                throw new ApplicationException(string.Format("The notification [{0} - {1}] is configured with an invalid operator for the condition test.", _notification.Name, _notification.ID));
                        }
                    }
                }
                else if (FlagUtility.IsFlagSet(oTestType, NotificationTestType.VbBool) || FlagUtility.IsFlagSet(oTestType, NotificationTestType.VbLong))
                {
                    // A legacy script test is only logged here; bShouldExecute keeps its initial
                    // true.
                    ErrorViewerWriter.WriteMessage("Notification: {0} ({1}) is configured to execute a legacy (vb) script that is no longer supported.", new object[] { _notification.Name, _notification.ID });
                }
                return bShouldExecute;
            }

            /// <summary>
            /// The filter ID is read from the notification's AttributeDataAddress. A filter that is
            /// missing or not visible to the session's user throws, and a non-null object scopes
            /// the query to that object's class and ID.
            /// </summary>
            private IFilterQuery GetFilterQueryFromNotification(IObject wvObject = null)
            {
                IFilter filter = FilterProvider.FromID(_session, _notification.AttributeDataAddress, false);
                if (filter == null)
                {
                    System.Text.StringBuilder sb = new StringBuilder(220);
                    sb.AppendFormat("Unable to test if the notification [{0} - {1}] should be sent because ", _notification.Name, _notification.ID);
                    sb.AppendFormat("the Filter configured could not be found or the current User does not have rights to it.");
                    throw new ApplicationException(sb.ToString());
                }

                if( wvObject != null)
                {
                    return _filterQueryService.CreateFilterQuery(new Meldanix.WorkView.Core.FilterQuery.CreateFilterQueryProps(_session, filter, wvObject.ClassID, wvObject.ID));
                }

                return _filterQueryService.CreateFilterQuery(new Meldanix.WorkView.Core.FilterQuery.CreateFilterQueryProps(_session, filter));
            }

            /// <summary>
            /// Compares the filter's result count with the notification's Value. For example, a
            /// count of 3 with Value "5" and the Less operator gives a difference of -2, so the
            /// test passes. With no Value the test is simply count &gt; 0.
            /// </summary>
            private bool ShouldExecuteForFilterQuery(IFilterQuery filterQuery)
            {
                bool bResult = false;

                long count = filterQuery.ExecuteForCount();
                long countToCompare = 0;
                wvOperator comparisonOperator = wvOperator.Greater;
                // The configured operator is only used when a Value exists; otherwise Greater
                // against 0 stays in force.
                if (!string.IsNullOrEmpty(_notification.Value))
                {
                    String countToCompareString = _notification.Value;
                    // Macro resolution here uses the query's session, not an object, so only
                    // session-level macros can resolve. A result that is not a whole number throws
                    // from Convert.ToInt64.
                    if (countToCompareString.IndexOf('%') != -1 || countToCompareString.IndexOf('~') != -1)
                    {
                        countToCompareString = _dataObjectHelper.MacroStringManagerFactory.CreateMacroStringManager(filterQuery.Session).ResolveMacros(countToCompareString);
                    }
                    countToCompare = Convert.ToInt64(countToCompareString);
                    comparisonOperator = _notification.AttributeOperator;
                }
                // The count and the threshold are compared through their difference, so each
                // operator reduces to a sign check.
                long lDiff = count - countToCompare;

                switch (comparisonOperator)
                {
                    case wvOperator.None:
                        bResult = lDiff == 0L;
                        break;
                    case wvOperator.NotEqual:
                        bResult = lDiff != 0L;
                        break;
                    case wvOperator.Less:
                        bResult = lDiff < 0L;
                        break;
                    case wvOperator.LessOrEqual:
                        bResult = lDiff <= 0L;
                        break;
                    case wvOperator.Greater:
                        bResult = lDiff > 0L;
                        break;
                    case wvOperator.GreaterOrEqual:
                        bResult = lDiff >= 0L;
                        break;
                    default:
                        throw new ApplicationException(string.Format("The notification [{0} - {1}] is configured with an invalid operator for the condition test.", _notification.Name, _notification.ID));
                }
                return bResult;
            }

            /// <summary>
            /// Renders the notification's template, for example "TMPL42.txt" for ID 42, against a
            /// single object with a fresh report processor.
            /// </summary>
            private string GenerateEmailBody(IObject wvObject)
            {
                string templateName = string.Format("TMPL{0}.txt", _notification.ID);

                IReportProcessor reportProcessor = _reportProcessorFactory.CreateReportProcessor(_session);
                return reportProcessor.FilterTemplate(templateName, wvObject);
            }

            /// <summary>
            /// Same template lookup as the single-object overload, but renders against a sequence
            /// of objects.
            /// </summary>
            private string GenerateEmailBody(IEnumerable<IObject> list)
            {
                string templateName = string.Format("TMPL{0}.txt", _notification.ID);

                IReportProcessor reportProcessor = _reportProcessorFactory.CreateReportProcessor(_session);
                return reportProcessor.FilterTemplate(templateName, list);
            }
        }

        /// <summary>
        /// Executor for system notifications. It adds its own should-send test, based on TestType,
        /// TestID, TestValue and TestOP, and an iteration driver that feeds Send.
        /// </summary>
        private class SystemNotificationExecutor : NotificationExecutor<ISystemNotification>
        {
            public SystemNotificationExecutor(
                ISession session,
                ISystemNotification notification,
                IFilterQueryService filterQueryService,
                IProviderAccess providerAccess,
                IDataObjectHelper dataObjectHelper,
                ICoreAbsStrings strings,
                ISecurityResolverFactory securityResolverFactory,
                IReportProcessorFactory reportProcessorFactory,
                Meldanix.Providers.IUserProvider userProvider) : base(session, notification, filterQueryService, providerAccess, dataObjectHelper, strings, securityResolverFactory, reportProcessorFactory, userProvider) { }

            /// <summary>
            /// System send test. It checks TestType as a single value rather than as flags, so
            /// combined flags match none of the cases and the result is false.
            /// </summary>
            private bool getShouldSend(ISession session, object wvObject)
            {
                bool bShouldSend = false;

                // The object must be null, an IObject or a sequence of IObject; other types throw
                // before any test runs.
                if (wvObject != null && !(wvObject is IObject) && !(wvObject is System.Collections.Generic.IEnumerable<IObject>))
                {
                    throw new Exception("Failed to find usable source object interface for notification processing - pObject is an invalid type");
                }

                switch (_notification.TestType)
                {
                    case NotificationTestType.None:
                        bShouldSend = true;
                        break;
                    // Create and delete tests need a single object. Null throws, and a sequence
                    // passed here fails the IObject cast.
                    case NotificationTestType.OnCreate:
                    case NotificationTestType.OnDocDelete:
                        if (wvObject == null)
                        {
                            throw new Exception("wvObject not a valid Workview Object - invalid for this notification test type");
                        }
                        IObject workviewObject = (IObject)wvObject;
                        if (_notification.TestType == NotificationTestType.OnCreate && workviewObject.IsNewObject)
                        {
                            bShouldSend = true;
                        }
                        else if (_notification.TestType == NotificationTestType.OnDocDelete && workviewObject.ActiveStatus == ObjectStatus.Deleted)
                        {
                            bShouldSend = true;
                        }
                        break;
                    // Legacy script tests are logged and never pass.
                    case NotificationTestType.VbBool:
                    case NotificationTestType.VbLong:
                        ErrorViewerWriter.WriteMessage("Notification: {0} ({1}) is configured to execute a legacy (vb) script that is no longer supported.", new object[] { _notification.Name, _notification.ID });
                        break;
                    case NotificationTestType.FilterExists:
                    case NotificationTestType.FilterRelatedExists:
                    case NotificationTestType.FilterResultCount:
                        {
                            bool shouldSend = false;
                            // Filter tests need a filter ID; a zero TestID throws before any query
                            // is built.
                            if (_notification.TestID == 0)
                            {
                                throw new Exception("Filter test requested for notification w/no filter ID specified");
                            }
                            // Without an object the query is built with object ID 0.
                            long itmDocID = 0;
                            if (wvObject != null)
                            {
                                IObject itm = (IObject)wvObject;
                                itmDocID = itm.ID;
                            }
                            // The filter is loaded by TestID through the data object helper's
                            // providers rather than the injected filter provider.
                            IFilter filter = _dataObjectHelper.ProviderAccess.FilterProvider.FromID(session, _notification.TestID);
                            IFilterQuery query = _dataObjectHelper.ServiceAccess.FilterQueryService.CreateFilterQuery(new Meldanix.WorkView.Core.FilterQuery.CreateFilterQueryProps(session, filter, 0L, itmDocID));
                            // FilterRelatedExists adds the related-object constraint only when the
                            // object has a non-zero class ID.
                            if (wvObject != null && _notification.TestType == NotificationTestType.FilterRelatedExists)
                            {
                                IObject relatedObject = (IObject)wvObject;
                                if (relatedObject.ClassID != 0)
                                {
                                    query.ConstrainToRelatedObject(relatedObject.ClassID, itmDocID);
                                }
                            }
                            else if (_notification.TestType == NotificationTestType.FilterExists)
                            {
                                // FilterExists constrains the query to the object's ID, or to 0
                                // when no object was passed.
                                query.AddConstraint(new Meldanix.WorkView.Core.FilterQuery.FilterQueryConstraintProps(Convert.ToString(1), wvOperator.None, itmDocID.ToString()));
                            }
                            long count = query.ExecuteForCount();
                            long testCount = 0L;
                            // An empty TestValue means the count is compared with 0, and a
                            // non-numeric value throws from Convert.ToInt64.
                            if (_notification.TestValue.Length > 0)
                            {
                                testCount = Convert.ToInt64(_notification.TestValue);
                            }
                            // For example, a count of 4 with TestValue "3" and GreaterOrEqual
                            // gives a difference of 1, so the test passes.
                            long returnCount = count - testCount;
                            switch (_notification.TestOP)
                            {
                                case wvOperator.None:
                                    shouldSend = returnCount == 0L;
                                    break;

                                case wvOperator.NotEqual:
                                    shouldSend = returnCount != 0L;
                                    break;

                                case wvOperator.Less:
                                    shouldSend = returnCount < 0L;
                                    break;

                                case wvOperator.LessOrEqual:
                                    shouldSend = returnCount <= 0L;
                                    break;

                                case wvOperator.Greater:
                                    shouldSend = returnCount > 0L;
                                    break;

                                case wvOperator.GreaterOrEqual:
                                    shouldSend = returnCount >= 0L;
                                    break;

                                // Exec and any unknown operator throw, naming the operator.
                                case wvOperator.Exec:
                                default:
                                    throw new Exception("Test OP:" + _notification.TestOP.ToString() + " not implemented");
                            }

                            bShouldSend = shouldSend;
                            break;
                        }
                }

                return bShouldSend;
            }

            /// <summary>
            /// Runs the system test and then sends. Test types other than FilterResultCount render
            /// once against the passed object. FilterResultCount runs the filter and sends either
            /// one email for all results, one per result, or one per run of equal first-sort
            /// values.
            /// </summary>
            public void ExecuteNotification(IObject wvObject, bool bypassLogicToDetermineIfTheNotificationShouldBeSent, List<long> attachmentIDs, long maxAttachments, bool sendAsUPopLinks)
            {
                // getShouldSend is evaluated before the bypass flag, so its queries and exceptions
                // still happen when bypassing.
                if (getShouldSend(_session, wvObject) || bypassLogicToDetermineIfTheNotificationShouldBeSent)
                {
                    // Every test type other than FilterResultCount sends once, with the passed
                    // object as the template context.
                    if (_notification.TestType != NotificationTestType.FilterResultCount)
                    {
                        Send(_session, wvObject, attachmentIDs: attachmentIDs, maxAttachments: maxAttachments, sendAsUPopLinks: sendAsUPopLinks);
                        return;
                    }
                    // The filter is loaded again and scoped to the object's ID, or 0 without an
                    // object, to fetch the rows to send.
                    IFilter filter = _dataObjectHelper.ProviderAccess.FilterProvider.FromID(_session, _notification.TestID);
                    IFilterQuery notificationFilterQuery = _dataObjectHelper.ServiceAccess.FilterQueryService.CreateFilterQuery(new Meldanix.WorkView.Core.FilterQuery.CreateFilterQueryProps(_session, filter, 0L, (wvObject == null) ? 0L : wvObject.ID));
                    if (wvObject != null && _notification.TestType == NotificationTestType.FilterRelatedExists)
                    {
                        if (wvObject.ClassID != 0)
                        {
                            notificationFilterQuery.ConstrainToRelatedObject(wvObject.ClassID, wvObject.ID);
                        }
                    }
                    else if (_notification.TestType == NotificationTestType.FilterExists)
                    {
                        notificationFilterQuery.AddConstraint(new Meldanix.WorkView.Core.FilterQuery.FilterQueryConstraintProps(Convert.ToString(1), wvOperator.None, wvObject.ID.ToString()));
                    }
                    // Without iteration, the rows are collected into one list and sent together.
                    if (_notification.IterationFlags == NotificationIterationType.None)
                    {
                        List<IObject> sourceObjectList = new List<IObject>();
                        // A limit of -1 is passed, and rows are read one at a time until
                        // GetNextViewData returns null.
                        IQueryResults qr = notificationFilterQuery.Execute(-1L, false);
                        int numObjs = 0;
                        IViewData viewObject;
                        while ((viewObject = qr.GetNextViewData()) != null)
                        {
                            // The counter is incremented before the check, so the list holds at
                            // most 999 objects.
                            if (++numObjs >= 1000)
                                break;
                            sourceObjectList.Add(viewObject.GetObject(GetObjectFlags.ReturnExistingObjectOnly));
                        }
                        // Nothing is sent when the query returned no rows.
                        if (numObjs > 0)
                        {
                            Send(_session, sourceObjectList, null, attachmentIDs: attachmentIDs, maxAttachments: maxAttachments, sendAsUPopLinks: sendAsUPopLinks);
                        }
                    }
                    // Sends one email per result row, each rendered against that row's object.
                    if (_notification.TestType == NotificationTestType.FilterResultCount && _notification.IterationFlags == NotificationIterationType.PerObject)
                    {
                        IQueryResults qr = notificationFilterQuery.Execute(-1L, false);
                        IViewData viewObject;
                        while ((viewObject = qr.GetNextViewData()) != null)
                        {
                            Send(_session, viewObject.GetObject(GetObjectFlags.ReturnExistingObjectOnly), null, attachmentIDs: attachmentIDs, maxAttachments: maxAttachments, sendAsUPopLinks: sendAsUPopLinks);
                        }
                        return;
                    }
                    else if (_notification.TestType == NotificationTestType.FilterResultCount && _notification.IterationFlags == NotificationIterationType.PerOwnerValue)
                    {
                        // Rows are grouped by the first fixed sort, so a filter without one throws
                        // before any email is sent.
                        IQueryResults qr = notificationFilterQuery.Execute(-1L, false);
                        ICoreObjectList<IFilterSort> sortFields = filter.FixedSorts;
                        if (sortFields.Count == 0)
                        {
                            throw new Exception("Required sort order not found for byuniquevalue notification.");
                        }
                        String sortfield = sortFields[0].DataAddress;
                        List<IObject> sourceObjectList = new List<IObject>();
                        String sFieldVal = "";
                        String sPrevFieldVal = "";
                        bool bFirstTime = true;
                        IViewData viewObject;
                        while ((viewObject = qr.GetNextViewData()) != null)
                        {
                            IObject itm = viewObject.GetObject(GetObjectFlags.ReturnExistingObjectOnly);
                            // The sort value is read from the object only, and the comparison
                            // below is case-sensitive. "A" and "a" therefore start separate
                            // groups.
                            sFieldVal = itm.GetAttributeValueBy(sortfield);

                            if (bFirstTime)
                            {
                                bFirstTime = false;
                                sPrevFieldVal = sFieldVal;
                            }
                            else
                            {
                                // A change in value sends the group collected so far and starts a
                                // new list for the current value.
                                if (sPrevFieldVal != sFieldVal)
                                {
                                    Send(_session, sourceObjectList);
                                    sourceObjectList.Clear();
                                    sourceObjectList = new List<IObject>();
                                    sPrevFieldVal = sFieldVal;
                                }
                            }
                            sourceObjectList.Add(itm);
                        }

                        // The last group is sent after the loop because no later value change
                        // flushes it.
                        if (sourceObjectList.Count > 0)
                        {
                            Send(_session, sourceObjectList, null, attachmentIDs, maxAttachments, sendAsUPopLinks);
                        }
                    }
                }
            }
        }
    }
}
