/*
 * Models one WorkView object instance over its rmobject data row, exposing its identity and status
 * fields, its class and base classes, its attribute values, the objects it reaches through
 * relationships, its attached documents, its change history and its notifications. Attribute reads
 * all go through GetAttributeValueCore, which splits a dotted address into a relationship path
 * walked by GetRelatedObject and a final attribute read from the instance data, stock attributes,
 * transient resolution or long-text storage. Writes, document attach and detach, and class
 * transformation go through the object service and data-access layers, and also log events, set
 * workflow properties and fire workflow events or class triggers. Documents, history and related
 * objects are cached per instance, and ExecuteNotifications reads RecentChanges, so
 * SaveChangeHistory must run before it for revisions.
 */
using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.WorkView;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Core;
using FenteLor;
using Meldanix;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Types;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.ResultObjects;
using Meldanix.WorkView.Fake;
using Meldanix.Providers;
using Meldanix.WorkView.Core.Facades;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    using IDocumentProvider = Meldanix.Providers.IDocumentProvider;
    /// <summary>
    /// Wraps the rmobject row held by the base container and layers services on top of it: the row
    /// holds ID, class, status and name columns, while attribute values live in InstanceData, which
    /// must be assigned before any member that reads attribute values is used.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class Object
        : BasicDataObjectContainer<Schema.rmobject>
        , IObject
    {
        #region Private Fields

        /// <summary>
        /// Source of all providers used here; the private provider properties further down read
        /// from it on every access instead of caching the provider they return.
        /// </summary>
        private readonly IProviderAccess _providerAccess;
        private readonly IDocumentProvider _documentProvider;
        private readonly IItemListEntryService _itemListEntryService;
        private readonly IWorkflowUtility _workflowUtility;
        private readonly IClassTriggerManagerFactory _triggerManagerFactory;
        private readonly IHelperObjectFactory _helperObjectFactory;
        private readonly IFilterQueryService _filterQueryService;
        private readonly INotificationService _notificationService;
        private readonly IObjectHistoryService _objectHistoryService;
        private readonly IObjectFacade _objectFacade;
        private readonly ISecurityResolverFactory _securityResolverFactory;
        private readonly IDataAccessFacade _dataAccessFacade;
        private readonly IObjectDocumentService _objectDocumentService;
        private readonly IMacroStringManagerFactory _macroStringManagerFactory;
        private readonly IEventLogService _eventLogService;
        private readonly IDocumentQueryProvider _documentQueryProvider;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly ISessionDiagnosticsHelper _loggingHelper;
        private readonly ITransientResolverFactory _transientResolverFactory;
        /// <summary>
        /// Cache of related objects reached through GetRelatedObject, keyed by object ID; nothing
        /// in this class removes entries, so an object fetched once is reused for later addresses
        /// on the same instance.
        /// </summary>
        private readonly CoreObjectList<IObject> _relatedObjects = new CoreObjectList<IObject>();
        /// <summary>
        /// Holds the change list produced by handleUserDefinedNotifications; it decides whether
        /// user-defined notifications run at all.
        /// </summary>
        private ICoreObjectList<IObjectHistory> _recentHistoryChanges;
        /// <summary>
        /// Lazily filled by the Documents property on first read and then kept in step by attach
        /// and detach, so it reflects changes made through this instance only.
        /// </summary>
        private CoreObjectList<IObjectDocument> _documents;
        /// <summary>
        /// Lazily built by History on first read and never refreshed afterwards, so later saves on
        /// the same instance do not show up in it.
        /// </summary>
        private CoreObjectList<IObjectHistory> _historyList;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Checks that every service argument except session and dataObject is non-null, then
        /// stores them; the workflow utility is taken from its factory once here rather than
        /// resolved per call.
        /// </summary>
        internal Object(ISession session, Schema.rmobject dataObject, IProviderAccess providerAccess, IDataAccessFacade dataAccessFacade, IDocumentProvider documentProvider, IObjectInstanceDataAccessFactory objectDataAccessFactory, IItemListEntryService itemListEntryService, IClassTriggerManagerFactory triggerManagerFactory, IHelperObjectFactory helperObjectFactory, IFilterQueryService filterQueryService, INotificationService notificationService, IObjectHistoryService objectHistoryService, IObjectFacade objectFacade, ISecurityResolverFactory securityResolverFactory, ILegacyWorkView legacyWorkView, IObjectDocumentService objectDocumentService, IMacroStringManagerFactory macroStringManagerFactory, IEventLogService eventLogService, IDocumentQueryProvider documentQueryProvider, IWorkflowUtilityFactory workflowUtilityFactory, IWorkViewUtility workviewUtility, ITransientResolverFactory transientResolverFactory)
            : base(dataObject)
        {
            Guard.VerifyArgumentNotNull(providerAccess, "providerAccess");
            Guard.VerifyArgumentNotNull(documentProvider, "documentProvider");
            Guard.VerifyArgumentNotNull(objectDataAccessFactory, "objectDataAccessFactory");
            Guard.VerifyArgumentNotNull(itemListEntryService, "itemListEntryService");
            Guard.VerifyArgumentNotNull(workflowUtilityFactory, "workflowUtilityFactory");
            Guard.VerifyArgumentNotNull(triggerManagerFactory, "triggerManagerFactory");
            Guard.VerifyArgumentNotNull(helperObjectFactory, "helperObjectFactory");
            Guard.VerifyArgumentNotNull(filterQueryService, "filterQueryService");
            Guard.VerifyArgumentNotNull(notificationService, "notificationService");
            Guard.VerifyArgumentNotNull(objectHistoryService, "objectHistoryService");
            Guard.VerifyArgumentNotNull(objectFacade, "objectFacade");
            Guard.VerifyArgumentNotNull(securityResolverFactory, "securityResolverFactory");
            Guard.VerifyArgumentNotNull(dataAccessFacade, "dataAccessFacade");
            Guard.VerifyArgumentNotNull(legacyWorkView, "legacyWorkView");
            Guard.VerifyArgumentNotNull(objectDocumentService, "objectDocumentService");
            Guard.VerifyArgumentNotNull(macroStringManagerFactory, "macroStringManagerFactory");
            Guard.VerifyArgumentNotNull(eventLogService, "eventLogService");
            Guard.VerifyArgumentNotNull(documentQueryProvider, "documentQueryProvider");
            Guard.VerifyArgumentNotNull(workviewUtility, "workviewUtility");
            Guard.VerifyArgumentNotNull(transientResolverFactory, nameof(transientResolverFactory));

            Session = session;
            // The diagnostics helper is tied to this session and the public API logging type;
            // later log writes pass their own logging type per message.
            _loggingHelper = legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.PublicAPI);

            _providerAccess = providerAccess;
            _objectFacade = objectFacade;
            _documentProvider = documentProvider;
            _itemListEntryService = itemListEntryService;
            _workflowUtility = workflowUtilityFactory.WorkflowUtility;
            _triggerManagerFactory = triggerManagerFactory;
            _helperObjectFactory = helperObjectFactory;
            _filterQueryService = filterQueryService;
            _notificationService = notificationService;
            _objectHistoryService = objectHistoryService;
            _securityResolverFactory = securityResolverFactory;
            _dataAccessFacade = dataAccessFacade;
            _objectDocumentService = objectDocumentService;
            _macroStringManagerFactory = macroStringManagerFactory;
            _eventLogService = eventLogService;
            _documentQueryProvider = documentQueryProvider;
            _legacyWorkView = legacyWorkView;
            WorkViewUtility = workviewUtility;
            _transientResolverFactory = transientResolverFactory;

            // New values start as an empty list, while OldAttributeValues stays null until a
            // caller assigns it, which matters to the lookups that fall back to current values
            // when given null.
            NewAttributeValues = new AttributeValueList();
        }

        #endregion Constructors

        #region Public Properties

        public string DataSourceName => Session.DataSourceName;

        public GetObjectFlags GetMode { get; set; }

        public IAttributeValueList WorkflowSystemEventOnBeforeSaveAttributeValues { get; set; }

        public ISession Session { get; private set; }

        /// <summary>
        /// Assigned only by SaveChangeHistory; ExecuteNotifications reads its Count for revisions,
        /// so it is null until that method has run.
        /// </summary>
        public ICoreObjectList<IObjectHistory> RecentChanges { get; private set; }

        /// <summary>
        /// The status is stored as a long on the row; the setter writes the row first and mirrors
        /// the value into InstanceData only when instance data is loaded.
        /// </summary>
        public ObjectStatus ActiveStatus { get { return (ObjectStatus)DataObject.activestatus; } set { DataObject.activestatus = (long)value; if (InstanceData != null) { InstanceData.ActiveStatus = value; } } }

        /// <summary>
        /// Reads straight through to InstanceData, so it fails if instance data has not been
        /// loaded.
        /// </summary>
        public IAttributeValueList AttributeValues { get { return InstanceData.AttributeValues; } }

        /// <summary>
        /// Follows ExtendsClassID links to the root of the hierarchy; for C extends B extends A it
        /// returns A, and for a class with no parent it returns null.
        /// </summary>
        public IClass BaseClass
        {
            get
            {
                IClass cls = Class;
                if (cls.ExtendsClassID > 0)
                {
                    cls = ClassProvider.FromID(Session.DataSourceName, cls.ExtendsClassID);
                    while (cls.ExtendsClassID > 0)
                    {
                        cls = ClassProvider.FromID(Session.DataSourceName, cls.ExtendsClassID);
                    }
                }
                // When the class has no parent, cls is still the object's own class, so the ID
                // comparison is what turns that case into a null result.
                if (cls.ID != ClassID)
                {
                    return cls;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds the inheritance chain nearest parent first by looking each parent up in the full
        /// class list once; C extends B extends A gives [B, A], and a class with no parent gives an
        /// empty list.
        /// </summary>
        public ICoreObjectList<IClass> BaseClasses
        {
            get
            {
                CoreObjectList<IClass> baseClasses = new CoreObjectList<IClass>();
                ICoreObjectList<IClass> allClasses = ClassProvider.GetClasses(Session.DataSourceName);
                IClass cls = Class;
                if (cls.ExtendsClassID > 0)
                {
                    cls = allClasses.Find(cls.ExtendsClassID);
                    baseClasses.Add(cls);
                    while (cls.ExtendsClassID > 0)
                    {
                        cls = allClasses.Find(cls.ExtendsClassID);
                        baseClasses.Add(cls);
                    }
                }
                return baseClasses;
            }
        }

        /// <summary>
        /// Resolved from the class provider by ClassID on every access, so changing ClassID (as
        /// TransformObject does) changes what Class returns right away.
        /// </summary>
        public IClass Class { get { return ClassProvider.FromID(Session.DataSourceName, ClassID); } }

        /// <summary>
        /// Explicit interface member that exposes the localized class display name as a string for
        /// data-addressing callers.
        /// </summary>
        string IDataAddressable.Class { get { return Class.DisplayNameLocalized; } }

        public Int64 ClassID
        {
            get { return DataObject.classid; }
            set { DataObject.classid = value; }
        }

        /// <summary>
        /// The provider shortcuts below each go through _providerAccess on every read.
        /// </summary>
        private IClassProvider ClassProvider => _providerAccess.ClassProvider;

        private IEventLogProvider EventLogProvider => _providerAccess.EventLogProvider;

        private IAttributeProvider AttributeProvider => _providerAccess.AttributeProvider;

        private IObjectProvider ObjectProvider => _providerAccess.ObjectProvider;

        private IAttributeMaskProvider AttributeMaskProvider => _providerAccess.AttributeMaskProvider;

        private IFilterProvider FilterProvider => _providerAccess.FilterProvider;

        private IObjectDocumentProvider ObjectDocumentProvider => _providerAccess.ObjectDocumentProvider;

        private IObjectInstanceDataAccessFactory ObjectDataAccessFactory => _objectFacade.ObjectDataAccessFactory;

        private IObjectServicePrivate ObjectServicePrivate => _objectFacade.ObjectService;

        private IObjectDataAccess ObjectDataAccess => _dataAccessFacade.ObjectDataAccess;

        private IObjectHistoryProvider ObjectHistoryProvider => _providerAccess.ObjectHistoryProvider;

        private IUserDefinedNotificationProvider UserDefinedNotificationProvider => _providerAccess.UserDefinedNotificationProvider;

        private ITextProvider TextProvider => _providerAccess.TextProvider;

        /// <summary>
        /// Instance service used for rights checks; distinct from the static Core.WorkViewUtility
        /// helpers called elsewhere in this class.
        /// </summary>
        private IWorkViewUtility WorkViewUtility { get; }

        public string CreatedBy { get { return DataObject.rmcreatedby; } set { DataObject.rmcreatedby = value; } }

        /// <summary>
        /// Falls back to the stored login name when no user is found or the user has an empty real
        /// name.
        /// </summary>
        public string CreatedByRealName
        {
            get
            {
                string realName = _legacyWorkView.GetUser(Session.DataSourceName, CreatedBy)?.RealName;
                return StringUtils.IsNullOrEmpty(realName) ? CreatedBy : realName;
            }
        }

        public System.DateTime CreatedDate { get { return DataObject.createddate; } set { DataObject.createddate = value; } }

        /// <summary>
        /// Unsaved objects carry a negative ID, so their lookup also passes the class ID; saved
        /// objects are looked up by ID alone.
        /// </summary>
        public ICoreObjectList<IEventLog> EventLogEntries
        {
            get
            {
                if (ID < 0) // this is an object that has not yet been saved
                {
                    return EventLogProvider.GetEventLogEntriesForObject(Session.DataSourceName, ID, ClassID);
                }
                else
                {
                    return EventLogProvider.GetEventLogEntriesForObject(Session.DataSourceName, ID);
                }
            }
        }

        public ICoreObjectList<IDocFolder> Folders { get { return Class.Folders; } }

        public ICoreObjectList<IDocTypeAssociation> Forms { get { return Class.Forms; } }

        public Int64 ID { get { return DataObject.objectid; } set { DataObject.objectid = value; } }

        /// <summary>
        /// Set by the code that loads or creates the object; most attribute, institution and
        /// revision members read through it.
        /// </summary>
        public IObjectInstance InstanceData { get; internal set; }

        public Int64 Institution { get { return InstanceData.Institution; } set { InstanceData.Institution = value; } }

        public bool IsNewObject { get; set; }

        /// <summary>
        /// Prefers the stored row column; only an empty name on an external class with a name
        /// pattern triggers macro generation, and the generated name is computed on each read and
        /// not written back to the row.
        /// </summary>
        public string Name
        {
            get
            {
                // we do this dance because there are places in the system that use this DataObject in a query
                // and expect the name to be in the rmobjectname column
                string returnValue = DataObject.rmobjectname;
                if (StringUtils.IsNullOrEmpty(returnValue) && Class.IsExternal && StringUtils.IsNotNullOrEmpty(Class.ObjNamePattern))
                {
                    returnValue = GenerateObjectName();
                }
                return returnValue;
            }
            set { DataObject.rmobjectname = value; }
        }

        public IAttributeValueList NewAttributeValues { get; set; }

        public IAttributeValueList OldAttributeValues { get; set; }

        public bool OriginatesFromWorkflow { get; set; }

        public Int64 ParentObjectID { get { return DataObject.parentobjectid; } set { DataObject.parentobjectid = value; } }

        /// <summary>
        /// Alias for OldAttributeValues, so anything that swaps OldAttributeValues (as
        /// processAggregates does) changes what this returns.
        /// </summary>
        public IAttributeValueList PreviousAttributeValues { get { return OldAttributeValues; } }

        public string RevisionBy { get { return InstanceData.RevisionBy; } set { InstanceData.RevisionBy = value; } }

        public string RevisionByRealName { get { return InstanceData.RevisionByRealName; } }

        public DateTime RevisionDate { get { return InstanceData.RevisionDate; } set { InstanceData.RevisionDate = value; } }

        public Int64 StatusID { get { return DataObject.statusid; } set { DataObject.statusid = value; } }

        public Int64 WriteStatus { get { return DataObject.writestatus; } set { DataObject.writestatus = value; } }

        ICoreObjectList<IObjectDocument> IObject.Documents { get { return Documents; } }

        /// <summary>
        /// Loaded from the object document provider by session and object ID on first access; for
        /// an unsaved object that lookup uses its non-positive ID.
        /// </summary>
        private CoreObjectList<IObjectDocument> Documents
        {
            get
            {
                if (_documents == null)
                {
                    IEnumerable<IObjectDocument> documents = ObjectDocumentProvider.GetDocumentsFor(Session, ID);
                    _documents = new CoreObjectList<IObjectDocument>(documents);
                }
                return _documents;
            }
        }

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// A purely numeric address is treated as an attribute ID, anything else as a name or
        /// alias; for example "42" finds by ID 42 and "Status" by name, within this object's class
        /// only.
        /// </summary>
        private IAttribute GetAttribute(string dottedAddress)
        {
            IAttribute attribute = null;
            Int64 attID = 0;
            if (Int64.TryParse(dottedAddress, out attID))
            {
                attribute = Class.Attributes.Find(attID);
            }
            else
            {
                attribute = Class.Attributes.Find(dottedAddress);
            }
            return attribute;
        }

        /// <summary>
        /// Same numeric-or-name rule as GetAttribute, but searched in the stock attribute list,
        /// which GetAttributeValueCore falls back to when the class has no matching attribute.
        /// </summary>
        private IStockAttribute GetStockAttribute(string dottedAddress)
        {
            IStockAttribute attribute = null;
            Int64 attID = 0;
            if (Int64.TryParse(dottedAddress, out attID))
            {
                attribute = AttributeProvider.GetStockAttributes().Find(attID);
            }
            else
            {
                attribute = AttributeProvider.GetStockAttributes().Find(dottedAddress);
            }
            return attribute;
        }

        /// <summary>
        /// Finds a value by attribute alias in the given list, or in the object's current values
        /// when none is given, then fills in transient and long-text values that are not yet
        /// materialized.
        /// </summary>
        private IAttributeValue getAttributeValue(IAttribute attribute, IAttributeValueList attributeValues = null, bool resolvingTransientValues = false)
        {
            if (attributeValues == null)
            {
                attributeValues = AttributeValues;
            }
            IAttributeValue value = attributeValues.FindBy(attribute.Alias);
            // Transient resolution runs only when the value is missing, the attribute is
            // transient, no entry with that alias exists and the caller has not passed
            // resolvingTransientValues as true; passing true skips this whole step.
            if (!resolvingTransientValues && value == null && attribute.IsTransient
                && !attributeValues.Any(x => x.Attribute.Alias == attribute.Alias))
            {
                var resolver = _transientResolverFactory.CreateTransientResolver(Session, Class, null);
                // A blank placeholder is added to the object's current value list before running
                // the resolver, then the value is looked up again in the list being searched.
                AttributeValues.Add(AttributeValue.CreateAttributeValue(Session, attribute, ""));
                resolver.ResolveAllTransientValues(this);

                value = attributeValues.FindBy(attribute.Alias);
                // When resolution leaves the value empty, a fresh value holding the data type's
                // default is returned instead of the blank one; it is not stored back into the
                // list.
                if (StringUtils.IsNullOrEmpty(value.Value))
                {
                    value = AttributeValue.CreateAttributeValue(
                        Session,
                        value.Attribute,
                        Core.WorkViewUtility.GetDefaultValueForDataType(value.Attribute.Type, true));
                }
            }
            // Long-text values can arrive holding only a text ID with no raw value, so the text is
            // fetched by data source and the fetch is logged at internal level.
            if (attribute.IsLongTextAttribute && value != null && value.RawValue == null)
            {
                value = TextProvider.ResolveTextForAttributeValue(DataSourceName, value);

                _loggingHelper?.WriteToLog(SessionLoggingType.Internal, () => $"Resolved TEXT attribute {attribute.Name} from only an ID!");
            }

            return value;
        }

        /// <summary>
        /// Finds the first attribute of the extension class that points at this class and is
        /// system-required; returns the existing extension object for this ID if there is one,
        /// otherwise creates one, and returns null if no such attribute exists.
        /// </summary>
        private IObject createPseudoExtendedExternalObject(IClass extensionClass)
        {
            IObject extendedObject = null;

            foreach (IAttribute attribute in extensionClass.Attributes)
            {
                if (attribute.RelatedClassID == ClassID && attribute.IsSystemRequired)
                {
                    // An existing extension row that cannot be read back is treated as an error
                    // rather than creating a second one.
                    if (extensionObjectAlreadyExist(extensionClass, attribute, ID))
                    {
                        extendedObject = ObjectServicePrivate.GetObjectFromSimpleConstraint(Session, extensionClass, attribute.ID.ToString(), ID.ToString());
                        if (extendedObject != null)
                        {
                            return extendedObject;
                        }
                        else
                        {
                            throw new Exception("Extension object already exists but attempt to resolve it failed");
                        }
                    }

                    // The new extension object gets only the linking attribute, set to this
                    // object's ID, and is saved without security, scripts or filter constraint
                    // validation.
                    IAttributeValueList attrValues = new AttributeValueList();
                    IAttributeValue attrValue = AttributeValue.CreateAttributeValue(Session, attribute, ID);
                    attrValues.Add(attrValue);
                    StoreObjectOptions saveOptions = StoreObjectOptions.NoSecurity |
                        StoreObjectOptions.NoScripts |
                        StoreObjectOptions.NoFilterConstraintValidation;

                    extendedObject = ObjectServicePrivate.CreateObject(Session, extensionClass, attrValues, saveOptions).GetObject(Session);
                    break;
                }
            }
            return extendedObject;
        }

        /// <summary>
        /// Asks the extension class's data access whether the ID value is unique in the linking
        /// column; unique means no row holds it yet, so false is returned, otherwise the find is
        /// logged and true is returned.
        /// </summary>
        private bool extensionObjectAlreadyExist(IClass extensionClass, IAttribute attr, Int64 ID)
        {
            IObjectInstanceDataAccess dataAccess = _objectFacade.ObjectDataAccessFactory.CreateObjectDataAccess(extensionClass);
            if (dataAccess.GetValueIsUnique(Session, extensionClass, 0, attr.Name, ID.ToString())) 
                return false;

            _loggingHelper.WriteToLog(SessionLoggingType.DataAccess, () => $"External extension object for #{ID} found. Extension already exists.");

            return true;
        }

        /// <summary>
        /// Starts the dependent-object search from this single object and its class, without
        /// collecting the class IDs.
        /// </summary>
        public List<SimpleObject> GetDependentObjects()
        {
            List<Int64> objectIds = new List<Int64>();
            objectIds.Add(ID);
            return GetDependentObjectList(ClassID, objectIds);
        }

        /// <summary>
        /// Scans every attribute in the data source for relationships into sourceClassId (or a
        /// class it extends) that carry a parent-must-exist rule, collects the objects in the lists
        /// that point at objIdsInList, then recurses from those objects; classList gathers each
        /// dependent class ID found.
        /// </summary>
        private List<SimpleObject> GetDependentObjectList(Int64 sourceClassId, List<Int64> objIdsInList, HashSet<Int64> classList = null)
        {
            if (classList == null)
            {
                classList = new HashSet<Int64>();
            }

            List<SimpleObject> objects = new List<SimpleObject>();
            IEnumerable<IAttribute> attributes = AttributeProvider.GetAttributes(Session.DataSourceName);
            foreach (IAttribute attr in attributes)
            {
                bool shouldEvaluate = false;
                // was the list given is associated to the source class
                if (attr.RelatedClassID == sourceClassId)
                {
                    shouldEvaluate = true;
                } //otherwise see if the atr class is extended by the given class id
                else
                {
                    // Attributes pointing at a class that sourceClassId extends also count, so an
                    // object is found through relationships that target its base classes.
                    shouldEvaluate = ClassProvider.FromID(Session.DataSourceName, sourceClassId).CanExtend(attr.RelatedClassID);
                }

                // must be a related attribute and have parent must exist constraint
                if (shouldEvaluate && attr.Type == AttributeType.OptionBox &&
                    attr.ParentMustExist > 0)
                {
                    // Example: object 5 of class A, with class B holding a parent-must-exist
                    // relationship to A; if B objects 7 and 8 point at 5, SimpleObject(B,7) and
                    // SimpleObject(B,8) are added and the search continues with [7, 8] against B.
                    List<Int64> dependentIDs = ObjectDataAccess.GetDependentObjectIDs(Session.DataSourceName, attr.ClassID, attr.ID, objIdsInList);
                    if (dependentIDs.Count > 0)
                    {
                        classList.Add(attr.ClassID);
                        foreach (Int64 depObjId in dependentIDs)
                        {
                            SimpleObject simpleObject = new SimpleObject(attr.ClassID, depObjId);
                            objects.Add(simpleObject);
                        }
                        // Results of the recursive step are appended after the direct dependents,
                        // so the list runs depth-first by attribute order.
                        objects.AddRange(GetDependentObjectList(attr.ClassID, dependentIDs, classList));
                    }
                }
            }

            return objects;
        }

        /// <summary>
        /// Resolves the class's localized object name pattern against this object with masking
        /// forced on, so masked attribute values appear formatted in the name.
        /// </summary>
        private string GenerateObjectName()
        {
            IMacroStringManager msm = _macroStringManagerFactory.CreateMacroStringManager(this);
            msm.ForceMaskingToBeApplied = true;
            return msm.ResolveMacros(Class.ObjectNamePatternLocalized);
        }

        /// <summary>
        /// Creates an object-document record from the document; if this object already lists the
        /// document by item number the existing record gets the new name and date and is updated,
        /// otherwise the record is added to the cache and inserted, with a matching event log entry
        /// either way.
        /// </summary>
        private void AttachDocument(IDocument coreDoc)
        {
            IObjectDocument objectDocument = _objectDocumentService.CreateObjectDocument(Session.DataSourceName, coreDoc.ID, coreDoc.Name, coreDoc.DocumentDate, ID);
            // Reading Documents here loads the cache if needed, so the match is made against
            // stored attachments and not only those attached through this instance.
            var matchedDocument = Documents.FirstOrDefault(o => o.ItemNum == coreDoc.ID);

            if (matchedDocument != null)
            {
                matchedDocument.ItemName = objectDocument.ItemName;
                matchedDocument.ItemDate = objectDocument.ItemDate;
                _objectDocumentService.UpdateObjectDocument(matchedDocument);
                _eventLogService.StoreEventLogEntry(Session, EventLogType.DocumentUpdatedOnObject, ID, ClassID,
                    coreDoc.DecoratedName);
            }
            else
            {
                Documents.Add(objectDocument);
                _objectDocumentService.InsertObjectDocument(objectDocument, true);
                _eventLogService.StoreEventLogEntry(Session, EventLogType.DocumentAttachedToObject, ID, ClassID,
                    coreDoc.DecoratedName);
            }

            // The document number and an action type of New or Update are set as workflow
            // properties before the AfterAttach workflow event is executed, so the event can read
            // them.
            string docNumProperty = WorkflowPropertyNamesForWorkView.DocNumPropertyName;
            _workflowUtility.SetWFProperty(Session, docNumProperty, objectDocument.ItemNum.ToString());
            _workflowUtility.SetWFProperty(Session, WorkflowPropertyNamesForWorkView.ActionTypePropertyName, (matchedDocument == null ? "New" : "Update"));
            // The flag passed to the workflow event is true whenever the object's status is
            // anything other than Revisable.
            _workflowUtility.ExecuteWorkflowEvent(Session, ObjectType.Document, EventType.AfterAttach, this, ActiveStatus != ObjectStatus.Revisable, null);
        }

        /// <summary>
        /// Runs the class triggers that match the given status: Active runs the activation
        /// triggers, Revisable the revision triggers and Archived the archive triggers; any other
        /// status runs nothing.
        /// </summary>
        private void processAggregates(ObjectStatus status, AttributeValueList previousValuesToUse)
        {
            IClassTriggerManager triggerManager = _triggerManagerFactory.CreateClassTriggerManager(Session, this);
            switch (status)
            {
                case ObjectStatus.Active:
                    triggerManager.ProcessClassTriggers(EventLogType.ObjectActivated.ToObjectEventType(), 0);
                    break;
                case ObjectStatus.Revisable:
                    {
                        // For revisions the previous-value list is swapped for previousValuesToUse
                        // while the triggers run and then put back, so triggers see the supplied
                        // previous values; a null argument makes them see none.
                        IAttributeValueList orignalPreviousValues = PreviousAttributeValues;
                        OldAttributeValues = previousValuesToUse;
                        triggerManager.ProcessClassTriggers(EventLogType.ObjectRevised.ToObjectEventType(), 0);
                        OldAttributeValues = orignalPreviousValues;
                        break;
                    }
                case ObjectStatus.Archived:
                    triggerManager.ProcessClassTriggers(EventLogType.ObjectArchived.ToObjectEventType(), 0);
                    break;
            }
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Resolves a numeric dotted address against this object's class through the dotted address
        /// provider and returns the first attribute on that path.
        /// </summary>
        [Obsolete("This method will be removed in an upcoming release. Use DottedAddressProvider.CreateDottedAddress(...) instead.")]
        public IAttribute AddressToLocalAttribute(string numericDottedAddress)
        {
            // TrimStart removes every leading 'x', so "xx12" becomes "12" as well as "x12".
            if (numericDottedAddress.StartsWith("x"))
                numericDottedAddress = numericDottedAddress.TrimStart(new[] { 'x' });

            return Meldanix.Common.Core.ServiceProvider.GetRequiredService<IDottedAddressProvider>()
                .CreateDottedAddress(Session, Class, numericDottedAddress).GetFirstAttribute();
        }

        /// <summary>
        /// Links this object to another through an association class in one of three ways, chosen
        /// by which addresses are given: update the other object's link, create an association
        /// object from two named attributes, or create one by matching related attributes to the
        /// two classes.
        /// </summary>
        public void AssociateObjects(Int64 associationClassId, Int64 associatedObjectId, string sourceAddress, string linkedAddress)
        {
            IClass associationClass = ClassProvider.FromID(Session, associationClassId);
            // Class lookup goes through the session, and a missing class fails here with the
            // requested ID in the message.
            Guard.VerifyArgumentNotNull(associationClass, "associationClass", "Could not find a Class with ID: {0}", associationClassId);
            ICoreObjectList<IAttribute> attributes = associationClass.Attributes;
            int attCount = 0;
            AttributeValueList newAttrValues = new AttributeValueList();

            if (StringUtils.IsNotNullOrEmpty(sourceAddress))
            {
                Int64 attId = 0;
                // A non-numeric address leaves its parsed ID at 0, which for linkedAddress selects
                // the update path below.
                Int64.TryParse(sourceAddress, out attId);
                Int64 relatedAttId = 0;
                Int64.TryParse(linkedAddress, out relatedAttId);

                // With only a source attribute, the other object is loaded with its rights and the
                // matching related attribute is set to this object's ID and saved without scripts,
                // security or workflow system events.
                if (relatedAttId == 0)
                {
                    foreach (IAttribute attr in attributes)
                    {
                        if (attr.RelatedClassID > 0)
                        {
                            if (attr.ID == attId)
                            {
                                IObject updObject = ObjectProvider.GetObject(Session, associatedObjectId, GetObjectFlags.GetRights);
                                newAttrValues.Add(AttributeValue.CreateAttributeValue(Session, attr, ID.ToString()));
                                ObjectServicePrivate.UpdateObject(Session, updObject.Class, updObject, newAttrValues,
                                    StoreObjectOptions.NoScripts |
                                    StoreObjectOptions.NoSecurity |
                                    StoreObjectOptions.NoWorkflowSystemEvents |
                                    StoreObjectOptions.ClearModifiedOnUpdateOnly);
                            }
                        }
                    }
                }
                else
                {
                    // With both attributes given, a new association object is created; the source
                    // attribute gets this ID and the linked attribute gets associatedObjectId.
                    foreach (IAttribute attr in attributes)
                    {
                        object newValue = null;
                        // Every related attribute met before both matches are found is given a
                        // value, null for the non-matching ones; once two matches are counted the
                        // remaining related attributes are left out.
                        if (attr.RelatedClassID > 0 && attCount < 2)
                        {
                            if (attr.ID == attId)
                            {
                                attCount++;
                                newValue = ID;
                            }
                            else if (attr.ID == relatedAttId)
                            {
                                attCount++;
                                newValue = associatedObjectId;
                            }
                            newAttrValues.Add(AttributeValue.CreateAttributeValue(Session, attr, newValue));
                        }
                    }

                    StoreObjectOptions saveOptions = StoreObjectOptions.NoScripts |
                        StoreObjectOptions.NoFilterConstraintValidation;

                    ObjectServicePrivate.CreateObject(Session, associationClass, newAttrValues, saveOptions);
                }
            }
            else
            {
                // Without addresses, the first two related attributes are filled: one that points
                // at this class or a class it extends gets this ID, the other gets
                // associatedObjectId; for example with links to A and B, an A object 10 and
                // associated object 20 give A=10, B=20.
                foreach (IAttribute attr in attributes)
                {
                    object newValue = null;
                    if (attr.RelatedClassID > 0 && attCount < 2)
                    {
                        attCount++;
                        // one of the related attributes always points to parent or extension objects - we don't know which just yet so let's figure it out.
                        if (attr.RelatedClassID == ClassID || Class.CanExtend(attr.RelatedClassID))
                        {
                            newValue = ID;
                        }
                        else
                        {
                            newValue = associatedObjectId;
                        }
                    } // However WKI uses sequence1 and sequence2 to track the order in which the objects were associated.
                    else if (string.Equals(attr.Name, "sequence1ID", StringComparison.OrdinalIgnoreCase) || 
                        string.Equals(attr.Name, "sequence2ID", StringComparison.OrdinalIgnoreCase))
                    {
                        // The two sequence attributes are set to 0 so the association object has a
                        // value for them even when no default exists.
                        newValue = 0;
                    }
                    else
                    { //Normally we wouldn't set the other values, but there may be other attributes that we need to set and don't have a default value.
                        // All other attributes are left out of the create call.
                        continue;
                    }

                    newAttrValues.Add(AttributeValue.CreateAttributeValue(Session, attr, newValue));
                }

                StoreObjectOptions saveOptions = StoreObjectOptions.NoScripts |
                    StoreObjectOptions.NoFilterConstraintValidation;

                ObjectServicePrivate.CreateObject(Session, associationClass, newAttrValues, saveOptions);
            }
        }

        /// <summary>
        /// Attaches an existing document for a particular object.
        /// </summary>
        /// <param name="documentId">The document ID to attach.</param>
        /// <returns>The name of the attached document.</returns>
        public string AttachDocument(Int64 documentId)
        {
            // The one-argument CheckSecurity throws on missing rights instead of returning false,
            // so denial surfaces as an InsufficientRightsException; on success the document name
            // is returned after attaching.
            string n = string.Empty;
            if (CheckSecurity(AccessRight.Write))
            {
                IDocument coreDoc = _documentProvider.GetDocument(Session, documentId);
                n = coreDoc.Name;
                AttachDocument(coreDoc);
            }
            return n;
        }

        /// <summary>
        /// Verifies the user has permission to perform the specified operation on the object.
        /// Throws an exception if the user does not have permission.
        /// </summary>
        /// <param name="operation">The requested AccessRight to check.</param>
        /// <returns>True if the user has permission; otherwise an exception is thrown.</returns>
        public bool CheckSecurity(AccessRight operation)
        {
            return CheckSecurity(operation, true);
        }

        /// <summary>
        /// Verifies the user has permission to perform the specified operation on the object.
        /// Optionally specify whether to throw an exception if permission is denied.
        /// </summary>
        /// <param name="operation">The requested AccessRight to check.</param>
        /// <param name="throwExceptionWithInvalidRights">True to throw an exception if the user doesn't have permission.</param>
        /// <returns>True if the user has permission; otherwise returns false if throwExceptionWithInvalidRights is false.</returns>
        public bool CheckSecurity(AccessRight operation, bool throwExceptionWithInvalidRights)
        {
            // Rights come from the instance utility for this object, so object-level security
            // applies on top of class rights.
            AccessRight rights = this.WorkViewUtility.GetUsersObjectRights(Session, this.Class, this);
            // The check passes when any requested bit is held: asking for Read|Write while holding
            // only Read succeeds, unlike ClassAllowsUserTo, which needs every bit.
            if ((rights & operation) == AccessRight.None)
            {
                string message = string.Format("Insufficient rights to perform this operation (ObjectId={0}, Permissions={1}).", ID, rights.ToString());
                if (throwExceptionWithInvalidRights)
                {
                    throw new InsufficientRightsException(message);
                }
                else
                {
                    // In the non-throwing mode the denial is written to the error viewer at error
                    // level before returning false.
                    Meldanix.Logging.ErrorViewerWriter.Write(-1, message, Microsoft.Extensions.Logging.LogLevel.Error);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Verifies that the user has the specified right based on class level security.
        /// </summary>
        /// <param name="rights">The rights to check.</param>
        /// <returns>True if the user has the rights; otherwise false.</returns>
        public bool ClassAllowsUserTo(AccessRight rights)
        {
            // Needs every requested bit in the class-level rights; for Read|Write with only Read
            // held the masked value is Read, which differs from Read|Write, so the result is
            // false.
            return (Class.GetRights(Session) & rights) == rights;
        }

        /// <summary>
        /// Performs a dependent object check (also known as a minimum children check).
        /// </summary>
        /// <returns>
        /// Returns a formatted string listing the objects which depend on the current object.
        /// </returns>
        public string DependentObjectInfo()
        {
            // Runs the same dependent search as GetDependentObjects but also collects the
            // dependent class IDs; an object with no dependents yields an empty string.
            List<Int64> objectIds = new List<Int64>();
            HashSet<Int64> classIds = new HashSet<Int64>();
            objectIds.Add(ID);
            var dependentObjects = GetDependentObjectList(ClassID, objectIds, classIds);
            string dependentObjectInfo = string.Empty;
            if (dependentObjects.Count > 0)
            {
                string objectIdsString = Core.WorkViewUtility.ListToString(dependentObjects.Select(o => o.ID), ',');
                string classIdString = Core.WorkViewUtility.ListToString(classIds, ',');
                string promptBeforeDelete = "PromptBeforeDelete:YES";

                // The result has the shape
                // "ObjectIDs:<list>;ClassIDs:<list>;ObjectCount:<n>;PromptBeforeDelete:YES", with
                // both lists built by ListToString using a comma separator.
                dependentObjectInfo = string.Format("ObjectIDs:{0};ClassIDs:{1};ObjectCount:{2};{3}"
                    , objectIdsString, classIdString, dependentObjects.Count, promptBeforeDelete);
            }
            return dependentObjectInfo;
        }

        /// <summary>
        /// Gets the <see cref="object">IAttributeValue</see> for the specified attribute.
        /// </summary>
        /// <param name="attribute">A valid WorkView Attribute.</param>
        /// <returns>The IAttributeValue for attribute.</returns>
        /// <seealso cref="object">IAttribute</seealso> <seealso cref="object">IAttributeValue</seealso>
        public IAttributeValue GetAttributeValue(IAttribute attribute)
        {
            // All GetAttributeValue overloads reduce to a string address for
            // GetAttributeValueCore; this one uses the attribute's ID, so the lookup is against
            // this object's class.
            return GetAttributeValue(attribute.ID);
        }

        /// <summary>
        /// Gets the <see cref="object">IAttributeValue</see> for the specified dotted address.
        /// </summary>
        /// <param name="dottedAddress">A valid WorkView IDottedAddress.</param>
        /// <returns>The IAttributeValue for attribute.</returns>
        /// <seealso cref="object">IDottedAddress</seealso> <seealso cref="object">IAttributeValue</seealso>
        public IAttributeValue GetAttributeValue(IDottedAddress dottedAddress)
        {
            return GetAttributeValue(dottedAddress.NumericDottedAddress);
        }

        /// <summary>
        /// Gets the <see cref="object">IAttributeValue</see> for the specified AttributeID.
        /// </summary>
        /// <param name="attributeID">A valid AttributeID.</param>
        /// <returns>The IAttributeValue for attribute.</returns>
        /// <seealso cref="object">IAttributeValue</seealso>
        public IAttributeValue GetAttributeValue(Int64 attributeID)
        {
            return GetAttributeValueCore(attributeID.ToString(), null);
        }

        /// <summary>
        /// Gets the <see cref="object">IAttributeValue</see> for the specified AttributeID.
        /// </summary>
        /// <param name="attributeID">A valid AttributeID.</param>
        /// <returns>The IAttributeValue for attribute.</returns>
        /// <seealso cref="object">IAttributeValue</seealso>
        public IAttributeValue GetAttributeValue(Int64 attributeID, bool resolvingTransientValues)
        {
            return GetAttributeValueCore(attributeID.ToString(), null, resolvingTransientValues);
        }

        /// <summary>
        /// Gets the <see cref="object">IAttributeValue</see> for the specified dotted address.
        /// </summary>
        /// <param name="dottedAddress">A valid WorkView IDottedAddress.</param>
        /// <returns>The IAttributeValue for attribute.</returns>
        /// <seealso cref="object">IDottedAddress</seealso> <seealso cref="object">IAttributeValue</seealso>
        public IAttributeValue GetAttributeValue(string dottedAddress)
        {
            return GetAttributeValueCore(dottedAddress, null);
        }

        public IAttributeValue GetAttributeValue(string dottedAddress, bool resolvingTransientValues)
        {
            return GetAttributeValueCore(dottedAddress, null, resolvingTransientValues);
        }

        /// <summary>
        /// Gets the string value of an attribute value for the specified Attribute ID.
        /// </summary>
        /// <param name="attributeId">A valid AttributeID.</param>
        /// <param name="withMask">True to return the value with the attribute mask applied.</param>
        /// <returns>An empty string if the value is blank, otherwise the value of the attribute.</returns>
        public string GetAttributeValueBy(Int64 attributeId, bool withMask = false)
        {
            return GetAttributeValueBy(attributeId.ToString(), withMask);
        }

        /// <summary>
        /// Gets the string value of an attribute value for the specified dotted address.
        /// </summary>
        /// <param name="dottedAddress">A valid dotted address.</param>
        /// <param name="withMask">True to return the value with the attribute mask applied.</param>
        /// <returns>An empty string if the value is blank, otherwise the value of the attribute.</returns>
        /// <seealso cref="IObject.GetDotAddressIDString(string)">GetDotAddressIDString</seealso>
        public string GetAttributeValueBy(string dottedAddress, bool withMask = false)
        {
            // Returns null, not an empty string, when no value is found for the address; a found
            // blank value comes back as its own Value.
            IAttributeValue coreAttValue = GetAttributeValueCore(dottedAddress);

            return getAttributeValueBy(coreAttValue, withMask);
        }

        /// <summary>
        /// Gets all the document types (forms) defined in WorkView for this object.
        /// </summary>
        /// <returns></returns>
        public ICoreObjectList<IDocTypeAssociation> GetForms()
        {
            return Class.GetForms(Session);
        }

        /// <summary>
        /// Gets the attribute value from the object prior to the last save operation.
        /// </summary>
        /// <param name="dottedAddress">A valid dotted address.</param>
        /// <param name="withMask">True to return the value with the attribute mask applied.</param>
        /// <returns>The previous value if one exists, otherwise null.</returns>
        public string GetPreviousAttributeValueBy(string dottedAddress, bool withMask = false)
        {
            // Reads from the previous-value list; while OldAttributeValues is null the core lookup
            // falls back to the current values.
            IAttributeValue coreAttValue = GetAttributeValueCore(dottedAddress, OldAttributeValues);

            return getAttributeValueBy(coreAttValue, withMask);
        }

        /// <summary>
        /// Returns the value text, formatted through the attribute's mask only when withMask is
        /// true and the attribute has a nonzero mask ID; null input gives null.
        /// </summary>
        private string getAttributeValueBy(IAttributeValue value, bool withMask = false)
        {
            if (value != null)
            {
                string formatted = value.Value;
                if (withMask && value.Attribute.AttributeMaskId != 0)
                {
                    formatted = AttributeMaskProvider.FromID(Session.DataSourceName, value.Attribute.AttributeMaskId).ApplyAttributeMaskToValue(Session, formatted);
                }

                return formatted;
            }
            return null;
        }

        /// <summary>
        /// Note:
        /// This method is for internal WorkView use only.
        /// </summary>
        public void SaveChangeHistory()
        {
            // RecentChanges is only assigned here, so ExecuteNotifications relies on this call
            // having run before it for revision events.
            RecentChanges = _objectHistoryService.SaveChangeHistory(Session, OldAttributeValues, NewAttributeValues, this);
        }

        /// <summary>
        /// Transform a WorkView object to a new class. The class must be a derivative or sibling.
        /// </summary>
        /// <param name="classId">A valid ClassID for the new class of the current Object.</param>
        /// <param name="initializeWithDefaultValues">True to initialize the Object with default values for attributes in the new class.</param>
        public void TransformObject(long classId, bool initializeWithDefaultValues = true, bool suppressScripts = false)
        {
            // Moves this object to a derived, sibling or base class, stores it under that class,
            // runs revision triggers, optionally writes default values and enrolls it in life
            // cycles when the new class has configurable permissions.
            bool transformingToSiblingObject = false;
            bool transformingToBaseObject = false;
            // The target is searched first among classes that extend the current one, then among
            // classes that extend its parent (a sibling), and finally the parent itself (a base
            // transform).
            IClass newClass = this.Class.IsExtendedBy.Find(classId);
            if (newClass == null && Class.ExtendsClassID > 0)
            {
                var baseClass = this.ClassProvider.FromID(this.Session, this.Class.ExtendsClassID);
                newClass = baseClass.IsExtendedBy.Find(classId);
                if (newClass != null)
                {
                    transformingToSiblingObject = true;
                }
                else if (this.Class.ExtendsClassID == classId)
                {
                    transformingToBaseObject = true;
                    newClass = baseClass;
                }
            }
            if (newClass == null)
            {
                throw new Exception("Class transformation not permitted - new class is not a derivative or sibling of the current.");
            }
            Int64 oldClass = ClassID;
            // An unsaved external object is handled by creating or fetching its extension object,
            // transforming that unless it already has the target class, and then taking over the
            // target class ID and the extension object's ID; nothing else in this method runs for
            // it.
            if (ID <= 0 && Class.IsExternal)
            {
                IClass extensionClass = this.ClassProvider.FromID(this.Session.DataSourceName, this.Class.ExternalExtensionClassID);
                IObject extendedObject = this.createPseudoExtendedExternalObject(extensionClass);
                // Only transform sibling class if pseudo extended object is not created using transformed class itself.
                if (extensionClass.ID != newClass.ID)
                {
                    extendedObject.TransformObject(classId, initializeWithDefaultValues, suppressScripts);
                }
                ClassID = newClass.ID;
                ID = extendedObject.ID;
                return;
            }
            // ClassID is switched before the data-layer calls, so they and Class see the new
            // class.
            ClassID = newClass.ID;
            this.ObjectDataAccessFactory.CreateObjectDataAccess(DataSourceName, ClassID);
            // Each transform kind uses its own data-access call, and the base and sibling calls
            // also receive the old class ID.
            if (!transformingToSiblingObject)
            {
                if (transformingToBaseObject)
                {
                    this.ObjectDataAccess.TransformObjectToBaseObject(Session.DataSourceName, this, oldClass);
                }
                else
                {
                    this.ObjectDataAccess.InsertTransformedObject(Session, this);
                }
            }
            else
            {
                this.ObjectDataAccess.InsertTransformedToSiblingObject(Session, this, oldClass);
            }
            // Item list entries are updated to the new class after the data-layer change.
            _itemListEntryService.UpdateObjectsClass(Session.DataSourceName, this);
            // ClassID is set back to the old class while revision triggers run, so they use the
            // old class's trigger set, then restored; null previous values mean the triggers see
            // no old values.
            Int64 newClassBackup = ClassID;
            ClassID = oldClass;
            processAggregates(ObjectStatus.Revisable, null);
            ClassID = newClassBackup;

            // Previous values are cleared so later lookups of previous values fall back to the
            // current ones.
            this.OldAttributeValues = null;
            // Only attributes whose current value is missing or blank are considered, and of those
            // only ones whose class the old class cannot extend, or whose default is itself blank,
            // are written.
            if (initializeWithDefaultValues)
            {
                IAttributeValueList setNullValues = new AttributeValueList();
                IAttributeValueList defaultAttValues = this.Class.CreateDefaultAttributeValues(Session, null, true);
                foreach (var attValue in defaultAttValues)
                {
                    IAttribute attr = attValue.Attribute;
                    IAttributeValue currentAttValue = this.GetAttributeValue(attr);
                    if (currentAttValue == null || currentAttValue.IsBlank)
                    {
                        if (!this.ClassProvider.FromID(this.Session, oldClass).CanExtend(attValue.Attribute.ClassID) || attValue.IsBlank)
                        {
                            setNullValues.Add(attValue);
                        }
                    }
                }
                StoreObjectOptions saveOptions = StoreObjectOptions.NoScripts |
                    StoreObjectOptions.NoFilterConstraintValidation |
                    StoreObjectOptions.NoWorkflowSystemEvents;

                // suppressScripts adds the event-script flag on top of the script,
                // filter-constraint and workflow-system-event flags already set.
                if (suppressScripts)
                {
                    saveOptions |= StoreObjectOptions.NoEventScripts;
                }

                ObjectServicePrivate.UpdateObject(Session, this.Class, this, setNullValues, saveOptions);
            }

            // Objects of classes with configurable permissions are added to all configured life
            // cycles for the new class.
            if ((newClass.Flags & ClassFlags.ConfigurablePermissions) != 0)
            {
                this._workflowUtility.AddToConfiguredLifeCycles(Session, ClassID, ID, GetLifeCycleMode.All, true);
            }
        }

        /// <summary>
        /// Splits the address at its last dot: "12.34.56" resolves "12.34" to a related object and
        /// reads "56" from it, while an address with no dot (or whose only dot is at the start) is
        /// read from this object's class, then from stock attributes, and throws if neither has it.
        /// </summary>
        public IAttributeValue GetAttributeValueCore(string dottedAddress, IAttributeValueList attributes = null, bool resolvingTransientValues = false)
        {
            IAttributeValue attValue = null;
            int attIdx = dottedAddress.LastIndexOf('.');
            if (attIdx > 0)
            {
                string relatedObjectAddress = dottedAddress.Substring(0, attIdx);
                IObject relatedObject = null;
                if (attributes != null)
                {
                    // When a specific value list is given, it replaces the instance data's values
                    // while the relationship path is resolved, so the first hop follows the given
                    // list, and is then restored.
                    IAttributeValueList origAttributes = AttributeValues;
                    InstanceData.AttributeValues = attributes;
                    relatedObject = GetRelatedObject(relatedObjectAddress);
                    InstanceData.AttributeValues = origAttributes;
                }
                else
                {
                    relatedObject = GetRelatedObject(relatedObjectAddress);
                }

                if (relatedObject != null)
                {
                    // The rest of the address is read from the related object's current values;
                    // the given list and the transient flag are not passed on.
                    attValue = relatedObject.GetAttributeValueCore(dottedAddress.Remove(0, attIdx + 1));
                }
            }
            else
            {
                IAttribute attribute = GetAttribute(dottedAddress);
                if (attribute != null)
                {
                    attValue = getAttributeValue(attribute, attributes, resolvingTransientValues);
                }
                else
                {
                    IStockAttribute stockAttribute = GetStockAttribute(dottedAddress);
                    if (stockAttribute == null)
                    {
                        throw new Exception("Could not find the specified Attribute: " + dottedAddress + " in class " + this.Class.Name);
                    }
                    attValue = AttributeValue.GetStockAttributeValueBy(this, stockAttribute);
                }
            }
            return attValue;
        }

        /// <summary>
        /// Resolves through the user's session class lookup rather than the data-source lookup.
        /// </summary>
        public IObject GetRelatedObject(string dottedAddress)
        {
            return GetRelatedObject(dottedAddress, forServices: false);
        }

        /// <summary>
        /// Walks the dotted address one segment at a time, following relationship values from
        /// object to object, and returns the last object reached; null means a relationship along
        /// the way had no usable target.
        /// </summary>
        public IObject GetRelatedObject(string dottedAddress, bool forServices = false)
        {
            // Addresses longer than 255 characters are rejected before any parsing.
            if (dottedAddress.Length > 255) { throw new Exception("Dot address exceeds 255 characters."); }
            IObject lastObject = this;
            string[] subAddresses = dottedAddress.Split('.');

            for (Int64 i = 0; i < subAddresses.Length; i++)
            {
                string subAddress = Convert.ToString(subAddresses.GetValue(i));
                IAttribute attribute = null;
                Int64 attID = 0;
                // Each numeric segment is first looked up in the current object's class and then
                // data-source wide by ID; a name segment is looked up the same way by name, and an
                // unknown segment throws.
                if (Int64.TryParse(subAddress, out attID))
                {
                    attribute = lastObject.Class.Attributes.Find(attID);
                    if (attribute == null)
                    {
                        attribute = AttributeProvider.FromID(Session.DataSourceName, attID);
                        if (attribute == null)
                        {
                            throw new Exception("Specified related attribute (" + attID.ToString() + ") not found parsing: " + dottedAddress);
                        }
                    }
                }
                else
                {
                    attribute = lastObject.Class.Attributes.Find(subAddress);
                    if (attribute == null)
                    {
                        attribute = AttributeProvider.FromName(Session.DataSourceName, subAddress);
                        if (attribute == null)
                        {
                            throw new Exception("Specified related attribute \"" + subAddress + "\" not found parsing: " + dottedAddress);
                        }
                    }
                }

                // Option-box attributes are the relationship type here; their value holds the
                // related object's ID.
                if (attribute.Type == AttributeType.OptionBox)
                {
                    IAttributeValue av = lastObject.AttributeValues.FindBy(attribute.Alias);
                    if (av == null)
                    {
                        av = lastObject.GetAttributeValue(attribute.ID);
                        if (av == null)
                        {
                            return null;
                        }
                    }

                    AttributeValueRelationship rel = av as AttributeValueRelationship;
                    IClass relatedClass;
                    // The services path looks the class up by data source name, while the other
                    // path goes through the session, where a null class is reported as not found
                    // or access denied.
                    if (forServices)
                    {
                        relatedClass = this.ClassProvider.FromID(this.Session.DataSourceName, attribute.RelatedClassID);
                    }
                    else
                    {
                        relatedClass = this.ClassProvider.FromID(this.Session, attribute.RelatedClassID);
                    }
                    if (relatedClass == null) { throw new Exception("Class #" + attribute.RelatedClassID + " not found or user access denied."); }

                    var relatedObjectId = rel.ActualValue;

                    // A relationship with no stored value ends the walk with null.
                    if (!relatedObjectId.HasValue)
                    {
                        return null;
                    }

                    // A zero ID always gives null, as does a negative ID on a non-external class;
                    // an external class with any non-zero ID is loaded in full and the walk stops
                    // there, so "5.9" with 5 pointing at an external class returns that external
                    // object without reading 9.
                    if (relatedObjectId <= 0 || relatedClass.IsExternal)
                    {
                        if (relatedObjectId == 0 || !relatedClass.IsExternal)
                        {
                            return null;
                        }
                        lastObject = ObjectProvider.GetObject(Session, relatedClass, relatedObjectId.Value, GetObjectFlags.GetAll);
                        break;
                    }
                    else
                    {
                        // Positive IDs on internal classes come from the per-instance cache first
                        // and are fetched and cached otherwise.
                        lastObject = _relatedObjects.Find(relatedObjectId.Value);
                        if (lastObject == null)
                        {
                            lastObject = ObjectProvider.GetObject(Session, relatedClass, relatedObjectId.Value);
                            if (lastObject != null)
                            {
                                // related class is not the same as the object class - this happens when
                                // the dotted address is to the related attribute of a class that extends
                                // the next class.  The alter-ego has been instantiated, but we need the real object.
                                if (lastObject.ClassID != attribute.RelatedClassID)
                                {
                                    lastObject = ObjectProvider.GetObject(Session, lastObject.Class, lastObject.ID);
                                    if (lastObject != null)
                                    {
                                        _relatedObjects.Add(lastObject);
                                    }
                                }
                                else
                                {
                                    _relatedObjects.Add(lastObject);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A plain attribute is allowed only as the last segment of a multi-part
                    // address, and then the object before it is returned: "5.56" with 56 a text
                    // attribute returns the object reached through 5; a single non-relationship
                    // segment throws.
                    if (i != subAddresses.Length - 1)
                    {
                        throw new Exception(string.Format("A non-Related Attribute was found in the specified dotted address ({0})", dottedAddress));
                    }
                    if (subAddresses.Length == 1)
                    {
                        throw new Exception("The specified attribute is not a related attribute: " + subAddresses[0]);
                    }
                }
            }
            return lastObject;
        }

        /// <summary>
        /// Returns the raw value for the address, or null when no value object is found.
        /// </summary>
        public object GetValue(string dataAddress)
        {
            object retVal = null;
            IAttributeValue av = GetAttributeValue(dataAddress);
            if (av != null)
            {
                retVal = av.RawValue;
            }
            return retVal;
        }

        /// <summary>
        /// Executes all notifications defined in the class for the event type specified.
        /// </summary>
        /// <param name="actionType">The system event type for calling notifications.</param>
        public void ExecuteNotifications(EventLogType actionType)
        {
            // Checks each class notification against the event type, then against its filter or
            // attribute-value test, and sends those that pass; user-defined notifications are
            // handled at the end regardless of the class notifications.
            foreach (ISystemNotification notification in this.Class.Notifications)
            {
                if (notification.NotificationType != NotificationTypes.None)
                {
                    IFilterQuery notificationFilter = null;
                    NotificationTestType testType = notification.TestType;
                    bool send = false;
                    // An execution test implies both the insertion and change tests, so it fires
                    // on activation and on revision.
                    if ((testType & NotificationTestType.ExecutionTest) > 0)
                    {
                        testType |= NotificationTestType.InsertionTest | NotificationTestType.ChangeTest;
                    }

                    if ((testType & NotificationTestType.InsertionTest) > 0 && actionType == EventLogType.ObjectActivated)
                    {
                        send = true;
                    }
                    else if ((testType & NotificationTestType.ChangeTest) > 0 && actionType == EventLogType.ObjectRevised)
                    {
                        // A change test fires only when the last saved change history has entries,
                        // which depends on SaveChangeHistory having run.
                        if (this.RecentChanges.Count > 0)
                        {
                            send = true;
                        }
                    }
                    else if ((testType & NotificationTestType.ArchiveTest) > 0 && actionType == EventLogType.ObjectArchived)
                    {
                        send = true;
                    }

                    if (send)
                    {
                        // Script tests are only logged as unsupported; send is left true, so such
                        // a notification is still sent below.
                        if ((testType & NotificationTestType.ScriptTest) > 0 ||
                            (testType & NotificationTestType.DefaultScriptTest) > 0)
                        {
                            Meldanix.Logging.ErrorViewerWriter.WriteMessage("Notification: {0} ({1}) is configured to execute a legacy (vb) script that is no longer supported.",
                                notification.Name, notification.ID);
                        }
                        else
                        {
                            if ((testType & NotificationTestType.FilterCountTest) > 0 ||
                                (testType & NotificationTestType.FilterRelatedTest) > 0 ||
                                (testType & NotificationTestType.FilterTest) > 0)
                            {
                                // A filter test without a filter ID throws, which stops processing
                                // of the remaining notifications.
                                if (notification.TestID == 0)
                                {
                                    throw new Exception("Filter test requested for notification with no filter ID specified.");
                                }
                                Filter filter = FilterProvider.FromID(Session, notification.TestID) as Filter;
                                notificationFilter = _filterQueryService.CreateFilterQuery(new CreateFilterQueryProps(Session, filter, ClassID, ID));
                                // The related test limits the filter to objects related to this
                                // one; the plain filter test adds a constraint on address "1"
                                // equal to this object's ID.
                                if ((testType & NotificationTestType.FilterRelatedTest) > 0 && ClassID > 0)
                                {
                                    notificationFilter.ConstrainToRelatedObject(ClassID, ID);
                                }
                                else if ((testType & NotificationTestType.FilterTest) > 0)
                                {
                                    notificationFilter.AddConstraint(new FilterQueryConstraintProps(Convert.ToString(1), wvOperator.EqualsLiteral, Convert.ToString(ID)));
                                }
                                Int64 filterCount = notificationFilter.ExecuteForCount();
                                Int64 testCountValue = 0;
                                wvOperator fcOp = wvOperator.GreaterThan;
                                // With no test value the filter count is compared as greater than
                                // 0; otherwise the configured value and operator are used.
                                if (notification.TestValue.Length > 0)
                                {
                                    testCountValue = Convert.ToInt64(notification.TestValue);
                                    fcOp = notification.TestOP;
                                }
                                // The count is compared via its difference from the test value: a
                                // count of 3 against "2" with GreaterThanEqual gives a delta of 1,
                                // so send is true.
                                Int64 delta = filterCount - testCountValue;
                                switch (fcOp)
                                {
                                    case wvOperator.EqualsLiteral:
                                        send = (delta == 0);
                                        break;
                                    case wvOperator.NotEqualsLiteral:
                                        send = (delta != 0);
                                        break;
                                    case wvOperator.LessThan:
                                        send = (delta < 0);
                                        break;
                                    case wvOperator.LessThanEqual:
                                        send = (delta <= 0);
                                        break;
                                    case wvOperator.GreaterThan:
                                        send = (delta > 0);
                                        break;
                                    case wvOperator.GreaterThanEqual:
                                        send = (delta >= 0);
                                        break;
                                    default:
                                        throw new NotImplementedException("The test operator (" + fcOp.ToString() + ") is not implemented.");
                                }
                            }
                            else if ((testType & NotificationTestType.WhenHasAValue) > 0 || (testType & NotificationTestType.WhenItChanges) > 0 || (testType & NotificationTestType.WhenItCompares) > 0)
                            {
                                // Value tests apply only when the notification names an attribute;
                                // with a test ID of 0 the send decision from the event type match
                                // stands.
                                bool checkIfAttributeChanged = ((testType & NotificationTestType.WhenItChanges) > 0);
                                bool checkIfAttributeHasValue = ((testType & NotificationTestType.WhenHasAValue) > 0);
                                if (notification.TestID > 0)
                                {
                                    send = false;
                                    IObjectHistory history = null;
                                    // On revisions the change history is scanned for the first
                                    // entry for the tested attribute.
                                    if (actionType == EventLogType.ObjectRevised)
                                    {
                                        foreach (IObjectHistory objectHistory in this.RecentChanges)
                                        {
                                            if (objectHistory.AttributeID == notification.TestID)
                                            {
                                                history = objectHistory;
                                                break;
                                            }
                                        }
                                    }
                                    // A change test on a revision needs a history entry for the
                                    // attribute; on activation or archive it needs a non-empty
                                    // current value instead.
                                    if (checkIfAttributeChanged)
                                    {
                                        if (actionType == EventLogType.ObjectRevised)
                                        {
                                            send = (history != null);
                                        }
                                        else if (actionType == EventLogType.ObjectActivated ||
                                            actionType == EventLogType.ObjectArchived)
                                        {
                                            IAttribute attribute = this.Class.Attributes.Find(notification.TestID);
                                            IAttributeValue av = this.AttributeValues.FindBy(attribute.Alias);
                                            if (av != null && !string.IsNullOrEmpty(av.Value))
                                            {
                                                send = true;
                                            }
                                        }
                                    }
                                    else if (!checkIfAttributeHasValue || actionType != EventLogType.ObjectRevised || history != null)
                                    {
                                        // Comparison runs unless this is a has-a-value test on a
                                        // revision with no change recorded for the attribute.
                                        string comparisonStringValue = notification.TestValue;
                                        // A test value containing % or ~ is treated as a macro
                                        // string and resolved against this object before
                                        // comparing.
                                        if (comparisonStringValue.IndexOf('%') != -1 || comparisonStringValue.IndexOf('~') != -1)
                                        {
                                            IMacroStringManager sm = _macroStringManagerFactory.CreateMacroStringManager(this);
                                            comparisonStringValue = sm.ResolveMacros(comparisonStringValue);
                                        }
                                        IAttribute attribute = this.Class.Attributes.Find(notification.TestID);
                                        IAttributeValue av = this.AttributeValues.FindBy(attribute.Alias);
                                        // A missing value is compared as an empty value of the
                                        // attribute's type.
                                        if (av == null)
                                        {
                                            av = AttributeValue.CreateAttributeValue(Session, attribute, "");
                                        }
                                        Int64 compResult = -1;
                                        switch (attribute.Type)
                                        {
                                            case AttributeType.OptionBox:
                                            case AttributeType.Number:
                                            case AttributeType.Yes:
                                            case AttributeType.SubtypeKeyValue:
                                                // Integer-like types compare by difference, with
                                                // empty strings read as 0: a value "15" against a
                                                // test value "10" gives 5, which passes GreaterThan.
                                                compResult = getIntValue(av.Value) - getIntValue(comparisonStringValue);
                                                break;
                                            case AttributeType.Boolean:
                                                compResult = Convert.ToInt64(Core.WorkViewUtility.NormalizeBooleanLiteral(av.Value)) - Convert.ToInt64(Core.WorkViewUtility.NormalizeBooleanLiteral(comparisonStringValue));
                                                break;
                                            case AttributeType.Real:
                                                // Real and money differences are reduced to -1, 0 or
                                                // 1 so the operator switch below can test them like
                                                // the integer case.
                                                double doubleResult = getDoubleValue(av.Value) - getDoubleValue(comparisonStringValue);
                                                if (doubleResult == 0)
                                                {
                                                    compResult = 0;
                                                }
                                                else if (doubleResult < 0)
                                                {
                                                    compResult = -1;
                                                }
                                                else
                                                {
                                                    compResult = 1;
                                                }
                                                break;
                                            case AttributeType.Money:
                                            case AttributeType.Currency:
                                                decimal decimalResult = getDecimalValue(av.Value) - getDecimalValue(comparisonStringValue);
                                                if (decimalResult == 0)
                                                {
                                                    compResult = 0;
                                                }
                                                else if (decimalResult < 0)
                                                {
                                                    compResult = -1;
                                                }
                                                else
                                                {
                                                    compResult = 1;
                                                }
                                                break;
                                            case AttributeType.UnformattedText:
                                            case AttributeType.Word:
                                            case AttributeType.LongText:
                                            case AttributeType.Phone:
                                            case AttributeType.Config:
                                            case AttributeType.Currency_XOR_DB:
                                                // Text-like types use wildcard matching for equality
                                                // tests and a case-insensitive ordinal-free string
                                                // compare for ordering tests.
                                                if (notification.TestOP == wvOperator.EqualsLiteral || notification.TestOP == wvOperator.NotEqualsLiteral)
                                                {
                                                    compResult = CoreUtility.StringCompareToWildcard(comparisonStringValue, av.Value);
                                                }
                                                else
                                                {
                                                    compResult = string.Compare(Convert.ToString(av.Value), comparisonStringValue, true);
                                                }
                                                break;
                                            default:
                                                throw new Exception("Unknown attribute datatype.");
                                        }

                                        switch (notification.TestOP)
                                        {
                                            case wvOperator.EqualsLiteral:
                                                send = (compResult == 0);
                                                break;
                                            case wvOperator.NotEqualsLiteral:
                                                send = (compResult != 0);
                                                break;
                                            case wvOperator.LessThan:
                                                send = (compResult < 0);
                                                break;
                                            case wvOperator.LessThanEqual:
                                                send = (compResult <= 0);
                                                break;
                                            case wvOperator.GreaterThan:
                                                send = (compResult > 0);
                                                break;
                                            case wvOperator.GreaterThanEqual:
                                                send = (compResult >= 0);
                                                break;
                                            // The empty tests ignore the comparison result and
                                            // look only at the length of the current value.
                                            case wvOperator.IsEmpty:
                                                send = Convert.ToString(av.Value).Length == 0;
                                                break;
                                            case wvOperator.IsNotEmpty:
                                                send = Convert.ToString(av.Value).Length != 0;
                                                break;
                                            default:
                                                throw new NotImplementedException("The test operator (" + notification.TestOP.ToString() + ") is not implemented.");
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (send)
                    {
                        notification.Send(Session, this, notificationFilter);
                    }
                }
            }

            // Runs after every class notification has been handled, whether or not any of them was
            // sent.
            handleUserDefinedNotifications();
        }

        /// <summary>
        /// The three parse helpers read a null or empty string as zero; any other non-numeric text
        /// makes the Convert call throw a FormatException.
        /// </summary>
        private Int64 getIntValue(string source)
        {
            if (StringUtils.IsNullOrEmpty(source))
            {
                return 0;
            }
            return Convert.ToInt64(source);
        }

        private double getDoubleValue(string source)
        {
            if (StringUtils.IsNullOrEmpty(source))
            {
                return 0D;
            }
            return Convert.ToDouble(source);
        }

        private decimal getDecimalValue(string source)
        {
            if (StringUtils.IsNullOrEmpty(source))
            {
                return 0.0M;
            }
            return Convert.ToDecimal(source);
        }

        /// <summary>
        /// Saves change history with an extra flag set and keeps the returned changes; only when
        /// there are changes are the object's user-defined notifications executed.
        /// </summary>
        private void handleUserDefinedNotifications()
        {
            _recentHistoryChanges = _objectHistoryService.SaveChangeHistory(Session, OldAttributeValues, NewAttributeValues, this, true);

            if (_recentHistoryChanges.Count > 0)
            {
                var uds = UserDefinedNotificationProvider.GetNotificationsForObject(Session.DataSourceName, ID);
                foreach (IUserDefinedNotification userDefined in uds)
                {
                    _notificationService.Execute(Session, userDefined, this, true);
                }
            }
        }

        /// <summary>
        /// Gets the object history, ie the history of changes to the object from the rmudlog table.
        /// </summary>
        /// <returns>A list containing the history of changes.</returns>
        public ICoreObjectList<IObjectHistory> History
        {
            // Built once per instance: unsaved objects (negative ID) are looked up with their
            // class, saved ones by ID, and an ID of 0 leaves the list empty; entries are then
            // limited to what the user may see.
            get
            {
                if (_historyList == null)
                {
                    _historyList = new CoreObjectList<IObjectHistory>();
                    ICoreObjectList<IObjectHistory> histories = new CoreObjectList<IObjectHistory>();
                    if (ID < 0) // this is an object that has not yet been saved
                    {
                        histories = _objectHistoryService.GetHistoryFor(Session.DataSourceName, ID, ClassID);
                    }
                    else if (ID > 0) // this is an object that has been saved
                    {
                        histories = _objectHistoryService.GetHistoryFor(Session.DataSourceName, ID);
                    }
                    // The set of attributes the user may view comes from a security resolver
                    // created for this data source with an undefined security context.
                    var viewableAttributes = _securityResolverFactory.CreateSecurityResolver(Session.DataSourceName, SecurityContext.Undefined).GetViewableAttributes(Session.User, this.Class);
                    foreach (IObjectHistory history in histories)
                    {
                        // History entries with attribute IDs of 100 or less are kept without the
                        // viewable check; all others must be in the viewable set.
                        if (history.AttributeID <= 100 || viewableAttributes.Contains(history.AttributeID))
                        {
                            _historyList.Add(history);
                        }
                    }
                }
                return _historyList;
            }
        }

        /// <summary>
        /// Attaches a document to the object.
        /// </summary>
        /// <param name="document">The IDocument to attach to the object.</param>
        /// <param name="bypassSecurity">Indicates whether to bypass function rights to attach objects.</param>
        public void AttachDocument(IDocument document, bool bypassSecurity = false)
        {
            // bypassSecurity skips the rights check entirely; otherwise missing write rights throw
            // from CheckSecurity.
            if (bypassSecurity || CheckSecurity(AccessRight.Write))
            {
                AttachDocument(document);
            }
        }

        /// <summary>
        /// Detach a document from an object.
        /// </summary>
        /// <param name="document">The ObjectDocument to detach from the object.</param>
        /// <returns>True if document detached; otherwise false.</returns>
        public bool DetachDocument(IObjectDocument document)
        {
            // Detaches only a record belonging to this object: a mismatch is logged with both IDs
            // and then rejected by the guard, before anything is deleted.
            if (CheckSecurity(AccessRight.Write))
            {
                if (document.ObjectID != ID)
                {
                    _loggingHelper.WriteToLog(SessionLoggingType.Internal, () => "Cannot detach object document.  The object document is not for this object." +
                           Environment.NewLine +
                           $"Object document ID: {document.ID}" + Environment.NewLine +
                           $"Object document ID object ID: {document.ObjectID}" + Environment.NewLine +
                           $"Object ID {ID}");
                }
                Guard.VerifyArgumentNotFalse(document.ObjectID == ID, "document", "Invalid object document");

                _objectDocumentService.DeleteObjectDocument(document);
                // The cached document list is only updated if it was already loaded, so detaching
                // does not force the cache to load.
                IObjectDocument cachedDocument = _documents?.FirstOrDefault(o => o.ItemNum == document.ItemNum);
                if (cachedDocument != null)
                {
                    _documents.Remove(cachedDocument);
                }
                // The detach event is logged only if the underlying document can still be read
                // after the record is deleted.
                IDocument doc = document.GetDocument(Session);
                if (doc != null)
                {
                    _eventLogService.StoreEventLogEntry(Session, EventLogType.DocumentDetachedFromObject, ID,
                        ClassID, doc.DecoratedName);
                }

                // As with attach, the document number and a Detach action type are set as workflow
                // properties before the AfterDetach event runs.
                string docNumProperty = WorkflowPropertyNamesForWorkView.DocNumPropertyName;
                _workflowUtility.SetWFProperty(Session, docNumProperty, document.ItemNum.ToString());
                _workflowUtility.SetWFProperty(Session, WorkflowPropertyNamesForWorkView.ActionTypePropertyName, "Detach");
                _workflowUtility.ExecuteWorkflowEvent(Session, ObjectType.Document, EventType.AfterDetach, this, ActiveStatus != ObjectStatus.Revisable);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets an IObjectHistory item for the object, if the session user has sufficient rights to see it.
        /// </summary>
        /// <param name="transactionId">The transaction ID of the object history.</param>
        /// <param name="attributeId">The attribute ID of the object history.</param>
        /// <returns>The object history, or null if the user does not have rights to view it.</returns>
        public IObjectHistory GetHistoryItem(Int64 transactionId, Int64 attributeId)
        {
            // Returns the history entry only when the attribute is viewable by the user; unlike
            // History, low attribute IDs get no exemption here, and a denied request returns null
            // rather than throwing.
            IObjectHistory returnHistory = null;

            var viewableAttributes = _securityResolverFactory.CreateSecurityResolver(Session.DataSourceName, SecurityContext.Undefined)
                .GetViewableAttributes(Session.User, this.Class);

            if (viewableAttributes.Contains(attributeId))
            {
                returnHistory = ObjectHistoryProvider.GetHistoryItemFor(Session.DataSourceName, transactionId, attributeId);
            }

            return returnHistory;
        }

        #endregion Public Methods
    }
}
