/*
 * Builds WorkView object and object-instance models. The factory holds one set of injected
 * services and passes the same set into each Object it creates. Every CreateObject overload starts
 * from the private CreateObject, which wraps a data row (a new one if none is given) together with
 * those services. The overloads then fill in identity and header values, either from explicit
 * arguments or from a view-data record. The CreateObjectInstance overloads build ObjectInstance
 * values and pass along the legacy WorkView service.
 */
using System;
using Meldanix.Common;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Services;
using System.Diagnostics.CodeAnalysis;
using Meldanix.WorkView.Core.Facades;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    using IDocumentProvider = Meldanix.Providers.IDocumentProvider;
    /// <summary>
    /// Returns interface types, but works internally with the concrete Object so it can set members
    /// such as IsNewObject.
    /// </summary>
    internal class ObjectFactory
        : IObjectFactory
    {
        /// <summary>
        /// Shared services passed by reference into each created Object; the factory itself keeps
        /// no per-object state.
        /// </summary>
        private readonly IProviderAccess _providerAccess;
        private readonly IDocumentProvider _documentProvider;
        private readonly IObjectInstanceDataAccessFactory _objectDataAccessFactory;
        private readonly IItemListEntryService _itemListEntryService;
        private readonly IClassTriggerManagerFactory _triggerManagerFactory;
        private readonly IHelperObjectFactory _helperObjectFactory;
        private readonly IFilterQueryService _filterQueryService;
        private readonly INotificationService _notificationService;
        private readonly IObjectHistoryService _objectHistoryService;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly IObjectFacade _objectFacade;
        private readonly ISecurityResolverFactory _securityResolverFactory;
        private readonly IDataAccessFacade _dataAccessFacade;
        private readonly IObjectDocumentService _objectDocumentService;
        private readonly IMacroStringManagerFactory _macroStringManagerFactory;
        private readonly IEventLogService _eventLogService;
        private readonly IDocumentQueryProvider _documentQueryProvider;
        private readonly IWorkflowUtilityFactory _workflowUtilityFactory;
        private readonly IWorkViewUtility _workViewUtility;
        private readonly ITransientResolverFactory _transientResolverFactory;

        public ObjectFactory(
            IDataObjectHelper dataObjectHelper,
            IProviderAccess providerAccess,
            IDataAccessFacade dataAccessFacade,
            IDocumentProvider documentProvider,
            IObjectInstanceDataAccessFactory objectDataAccessFactory,
            IItemListEntryService itemListEntryService,
            IClassTriggerManagerFactory triggerManagerFactory,
            IHelperObjectFactory helperObjectFactory,
            IFilterQueryService filterQueryService,
            INotificationService notificationService,
            IObjectHistoryService objectHistoryService,
            ILegacyWorkView legacyWorkView,
            IObjectFacade objectFacade,
            ISecurityResolverFactory securityResolverFactory,
            IObjectDocumentService objectDocumentService,
            IMacroStringManagerFactory macroStringManagerFactory,
            IEventLogService eventLogService,
            IDocumentQueryProvider documentQueryProvider,
            IWorkflowUtilityFactory workflowUtilityFactory,
            IWorkViewUtility workViewUtility,
            ITransientResolverFactory transientResolverFactory)
        {
            // Null arguments are rejected when the factory is built rather than when an Object is
            // first used.
            Guard.VerifyArgumentNotNull(providerAccess);
            Guard.VerifyArgumentNotNull(documentProvider);
            Guard.VerifyArgumentNotNull(objectDataAccessFactory);
            Guard.VerifyArgumentNotNull(itemListEntryService);
            Guard.VerifyArgumentNotNull(triggerManagerFactory);
            Guard.VerifyArgumentNotNull(helperObjectFactory);
            Guard.VerifyArgumentNotNull(filterQueryService);
            Guard.VerifyArgumentNotNull(notificationService);
            Guard.VerifyArgumentNotNull(objectHistoryService);
            Guard.VerifyArgumentNotNull(dataObjectHelper);
            Guard.VerifyArgumentNotNull(legacyWorkView);
            Guard.VerifyArgumentNotNull(objectFacade);
            Guard.VerifyArgumentNotNull(dataAccessFacade);
            Guard.VerifyArgumentNotNull(objectDocumentService);
            Guard.VerifyArgumentNotNull(macroStringManagerFactory);
            Guard.VerifyArgumentNotNull(eventLogService);
            Guard.VerifyArgumentNotNull(documentQueryProvider);
            Guard.VerifyArgumentNotNull(workflowUtilityFactory);
            Guard.VerifyArgumentNotNull(workViewUtility);
            Guard.VerifyArgumentNotNull(transientResolverFactory);

            _dataObjectHelper = dataObjectHelper;
            _providerAccess = providerAccess;
            _documentProvider = documentProvider;
            _objectDataAccessFactory = objectDataAccessFactory;
            _itemListEntryService = itemListEntryService;
            _triggerManagerFactory = triggerManagerFactory;
            _helperObjectFactory = helperObjectFactory;
            _filterQueryService = filterQueryService;
            _notificationService = notificationService;
            _objectHistoryService = objectHistoryService;
            _legacyWorkView = legacyWorkView;
            _objectFacade = objectFacade;
            _securityResolverFactory = securityResolverFactory;
            _dataAccessFacade = dataAccessFacade;
            _objectDocumentService = objectDocumentService;
            _macroStringManagerFactory = macroStringManagerFactory;
            _eventLogService = eventLogService;
            _documentQueryProvider = documentQueryProvider;
            _workflowUtilityFactory = workflowUtilityFactory;
            _workViewUtility = workViewUtility;
            _transientResolverFactory = transientResolverFactory;
        }

        /// <summary>
        /// Explicit interface member that forwards to the private overload, so callers may pass an
        /// existing row.
        /// </summary>
        IObject IObjectFactory.CreateObject(
            ISession session,
            rmobject dObj)
        {
            return CreateObject(session, dObj);
        }

        /// <summary>
        /// With a null row a fresh rmobject is used, so the object starts from the row's default
        /// values until the caller sets them.
        /// </summary>
        private Object CreateObject(
            ISession session,
            rmobject dObj = null)
        {
            if (dObj == null)
            {
                dObj = new rmobject();
            }
            return new Object(
                session,
                dObj,
                _providerAccess,
                _dataAccessFacade,
                _documentProvider,
                _objectDataAccessFactory,
                _itemListEntryService,
                _triggerManagerFactory,
                _helperObjectFactory,
                _filterQueryService,
                _notificationService,
                _objectHistoryService,
                _objectFacade,
                _securityResolverFactory,
                _legacyWorkView,
                _objectDocumentService,
                _macroStringManagerFactory,
                _eventLogService,
                _documentQueryProvider,
                _workflowUtilityFactory,
                _workViewUtility,
                _transientResolverFactory);
        }

        /// <summary>
        /// Sets only class and object ID; the other fields keep the new row's defaults.
        /// </summary>
        public IObject CreateObject(
            ISession session,
            long classId,
            long objectId)
        {
            Object obj = CreateObject(session);
            obj.ClassID = classId;
            obj.ID = objectId;
            return obj;
        }

        /// <summary>
        /// The object comes from existing stored data, so IsNewObject is false. The header values
        /// are read from view-data columns keyed "_2" to "_8", and each falls back to its given
        /// default when the column yields none.
        /// </summary>
        public IObject CreateObject(
            IViewData viewData)
        {
            Object obj = CreateObject(viewData.Session);
            obj.ID = viewData.ID;
            obj.IsNewObject = false;
            // Taken once, so a missing creation date falls back to the time this method ran.
            DateTime now = DateTime.Now;

            // Always Active here, whatever status the stored object may have.
            obj.ActiveStatus = ObjectStatus.Active;
            obj.ClassID = viewData.GetClass().ID;
            obj.CreatedBy = viewData.GetValue("_5", string.Empty);
            obj.CreatedDate = viewData.GetValue("_6", now);
            obj.Name = viewData.GetValue("_2", string.Empty);
            obj.ParentObjectID = viewData.GetValue("_3", (long)0);
            obj.StatusID = viewData.GetValue("_8", (long)0);
            obj.WriteStatus = viewData.GetValue("_7", (long)0);
            // The instance is built from the same view data, so header and attribute values come
            // from one record.
            obj.InstanceData = CreateObjectInstance(viewData);

            return obj;
        }

        /// <summary>
        /// Copies every header value from the arguments; IsNewObject is not set, so it keeps the
        /// Object's own default.
        /// </summary>
        public IObject CreateObject(
            ISession session,
            long objectId,
            string objectName,
            long parentObjId,
            long classId,
            string createdBy,
            DateTime createdDate,
            long writeStatus,
            long statusID,
            ObjectStatus activeStatus,
            IObjectInstance instanceData)
        {
            Object obj = CreateObject(session);
            obj.ID = objectId;
            obj.Name = objectName;
            obj.ParentObjectID = parentObjId;
            obj.ClassID = classId;
            obj.CreatedBy = createdBy;
            obj.CreatedDate = createdDate;
            obj.WriteStatus = writeStatus;
            obj.StatusID = statusID;
            obj.ActiveStatus = activeStatus;
            obj.InstanceData = instanceData;
            return obj;
        }

        /// <summary>
        /// Wraps explicit revision data and attribute values in an instance with the legacy
        /// WorkView service.
        /// </summary>
        public IObjectInstance CreateObjectInstance(
            ISession session,
            long objectId,
            long objectInstanceId,
            long revisionId,
            string revisionBy,
            DateTime revisionDate,
            ObjectStatus activeStatus,
            IAttributeValueList attributeValues)
        {
            return new ObjectInstance(session,
                objectId,
                objectInstanceId,
                revisionId,
                revisionBy,
                revisionDate,
                activeStatus,
                attributeValues,
                _legacyWorkView);
        }

        /// <summary>
        /// Instance variant of the view-data path; ObjectInstance reads its values from viewData
        /// itself.
        /// </summary>
        public IObjectInstance CreateObjectInstance(
            IViewData viewData)
        {
            return new ObjectInstance(viewData, _legacyWorkView);
        }
    }
}
