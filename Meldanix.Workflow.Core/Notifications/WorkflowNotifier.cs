/*
 * Builds and addresses notifications for one work item. Subject and body tokens are expanded by an
 * ITextFormatter created from the bound session, work item, life cycle, queue and property bag.
 * Keyword mappings copy document keywords or property values into keyword records for the
 * notification's archive document type. A header block is written when the queue and licensing
 * allow it. Each configured recipient is resolved into internal recipients, external addresses or
 * SMS numbers on the base notifier. The separators are set by TryReplaceTokens and
 * HandleTranslation before expansion, and IsSmsNotification and IsFormattedNotification must be
 * set before recipients are added, because they change how recipients are routed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;

using Meldanix;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Distribution;
using Meldanix.Core.License;
using Meldanix.Core.Notifications;
using KeywordMapping = Meldanix.Core.Notifications.KeywordMapping;
using KeywordStorageType = Meldanix.Keywords.KeywordStorageType;
using Meldanix.Logging;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Notifications;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Notifications;
using InternalNotif = Meldanix.Core.Notifications;
using Meldanix.Workflow.Providers;
using System.Globalization;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;

namespace Meldanix.Workflow.Core.Notifications
{
    /// <summary>
    /// Class that is responsible for sending notifications based on a <see cref="Notification" />
    /// </summary>
    public class WorkflowNotifier : NotifierBase, IWorkflowNotifier, ISmsNotificationData
    {
        #region Fields

        /// <summary>
        /// The Session this <see cref="WorkflowNotifier"/> is bound to.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Work item whose keywords feed token expansion, keyword mappings and keyword, assignee
        /// and owner recipients; null when the one-argument constructor is used.
        /// </summary>
        private IWorkItem _document;
        /// <summary>
        /// Property bag passed to the formatter and read for property keyword mappings; it falls
        /// back to the session's bag when the constructor receives null.
        /// </summary>
        private IPropertyBag _props;
        /// <summary>
        /// Cached user record of the session's user, looked up once in the constructor.
        /// </summary>
        private UserInfo _userInfo;
        /// <summary>
        /// Notification data access created from the registry for the bound session in the
        /// constructor.
        /// </summary>
        private INotificationCoreDataAccess _dataAccess;
        /// <summary>
        /// Life cycle of _queue; it stays null when no queue is given, and the formatter is then
        /// created with a null life cycle.
        /// </summary>
        private ILifeCycle _lifeCycle;
        private IQueue _queue;

        /// <summary>
        /// Result list of GetMappedKeywords, replaced on every call to that method.
        /// </summary>
        private KeywordRecordList _kwRecords;
        /// <summary>
        /// Both separators start as "-" and are overwritten only by non-null values from a
        /// notification, so a value set for one notification stays in force for the next one that
        /// leaves it null.
        /// </summary>
        private string _keyWordSeparator = "-";
        private string _lastKeyWordSeparator = "-";

        /// <summary>
        /// One record per single-instance record type, so that every mapping to that group writes
        /// into the same record during one GetMappedKeywords call.
        /// </summary>
        private Dictionary<KeywordRecordType, KeywordRecord>
            _sikgInstanceMap = new Dictionary<KeywordRecordType, KeywordRecord>();

        /// <summary>
        /// All instances created per multi-instance record type during one GetMappedKeywords call,
        /// searched for an instance that still lacks the keyword type being mapped.
        /// </summary>
        private Dictionary<KeywordRecordType, KeywordRecordList>
            _mikgInstanceMap = new Dictionary<KeywordRecordType, KeywordRecordList>();

        /// <summary>
        /// These services are resolved once in the constructor and shared by every later call on
        /// this instance.
        /// </summary>
        private readonly IQueueProvider _queueProvider;
        private readonly IPropertyBagService _propertyBagService;
        private readonly ITextFormatterProvider _textFormatterProvider;

        #endregion

        #region Constructors

        /// <summary>
        /// <para>Constructs a new instance of <see cref="WorkflowNotifier"/></para>
        /// Must use overload with IDocument param to use notifier for generating notifications.
        /// </summary>
        /// <param name="session"><see cref="ISession" /> to bind this instance of <see cref="WorkflowNotifier"/> to.</param>

        /// <exception cref="InvalidOperationException">you call SendMessage on this instance of
        /// <see cref="WorkflowNotifier"/> because you did not include an <see cref="IWorkItem" /></exception>
        /// <exception cref="StateValidationException">You did not instantiate an <see cref="WorkflowNotifier"/> with an <see cref="IWorkItem" /> 
        /// that matches the <see cref="IDocument" /> argument for this method.</exception>
        public WorkflowNotifier(ISession session) : this(session, null, null, null)
        {
            // Chains to the full constructor with no work item, property bag or queue, so the life
            // cycle stays null, Scope is not set and the session property bag is used.
            Guard.DoNotVerify(session);
        }

        /// <summary>
        /// <para>Constructs a new instance of <see cref="WorkflowNotifier"/></para>
        /// Must use overload with IDocument param to use notifier for generating notifications. System property values
        /// will be read from the localized system string table.
        /// </summary>
        /// <param name="session"><see cref="ISession" /> to bind this instance of <see cref="WorkflowNotifier"/> to.</param>
        /// <param name="queue">The  <see cref="IQueue"/> with which to associate this instance of
        /// <see cref="WorkflowNotifier"/>. May be null.</param>
        /// <param name="props">The <see cref="IPropertyBag"/></param>
        /// <param name="document">The <see cref="IWorkItem"/> with which to associate this instance of
        /// <see cref="WorkflowNotifier"/>. May be null.</param>
        /// <exception cref="InvalidOperationException">you call SendMessage on this instance of
        /// <see cref="WorkflowNotifier"/> because you did not include an <see cref="IWorkItem" /></exception>
        /// <exception cref="StateValidationException">You did not instantiate an <see cref="WorkflowNotifier"/> with an <see cref="IWorkItem" />
        /// that matches the <see cref="IDocument" /> argument for this method.</exception>
        public WorkflowNotifier(ISession session, IWorkItem document, IPropertyBag props, IQueue queue)
        {
            //Verify arguments
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(document);
            Guard.DoNotVerify(props);
            Guard.DoNotVerify(queue);

            // GetRequiredService is used for each dependency, so a missing registration surfaces
            // here during construction rather than on first use.
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
            _propertyBagService = ServiceProvider.GetRequiredService<IPropertyBagService>();
            _textFormatterProvider = ServiceProvider.GetRequiredService<ITextFormatterProvider>();

            // Casting to the concrete Session means any other ISession implementation fails here
            // with an InvalidCastException.
            _session = (Session)session;
            _dataAccess = NotificationDataAccessRegistry.Instance.GetService().Create((Session)session);

            _document = document;
            _queue = queue;
            //Initialize the _lifeCycle object and if decided the scope
            if (_queue != null)
            {
                // Scope is taken from the queue's life cycle ID; without a queue, Scope keeps
                // whatever value the base class gave it.
                _lifeCycle = _queue.LifeCycle;
                Scope = _lifeCycle.ID;
            }

            // Found in the cached user list for the session's data source by the session user's
            // ID.
            _userInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(session.User.ID);

            // Set up _props based on input parameters
            if (props == null)
            {
                // LookupOnly is the cache policy used for this fallback bag, while
                // AddPropertyToList reads a fresh session bag with policy None.
                var propertyBagProvider = ServiceProvider.GetRequiredService<IPropertyBagProvider>();
                _props = propertyBagProvider.GetSessionPropertyBag(session, PropertyBagCachePolicy.LookupOnly);
            }
            else
                _props = props;
        }

        #endregion

        /// <summary>
        /// SMS settings exposed through ISmsNotificationData; this class only stores them.
        /// </summary>
        public long SmsAccountId { get; set; }
        public string FromPhoneNumber { get; set; }

        public string StatusCallback { get; set; }

        /// <summary>
        /// When true, body expansion keeps HTML unencoded and converts line breaks for e-mail only,
        /// and AddInternalRecipient refuses internal users.
        /// </summary>
        public bool IsFormattedNotification { get; set; }

        /// <summary>
        /// When true, values taken from keyword and property recipients are added as SMS numbers
        /// instead of being resolved as users or e-mail addresses.
        /// </summary>
        public bool IsSmsNotification { get; set; }

        #region Methods

        /// <summary>
        /// Expands the subject and then the body of a notification. A Formatted notification body
        /// goes through the base class's formatted-message replacement, and any other body goes
        /// through the string overload below.
        /// </summary>
        public override bool TryReplaceTokens(InternalNotif.Notification notification, out string subject, out string message)
        {
            //Verify arguments
            Guard.DoNotVerify(notification);

            // Initialize param values
            message = string.Empty;

            // The separators must be applied before either expansion, because FormatText copies
            // them onto each new formatter.
            SetKeywordSeparators(notification);

            // The subject's success flag is replaced by the body's, so the value returned is the
            // body result, while the subject output is still set either way.
            bool result = TryReplaceSubjectTokens(notification.Subject, out subject);
            if (notification.NotiType == Common.Core.Notifications.NotificationType.Formatted)
            {
                result = base.ReplaceFormattedMsgTokens(_session, notification, out message);
            }
            else
            {
                result = TryReplaceTokens(notification.MessageText, out message);
            }

            return result;
        }

        /// <summary>
        /// Expands tokens in one text with a new formatter built from this notifier's session, work
        /// item, life cycle, queue and property bag. It returns false instead of throwing when any
        /// step fails.
        /// </summary>
        public override bool TryReplaceTokens(string input, out string output)
        {
            //Verify arguments
            Guard.DoNotVerify(input);

            // Initialize param values
            output = input;
            // Output starts as the input and is reassigned step by step, so after a failure it
            // holds the text as it stood at the last successful step. For example, a failure in
            // the formatter factory leaves the text with its doubled percent signs already swapped
            // out.
            try
            {
                // Doubled percent signs are swapped for a placeholder first, so ExpandText does
                // not treat them as token markers; FormatText swaps them back after expansion.
                output = base.ReplacePercentPercentWithGuid(output);
                ITextFormatter formatter = _textFormatterProvider.Create(_session,
                    _document,
                    _lifeCycle,
                    _queue,
                    _props
                    );
                // Only the body path applies these options; TryReplaceSubjectTokens always uses
                // the formatter's defaults.
                if (IsFormattedNotification)
                {
                    formatter.NewLineToHtmlLineBreakConvOptions = NewLineToHtmlLineBreakConvOption.MimeForEmailOnly;
                    formatter.EncodeHTML = false;
                }

                output = FormatText(formatter, output);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same steps as the string overload, but without the formatted-notification options, so
        /// the subject keeps the formatter's default HTML encoding and line break handling.
        /// </summary>
        private bool TryReplaceSubjectTokens(string subject, out string output)
        {
            Guard.DoNotVerify(subject);

            // Initialize param values
            output = subject;
            try
            {
                output = base.ReplacePercentPercentWithGuid(output);
                ITextFormatter formatter = _textFormatterProvider.Create(_session,
                    _document,
                    _lifeCycle,
                    _queue,
                    _props
                    );
                output = FormatText(formatter, output);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Final shared step of both expansion paths. The caller must have done the percent
        /// replacement already, because this method performs the matching reverse replacement after
        /// ExpandText.
        /// </summary>
        private string FormatText(ITextFormatter formatter, string output)
        {
            Guard.DoNotVerify(formatter);
            Guard.DoNotVerify(output);

            // Example: with a KeywordSeparator of ", " and a LastKeywordSeparator left null, the
            // formatter gets ", " and "-" (or whatever last value an earlier notification set).
            formatter.KeywordSeparator = _keyWordSeparator;
            formatter.LastKeywordSeparator = _lastKeyWordSeparator;

            output = formatter.ExpandText(output);

            // Restores the doubled percent signs hidden by ReplacePercentPercentWithGuid, after
            // expansion can no longer act on them.
            output = base.ReplaceGuidWithPercent(output);

            return output;
        }

        /// <summary>
        /// Sets the notification's separators on this instance before the base translation runs, so
        /// later expansion on this notifier uses them.
        /// </summary>
        public override TranslatedNotification HandleTranslation(string datasource, InternalNotif.Notification noti)
        {
            //Verify arguments
            Guard.DoNotVerify(datasource);
            Guard.DoNotVerify(noti);

            SetKeywordSeparators(noti);

            return base.HandleTranslation(datasource, noti);
        }

        /// <summary>
        /// Builds no map and reports success; tokens in this class are expanded by the formatter in
        /// FormatText.
        /// </summary>
        public override bool PopulateTokenMap()
        {
            // Do Nothing
            return true;
        }

        /// <summary>
        /// Resolves each recipient against the bound work item, in list order. An unknown recipient
        /// type throws from AddToMessage, and recipients after it are then not processed.
        /// </summary>
        public override void AddRecipientsToNotifier(Session session, RecipientList recipients)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(recipients);

            foreach (var r in recipients)
                AddToMessage(session, _document, r);
        }

        /// <summary>
        /// Turns the notification's keyword mappings into keyword records for its archive document
        /// type. Single-instance groups get one shared record, multi-instance groups get as many
        /// instances as repeated keyword types require, and all standalone keywords are gathered
        /// into one record appended last.
        /// </summary>
        public override KeywordRecordList GetMappedKeywords(InternalNotif.Notification noti)
        {
            Guard.DoNotVerify(noti);

            // _kwRecords and the two instance maps are rebuilt on each call, so records from an
            // earlier call on this notifier are not reused.
            _kwRecords = new KeywordRecordList();
            _sikgInstanceMap.Clear();
            _mikgInstanceMap.Clear();

            KeywordType destKWType = null;
            KeywordList dynamicKwList = null;
            var datasource = _session.DataSourceName;

            // The mappings are read through a fresh data access object for the session, not
            // through _dataAccess.
            var kwMappings = NotificationDataAccessRegistry.Instance.GetService()
                .Create(_session)
#pragma warning disable 0618
                .GetKeywordMapping(noti.ID);
            KeywordRecordType destKeywordRecordType = null;

            // With no mappings, dynamicKwList stays null, so the method returns an empty list.
            if (kwMappings != null && kwMappings.HasItems())
            {
                dynamicKwList = new KeywordList();
                foreach (KeywordMapping kwMap in kwMappings)
                {
                    destKWType = KeywordType.FromID(datasource, kwMap.KeyTypeNum);

                    // A mapped keyword type that has no record type on the notification's archive
                    // document type is skipped without a log entry.
                    if (!DocumentType.FromID(datasource, noti.ArchiveDocTypeID)
                            .GetKeywordRecordTypeForKeywordType(destKWType.ID, out destKeywordRecordType))
                        continue;

                    switch (destKeywordRecordType.Type)
                    {
                        //Single-Instance Keyword Group
                        case KeywordStorageType.SingleInstanceKeyword:
                            // Only document mappings can fill a single-instance group; a property
                            // mapping to such a keyword is logged and dropped.
                            if (kwMap.MappingType == KeywordMapType.Document)
                            {
                                KeywordRecord record;
                                // The first mapping to this group creates the record and adds it
                                // to the result; later mappings to the same group write into that
                                // same record.
                                if (!_sikgInstanceMap.TryGetValue(destKeywordRecordType, out record))
                                {
                                    record = destKeywordRecordType.CreateKeywordRecord(_session);
                                    _sikgInstanceMap.Add(destKeywordRecordType, record);
                                    _kwRecords.Add(record);
                                }

                                record.SetKeyword(GetKeyword(kwMap, destKWType));
                            }
                            else
                            {
                                // The mapping is logged and skipped, and no record is created for
                                // it.
                                TraceLogWriter.Write("Unable to map a property to: " + destKWType +
                                    " as the keyword is a part of a SIKG");
                            }

                            break;
                        //Multi-Instance Keyword Group
                        case KeywordStorageType.MultiInstanceKeyword:
                            // Example: mappings to keyword types A, B and then A again in one
                            // multi-instance group. A creates record R1, B finds R1 without B and
                            // fills it, and the second A finds no instance lacking A, so it
                            // creates R2, which is added to the result.
                            if (kwMap.MappingType == KeywordMapType.Document)
                            {
                                KeywordRecordList recordList;
                                KeywordRecord record = null;
                                var recordCreated = false;

                                if (_mikgInstanceMap.TryGetValue(destKeywordRecordType, out recordList))
                                {
                                    foreach (KeywordRecord rec in recordList)
                                    {
                                        // The first instance that has no keyword of the target
                                        // type is reused, so each instance holds one value per
                                        // keyword type.
                                        if (!rec.Keywords.Any((Keyword kw) => kw.KeywordType.ID == destKWType.ID))
                                        {
                                            record = rec;
                                            break;
                                        }
                                    }

                                    if (record == null)
                                    {
                                        record = destKeywordRecordType.CreateKeywordRecord(_session);
                                        recordCreated = true;
                                        recordList.Add(record);
                                    }
                                }
                                else
                                {
                                    // First mapping to this group: a new instance list is started
                                    // with the new record.
                                    record = destKeywordRecordType.CreateKeywordRecord(_session);
                                    recordCreated = true;

                                    var instanceList = new KeywordRecordList();
                                    instanceList.Add(record);

                                    _mikgInstanceMap.Add(destKeywordRecordType, instanceList);
                                }

                                if (record != null)
                                    record.SetKeyword(GetKeyword(kwMap, destKWType));

                                // Only newly created instances are appended to the result; a
                                // reused instance is already in it.
                                if (recordCreated)
                                    _kwRecords.Add(record);
                            }
                            else //We'll treat externals as multi
                            {
                                // Property and other non-document mappings to a multi-instance
                                // group are logged and not mapped.
                                TraceLogWriter.Write("Unable to map a property to: " + destKWType +
                                    " as the keyword is a part of a MIKG");
                            }

                            break;
                        //Standalone Keyword (i.e. loose keyword)
                        case KeywordStorageType.StandaloneKeyword:
                            // Standalone keywords are collected across all mappings and turned
                            // into a record only after the loop.
                            dynamicKwList.Add(GetKeyword(kwMap, destKWType));
                            break;
                        default:
                            // An unrecognised storage type is reported, and the mapping produces
                            // no keyword.
                            ErrorViewerWriter.WriteMessage("The destination keyword type: " + destKeywordRecordType +
                                ", is invalid.");
                            break;
                    }
                }
            }
            else
            {
                TraceLogWriter.Write("No keyword mappings were found.");
            }

            //Only one standalone keyword record can exist per noti
            if (dynamicKwList != null && dynamicKwList.HasItems())
            {
                // The standalone record is created with all collected keywords at once and is
                // added after all group records.
                KeywordRecord kr =
                    KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(_session, dynamicKwList);
                _kwRecords.Add(kr);
            }

            // The same list is also kept in _kwRecords until the next call replaces it.
            return _kwRecords;
        }

        /// <summary>
        /// Sets Header to an XML block that identifies the work item and queue. This runs only when
        /// both are bound, the queue is neither auto-feed nor exclusive-view, and one of the listed
        /// product licenses is present. Otherwise Header is left unchanged, and a warning is logged
        /// when only the license check fails.
        /// </summary>
        public void CreateOutlookHeaderIfRequired()
        {
            if (null != _document && null != _queue && !_queue.IsAutoFeed && !_queue.IsExclusiveView)
            {
                var licenseManager = LicenseManager.GetLicenseManager(_session.DataSourceName);
                // Any one of these license codes is enough to build the header.
                if (licenseManager.IsProductLicensed(ServerProductCode.Outlook) ||
                    licenseManager.IsProductLicensed(ServerProductCode.DigitalShredder) ||
                    licenseManager.IsProductLicensed(ServerProductCode.ECMForOutlook) ||
                    licenseManager.IsProductLicensed(ServerProductCode.ECMForOutlookServer) ||
                    licenseManager.IsProductLicensed(ServerProductCode.OnBaseForOffice10Server) ||
                    licenseManager.IsProductLicensed(ServerProductCode.OnBaseForOffice12Server))
                {
                    XmlDocument doc = new XmlDocument();
                    // A null XmlResolver keeps XmlDocument from resolving any external resources.
                    doc.XmlResolver = null;
                    var wfNode = doc.AppendChild(doc.CreateElement("onbasexml")).AppendChild(doc.CreateElement("wf"));

                    var docNode = wfNode.AppendChild(doc.CreateElement("d"));
                    docNode.InnerText = _document.ID.ToString();

                    if (_queue != null)
                    {
                        var queueNode = wfNode.AppendChild(doc.CreateElement("q"));
                        queueNode.InnerText = _queue.ID.ToString();
                    }

                    // Class and item type elements are written only for positive IDs. For example,
                    // ClassID 0 yields no class element, while the document, queue and type
                    // elements are always present.
                    if (_document.ClassID > 0)
                    {
                        var classNode = wfNode.AppendChild(doc.CreateElement("c"));
                        classNode.InnerText = _document.ClassID.ToString();
                    }

                    if (_document.ItemTypeID > 0)
                    {
                        var itemTypeNode = wfNode.AppendChild(doc.CreateElement("i"));
                        itemTypeNode.InnerText = _document.ItemTypeID.ToString();
                    }

                    var typeNode = wfNode.AppendChild(doc.CreateElement("t"));
                    // The work item type enum is written as its numeric value.
                    typeNode.InnerText = ((long) _document.WorkItemType).ToString();

                    // The serialized XML is placed between the literal prefix and a trailing
                    // newline and assigned to the base Header property.
                    var newHeader = "\\Header" + doc.InnerXml + "\n";
                    Header = newHeader;
                }
                else
                {
                    // Reached only when the queue and work item conditions hold but none of the
                    // licenses is present.
                    WarningLogWriter.Write(
                        "Outlook header was configured, but no Outlook product licenses were found!");
                }
            }
        }

        /// <summary>
        /// Creates a new keyword of the destination type and fills its value from the mapping's
        /// source. It always returns the keyword, which is left without a value when the source is
        /// missing or the mapping type is unknown.
        /// </summary>
        private Keyword GetKeyword(KeywordMapping kwMap, KeywordType destKWType)
        {
            // Verify arguments
            Guard.DoNotVerify(kwMap);
            Guard.DoNotVerify(destKWType);

            KeywordType srcKWType = null;

            var kw = Keyword.CreateNewKeyword(_session, destKWType);

            switch (kwMap.MappingType)
            {
                case KeywordMapType.Document:

                    srcKWType = KeywordType.FromID(_session.DataSourceName, kwMap.SrcKeyTypeNum);
                    // The bound work item is cast to IWorkItemWithKeywords, so a document mapping
                    // needs a work item that implements that interface.
                    foreach (Keyword kateKW in ((IWorkItemWithKeywords)_document).GetKeywordsOfType(srcKWType))
                    {
                        // Null or blank source keywords are passed on as an empty string instead
                        // of being skipped.
                        var value = kateKW == null || kateKW.IsBlank ? string.Empty : kateKW.RawValue.ToString();

                        // Called once per source keyword, always against the same destination
                        // keyword.
                        Utility.FormatKeywordValue(_session, kw, value);
                    }

                    break;

                case KeywordMapType.Property:

                    var wfTrace = WorkflowTrace.GetWorkflowTrace(_session);

                    Array propValue;
                    // A property missing from _props ends the case with the destination keyword
                    // left unformatted.
                    if (!_propertyBagService.TryGetPropertyArray(_props, kwMap.PropertyName, out propValue))
                        break;

                    var keywordString = WorkflowUtils.ConvertObjectValueToString(propValue, CultureInfo.CurrentCulture);
                    Utility.FormatKeywordValue(_session, kw, keywordString);

                    break;
                default:
                    // An unknown mapping type is reported, and the keyword is still returned to
                    // the caller.
                    ErrorViewerWriter.WriteMessage(string.Format(
                        "The mapping type: {0}, is an invalid mapping type.",
                        kwMap.MappingType));
                    break;
            }

            return kw;
        }

        /// <summary>
        /// Copies only non-null separators from the notification, keeping the current value
        /// otherwise.
        /// </summary>
        private void SetKeywordSeparators(InternalNotif.Notification noti)
        {
            //Verify agruements:
            Guard.DoNotVerify(noti);

            if (noti.KeywordSeparator != null)
                _keyWordSeparator = noti.KeywordSeparator;

            if (noti.LastKeywordSeparator != null)
                _lastKeyWordSeparator = noti.LastKeywordSeparator;
        }

        /// <summary>
        /// Routes one recipient to the handler for its type. SMS recipients use the recipient's
        /// EmailAddress value as the number, and any type without a case throws
        /// InvalidOperationException.
        /// </summary>
        private void AddToMessage(Session session, IWorkItem document, Recipient recipient)
        {
            // Verify arguments
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(document);
            Guard.DoNotVerify(recipient);
            switch (recipient.Type)
            {
                case RecipientType.Native_User_Group:
                    this.AddUserGroupToList(session, recipient);
                    break;
                case RecipientType.Native_User:
                    this.AddUserToList(session, recipient);
                    break;
                case RecipientType.Keyword:
                    this.AddKeywordTypeToList(session, document, recipient);
                    break;
                case RecipientType.External_User:
                    this.AddEMailAddressToList(session, recipient);
                    break;
                case RecipientType.Assignee:
                    this.AddLoadBalanceToList(session, document, recipient);
                    break;
                case RecipientType.Role:
                    this.AddRoleMemberToList(session, recipient);
                    break;
                case RecipientType.Property:
                    this.AddPropertyToList(session, recipient);
                    break;
                case RecipientType.Owner:
                    this.AddOwnerToList(session, document, recipient);
                    break;
                case RecipientType.Sms:
                    AddSmsRecipient(recipient.EmailAddress);
                    break;
                default:
                    // The exception is not caught here or in AddRecipientsToNotifier, so it ends
                    // recipient processing for the notification.
                    throw new InvalidOperationException(
                        $"Unknown recipient type: {recipient.Type} for Workflow notification");
            }
        }

        /// <summary>
        /// Adds every non-deleted member of the recipient's user group, honouring the
        /// internal/external direction taken from the recipient flags. A missing group or an empty
        /// member list is traced and ends the method.
        /// </summary>
        private void AddUserGroupToList(Session session, Recipient recipient)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(recipient);

            // Only the bits kept by the mask are compared with Internal, External and Both below;
            // zero is also handled as a case.
            RecipientFlags flagExternal = (RecipientFlags)(recipient.Flags & 768L);
            UserGroup ug = UserGroup.GetUserGroups(session.DataSourceName).Find(recipient.Usergroupnum);
            if (ug == null)
            {
                WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                    "Notification {0}: User Group Id {1} is invalid", recipient.NotiID, recipient.Usergroupnum);
                return;
            }

            UserInfoList uinfos = ug.GetUsersInfo(session);
            // For the external or both directions, disabled users are included as well, so they
            // can still be reached by e-mail.
            if (flagExternal == RecipientFlags.External || flagExternal == RecipientFlags.Both)
                uinfos.AddRange(ug.GetUsersInfo(session, UserType.Disabled));

            if (!uinfos.HasItems())
            {
                WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                    "Notification {0}: User Group Id {1} has no members", recipient.NotiID, recipient.Usergroupnum);
                return;
            }

            foreach (UserInfo u in uinfos)
            {
                if (u.IsDeleted)
                {
                    WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                        "Notification {0}: User Id {1} is deleted", recipient.NotiID, u.ID);
                    continue;
                }

                // A zero direction counts as internal here, so such members get no e-mail.
                if (flagExternal == RecipientFlags.Internal || flagExternal == RecipientFlags.Both ||
                    flagExternal == 0)
                    this.AddInternalRecipient(u, recipient.NotiID);

                // External delivery skips members whose address is null, empty or whitespace and
                // traces them instead.
                if (flagExternal == RecipientFlags.External || flagExternal == RecipientFlags.Both)
                {
                    if (string.IsNullOrWhiteSpace(u.EmailAddress))
                        WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                            "Notification {0}: User {1} '{2}' has no email address configured", recipient.NotiID, u.ID,
                            u.Name);
                    else
                        this.AddExternalRecipient(u.EmailAddress, recipient.ToCcOrBcc);
                }
            }
        }

        /// <summary>
        /// Same direction rules as the group handler, applied to one user looked up by ID; an
        /// unknown user ID is ignored without a trace.
        /// </summary>
        private void AddUserToList(Session session, Recipient recipient)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(recipient);

            var flagExternal = (RecipientFlags) (recipient.Flags & 768L);

            // The user comes from the cached user list of the session's data source.
            UserInfo u = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(recipient.Usernum);
            if (u != null)
            {
                if (u.IsDeleted)
                {
                    WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                        "Notification {0}: User Id {1} is deleted", recipient.NotiID, u.ID);
                    return;
                }

                if (flagExternal == RecipientFlags.Internal || flagExternal == RecipientFlags.Both ||
                    flagExternal == 0)
                    this.AddInternalRecipient(u, recipient.NotiID);

                if (flagExternal == RecipientFlags.External || flagExternal == RecipientFlags.Both)
                {
                    if (string.IsNullOrWhiteSpace(u.EmailAddress))
                        WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                            "Notification {0}: User {1} '{2}' has no email address configured", recipient.NotiID, u.ID,
                            u.Name);
                    else
                        this.AddExternalRecipient(u.EmailAddress, recipient.ToCcOrBcc);
                }
            }
        }

        /// <summary>
        /// Treats the recipient's Email value as the name of a session property and adds one
        /// recipient per non-null value of that property.
        /// </summary>
        private void AddPropertyToList(Session session, Recipient recipient)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(recipient);

            var flagExternal = (RecipientFlags) (recipient.Flags & 768L);

            // A session property bag with cache policy None is read here, not the bag bound to
            // this notifier.
            var pb = ServiceProvider.GetRequiredService<IPropertyBagProvider>().GetSessionPropertyBag(session, PropertyBagCachePolicy.None);
            var trace = WorkflowTrace.GetWorkflowTrace(session);
            // A property that cannot be read as an array is traced, and no recipients are added.
            if (!_propertyBagService.TryGetPropertyArray(pb, recipient.Email, out Array properties))
            {
                WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                    "Notification {0}: Configured Property '{1}' not found", recipient.NotiID, recipient.Email);
                return;
            }

            foreach (var property in properties)
            {
                if (property is null)
                {
                    continue;
                }

                // In SMS mode each value is taken as a number; otherwise AddUserToMessage resolves
                // it as a user name or an e-mail address.
                if (IsSmsNotification)
                {
                    AddSmsRecipient(property.ToString());
                }
                else
                {
                    AddUserToMessage(session, property.ToString(), flagExternal, recipient);
                }
            }
        }

        /// <summary>
        /// Reads the work item's keywords of the recipient's keyword type and adds one recipient
        /// per non-blank value. This requires a work item, which is checked by
        /// VerifyArgumentNotNull.
        /// </summary>
        private void AddKeywordTypeToList(Session session, IWorkItem document, Recipient recipient)
        {
            Guard.DoNotVerify(session);
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.DoNotVerify(recipient);

            var flagExternal = (RecipientFlags) (recipient.Flags & 768L);

            // The work item is cast to IWorkItemWithKeywords, which it must implement.
            var keywords = ((IWorkItemWithKeywords)document).GetKeywordsOfType(KeywordType.FromID(session.DataSourceName, recipient.KeyTypeNum));

            if (!keywords.HasItems())
            {
                WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                    "Notification {0}: No Keywords of Configured Keyword Type {1}", recipient.NotiID, recipient.KeyTypeNum);
                return;
            }

            foreach (Keyword kw in keywords)
            {
                // Blank keywords are skipped silently; only an empty keyword list is traced.
                if (!kw.IsBlank)
                {
                    // The localized string is read with the application-use security mask, then
                    // used as a user name, an address or an SMS number.
                    var locStr = kw.GetLocalizedString(Meldanix.Keywords.ForceSecurityMask.FORCE_APPLICATION_USE);

                    if (IsSmsNotification)
                    {
                        AddSmsRecipient(locStr);
                    }
                    else
                    {
                        AddUserToMessage(session, locStr, flagExternal, recipient);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a free-text name into a recipient. A known user follows the usual direction
        /// rules, with zero meaning internal. An unknown name is sent as an external address when
        /// the direction is External, Both or zero, and is traced otherwise.
        /// </summary>
        private void AddUserToMessage(Session session, string name, RecipientFlags flagExternal, Recipient recipient)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(name);
            Guard.DoNotVerify(recipient);

            if (string.IsNullOrWhiteSpace(name))
            {
                WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                    "Notification {0}: Missing Recipient Specifier", recipient.NotiID);
                return;
            }

            // The name is looked up in the cached user list of the session's data source.
            UserInfo u = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(name);
            if (u != null)
            {
                if (u.IsDeleted)
                {
                    WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                        "Notification {0}: User {1} is deleted", recipient.NotiID, u.Name);
                    return;
                }

                if (flagExternal == RecipientFlags.Internal || flagExternal == RecipientFlags.Both ||
                    flagExternal == 0)
                    this.AddInternalRecipient(u, recipient.NotiID);

                if (flagExternal == RecipientFlags.External || flagExternal == RecipientFlags.Both)
                {
                    if (string.IsNullOrWhiteSpace(u.EmailAddress))
                        WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                            "Notification {0}: User {1} '{2}' has no email address configured", recipient.NotiID, u.ID,
                            u.Name);
                    else
                        this.AddExternalRecipient(u.EmailAddress, recipient.ToCcOrBcc);
                }
            }
            else if (flagExternal == RecipientFlags.External || flagExternal == RecipientFlags.Both || flagExternal == 0)
            {
                if (string.IsNullOrWhiteSpace(name))
                    WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                        "Notification {0}: email address {1} has no email address configured", recipient.NotiID, name);
                else
                    this.AddExternalRecipient(name, recipient.ToCcOrBcc);
            }
            else
            {
                // Reached only for an unknown name with the internal-only direction, which has no
                // way to reach a user.
                WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                    "Notification {0}: Username {1} not found, could not send internal notification.", recipient.NotiID,
                    name);
            }
        }

        /// <summary>
        /// Adds the configured address as an external recipient; a null or empty address is skipped
        /// without a trace.
        /// </summary>
        private void AddEMailAddressToList(Session session, Recipient recipient)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(recipient);

            if (!string.IsNullOrEmpty(recipient.Email))
                this.AddExternalRecipient(recipient.Email, recipient.ToCcOrBcc);
        }

        /// <summary>
        /// Adds the users assigned to the work item in the recipient's queue. When the direction
        /// bits are zero, bit 32 of the flags chooses between internal delivery (clear) and
        /// external delivery (set).
        /// </summary>
        private void AddLoadBalanceToList(Session session, IWorkItem document, Recipient recipient)
        {
            Guard.DoNotVerify(session);
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.DoNotVerify(recipient);

            var flagExternal = (RecipientFlags) (recipient.Flags & 768L);

            // For this recipient type, Usergroupnum is used as the queue ID.
            var queue = _queueProvider.GetQueue(session.DataSourceName, recipient.Usergroupnum);
            if (queue == null)
            {
                WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                    "Notification {0}: Queue Id {1} is invalid", recipient.NotiID, recipient.Usergroupnum);
                return;
            }

            // A failed lookup is traced with the item and the queue, and nothing is added.
            if (!queue.TryGetAllIndividualUsersAssignedToWorkItem(session, document, out var users))
            {
                WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                    "Item {0} has no assignees in Queue {1}", document.IdentificationStringShort, queue.ToString());
                return;
            }

            UserInfo ui;
            // A successful lookup with a null user collection adds nothing and writes no trace.
            if (users != null)
            {
                foreach (IUserInfo u in users)
                {
                    // Each assignee is cast to the concrete UserInfo, so other IUserInfo
                    // implementations fail with an InvalidCastException.
                    ui = (UserInfo) u;
                    if (ui.IsDeleted)
                    {
                        WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                            "Notification {0}: User Id {1} is deleted", recipient.NotiID, u.ID);
                        continue;
                    }

                    // && binds tighter than ||, so this reads as Internal, or Both, or (zero
                    // direction and bit 32 clear). Example: direction zero with bit 32 set skips
                    // this branch and takes the external one.
                    if (flagExternal == RecipientFlags.Internal || flagExternal == RecipientFlags.Both ||
                        flagExternal == 0 && (recipient.Flags & 32L) == 0L)
                        this.AddInternalRecipient(ui, recipient.NotiID);

                    // A missing address is traced with the user instead of the notification ID.
                    if (flagExternal == RecipientFlags.External || flagExternal == RecipientFlags.Both ||
                        flagExternal == 0 && (recipient.Flags & 32L) != 0L)
                    {
                        if (StringUtils.IsNullOrEmpty(ui.EmailAddress))
                            WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                                "No email address for Assignee External Recipient {0} '{1}'", ui.ID, ui.Name);
                        else
                            this.AddExternalRecipient(ui.EmailAddress, recipient.ToCcOrBcc);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the owner of the work item in the recipient's queue. The queue must exist and
        /// support ownership, and the same zero-direction and bit 32 rule as for assignees applies.
        /// </summary>
        private void AddOwnerToList(Session session, IWorkItem workItem, Recipient recipient)
        {
            Guard.DoNotVerify(session);
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(recipient);

            var flagExternal = (RecipientFlags) (recipient.Flags & 768L);

            // As with assignees, Usergroupnum holds the queue ID.
            var queue = _queueProvider.GetQueue(session.DataSourceName, recipient.Usergroupnum);
            if (queue == null)
            {
                WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                    "Notification {0}: Queue Id {1} is invalid", recipient.NotiID, recipient.Usergroupnum);
                return;
            }

            if (!queue.SupportsOwnership)
            {
                WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                    "Notification {0}: Queue Id {1} does not support ownership and canot have an Owner as a recipient",
                    recipient.NotiID, recipient.Usergroupnum);
                return;
            }

            // The work item is looked up again by ID, class, type and queue to reach its owner; no
            // matching item or no owner adds nothing and writes no trace.
            var workItemEx = UnityWorkItem.FindByQueueId(session, workItem.ID, workItem.ClassID,
                workItem.WorkItemType, queue.ID);
            if (workItemEx != null)
            {
                var owner = workItemEx.Owner;
                if (owner != null)
                {
                    // A deleted owner is traced, and neither an internal nor an external recipient
                    // is added.
                    if (owner.Settings.DeletedUser)
                    {
                        WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                            "Notification {0}: User Id {1} is deleted", recipient.NotiID, owner.ID);
                        return;
                    }

                    // A UserInfo is built from the owner and passes through the
                    // formatted-notification check in AddInternalRecipient.
                    if (flagExternal == RecipientFlags.Internal || flagExternal == RecipientFlags.Both ||
                        flagExternal == 0 && (recipient.Flags & 32L) == 0L)
                        //Because the WorkItemEx does not return the UserInfo object
                        //we will have to create it here.
                        this.AddInternalRecipient(new UserInfo(owner), recipient.NotiID);

                    if (flagExternal == RecipientFlags.External || flagExternal == RecipientFlags.Both ||
                        flagExternal == 0 && (recipient.Flags & 32L) != 0L)
                    {
                        // Only a non-empty owner address is added; an empty one is skipped without
                        // a trace.
                        if (owner.EmailAddress.Length > 0)
                            this.AddExternalRecipient(owner.EmailAddress, recipient.ToCcOrBcc);
                    }
                }
            }
        }

        /// <summary>
        /// Adds every non-deleted member of the role named by the recipient's Usergroupnum, with
        /// the direction rules used for users and groups.
        /// </summary>
        private void AddRoleMemberToList(Session session, Recipient recipient)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(recipient);

            var flagExternal = (RecipientFlags) (recipient.Flags & 768L);
            // An unknown role ID is traced, and the method returns.
            var role = Role.FromID(session.DataSourceName, recipient.Usergroupnum);
            if (role == null)
            {
                WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                    "Notification {0}: Role Id {1} is invalid", recipient.NotiID, recipient.Usergroupnum);
                return;
            }

            foreach (UserInfo u in role.GetUsersInfo())
            {
                if (u.IsDeleted)
                {
                    WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                        "Notification {0}: User Id {1} is deleted", recipient.NotiID, u.ID);
                    continue;
                }

                // As in the user, group and keyword handlers, a zero direction here is treated as
                // internal only.
                if (flagExternal == RecipientFlags.Internal || flagExternal == RecipientFlags.Both ||
                    flagExternal == 0)
                    this.AddInternalRecipient(u, recipient.NotiID);

                if (flagExternal == RecipientFlags.External || flagExternal == RecipientFlags.Both)
                {
                    if (string.IsNullOrWhiteSpace(u.EmailAddress))
                        WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Exception,
                            "Notification {0}: User {1} '{2}' has no email address configured", recipient.NotiID, u.ID,
                            u.Name);
                    else
                        this.AddExternalRecipient(u.EmailAddress, recipient.ToCcOrBcc);
                }
            }
        }
        /// <summary>
        /// Gate for every internal recipient added by the handlers above: formatted notifications
        /// are traced and refused, and all other notifications pass the user to the single-argument
        /// AddInternalRecipient.
        /// </summary>
        private void AddInternalRecipient(UserInfo user, long notificationID)
        {
            Guard.DoNotVerify(user);
            Guard.DoNotVerify(notificationID);

            // Formatted notifications are rejected per user, so one trace entry is written for
            // each user that would have been added.
            if (this.IsFormattedNotification)
            {
                WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Exception,
                    "Notification {0}: Formatted notifications do not support internal recipients.", notificationID);
                return;
            }

            this.AddInternalRecipient(user);
        }

        /// <summary>
        /// Callers that go through IWorkflowNotifier reach the base method directly, without the
        /// formatted-notification check applied by the private overload.
        /// </summary>
        void IWorkflowNotifier.AddInternalRecipient(IUserInfo user)
        {
            Guard.DoNotVerify(user);

            // The cast requires the concrete UserInfo type; any other IUserInfo implementation
            // throws InvalidCastException.
            base.AddInternalRecipient((UserInfo)user);
        }

        #endregion
    }
}
