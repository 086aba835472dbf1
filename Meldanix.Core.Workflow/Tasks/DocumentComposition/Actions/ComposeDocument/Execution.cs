/*
 * Composes a document from a template for the current work item. It either submits a batch
 * composition request or, in interactive mode, hands a suspended task to a client that can show
 * UI. Execute snapshots the configuration into ExecutionProps, rejects image and legacy-template
 * modes, and creates an access token before choosing a path. Template IDs come from a static
 * value, a keyword on the item, or a property-bag value; names are looked up first and then parsed
 * as numbers. For agenda item or meeting data objects, a link entity to the composed document is
 * saved when its ID is known, either after synchronous composition or when a suspended task
 * resumes.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Keywords;
using static Meldanix.Core.DocumentPacket;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.DocumentComposition.Actions.ComposeDocument;
using Meldanix.DocumentComposition.Core;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.Entity;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.PropertyBags;
using System;
using System.Linq;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Core.Security;
using Guard = Meldanix.Common.Guard;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;

namespace Meldanix.Core.Workflow.Tasks.DocumentComposition.Actions.ComposeDocument
{
    internal class Execution : ExecutionBase<Configuration.DocumentComposition.Actions.ComposeDocument.Configuration, IWorkItem>
    {
        /// <summary>
        /// Compared with the work item's ClassID to recognise agenda items. IsAgendaManagerContext
        /// and UpdateAgendaManagerForDocument test this and the meeting constant in the same order.
        /// </summary>
        private const long AgendaItemClassID = 25957L;

        private const long MeetingClassID = 25870L;

        /// <summary>
        /// The same override set goes into the token created in Execute and the token deleted in
        /// Resume, so both calls describe identical context data.
        /// </summary>
        private const CollectionSecurityOverride DocumentCompositionCollectionOverrides = (CollectionSecurityOverride)18;

        /// <summary>
        /// This is the entity type name for agenda item attachment links. It is used both to save a
        /// new link and to count existing ones.
        /// </summary>
        private const string AgendaItemAttachmentEntityName = "amagendaitemxid";

        /// <summary>
        /// This property on the attachment entity filters the count by agenda item.
        /// </summary>
        private const string AgendaItemIdPropertyName = "agendaitemnum";

        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Converts the scoped property bag into the form passed to the batch request and stored on
        /// the suspended task.
        /// </summary>
        private readonly IXmlPropertyBagTransform _xmlPropertyBagTransform;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IXmlPropertyBagTransform xmlPropertyBagTransform)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(xmlPropertyBagTransform, "xmlPropertyBagTransform");

            _taskExecutionUtils = taskExecutionUtils;
            _xmlPropertyBagTransform = xmlPropertyBagTransform;
        }

        public override ExecutionResult Execute(ISession session, IWorkItem item,
            IQueue queue, Configuration.DocumentComposition.Actions.ComposeDocument.Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            var result = ExecutionResult.None;
            // The snapshot is built fresh on every call. ComposedDocumentID starts at 0 and is
            // only filled after a successful synchronous composition.
            var props = new ExecutionProps(configuration);

            // Only a successful batch result sets Success in Execute. The interactive path leaves
            // Failure in place, and Resume later records the real outcome.
            args.LastExecutionStatus = LastExecutionStatus.Failure;

            // Both rejections happen before a token is created, so unsupported configurations
            // create no token.
            if (props.IsImage)
            {
                // Image Document types are deprecated
                throw new NotSupportedException(Strings.GetString("STR_RC_COMPOSE_IMAGE_DEPRECATED", Strings.GetString("STR_RC_WFACTION_SYS_COMPOSE_IMAGE_DOCUMENT")));
            }

            if (props.LegacyTemplates)
            {
                // Legacy templates are deprecated
                throw new NotSupportedException(Strings.GetString("STR_RC_LEGACY_TEMPLATES_DEPRECATED"));
            }

            var contextData = new SecurityOverrideContextData(null) { CollectionOverrides = DocumentCompositionCollectionOverrides };
            // The token is created before branching. It is therefore created even when the
            // interactive branch ends with only a trace message.
            var accessToken = CoreAccessTokenManager.CreateToken(session,
                CoreAccessTokenConfiguration.GetConfiguration(session.DataSourceName).DefaultLifetime,
                CoreAccessTokenProduct.DocumentComposition, CoreAccessTokenType.DocumentCompositionTask,
                CoreAccessTokenFlags.None, contextData);

            if (props.Interactive)
            {
                // The client must advertise support for ComposeDocument suspended tasks. Otherwise
                // the result stays None and the status stays Failure.
                if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.ComposeDocument))
                {
                    result = GenerateSuspendedTask(session, item, args, props, configuration, accessToken);
                }
                else
                {
                    args.WorkflowTrace.Write("Unable to compose document as this action requires UI which is not allowed in this context");
                }
            }
            else
            {
                // The template ID is resolved inside this call, so template misconfiguration
                // throws from here.
                result = ComposeDocument(session, item, args, props, configuration, accessToken);

                // NOTE: only execute this if context is agenda manager and document composition was successful
                if (IsAgendaManagerContext(item) && props.ComposedDocumentID != 0)
                {
                    // ComposedDocumentID is nonzero only when composition ran synchronously and
                    // succeeded. Asynchronous requests therefore never create agenda or meeting
                    // links here.
                    UpdateAgendaManagerForDocument(session, props, item);
                }
            }

            return result;
        }

        public override ExecutionResult Resume(ISession session, IWorkItem item,
            IQueue queue, Configuration.DocumentComposition.Actions.ComposeDocument.Configuration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            var result = ExecutionResult.None;

            // The cast throws InvalidCastException if the resumed task is not a
            // ComposeDocumentSuspendedTask.
            ComposeDocumentSuspendedTask sTask = (ComposeDocumentSuspendedTask)resumedTask;
            //We have pushed an access token in case we go quasi-service.  That is no longer the case.  Clean it up.
            CoreAccessTokenManager.DeleteAccessToken(session.DataSourceName, session.User.ID, CoreAccessTokenProduct.DocumentComposition, CoreAccessTokenType.DocumentCompositionTask, new SecurityOverrideContextData(null) { CollectionOverrides = DocumentCompositionCollectionOverrides });

            // The token deletion above runs before this check, so the token is removed whether the
            // client succeeded or not.
            if (sTask.Result == SuspendedTaskResult.Success)
            {
                args.LastExecutionStatus = LastExecutionStatus.Success;

                // A link is created only when all three conditions hold: a ComposeDocument task
                // type, an agenda context, and a nonzero imported document ID.
                if (resumedTask.Type == SuspendedTaskType.ComposeDocument && IsAgendaManagerContext(item) && sTask.ImportedDocumentID != 0)
                {
                    //We need a DB_ID configured for Document ID only as TaskConfiguration for ExecutionProps does not
                    //know how to handle lookups.
                    //In this particular context, we have been very specific in generating a DB_ID
                    var props = new ExecutionProps(configuration)
                    {
                        ComposedDocumentID = sTask.ImportedDocumentID
                    };
                    // The update reads only ComposedDocumentID and MeetingType from this snapshot.
                    UpdateAgendaManagerForDocument(session, props, item);

                    // Resume returns None on every path, and the outcome is carried by
                    // LastExecutionStatus.
                    return result;
                }
            }
            else
            {
                args.LastExecutionStatus = LastExecutionStatus.Failure;
            }

            return result;
        }

        /// <summary>
        /// Returns the configured DCTemplateID for a static source, including 0 when none is set.
        /// It also returns 0 when the keyword source finds no keyword of the type on the item, or
        /// when the source value is unhandled. Otherwise the keyword and property sources yield a
        /// positive ID or throw.
        /// </summary>
        private long GetTemplateID(ISession session, IWorkItem item, ITaskExecutionArgs args, ExecutionProps props, PropertyBagType propertyBagType)
        {
            var templateID = 0L;
            switch (props.TemplateSource)
            {
                case DocumentCompositionTemplateSource.StaticValue:
                    if (props.DCTemplateID != 0)
                    {
                        templateID = props.DCTemplateID;
                    }
                    break;
                case DocumentCompositionTemplateSource.KeywordBased:
                case DocumentCompositionTemplateSource.RelatedKeywordBased:
                    if (props.TemplateKeywordType == 0)
                    {
                        throw new TaskTypeConfigurationException("Keyword Type not configured");
                    }
                    // The keyword type must be both configured and resolvable in the session's
                    // data source, or a configuration exception is raised.
                    var kt = KeywordType.FromID(session.DataSourceName, props.TemplateKeywordType);
                    if (kt == null)
                    {
                        throw new TaskTypeConfigurationException("Invalid keyword type configured");
                    }
                    Keyword keyword;
                    // The cast throws InvalidCastException for work items without keyword support.
                    // Only the first keyword of the type is used.
                    if (((IWorkItemWithKeywords)item).GetKeywordsOfType(kt).Cast<Keyword>().TryGetFirstItem(out keyword))
                    {
                        // The keyword's text is tried as a template name first. For example, "42"
                        // with no template of that name falls back to parsing and yields 42, while
                        // "Invoice" with no match throws.
                        templateID = GetTemplateID(session, keyword.GetLocalizedString());
                        if (templateID <= 0)
                        {
                            ValidateTemplateID(keyword.GetLocalizedString(), out templateID);
                        }
                    }

                    break;
                case DocumentCompositionTemplateSource.PropertyBased:
                    if (string.IsNullOrWhiteSpace(props.TemplatePropertyName))
                    {
                        throw new TaskTypeConfigurationException("Property Name not configured");
                    }
                    object value;
                    // The property bag is chosen by propertyBagType and fetched with args.Session
                    // rather than the session parameter. A missing property is a configuration
                    // error, not a zero result.
                    if (_taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, propertyBagType, item, args).TryGetValue(props.TemplatePropertyName, out value))
                    {
                        //try to convert the configured value to a long to see if this is the ID
                        templateID = GetTemplateID(session, value as string);
                        if (templateID > 0)
                        {
                            break;
                        }

                        // Reaching here means the name lookup found nothing, so the value must
                        // parse as a positive number.
                        ValidateTemplateID(value, out templateID);
                    }
                    else
                    {
                        throw new TaskTypeConfigurationException("Property Value not found");
                    }
                    break;
            }

            return templateID;
        }

        /// <summary>
        /// GetTemplateID() looks up the ID for the given name
        /// </summary>
        private long GetTemplateID(ISession session, string templateName)
        {
            // Callers treat results of 0 or less as "not found" and fall back to parsing the text
            // as a number.
            return new RuntimeModule(session).LookupTemplateID(templateName);
        }

        /// <summary>
        /// Validates the template id wasn't a string and not greather than 0
        /// </summary>
        private static void ValidateTemplateID(object value, out long templateID)
        {
            // The parse is applied to value as string, so any non-string value fails. For example,
            // "Invoice" throws the name error, "0" or "-5" throws the ID error, and "17" sets
            // templateID to 17.
            if (!long.TryParse(value as string, out templateID))
            {
                throw new TaskTypeConfigurationException("Cannot find Template by name.");
            }

            if (templateID <= 0)
            {
                throw new TaskTypeConfigurationException("Cannot find Template by ID.");
            }
        }

        private ExecutionResult ComposeDocument(ISession session, IWorkItem item,
                                                ITaskExecutionArgs args, ExecutionProps props, Configuration.DocumentComposition.Actions.ComposeDocument.Configuration configuration, string accessToken)
        {
            // Every non-interactive composition goes through the batch module, with or without the
            // synchronous flag.
            var module = new BatchModule(session);

            var result = ExecutionResult.False;
            var templateID = GetTemplateID(session, item, args, props, configuration.PropertyBagType);
            var documentTypeID = props.DocumentTypeID;
            DocumentResponse docResult;
            // Template options are overridden only when the flag is set and the document type ID
            // is positive. A configured type of 0 never forces an override.
            var overrideTemplate = props.OverrideTemplateOptions && documentTypeID > 0;
            // For documents, the work item's ID goes in the first argument with 0 in the second.
            // For other items, 0 goes in the first argument and the item ID in the second.
            var document = item as Document;
            if (document != null)
            {
                // Document query security checks are overridden only on the document path, and
                // only for the duration of the request.
                using (session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    // The last three flags mark exactly one of ThisObject, ThisAction or
                    // ThisInstance. Any other property bag type sends all three as false.
                    docResult = module.AddBatchRequest(document.ID, 0, string.Empty, props.Synchronous, props.InheritKeywords, templateID, overrideTemplate, documentTypeID, false, -1, accessToken, args.LifeCycleID, args.ScopedPropertyBag.Transform(_xmlPropertyBagTransform), configuration.PropertyBagType == PropertyBagType.ThisObject, configuration.PropertyBagType == PropertyBagType.ThisAction, configuration.PropertyBagType == PropertyBagType.ThisInstance);
                }
            }
            else
            {
                docResult = module.AddBatchRequest(0, item.ID, string.Empty, props.Synchronous, props.InheritKeywords, templateID, overrideTemplate, documentTypeID, false, -1, accessToken, args.LifeCycleID, args.ScopedPropertyBag.Transform(_xmlPropertyBagTransform), configuration.PropertyBagType == PropertyBagType.ThisObject, configuration.PropertyBagType == PropertyBagType.ThisAction, configuration.PropertyBagType == PropertyBagType.ThisInstance);
            }

            // A Success value that is missing or false leaves the result False and the status
            // Failure.
            if (docResult.Success.HasValue)
            {
                if (docResult.Success.Value)
                {
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                    result = ExecutionResult.True;

                    // The composed document is read only for synchronous requests. An asynchronous
                    // request leaves ComposedDocumentID at 0.
                    if (props.Synchronous)
                        props.ComposedDocumentID = docResult.ComposedDocument.ID;
                }
            }

            return result;
        }

        /// <summary>
        /// Copies the options onto a suspended task for the client and returns it wrapped in an
        /// ExecutionResult, which is how Execute signals suspension. IsImage and LegacyTemplates
        /// are always false here, because Execute has already thrown for either.
        /// </summary>
        private ExecutionResult GenerateSuspendedTask(ISession session, IWorkItem item,
                              ITaskExecutionArgs args, ExecutionProps props, Configuration.DocumentComposition.Actions.ComposeDocument.Configuration configuration, string accessToken)
        {
            var sTask = new ComposeDocumentSuspendedTask(item)
            {
                AccessToken = accessToken,
                IsImage = props.IsImage,
                ForcePreview = props.ForcePreview,
                InheritKeywords = props.InheritKeywords,
                ForceDocumentType = props.ForceDocumentType,
                DisableImportDialog = props.DisableImportDialog,
                ViewAfterArchiving = props.ViewAfterArchiving,
                Interactive = props.Interactive,
                OverrideTemplateOptions = props.OverrideTemplateOptions,
                UseBatchServices = props.UseBatchServices,
                Synchronous = props.Synchronous,
                LegacyTemplates = props.LegacyTemplates,
                WorkItemSupportsKeywords = item is IWorkItemWithKeywords,
                LifeCycleID = args.LifeCycleID,
                PropertyBagType = configuration.PropertyBagType,
                ScopedPropertyBag = args.ScopedPropertyBag.Transform(_xmlPropertyBagTransform)
            };

            // ObjectID is set only for non-document work items, matching the ID placement in the
            // batch request.
            if (!(item is Document))
                sTask.ObjectID = item.ID;

            // The template is resolved before suspending, so bad template configuration throws now
            // rather than on the client. A 0 result leaves the task's default in place.
            long templateID = GetTemplateID(session, item, args, props, configuration.PropertyBagType);
            if (templateID != 0)
                sTask.DCTemplateID = templateID;

            long documentTypeID = props.DocumentTypeID;
            // A document type ID of 0 is likewise left at the task's default.
            if (documentTypeID != 0)
                sTask.DocumentTypeID = documentTypeID;

            return new ExecutionResult(sTask);
        }

        /// <summary>
        /// Returns true only for Data work items whose ClassID equals the agenda item or meeting
        /// constant.
        /// </summary>
        private bool IsAgendaManagerContext(IWorkItem item)
        {
            var isAgendaManagerContext = false;

            //NOTE: ClassID for Agenda/Meeting will be in DB_ID format

            // NOTE: if work item is an agenda itemi.e. 'Legislation', pass in agenda item id and document id or document id
            if (item.WorkItemType == WorkItemType.Data &&
                item.ClassID == AgendaItemClassID)
            {
                isAgendaManagerContext = true;
            }
            // NOTE: if work item is an meeting i.e. 'Agenda', pass in agenda id and document id or document id
            else if (item.WorkItemType == WorkItemType.Data &&
                     item.ClassID == MeetingClassID)
            {
                isAgendaManagerContext = true;
            }

            return isAgendaManagerContext;
        }

        /// <summary>
        /// The UpdateAgendaManagerForDocument method updates the relationship between the 
        /// generated document and it's source (Item - related meeting, minutes) for Agenda Manager
        /// 
        /// so document can be assembled into minutes package, agenda item document(s) could be removed/reordered
        /// </summary>
        /// <param name="session"></param>
        /// <param name="item"></param>
        /// <param name="props"></param>
        /// <returns></returns>
        private bool UpdateAgendaManagerForDocument(ISession session, ExecutionProps props, IWorkItem item)
        {
            var retValue = false;

            //NOTE: ClassID for Agenda/Meeting will be in DB_ID format

            // NOTE: if work item is an agenda item i.e. 'Legislation', pass in agenda item id and document id or document id
            if (item.WorkItemType == WorkItemType.Data &&
                item.ClassID == AgendaItemClassID)
            {
                // For agenda items, the work item ID serves as the agenda item ID of the new
                // attachment.
                retValue = UpdateAgendaItemForDocument(session, item.ID, props.ComposedDocumentID);
            }
            // NOTE: if work item is an meeting i.e. 'Agenda', pass in agenda id and document id or document id
            else if (item.WorkItemType == WorkItemType.Data &&
                     item.ClassID == MeetingClassID)
            {
                // For meetings, the document ID comes before the meeting ID. This order differs
                // from the agenda item call above.
                retValue = UpdateMeetingForDocument(session, props.ComposedDocumentID, item.ID, props.MeetingType);
            }
            return retValue;
        }

        private bool UpdateAgendaItemForDocument(ISession session, long agendaitemId, long documentId)
        {
            // The type is fixed as a minutes document. SequenceNumber is the count of existing
            // attachments, taken before saving, so with 3 links already present the new one gets
            // 3.
            var link = new AgendaItemAttachment
            {
                DocumentId = documentId,
                AgendaItemId = agendaitemId,
                Flags = 0,
                AgendaItemDocumentType = Convert.ToInt64(AgendaItemDocumentType.MinutesDocument),
                SequenceNumber = GetAgendaItemAttachmentCollectionCount(session, agendaitemId)
            };

            // The entity item is built from the link's backing element and persisted by Save.
            // Save's boolean travels back through UpdateAgendaManagerForDocument, whose result
            // Execute and Resume do not use.
            var itemType = TypeRepository.GetRepository(session).GetType(AgendaItemAttachmentEntityName);
            var entityItem = itemType.CreateItem(session, link.BackingElement, false);
            var ret = entityItem.Save();

            return ret;
        }


        private bool UpdateMeetingForDocument(ISession session, long documentId, long meetingId, DocGenType docGenType)
        {
            // The configured MeetingType is stored as a long in DocGenType.
            var link = new MeetingDocument
            {
                DocumentId = documentId,
                MeetingId = meetingId,
                DocGenType = Convert.ToInt64(docGenType)
            };

            // The meeting link is saved the same way as the agenda attachment, but with the
            // MeetingDocument entity type.
            var itemType = TypeRepository.GetRepository(session).GetType(MeetingDocument.EntityName);
            var entityItem = itemType.CreateItem(session, link.BackingElement, false);
            var ret = entityItem.Save();

            return ret;
        }

        /// <summary>
        /// Builds a query that selects all columns of the named entity type. Callers add their own
        /// constraints.
        /// </summary>
        private Query CreateUnnamedQuery(ISession session, string entityTypeName)
        {
            var repository = TypeRepository.GetRepository(session);
            var itemType = repository.GetType(entityTypeName);
            var query = repository.CreateQuery(session, itemType);
            query.AddColumn("*");
            return query;
        }

        private long GetAgendaItemAttachmentCollectionCount(ISession session, long agendaItemId)
        {
            var query = CreateUnnamedQuery(session, AgendaItemAttachmentEntityName);
            // Agenda item IDs of 0 or less are replaced with -1 in the constraint. For example, 0
            // becomes -1.
            query.AddConstraint(AgendaItemIdPropertyName, agendaItemId > 0 ? agendaItemId : -1);
            return query.Execute().Count();
        }

        /// <summary>
        /// Per-call copy of the configuration's option values. ComposedDocumentID is the only
        /// property that can be set after construction.
        /// </summary>
        internal class ExecutionProps
        {
            public ExecutionProps(Configuration.DocumentComposition.Actions.ComposeDocument.Configuration config)
            {
                Interactive = config.Interactive;
                ForcePreview = config.ForcePreview;
                ForceDocumentType = config.ForceDocType;
                InheritKeywords = config.InheritKeywords;
                DisableImportDialog = config.DisableImportDlg;
                ViewAfterArchiving = config.ViewAfterArchiving;
                OverrideTemplateOptions = config.OverrideTemplate;
                Synchronous = config.Synchronous;
                LegacyTemplates = config.LegacyTemplates;
                IsImage = config.IsImage;
                DCTemplateID = config.DocumentTemplateID;
                DocumentTypeID = config.DocumentTypeID;
                MeetingType = config.MeetingDocumentType;
                TemplateSource = config.TemplateSource;
                TemplateKeywordType = config.KeywordTypeID;
                TemplatePropertyName = config.TemplatePropName;
            }

            public bool Interactive { get; private set; }

            /// <summary>
            /// Batch services are used exactly when the action is not interactive.
            /// </summary>
            public bool UseBatchServices
            {
                get { return !Interactive; }
            }

            public bool ForcePreview { get; private set; }

            public bool ForceDocumentType { get; private set; }

            public bool InheritKeywords { get; private set; }

            public bool DisableImportDialog { get; private set; }

            public bool ViewAfterArchiving { get; private set; }

            public bool OverrideTemplateOptions { get; private set; }

            public bool Synchronous { get; private set; }

            public bool LegacyTemplates { get; private set; }

            public bool IsImage { get; private set; }

            public long DCTemplateID { get; private set; }

            public long DocumentTypeID { get; private set; }

            /// <summary>
            /// Set after a successful synchronous composition or from the imported document ID in
            /// Resume, and read when creating agenda or meeting links.
            /// </summary>
            public long ComposedDocumentID { get; set; }

            public DocGenType MeetingType { get; private set; }

            public DocumentCompositionTemplateSource TemplateSource { get; private set; }

            public long TemplateKeywordType { get; private set; }

            public string TemplatePropertyName { get; private set; }
        }
    }
}
