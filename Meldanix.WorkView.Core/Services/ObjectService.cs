/*
 * Creates, copies, updates, deletes and reads WorkView objects, and every store goes through one
 * of two parallel pipelines. Create and copy first pass canCreate, then initializeObject builds an
 * inactive object and storeNewAttributeData writes it; UpdateObject passes canUpdate and then
 * storeAttributeData. Both store paths check unique and institution rules, write each component
 * class's rows through manipulateObjectData (which moves long-text kinds into their own text,
 * memo, formatted and encrypted tables), then activate the object, run class triggers and fire the
 * after-save workflow event. Objects left inactive after creation are kept in a per-session list
 * so that CleanupInactiveWorkflowObjects can later take them out of life cycles. Read helpers turn
 * query results or external-source data into string dictionaries keyed by attribute address.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Entity;
using Meldanix.Integrations;
using Meldanix.Integrations.Messaging;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Providers;
using FenteLor;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Core.Query;
using Meldanix.WorkView.Core.Unity;
using Meldanix.WorkView.Core.Unity.ScriptDescriptors;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.ResultObjects;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView.XmlDataMapping;
using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Core.Facades;
using Meldanix.WorkView.Providers;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Services
{
    using IDocumentProvider = Meldanix.Providers.IDocumentProvider;
    /// <summary>
    /// Implements both object-service interfaces on one set of injected collaborators. All fields
    /// are readonly and set once in the constructor, so the class keeps no per-call state of its
    /// own; per-user state lives in session state under InactiveObjectsSessionKey and
    /// UserTrackedObjectsSessionKey.
    /// </summary>
    internal class ObjectService : IObjectServicePrivate, Meldanix.WorkView.Services.IObjectService
    {
        private readonly IObjectFacade _objectFacade;
        private readonly IProviderAccess _providerAccess;
        private readonly IDataAccessFacade _dataAccessFacade;
        private readonly IInstitutionService _institutionService;
        private readonly Meldanix.WorkView.Services.IAttributeService _attributeService;
        private readonly Meldanix.WorkView.Services.IFilterService _filterService;
        private readonly Meldanix.WorkView.Services.IFilterQueryService _filterQueryService;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly IObjectCacheService _objectCacheService;
        private readonly IDataObjectHelperPrivate _dataObjectHelperPrivate;
        /// <summary>
        /// Source of the localized result messages returned to callers, such as the
        /// unique-attribute and no-rights texts.
        /// </summary>
        private readonly ICoreAbsStrings _strings;
        private readonly ISecurityResolverFactory _securityResolverFactory;
        /// <summary>
        /// Taken once from the factory in the constructor and used by the create, update and delete
        /// paths; the WorkflowUtility property further down reads from _dataObjectHelperPrivate
        /// instead.
        /// </summary>
        private readonly IWorkflowUtility _workflowUtility;
        private readonly IUnityScriptService _unityScriptService;
        private readonly IEventLogService _eventLogService;
        private readonly IClassTriggerManagerFactory _triggerFactory;
        private readonly INotificationService _notificationService;
        private readonly IQueryDataAccess _queryDataAccess;
        private readonly IQueryItemService _queryItemService;
        private readonly IComponentManager _componentManager;
        private readonly ILobDataManagerFactory _lobDataManagerFactory;
        private readonly IWcfDataManagerFactory _wcfDataManagerFactory;
        private readonly IViewDataProvider _viewDataProvider;
        /// <summary>
        /// Handed only to ClassFilterQuery in getObjectsByValue; the localized messages come from
        /// _strings.
        /// </summary>
        private readonly ICoreAbsStrings _coreAbsStrings;
        private readonly IWorkViewWorkItemFactory _workViewWorkItemFactory;
        /// <summary>
        /// Session runtime-variable key that SuppressAutoExtensionOfExternals sets to true or
        /// removes. Because it is public and static, code outside this class can read the same
        /// variable.
        /// </summary>
        public static readonly string AutoExtendSupressionGUID = "A7FBA9CA-A370-40A7-8C54-FA1041728247";
        /// <summary>
        /// Session-state key for the list of objects created but not yet activated in this session.
        /// addInactiveObjectToSessionCache and removeInactiveObjectToSessionCache rewrite it, and
        /// CleanupInactiveWorkflowObjects reads it and removes it.
        /// </summary>
        private const long InactiveObjectsSessionKey = 4981;
        /// <summary>
        /// Session-state key for the list kept by AddObjectToSessionTracking and
        /// RemoveObjectFromSessionTracking; getUserTrackedObjectsForSession creates an empty list
        /// under it on first access.
        /// </summary>
        private const long UserTrackedObjectsSessionKey = 4982;
        #region Public

        /// <summary>
        /// Public create entry point. It maps the CreateWithWorkflowSecurity flag to the
        /// WorkflowProcess security context (None otherwise) and hands every argument to the
        /// private createObject, which checks create rights before anything is built.
        /// </summary>
        public ICreateObjectResult CreateObject(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, IAttributeValueList attributeValues, StoreObjectOptions options, long contextClassId = 0, long contextObjectId = 0)
        {
            // lets pull out what we want and let the rest of reset as it was
            var securityContext = ((options & StoreObjectOptions.CreateWithWorkflowSecurity) != 0)
                                      ? SecurityContext.WorkflowProcess
                                      : SecurityContext.None;

            // Only the security context is derived here; the options, including
            // CreateWithWorkflowSecurity, reach the store step unchanged.
            return createObject(session, wvClass, attributeValues, options, contextClassId, contextObjectId, securityContext);
        }

        /// <summary>
        /// Copies an existing object, by id, into a new object of the given class; copyObject
        /// decides which attribute values are carried over.
        /// </summary>
        public ICreateObjectResult CopyObject(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, long objectId)
        {
            return copyObject(session, wvClass, objectId);
        }

        #endregion

        #region Internal

        /// <summary>
        /// Gate step of creation. canCreate runs first, and any non-OK result is returned as it is
        /// before an object is built. BypassExtendedExternalCheck in the options turns off only the
        /// check that refuses classes extending an external class.
        /// </summary>
        private ICreateObjectResult createObject(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, IAttributeValueList attributeValues, StoreObjectOptions options, long contextClassId = 0, long contextObjectId = 0, Meldanix.WorkView.SecurityContext securityContext = Meldanix.WorkView.SecurityContext.None)
        {
            // True when the bypass flag is clear; for example, options of Activate alone give true
            // and the external-extension check runs.
            var checkExtendedExternal = (options & StoreObjectOptions.BypassExtendedExternalCheck) == 0;
            var result = canCreate(session, wvClass, null, checkExtendedExternal, securityContext);

            if (result.Code != CreateObjectReturnCode.RC_OK)
            {
                return result;
            }

            // The literal 0 fills copiedObjectId: a plain create has no source object.
            return createObject(session, wvClass, attributeValues, options, contextClassId, contextObjectId, 0, securityContext);
        }

        /// <summary>
        /// Loads the source object, checks create rights against it, clones its values minus those
        /// that must not be copied, and creates the new object, under the source's institution when
        /// the caller is a superuser. Long-text values are held back and written by a second store
        /// once the new object exists. Throws InvalidObjectException when the id does not resolve.
        /// </summary>
        private ICreateObjectResult copyObject(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, long @id)
        {
            // Loaded with FORCE_MAIN_DBTABLE; a null result becomes an exception below, not a
            // result code.
            IObject wvObject = _providerAccess.ObjectProvider.GetObject(session, wvClass, id, GetObjectFlags.FORCE_MAIN_DBTABLE);

            if (wvObject == null)
            {
                throw new InvalidObjectException(_strings.GetString("STR_RC_WV_OBJECTDOESNOTEXIST", id));
            }

            // A source that came from workflow is rights-checked under the WorkflowProcess
            // context, so its copy is judged by the same kind of security resolver as the
            // original.
            int securityContext = (wvObject.OriginatesFromWorkflow) ? (int)SecurityContext.WorkflowProcess : (int)SecurityContext.None;

            // The source object is passed so the resolver can compute rights for it, and the
            // extended-external check is always on (true).
            ICreateObjectResult result = canCreate(session, wvClass, wvObject, true, (Meldanix.WorkView.SecurityContext)securityContext);
            if (result.Code != CreateObjectReturnCode.RC_OK)
            {
                return result;
            }

            // Starts from the source's values; the loop below walks the source object's own list
            // and removes entries from this one.
            IAttributeValueList attributeValues = wvObject.AttributeValues.Clone();
            // Holds long-text values taken out of the create list; they are written after the
            // create by the UpdateObject call further down.
            IAttributeValueList longTextAttributeValues = new AttributeValueList();

            foreach (IAttributeValue attributeValue in wvObject.AttributeValues)
            {
                var attribute = attributeValue.Attribute;
                long indexType = attribute.IndexType;
                string defValue = attribute.DefaultValue;

                // Only one branch applies per value, tested in this order: aggregate target,
                // unique index without a default, long text, then a default beginning with %S.
                if (attribute.IsAggregateTarget)
                {
                    // Skip attributes which are targets of aggregates.
                    attributeValues.Remove(attributeValue);
                }
                else if ((indexType == (long)IndexType.Unique) && (defValue.Length == 0))
                {
                    // The attribute is a unique attribute and does not have a
                    // unique value provided. Remove it from our list according
                    // to the RM Client manual in regards to the function
                    // creation: "...must be created in the Create event script.."
                    // "if it is a unique attribute, you must specify a new
                    // value for it.."
                    attributeValues.Remove(attributeValue);
                }
                else if (attribute.IsLongTextAttribute)
                {
                    // Long-text values are moved, not dropped: they go to longTextAttributeValues
                    // and leave the list used for the create.
                    longTextAttributeValues.Add(attributeValue);
                    attributeValues.Remove(attributeValue);
                }
                else
                {
                    // On institution level 3, special attribute values should not
                    // be copied. They will be set by the create object call as the
                    // resolving changes with the end user's institution.
                    string defaultValue = attribute.DefaultValue;
                    // Only a default starting with the two characters %S is removed; a default
                    // that has %S later in the text is kept and copied. The IsNotNullOrEmpty test
                    // lets a null or empty default through to the copy.
                    if (defaultValue.IsNotNullOrEmpty() && defaultValue.StartsWith("%S") == true)
                    {
                        attributeValues.Remove(attributeValue);
                    }
                }
            }

            // Returns -1 when no institution override applies; any other value becomes the
            // superuser's effective institution for the create and is undone in the finally block.
            long originalObjectInstitution = _institutionService.DetermineInstitutionFromItemContextIfSuperuser((Meldanix.ISession)session, wvClass, wvObject);

            try
            {
                if (originalObjectInstitution != -1)
                {
                    _institutionService.SetEffectiveInstitutionForSuperUser((Meldanix.ISession)session, originalObjectInstitution);
                }

                // Options are CheckFullTextIndex only, without Activate, so the new object is
                // stored inactive at this point; wvObject.ID goes in as copiedObjectId.
                result = createObject(session, wvClass, attributeValues, StoreObjectOptions.CheckFullTextIndex, 0, 0, wvObject.ID);
                if (result.Code == CreateObjectReturnCode.RC_OK)
                {
                    IObject wvCreatedObject = result.GetObject(session);
                    StoreObjectOptions options = StoreObjectOptions.SendNotifications | StoreObjectOptions.SaveHistoryChanges | StoreObjectOptions.Activate | StoreObjectOptions.CheckFullTextIndex | StoreObjectOptions.BypassEventsAndPreUpdateBehavior;
                    // This second store writes the held-back long-text values and, through
                    // Activate, turns the inactive copy active. BypassEventsAndPreUpdateBehavior
                    // makes storeAttributeData skip validation triggers, the before-save workflow
                    // and the before-save script, and makes onAfterSave skip the after-save event.
                    UpdateObject(session, wvClass, wvCreatedObject, longTextAttributeValues, options);
                }
            }
            finally
            {
                // Being in finally, this restores the superuser's institution even when
                // createObject or UpdateObject throws.
                if (originalObjectInstitution != -1)
                {
                    _institutionService.RemoveEffectiveInstitutionForSuperUser((Meldanix.ISession)session);
                }
            }

            // The returned result is the one from the create step; the outcome of the long-text
            // update is not folded into it.
            return result;
        }

        /// <summary>
        /// Runs three checks in order, each logging and returning an error result on failure: the
        /// class type must allow creation, the user's resolved rights must include Create, and,
        /// when checkExtendedExternal is true, the class must not extend an external class.
        /// wvObject is null for a plain create and the source object for a copy; it is only handed
        /// to the security resolver.
        /// </summary>
        private ICreateObjectResult canCreate(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, IObject wvObject, bool checkExtendedExternal, Meldanix.WorkView.SecurityContext securityContext)
        {
            if (!_objectFacade.ObjectDataAccessFactory.CreateObjectDataAccess(wvClass).CanCreateObjectType())
            {
                string msg = string.Format("Unable to create {0} objects. Class type = {1}", wvClass.Name, wvClass.ClassType);
                ErrorViewerWriter.Write(0, msg, LogLevel.Error);

                return new CreateObjectResult(CreateObjectReturnCode.RC_ERROR, _strings.GetString("STR_RC_WV_CANNOT_CREATE_CLASS_TYPE_OBJECTS", wvClass.DisplayNameLocalized));
            }

            // The resolver is chosen by data source and security context, so the same user may get
            // different rights under WorkflowProcess than under None.
            if (!Meldanix.WorkView.AccessRightUtility.HasAccessRight(
                _securityResolverFactory.CreateSecurityResolver(session.DataSourceName, securityContext)
                    .GetAccessRights(session, wvClass, wvObject), AccessRight.Create))
            {
                ErrorViewerWriter.Write(new InsufficientRightsException(
                        "The current User ({0} - {1}) does not have rights to 'Create' objects of Class: {2}."
                            .Args(session.User.Name, session.User.ID, wvClass.Name)),
                    level: LogLevel.Error);

                return new CreateObjectResult(CreateObjectReturnCode.RC_INSUFFICIENTRIGHTS, _strings.GetString("STR_RC_USERNORIGHTSOPERATION"));
            }

            // A non-null external base class means this class extends an external one; such
            // objects cannot be created directly unless the caller set
            // BypassExtendedExternalCheck.
            if (checkExtendedExternal && wvClass.GetExternalClassThatThisExtends(session.DataSourceName) != null)
            {
                ErrorViewerWriter.WriteMessage("Cannot create an object that extends an external object without a base external object.");

                return new CreateObjectResult(CreateObjectReturnCode.RC_ERROR, _strings.GetString("STR_RC_WV_CANNOT_CREATE_EXTERNAL_EXTENSION_OBJECT_DIRECTLY"));
            }

            return new CreateObjectResult(CreateObjectReturnCode.RC_OK);
        }

        /// <summary>
        /// Core creation. Builds and stores the object, fires the workflow on-create event, runs
        /// the on-create script unless bypassed, then validation triggers and life-cycle
        /// registration. A failure inside initializeObject returns RC_STOREATTRIBUTEFAILED with no
        /// object, and a script cancel returns RC_ONCREATE_CANCELLED; validation messages do not
        /// fail the create but travel in the result next to the object.
        /// </summary>
        private CreateObjectResult createObject(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, IAttributeValueList attributeValues, StoreObjectOptions options, long contextClassId, long contextObjectId, long copiedObjectId, Meldanix.WorkView.SecurityContext securityContext = SecurityContext.None)
        {
            string errorMessages = string.Empty;

            string storeResult;
            // storeResult is empty on success and holds the unique-attribute or institution
            // message on failure.
            IObject wvObject = this.initializeObject(session, wvClass, attributeValues, copiedObjectId, options, out storeResult, securityContext);
            if (storeResult.IsNotNullOrEmpty())
            {
                return new CreateObjectResult(CreateObjectReturnCode.RC_STOREATTRIBUTEFAILED, storeResult);
            }

            // Fired whatever the options; only the script hook below honours
            // BypassEventsAndPreUpdateBehavior.
            _workflowUtility.ExecuteWorkflowEvent(session, ObjectType.WORKVIEWOBJECT, EventType.WORKVIEWON_CREATE, wvObject, true, null);

            if ((options & StoreObjectOptions.BypassEventsAndPreUpdateBehavior) == 0)
            {
                IUnityScriptOnCreateResult unityResult = _unityScriptService.ExecuteOnCreateObject(session, wvClass, wvObject, contextClassId, contextObjectId);
                // The object stored by initializeObject stays stored; this method only reports
                // RC_ONCREATE_CANCELLED with the script's return message.
                if (unityResult.Descriptor.CancelAction)
                {
                    return new CreateObjectResult(CreateObjectReturnCode.RC_ONCREATE_CANCELLED, unityResult.Descriptor.ReturnMessage);
                }

                if (unityResult.Success)
                {
                    // Store attributes from the event/script's return
                    // Unity script activate behaviour below follows the pattern
                    // in AttributeObjectEventActionFactory.Activate()
                    // true - invoke activation behaviour
                    // false - just return the activation status
                    StoreObjectOptions updateOptions = unityResult.Descriptor.Activate
                        ? (StoreObjectOptions.BypassEventsAndPreUpdateBehavior | StoreObjectOptions.Activate)
                        : StoreObjectOptions.BypassEventsAndPreUpdateBehavior;
                    // Values returned by the script are written by a second store.
                    // BypassEventsAndPreUpdateBehavior stops that store from re-running
                    // before-save hooks and the after-save event, and Activate is added only when
                    // the script asked for it. A failed store ends the create with
                    // RC_STOREATTRIBUTEFAILED.
                    IUpdateObjectResult updateResult =
                        this.UpdateObject(session, wvClass, wvObject, unityResult.AttributeValues, updateOptions);
                    if (updateResult.Code != UpdateObjectReturnCode.RC_OK)
                    {
                        return new CreateObjectResult(CreateObjectReturnCode.RC_STOREATTRIBUTEFAILED, updateResult.ErrorMessage);
                    }
                }
            }

            // Validation trigger messages are collected rather than fatal: a non-empty string
            // becomes errorMessages on an otherwise successful result.
            string result = processValidationAggregates(session, wvObject, ObjectEventType.WORKVIEWON_EVENTLOG_CREATE);
            if (result.IsNotNullOrEmpty())
            {
                errorMessages = result;
            }

            // Unless BypassLifeCycle is set, the object is added to its class's configured life
            // cycles in AddOnCreate mode, whether or not it has been activated.
            if ((options & StoreObjectOptions.BypassLifeCycle) == 0)
            {
                _workflowUtility.AddToConfiguredLifeCycles(session, wvClass.ID, wvObject.ID, GetLifeCycleMode.AddOnCreate, false);
            }

            if(wvObject != null)
            {
                // An object still inactive here (no Activate option and no script activation) is
                // remembered in the session's inactive list so CleanupInactiveWorkflowObjects can
                // find it later.
                if(wvObject.ActiveStatus == ObjectStatus.Inactive)
                {
                    addInactiveObjectToSessionCache(session, wvObject);
                }
            }

            // The success result carries the object and any validation messages; errorMessages
            // stays empty when no trigger produced text.
            return new CreateObjectResult(wvObject, errorMessages);
        }

        /// <summary>
        /// Merges the caller's values over the class defaults, builds an inactive instance and
        /// object stamped with the database time and the session user's name, sets the institution
        /// for level-3 classes, and stores it through storeNewAttributeData. A store failure comes
        /// back through storeResult; the object is returned in either case.
        /// </summary>
        private IObject initializeObject(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, IAttributeValueList attributeValues, long copiedObjectId, StoreObjectOptions options, out string storeResult, Meldanix.WorkView.SecurityContext securityContext = SecurityContext.None)
        {
            IObjectInstanceDataAccess dataAccess = _objectFacade.ObjectDataAccessFactory.CreateObjectDataAccess(wvClass);

            // Defaults for the class, computed with the caller's values passed in; the merge below
            // decides which of them the caller's values replace.
            IAttributeValueList defaultValues = wvClass.CreateDefaultAttributeValues(session, attributeValues, false);

            if (attributeValues != null)
            {
                // With no defaults, the caller's values are taken as they are.
                if(defaultValues.Count == 0)
                {
                    defaultValues.AddRange(attributeValues);
                }
                else
                {
                    foreach (IAttributeValue attributeValue in attributeValues)
                    {
                        // Matching is by attribute alias; FindBy runs twice, once to test and once
                        // to fetch the same entry.
                        if (defaultValues.FindBy(attributeValue.Attribute.Alias) != null)
                        {
                            IAttributeValue defaultValue = defaultValues.FindBy(attributeValue.Attribute.Alias);
                            // A default whose pattern contains %S anywhere is kept and the
                            // caller's value for that alias is dropped; every other default is
                            // replaced. Example: a default of "Open" and a caller value of
                            // "Closed" give "Closed", while a %S default stays whatever the caller
                            // passed. Note that copyObject tests StartsWith, this test Contains.
                            if (!defaultValue.Attribute.DefaultValue.Contains("%S"))
                            {
                                defaultValues.Remove(defaultValue);
                                defaultValues.Add(attributeValue);
                            }
                        }
                        else
                        {
                            // Caller values with no matching default are appended to the list.
                            defaultValues.Add(attributeValue);
                        }
                    }
                }
            }

            // The created date comes from the database server's clock, while CreateInMemoryObject
            // and the revision date in manipulateObjectData use the local DateTime.Now.
            DateTime databaseTime = dataAccess.GetDatabaseTime(session.DataSourceName);

            IObjectInstance instanceData = ObjectFactory.CreateObjectInstance(session, 0, 0, 0, session.User.Name,
                databaseTime, ObjectStatus.Inactive, defaultValues);

            // Level-3 institution classes get the insert institution on the instance before
            // anything is stored, so the unique and institution checks already see it.
            if (_institutionService.IsInstitutionalLevel3(session, wvClass))
            {
                instanceData.Institution = _institutionService.GetInstitutionForDataInsert(session);
            }

            // By the parameter order shown in Initialize, objectId starts at 0 and the copied
            // object's id goes in as parentObjId; a plain create passes 0 there.
            IObject wvObject = ObjectFactory.CreateObject(session, 0, string.Empty, copiedObjectId, wvClass.ID, session.User.Name, databaseTime, 0, 0, ObjectStatus.Inactive, instanceData);
            // copyObject later reads OriginatesFromWorkflow to choose the security context for
            // copies of this object.
            wvObject.OriginatesFromWorkflow = securityContext == SecurityContext.WorkflowProcess;
            // IsNewObject makes manipulateObjectData insert rows instead of updating; it is
            // cleared after the last component class, treated as the base, has been inserted.
            wvObject.IsNewObject = true;

            storeResult = storeNewAttributeData(session, wvClass, wvObject, defaultValues, options);

            return wvObject;
        }

        /// <summary>
        /// A unique or institution message returned here makes createObject stop, so a failed
        /// check returns no object.
        /// </summary>
        private string storeNewAttributeData(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, IObject wvObject, IAttributeValueList attributeValues, StoreObjectOptions options)
        {
            // Unique check first, then institution; the first failure is returned and nothing is
            // written to storage.
            string result = performUniqueAttributeCheck(session, wvClass, wvObject, attributeValues);
            if (result.IsNotNullOrEmpty())
            {
                return result;
            }

            result = performInstitutionCheck(session, wvClass, wvObject, attributeValues);
            if (result.IsNotNullOrEmpty())
            {
                return result;
            }

            // if OldAttributeValues is null then give the object a clone of the AttributeValues for comparison later on.
            if (wvObject.OldAttributeValues == null)
            {
                // A snapshot taken before any write, which manipulateObjectData consults to find
                // earlier values and their related ids.
                wvObject.OldAttributeValues = wvObject.AttributeValues.Clone();
            }

            // An object with no values gets an empty list instead of the snapshot.
            if (wvObject.AttributeValues.Count == 0)
            {
                wvObject.OldAttributeValues = new AttributeValueList();
            }

            // for any input attribute value of updating an aggregate of an object,
            // check if we need to allow updating this value:
            // allow updating if the systemEvent is TRIGGERED instead of USERUPDATED/WORKFLOWUPDATED
            bool allowSettingAggregateValues =
                (options & StoreObjectOptions.AllowSettingAggregateValues) == StoreObjectOptions.AllowSettingAggregateValues;
            // Only writes log notes about calculated and aggregate-target values; the list itself
            // is not filtered.
            transientsAndAggregatesLogging(session, wvClass, attributeValues, allowSettingAggregateValues);

            // Captured before the writes so the save triggers after activation can be given the
            // values as they stood before this store.
            IAttributeValueList previousValuesToUse = wvObject.PreviousAttributeValues.Clone();

            // Iterate the classes
            ICoreObjectList<IClass> componentClasses = wvClass.ComponentClasses;

            // Component classes are written in list order, and the last entry is treated as the
            // base class; its insert is what clears IsNewObject.
            for (int nIndex = 0; nIndex < componentClasses.Count; ++nIndex)
            {
                IClass componentClass = componentClasses[nIndex];
                bool isBaseClass = (nIndex == componentClasses.Count - 1);

                // Perform the work of inserting or updating data unique to each class
                manipulateObjectData(session, wvObject, attributeValues, componentClass, isBaseClass, options);
            }

            // Set after every component has been written and before activate runs notifications.
            wvObject.NewAttributeValues = attributeValues;

            // activate returns true only when an inactive object was made active in this call.
            bool wasNew = activate(session, wvClass, wvObject, options);

            // Clear the temporary old attribute values list.
            if ((options & StoreObjectOptions.Activate) != StoreObjectOptions.Activate)
            {
                wvObject.OldAttributeValues = null;
            }
            // Triggers and the after-save event need an object that is no longer inactive; a
            // create without Activate skips both.
            if(wvObject.ActiveStatus != ObjectStatus.Inactive)
            {
                if ((options & StoreObjectOptions.ResolveUniqueIndexAggregates) == 0)
                {
                    // Passing Inactive as the prior status makes processAggregates fire the
                    // SAVEOBJECT triggers used for a newly saved object; the
                    // ResolveUniqueIndexAggregates option suppresses them.
                    processAggregates(session, wvObject, ObjectStatus.Inactive, previousValuesToUse);
                }

                onAfterSave(session, wvObject, options, wasNew);
            }

            if(wvObject.ActiveStatus == ObjectStatus.Active)
            {
                // Once active, the object is dropped from the session's inactive list.
                removeInactiveObjectToSessionCache(session, wvClass.ID, wvObject.ID);
            }

            // Reaching this line means the store succeeded; the empty string tells createObject
            // so.
            return string.Empty;
        }

        // Services and providers...
        private IObjectFactory ObjectFactory
        {
            // The shortcut properties below each forward to one member of the injected facades, so
            // providers and data access are looked up on every use rather than held in fields.
            get { return _objectFacade.ObjectFactory; }
        }
        private IClassProvider ClassProvider
        {
            get { return _providerAccess.ClassProvider; }
        }
        private IAttributeProvider AttributeProvider
        {
            get { return _providerAccess.AttributeProvider; }
        }
        private ITextProvider TextProvider
        {
            get { return _providerAccess.TextProvider; }
        }
        private IMemoProvider MemoProvider
        {
            get { return _providerAccess.MemoProvider; }
        }
        private IFormattedTextProvider FormattedTextProvider
        {
            get { return _providerAccess.FormattedTextProvider; }
        }
        private IEncryptedAlphanumericProvider EncryptedAlphanumericProvider
        {
            get { return _providerAccess.EncryptedAlphanumericProvider; }
        }
        private Meldanix.WorkView.Data.IObjectDataAccess ObjectDataAccess
        {
            get { return _dataAccessFacade.ObjectDataAccess; }
        }
        private IObjectDocumentDataAccess ObjectDocumentDataAccess
        {
            get { return _dataAccessFacade.ObjectDocumentDataAccess; }
        }
        private ITextDataAccess TextDataAccess
        {
            get { return _dataAccessFacade.TextDataAccess; }
        }
        private IMemoDataAccess MemoDataAccess
        {
            get { return _dataAccessFacade.MemoDataAccess; }
        }
        private IFormattedTextDataAccess FormattedTextDataAccess
        {
            get { return _dataAccessFacade.FormattedTextDataAccess; }
        }
        private IEncryptedAlphanumericDataAccess EncryptedAlphanumericDataAccess
        {
            get { return _dataAccessFacade.EncryptedAlphanumericDataAccess; }
        }
        private IDocumentProvider DocumentProvider
        {
            get
            {
                // The document provider comes from the core provider access of
                // _dataObjectHelperPrivate, not from _providerAccess.
                return _dataObjectHelperPrivate.CoreProviderAccess.DocumentProvider;
            }
        }

        private IWorkflowUtility WorkflowUtility
        {
            get
            {
                // Used only by CleanupInactiveWorkflowObjects; the other paths call
                // _workflowUtility.
                return _dataObjectHelperPrivate.WorkflowUtility;
            }
        }

        private ISessionStateService SessionStateService
        {
            get
            {
                // Session state behind the inactive-object list and the user-tracked list.
                return _dataObjectHelperPrivate.ServiceAccess.SessionStateService;
            }
        }
        private IAttributeEncryptionService AttributeEncryptionService
        {
            get
            {
                return _dataObjectHelperPrivate.ServiceAccess.AttributeEncryptionService;
            }
        }

        private IWorkViewUtility WorkViewUtility
        {
            get { return _dataObjectHelperPrivate.WorkViewUtility; }
        }

        private IKeyGenerator KeyGenerator
        {
            get { return _dataObjectHelperPrivate.KeyGenerator; }
        }

        // Ctor
        public ObjectService(
        IObjectFacade objectFacade,
        IProviderAccess providerAccess,
        IDataAccessFacade dataAccessFacade,
        IInstitutionService institutionService,
        Meldanix.WorkView.Services.IAttributeService attributeService,
        IFilterQueryService filterQueryService,
        Meldanix.WorkView.Services.IFilterService filterService,
        IDataObjectHelperPrivate dataObjectHelperPrivate,
        IObjectCacheService objectCacheService,
        ICoreAbsStrings strings,
        ISecurityResolverFactory securityResolverFactory,
        IWorkflowUtilityFactory workflowUtilityFactory,
        IUnityScriptService unityScriptService,
        IEventLogService eventLogService,
        IClassTriggerManagerFactory triggerFactory,
        INotificationService notificationService,
        IQueryDataAccess queryDataAccess,
        IQueryItemService queryItemService,
        IComponentManager componentManager,
        ILobDataManagerFactory lobDataManagerFactory,
        IWcfDataManagerFactory wcfDataManagerFactory,
        IViewDataProvider viewDataProvider,
        ICoreAbsStrings coreAbsStrings,
        ILegacyWorkView legacyWorkView,
        IWorkViewWorkItemFactory workViewWorkItemFactory)
        {
            // Every dependency is checked before any field is assigned, so a missing one fails
            // construction rather than a later call.
            Guard.VerifyArgumentNotNull(objectFacade, "objectFacade");
            Guard.VerifyArgumentNotNull(providerAccess, "providerAccess");
            Guard.VerifyArgumentNotNull(dataAccessFacade, "dataAccessFacade");
            Guard.VerifyArgumentNotNull(institutionService, "institutionService");
            Guard.VerifyArgumentNotNull(attributeService, "attributeService");
            Guard.VerifyArgumentNotNull(filterQueryService, "filterQueryService");
            Guard.VerifyArgumentNotNull(filterService, "filterService");
            Guard.VerifyArgumentNotNull(dataObjectHelperPrivate, "dataObjectHelperPrivate");
            Guard.VerifyArgumentNotNull(legacyWorkView, "legacyWorkView");
            Guard.VerifyArgumentNotNull(objectCacheService, "objectCacheService");
            Guard.VerifyArgumentNotNull(strings, "strings");
            Guard.VerifyArgumentNotNull(securityResolverFactory, "securityResolverFactory");
            Guard.VerifyArgumentNotNull(workflowUtilityFactory, "workflowUtilityFactory");
            Guard.VerifyArgumentNotNull(unityScriptService, "unityScriptService");
            Guard.VerifyArgumentNotNull(eventLogService, "eventLogService");
            Guard.VerifyArgumentNotNull(triggerFactory, "triggerFactory");
            Guard.VerifyArgumentNotNull(notificationService, "notificationService");
            Guard.VerifyArgumentNotNull(queryDataAccess, "queryDataAccess");
            Guard.VerifyArgumentNotNull(queryItemService, "queryItemService");
            Guard.VerifyArgumentNotNull(componentManager, "componentManager");
            Guard.VerifyArgumentNotNull(lobDataManagerFactory, "lobDataManagerFactory");
            Guard.VerifyArgumentNotNull(wcfDataManagerFactory, "wcfDataManagerFactory");
            Guard.VerifyArgumentNotNull(viewDataProvider, "viewDataProvider");
            Guard.VerifyArgumentNotNull(coreAbsStrings, "coreAbsStrings");
            Guard.VerifyArgumentNotNull(workViewWorkItemFactory, "workViewWorkItemFactory");

            _objectFacade = objectFacade;
            _providerAccess = providerAccess;
            _dataAccessFacade = dataAccessFacade;
            _institutionService = institutionService;
            _attributeService = attributeService;
            _filterQueryService = filterQueryService;
            _dataObjectHelperPrivate = dataObjectHelperPrivate;
            _legacyWorkView = legacyWorkView;
            _objectCacheService = objectCacheService;
            _filterService = filterService;
            _strings = strings;
            _securityResolverFactory = securityResolverFactory;
            // Only the WorkflowUtility the factory exposes is kept; the factory itself is not
            // stored.
            _workflowUtility = workflowUtilityFactory.WorkflowUtility;
            _unityScriptService = unityScriptService;
            _eventLogService = eventLogService;
            _triggerFactory = triggerFactory;
            _notificationService = notificationService;
            _queryDataAccess = queryDataAccess;
            _queryItemService = queryItemService;
            _componentManager = componentManager;
            _lobDataManagerFactory = lobDataManagerFactory;
            _wcfDataManagerFactory = wcfDataManagerFactory;
            _viewDataProvider = viewDataProvider;
            _coreAbsStrings = coreAbsStrings;
            _workViewWorkItemFactory = workViewWorkItemFactory;
        }

        /// <summary>
        /// Same mapping as CreateObject, used by UpdateObject: CreateWithWorkflowSecurity gives
        /// WorkflowProcess, any other combination gives None.
        /// </summary>
        private SecurityContext GetSecurityContextForOptions(StoreObjectOptions options)
        {
            SecurityContext securityContext = SecurityContext.None;

            // lets pull out what we want and let the rest of reset as it was
            if ((options & StoreObjectOptions.CreateWithWorkflowSecurity) != 0)
            {
                securityContext = SecurityContext.WorkflowProcess;
            }
            return securityContext;
        }

        /// <summary>
        /// Describes the table a class's objects are stored in. Marker-table and always-create
        /// classes get objectid, persisted attributes by their column names and, when applicable,
        /// compositekeyid. Other classes get objectid, the instance columns when this is the root
        /// table, and persisted attributes named by prefix plus attribute id.
        /// </summary>
        public TableDefinition GetTableDefinition(Meldanix.ISession session, IClass wvClass, bool includeBaseClassAttributes)
        {
            ICoreObjectList<IAttribute> attributes = null;
            // With base-class attributes, the class's full attribute list is used; otherwise only
            // the attributes the provider returns for this class id.
            if (includeBaseClassAttributes)
            {
                attributes = wvClass.Attributes;
            }
            else
            {
                attributes = AttributeProvider.GetAttributesForClass(session.DataSourceName, wvClass.ID, false);
            }

            List<ColumnDefinition> columns = new List<ColumnDefinition>();
            string tableName = String.Empty;

            if (wvClass.IsAnyFlagSet(ClassFlags.MarkerTable) || wvClass.IsAnyFlagSet(ClassFlags.AlwaysCreateTable))
            {
                columns.Add(new ColumnDefinition("objectid", DataType.Long));

                if (wvClass.IsAnyFlagSet(ClassFlags.MarkerTable))
                {
                    // A marker table takes the class's external table name; an always-create class
                    // uses rmobjectinstance plus the class id, so class 42 gives
                    // rmobjectinstance42.
                    tableName = wvClass.ExtTableName;
                }
                else
                {
                    tableName = "rmobjectinstance" + wvClass.ID;
                }

                foreach (IAttribute attribute in attributes)
                {
                    if (attribute.IsPersisted)
                    {
                        columns.Add(new ColumnDefinition(attribute.ColumnName, attribute.DBType, attribute.DataLen, attribute.Alias));
                    }
                }

                // compositekeyid is added only when the class has a composite key and the
                // CompositeKeyMainTable flag is set.
                if (wvClass.HasCompositeKey && (wvClass.Flags.IsFlagSet(ClassFlags.CompositeKeyMainTable)))
                {
                    columns.Add(new ColumnDefinition("compositekeyid", DataType.Long));
                }
            }
            else
            {
                columns.Add(new ColumnDefinition("objectid", DataType.Long));

                // Instance columns belong to the root table: they appear when base attributes are
                // included or when the class extends nothing.
                if (includeBaseClassAttributes || wvClass.ExtendsClassID == 0)
                {
                    columns.Add(new ColumnDefinition("objectinstanceid", DataType.Long));
                    columns.Add(new ColumnDefinition("revisionid", DataType.Long));
                    columns.Add(new ColumnDefinition("revisiondate", DataType.DateTime));
                    columns.Add(new ColumnDefinition("revisionby", DataType.String, 30));
                    columns.Add(new ColumnDefinition("activestatus", DataType.Long));

                    // The institution column exists only for level-3 institution classes.
                    if (_institutionService.IsInstitutionalLevel3(session, wvClass))
                    {
                        columns.Add(new ColumnDefinition("institution", DataType.Long));
                    }
                }

                // An extending class described on its own uses the underscore name, so class 42
                // gives rmobjectinstance_42; every other case gives rmobjectinstance42.
                if (!includeBaseClassAttributes && wvClass.ExtendsClassID > 0)
                {
                    tableName = "rmobjectinstance_" + wvClass.ID;
                }
                else
                {
                    tableName = "rmobjectinstance" + wvClass.ID;
                }

                foreach (IAttribute attribute in attributes)
                {
                    if (attribute.IsPersisted)
                    {
                        DataType dbDataType = default(DataType);
                        long attrLength = 0;
                        // Unlike the marker-table branch, the column name and type come from the
                        // attribute's prefix and data-type helpers rather than ColumnName and
                        // DBType.
                        string columnName = getColumnInfo(attribute, ref dbDataType, out attrLength);

                        columns.Add(new ColumnDefinition(columnName, dbDataType, attrLength, attribute.Alias));
                    }
                }
            }

            return new TableDefinition(tableName, columns.ToArray());
        }

        /// <summary>
        /// Builds a column name as the attribute prefix followed by the attribute id and reports
        /// the data type and length. The incoming value of dbDataType is overwritten, so callers
        /// may pass a default.
        /// </summary>
        private static string getColumnInfo(IAttribute attribute, ref DataType dbDataType, out long attrLength)
        {
            string prefix = attribute.AttributePrefix();
            dbDataType = attribute.AttributeDataType();
            attrLength = attribute.DataLen;

            return prefix + attribute.ID;
        }

        /// <summary>
        /// Loads objects one provider call at a time, in the order given; whatever the provider
        /// returns for an id is added as is, giving one entry per input id.
        /// </summary>
        public List<IObject> GetObjectList(Meldanix.ISession session, IClass wvClass, IEnumerable<long> objectIds, GetObjectFlags mode = GetObjectFlags.Full)
        {
            List<IObject> results = new List<IObject>();

            foreach (long id in objectIds)
            {
                results.Add(_providerAccess.ObjectProvider.GetObject(session, wvClass, id, mode));
            }

            return results;
        }

        #region updateText_Memo

        /// <summary>
        /// Rewrites the separately stored value behind a long-text attribute value, chosen by
        /// attribute type, using the RelatedId already set by manipulateObjectData. Each case
        /// throws when the value is not of the expected class or is blank; blank values are meant
        /// for deleteText_Memo. Other attribute types match no case and nothing happens.
        /// </summary>
        private void updateText_Memo(IObject wvObject, IAttributeValue value)
        {
            AttributeType type = value.Attribute.Type;
            switch (type)
            {
                case AttributeType.LongAlphanumeric:
                    {
                        AttributeValueLongAlphanumeric attrValue = value as AttributeValueLongAlphanumeric;
                        if (attrValue == null)
                        {
                            throw new Exception("Error converting IAttributeValue to AttributeValueLongAlphanumeric.");
                        }

                        // The stored record is fetched by RelatedId before the blank check runs.
                        IText text = TextProvider.FromID(wvObject.DataSourceName, attrValue.RelatedId);

                        if (attrValue.IsBlank)
                        {
                            throw new Exception("Error attempting to update Long Alphanumeric Attribute value, no value was found.");
                        }

                        text.Value = attrValue.ActualValue;
                        TextDataAccess.Update(text);
                        break;
                    }

                case AttributeType.Text:
                    {
                        AttributeValueText attrValue = value as AttributeValueText;
                        if (attrValue == null)
                        {
                            throw new Exception("Error converting IAttributeValue to AttributeValueText.");
                        }

                        IMemo memo = MemoProvider.FromID(wvObject.DataSourceName, attrValue.RelatedId);

                        if (attrValue.IsBlank)
                        {
                            throw new Exception("Error attempting to update Text Attribute value, no value was found.");
                        }

                        memo.Value = attrValue.ActualValue;
                        MemoDataAccess.Update(memo);
                        break;
                    }

                case AttributeType.FormattedText:
                    {
                        AttributeValueFormattedText attrValue = value as AttributeValueFormattedText;
                        if (attrValue == null)
                        {
                            throw new Exception("Error converting IAttributeValue to AttributeValueFormattedText.");
                        }

                        IFormattedText formattedText = FormattedTextProvider.FromID(wvObject.DataSourceName, attrValue.RelatedId);

                        if (attrValue.IsBlank)
                        {
                            throw new Exception("Error attempting to update FormattedText Attribute value, no value was found.");
                        }

                        formattedText.Value = attrValue.ActualValue;
                        FormattedTextDataAccess.UpdateFormattedText(formattedText);
                        break;
                    }

                case AttributeType.EncryptedAlphanumeric:
                    {
                        AttributeValueEncryptedAlphanumeric attrValue = value as AttributeValueEncryptedAlphanumeric;
                        if (attrValue == null)
                        {
                            throw new Exception("Error converting IAttributeValue to AttributeValueEncryptedAlphanumeric.");
                        }

                        IEncryptedAlphanumeric encryptedAlphanumeric =
                            EncryptedAlphanumericProvider.FromID(wvObject.DataSourceName, attrValue.RelatedId);

                        if (value.IsBlank)
                        {
                            throw new Exception("Error attempting to update EncryptedAlphanumeric Attribute value, no value was found.");
                        }

                        encryptedAlphanumeric.Value = attrValue.ActualValue;
                        FenteLor.rmencryptedalpha dao = encryptedAlphanumeric.GetDataObjectCopy();
                        // The data object taken from encryptedAlphanumeric has its memo replaced
                        // with the encrypted form for its source attribute before the update is
                        // sent, so storage receives encrypted text.
                        dao.memo = AttributeEncryptionService.EncryptAttributeValue(wvObject.DataSourceName, dao.sourceattrid, dao.memo);
                        EncryptedAlphanumericDataAccess.Update(wvObject.DataSourceName, dao);
                        break;
                    }
            }
        }
        #endregion

        #region insertText_Memo
        /// <summary>
        /// Creates a new side record for a long-text value. Each case takes a fresh key for its
        /// table from KeyGenerator, inserts the value tagged with the source attribute id, and
        /// writes the new id back into RelatedId so later updates can find the record. Other types
        /// do nothing.
        /// </summary>
        private void insertText_Memo(IObject wvObject, IAttributeValue value)
        {
            AttributeType type = value.Attribute.Type;
            switch (type)
            {
                case AttributeType.LongAlphanumeric:
                    {
                        AttributeValueLongAlphanumeric attrValue = value as AttributeValueLongAlphanumeric;
                        if (attrValue == null)
                        {
                            throw new Exception("Error converting IAttributeValue to AttributeValueLongAlphanumeric.");
                        }

                        // Keys are generated per table: rmtext here, rmmemo, rmformattedtext and
                        // rmencryptedalpha in the other cases.
                        long key = KeyGenerator.GenerateKey<rmkey>(wvObject.DataSourceName, rmtext.TableName);
                        IText text = new Text(wvObject.DataSourceName, new rmtext())
                        {
                            ID = key,
                            Value = attrValue.ActualValue,
                            SourceAttrID = attrValue.Attribute.ID
                        };

                        TextDataAccess.Insert(text);
                        // RelatedId links the attribute value to the new row; manipulateObjectData
                        // copies it from the old value on later updates.
                        attrValue.RelatedId = text.ID;
                        break;
                    }

                case AttributeType.Text:
                    {
                        AttributeValueText attrValue = value as AttributeValueText;
                        if (attrValue == null)
                        {
                            throw new Exception("Error converting IAttributeValue to AttributeValueText.");
                        }

                        long key = KeyGenerator.GenerateKey<rmkey>(wvObject.DataSourceName, rmmemo.TableName);
                        IMemo memo = new Memo(wvObject.DataSourceName, new rmmemo())
                        {
                            ID = key,
                            Value = attrValue.ActualValue,
                            SourceAttrID = attrValue.Attribute.ID
                        };

                        MemoDataAccess.Insert(memo);
                        attrValue.RelatedId = memo.ID;
                        break;
                    }

                case AttributeType.FormattedText:
                    {
                        AttributeValueFormattedText attrValue = value as AttributeValueFormattedText;

                        if (attrValue == null)
                        {
                            throw new Exception("Error converting IAttributeValue to AttributeValueFormattedText.");
                        }

                        long key = KeyGenerator.GenerateKey<rmkey>(wvObject.DataSourceName, rmformattedtext.TableName);
                        IFormattedText formattedText = new FormattedText(wvObject.DataSourceName, new rmformattedtext())
                        {
                            ID = key,
                            Value = attrValue.ActualValue,
                            SourceAttrID = attrValue.Attribute.ID
                        };

                        FormattedTextDataAccess.InsertFormattedText(formattedText);
                        attrValue.RelatedId = formattedText.ID;
                        break;
                    }

                case AttributeType.EncryptedAlphanumeric:
                    {
                        AttributeValueEncryptedAlphanumeric attrValue = value as AttributeValueEncryptedAlphanumeric;
                        if (attrValue == null)
                        {
                            throw new Exception("Error converting IAttributeValue to AttributeValueEncryptedAlphanumeric.");
                        }

                        long key = KeyGenerator.GenerateKey<rmkey>(wvObject.DataSourceName, rmencryptedalpha.TableName);
                        IEncryptedAlphanumeric encryptedAlphanumeric =
                            new EncryptedAlphanumeric(wvObject.DataSourceName, new rmencryptedalpha())
                            {
                            ID = key,
                            Value = attrValue.ActualValue,
                            SourceAttrID = attrValue.Attribute.ID
                            };
                        
                        FenteLor.rmencryptedalpha dao = encryptedAlphanumeric.GetDataObjectCopy();
                        // Encrypted before the insert, in the same way as the update path.
                        dao.memo = AttributeEncryptionService.EncryptAttributeValue(wvObject.DataSourceName, dao.sourceattrid, dao.memo);
                        EncryptedAlphanumericDataAccess.Insert(wvObject.DataSourceName, dao);
                        attrValue.RelatedId = encryptedAlphanumeric.ID;

                        break;
                    }
            }
        }
        #endregion

        #region deleteText_Memo
        /// <summary>
        /// Removes a side record after its value was cleared. The value must be blank and still
        /// carry the old record's RelatedId; if either condition fails it throws. After the delete
        /// RelatedId is reset to 0.
        /// </summary>
        private void deleteText_Memo(IObject wvObject, IAttributeValue value)
        {
            AttributeType type = value.Attribute.Type;
            switch (type)
            {
                case AttributeType.LongAlphanumeric:
                    {
                        AttributeValueLongAlphanumeric attrValue = value as AttributeValueLongAlphanumeric;
                        if (attrValue == null)
                        {
                            throw new Exception("Error converting IAttributeValue to AttributeValueLongAlphanumeric.");
                        }

                        if (!attrValue.IsBlank)
                        {
                            throw new Exception("Error attempting to delete Long Alphanumeric Attribute value, value was found.");
                        }

                        // A RelatedId of 0 would mean there is no stored record to delete, so the
                        // call is refused.
                        if (attrValue.RelatedId == 0)
                        {
                            throw new Exception("Error attempting to delete Long Alphanumeric Attribute value, related ID is 0.");
                        }

                        TextDataAccess.Delete(wvObject.DataSourceName, attrValue.RelatedId);
                        // Reset so the value no longer points at a deleted row.
                        attrValue.RelatedId = 0;
                        break;
                    }

                case AttributeType.Text:
                    {
                        AttributeValueText attrValue = value as AttributeValueText;
                        if (attrValue == null)
                        {
                            throw new Exception("Error converting IAttributeValue to AttributeValueText.");
                        }

                        if (!attrValue.IsBlank)
                        {
                            throw new Exception("Error attempting to delete Text Attribute value, value was found.");
                        }

                        if (attrValue.RelatedId == 0)
                        {
                            throw new Exception("Error attempting to delete Text Attribute value, related ID is 0.");
                        }

                        MemoDataAccess.Delete(wvObject.DataSourceName, attrValue.RelatedId);
                        attrValue.RelatedId = 0;
                        break;
                    }

                case AttributeType.FormattedText:
                    {
                        AttributeValueFormattedText attrValue = value as AttributeValueFormattedText;
                        if (attrValue == null)
                        {
                            throw new Exception("Error converting IAttributeValue to AttributeValueFormattedText.");
                        }

                        if (!attrValue.IsBlank)
                        {
                            throw new Exception("Error attempting to delete FormattedText Attribute value, value was found.");
                        }

                        if (attrValue.RelatedId == 0)
                        {
                            throw new Exception("Error attempting to delete FormattedText Attribute value, related ID is 0.");
                        }

                        FormattedTextDataAccess.DeleteFormattedText(wvObject.DataSourceName, attrValue.RelatedId);
                        attrValue.RelatedId = 0;
                        break;
                    }

                case AttributeType.EncryptedAlphanumeric:
                    {
                        AttributeValueEncryptedAlphanumeric attrValue = value as AttributeValueEncryptedAlphanumeric;
                        if (attrValue == null)
                        {
                            throw new Exception("Error converting IAttributeValue to AttributeValueEncryptedAlphanumeric.");
                        }

                        if (!attrValue.IsBlank)
                        {
                            throw new Exception("Error attempting to delete EncryptedAlphanumeric Attribute value, value was found.");
                        }

                        if (attrValue.RelatedId == 0)
                        {
                            throw new Exception("Error attempting to delete EncryptedAlphanumeric Attribute value, related ID is 0.");
                        }

                        EncryptedAlphanumericDataAccess.Delete(wvObject.DataSourceName, attrValue.RelatedId);
                        attrValue.RelatedId = 0;
                        break;
                    }
            }
        }
        #endregion

        #region updateObjectName
        /// <summary>
        /// Recomputes the object name from the class's localized name pattern and, only when it
        /// changed, writes just the name column and drops any cached copy for cache-eligible
        /// classes. Returns true on a change, which manipulateObjectData treats as a reason to
        /// queue the whole object for full text.
        /// </summary>
        private bool updateObjectName(IObject wvObject)
        {
            string objName = GenerateObjectName(wvObject);

            if (objName != wvObject.Name)
            {
                wvObject.Name = objName;
                string[] columns = { rmobject.Columns.RMOBJECTNAME };
                // Only the RMOBJECTNAME column is written; other columns of the object table are
                // left as they are.
                _dataAccessFacade.ObjectDataAccess.UpdateObjectTableOnly(wvObject.Session.DataSourceName, wvObject, columns);

                // If the class flags indicate that this object could be brought into cache due
                // to solution usage, it needs to be checked to see if it has been put into objectcache
                // due to a scripting operation loading it.  As noted below, there is no way to easily
                // determine if it is in the cache currently, but if our class is flagged for it
                // we need to check so we can avoid stale cache objects.
                if (wvObject.Class.Flags.HasFlag(ClassFlags.GetObjectCacheable))
                {
                    // This sort of processing is really only applicable in the default case use scenario (big legacy apps)
                    // Currently there is no way to just "test" that an object is in the cache without attempting to get it,
                    // Hence the API usage aginst enterprise scripting (solution-based) provides no legacy type cache
                    // at all in its model.
                    // Other forms of "stale" cache objects are present in all these (solutions or not) models due to different timeframes for update
                    // of class info (affected by attribute updates only).  In particular, this affects Class Tracked objects, party business logic,
                    // found set active status etc. 
                    if (_objectCacheService.TryRemoveObject(wvObject.Session, wvObject.ClassID, wvObject.ID))
                    {
                        ErrorViewerWriter.Write(-1, "Object #" + wvObject.ID.ToString() + " removed from cache(updateObjectName) at " + DateTime.Now.ToString("mm:ss.fff"), LogLevel.Error);
                    }
                }

                return true;
            }
            return false;
        }

        private string GenerateObjectName(IObject wvObject)
        {
            // Resolves ObjectNamePatternLocalized against the object's current values through
            // WorkViewUtility.
            return WorkViewUtility.ResolveStringValue(wvObject, wvObject.Class.ObjectNamePatternLocalized, true);
        }
        #endregion

        /// <summary>
        /// Builds an active object with the given id and values through the object factory without
        /// storing anything; the creator is the session user and the created date is the local
        /// clock.
        /// </summary>
        public IObject CreateInMemoryObject(Meldanix.ISession session, long classId, long objectId, IAttributeValueList attributeValues)
        {
            string createdBy = session.User.Name;
            DateTime createdDate = DateTime.Now;

            IObjectInstance instanceData = this.ObjectFactory.CreateObjectInstance(session, objectId, 0, 0, createdBy,
                createdDate, ObjectStatus.Active, attributeValues);

            return this.ObjectFactory.CreateObject(session, objectId, "", 0, classId, createdBy, createdDate, 0, 0,
                ObjectStatus.Active, instanceData);
        }

        /// <summary>
        /// Pass-through to the object factory with every field supplied by the caller; nothing is
        /// stored.
        /// </summary>
        public IObject Initialize(Meldanix.ISession session, long objectId, string objectName, long parentObjId, long classId, string createdBy, DateTime createdDate, long writeStatus, long statusID, ObjectStatus activeStatus, IObjectInstance instanceData)
        {
            return this.ObjectFactory.CreateObject(session, objectId, objectName, parentObjId, classId, createdBy, createdDate,
                writeStatus, statusID, activeStatus, instanceData);
        }

        /// <summary>
        /// With a filter association, counts the rows of a filter query built from it and the
        /// document id; without one, asks the object-document table for a count. The answer in both
        /// cases is count &gt; 0, and an association of any other type throws.
        /// </summary>
        public bool ObjectsExists(Meldanix.ISession session, Meldanix.IDocument document, IDocTypeAssociation filterDTA)
        {
            bool exist = false;
            if (filterDTA != null)
            {
                if (filterDTA.Type != AssociationType.FilterAssociation)
                {
                    throw new Exception("DocTypeAssoction is not a FilterAssociation type");
                }

                CreateDocTypeAssocFilterQueryProps props = new CreateDocTypeAssocFilterQueryProps(session, filterDTA, document.ID);
                exist = _filterQueryService.CreateFilterQuery(props).ExecuteForCount() > 0;
            }
            else
            {
                exist = ObjectDocumentDataAccess.GetDocumentCount(session.DataSourceName, document.ID, true) > 0;
            }

            return exist;
        }

        /// <summary>
        /// Same two paths as ObjectsExists, but returns the matching object ids, or the document's
        /// object references when no filter is given.
        /// </summary>
        public long[] GetObjectsForDocument(Meldanix.ISession session, Meldanix.IDocument document, IDocTypeAssociation filterDTA)
        {
            IList<long> results = null;

            if (filterDTA != null)
            {
                if(filterDTA.Type != AssociationType.FilterAssociation)
                {
                    throw new Exception("DocTypeAssoction is not a FilterAssociation type");
                }

                CreateDocTypeAssocFilterQueryProps props = new CreateDocTypeAssocFilterQueryProps(session, filterDTA, document.ID);
                results = _filterQueryService.CreateFilterQuery(props).Execute().ToIDList();
            }
            else
            {
                results = ObjectDocumentDataAccess.GetDocumentReferences(session.DataSourceName, document.ID, true);
            }

            return results.ToArray();
        }

        /// <summary>
        /// Two lookups: the class id from the object table, then the class itself; a class that
        /// cannot be resolved is reported as the object not existing.
        /// </summary>
        public IClass GetClassForObjectId(Meldanix.ISession session, long objectId)
        {
            long classId = ObjectDataAccess.GetClassIdForObjectId(session.DataSourceName, objectId);
            IClass wvClass = ClassProvider.FromID(session, classId);

            if (wvClass == null)
            {
                throw new InvalidObjectException(_strings.GetString("STR_RC_WV_OBJECTDOESNOTEXIST", objectId));
            }

            return wvClass;
        }

        /// <summary>
        /// Finds one object whose column equals value, executing the query with a limit of 1;
        /// returns null when nothing matches. Which object comes first when several match depends
        /// on the query's own ordering.
        /// </summary>
        public IObject GetObjectFromSimpleConstraint(Meldanix.ISession session, IClass wvClass, string columnName, string value)
        {
            IFilterQuery query = _filterQueryService.CreateFilterQuery(new CreateClassFilterQueryProps(session, wvClass));
            query.AddConstraint(new FilterQueryConstraintProps(columnName, wvOperator.Equal, value));

            IViewData vd = query.Execute(1).GetNextViewData();

            if (vd == null)
            {
                return null;
            }

            return vd.GetObject();
        }

        /// <summary>
        /// Sets or clears the session runtime variable named by AutoExtendSupressionGUID. Off
        /// removes the variable rather than storing false.
        /// </summary>
        public void SuppressAutoExtensionOfExternals(Meldanix.ISession session, bool On)
        {
            ISessionStateService service = _dataObjectHelperPrivate.ServiceAccess.SessionStateService;

            if (On)
            {
              service.SetRuntimeVariable(session, AutoExtendSupressionGUID, true);
            }
            else
            {
                service.RemoveRuntimeVariable(session, AutoExtendSupressionGUID);
            }
        }

        #endregion
        /// <summary>
        /// Default options for creating from a document: notifications, history, activation and
        /// full-text checking, plus workflow security when fromWorkflow is true; no extra values
        /// are passed.
        /// </summary>
        public IObject CreateObjectFromDocument(Meldanix.ISession session, IDocTypeAssociation dta, long documentId, bool fromWorkflow = false)
        {
            var options = StoreObjectOptions.SendNotifications
                          | StoreObjectOptions.SaveHistoryChanges
                          | StoreObjectOptions.Activate
                          | StoreObjectOptions.CheckFullTextIndex;
            if (fromWorkflow)
            {
                options |= StoreObjectOptions.CreateWithWorkflowSecurity;
            }
            return CreateObjectFromDocument(session, dta, documentId, null, options);
        }

        /// <summary>
        /// Creates objects from a document's keywords through a class association. Each pass
        /// creates an empty inactive object, turns the resolved keywords into attribute values
        /// through their data addresses, appends any caller values and stores them with
        /// UpdateObject; the pass count depends on the association flags. Returns the object of the
        /// last pass, or null when no pass runs.
        /// </summary>
        public IObject CreateObjectFromDocument(Meldanix.ISession session, IDocTypeAssociation dta, long documentId, AttributeValueList additionalValues, StoreObjectOptions options)
        {
            ISessionDiagnosticsHelper diagnosticsHelper = _dataObjectHelperPrivate.GetLoggingHelper(session, SessionLoggingType.CREATE_OBJECT);
            diagnosticsHelper.WriteToLog(1, () => string.Format("Creating object from DTA {0} (#{1}), DocumentID: {2}", dta.Name, dta.ID, documentId));

            // Only class associations can create objects; KeyID of such an association is the
            // class id.
            if (dta.Type != AssociationType.ClassAssociation)
            {
                throw diagnosticsHelper.LogException(new Exception("CreateObject does not support any AssociationTypes except Class."));
            }

            // The key map must exist, since it decides which document keywords resolve to which
            // attribute addresses.
            IAttributeKeyTypeMap map = _dataObjectHelperPrivate.ProviderAccess.AttributeKeyTypeMapProvider.FromID(session.DataSourceName, dta.KeyMapID);
            if (map == null)
            {
                throw diagnosticsHelper.LogException(new Exception("AttributeKeyTypeMap could not be found in globals."));
            }

            IDocument document = DocumentProvider.GetDocument(session, documentId);

            //save the original doc type-id
            long originalDocTypeId = dta.DocTypeID;
            // These flags choose the pass mode: one pass per keyword record of a group, one pass
            // per value of a keyword type, or a single pass; the recursion flag is passed on to
            // keyword resolution.
            bool bInvokeKeyNum = (dta.Flags & DocTypeAssociationFlags.InvokeKeyTypeNumCheck) != 0;
            bool bInvokeWorkflow = (dta.Flags & DocTypeAssociationFlags.InvokeKeywordRecordCheck) != 0;
            bool bInvokeRecursion = (dta.Flags & DocTypeAssociationFlags.InvokeRecursiveCreateCheck) != 0;
            IClass wvClass = _providerAccess.ClassProvider.FromID(session.DataSourceName, dta.KeyID);

            // Setup which "pass" we're going to be running for Keyword Types if we're performing a KeywordType pass
            // First we must setup how many passes we're going to do and since we need to keep track of Strings and ULongs we have two lists
            // that are the same length
            // If we've got a keyword record specified, we need to use those instead of keytypes
            long keywordRecordID = (bInvokeWorkflow) ? dta.KeywordRecordTypeID : 0;
            // keyNum counts only when its flag is set, and a non-zero keywordRecordID takes
            // precedence over it in the branches below.
            long keyNum = (bInvokeKeyNum) ? dta.KeyTypeNum : 0;
            List<string> keytypeOverriddenValues = null;
            ICoreObjectList<IKeywordRecord> keywordRecordsMatchingGroupID = null;
            long totalPasses;
            bool singlePassComplete = false;

            // Record mode: one pass per keyword record in the group, so three matching records
            // create three objects, and none means no object at all.
            if (keywordRecordID != 0)
            {
                // We need the keyword records that match the passed in KeywordGroupID
                keywordRecordsMatchingGroupID = _dataObjectHelperPrivate.WorkViewUtility.GetKeywordRecordsForGroup(document.KeywordRecords, keywordRecordID);
                totalPasses = keywordRecordsMatchingGroupID.Count;

                // If we find no keyword records then we can skip the request entirely, just like the simple keyword case
                if (totalPasses == 0)
                {
                    singlePassComplete = true;
                }
            }
            else if (keyNum != 0)
            {
                // Get the keywords for the specified keynum and create a list out of them
                keytypeOverriddenValues = new List<string>();
                // Key-type mode collects the normalized value of every keyword of that type on the
                // document; each value becomes one pass.
                foreach (Keyword currentKeyword in document.GetKeywordsOfType(_dataObjectHelperPrivate.CoreProviderAccess.KeywordTypeProvider.GetKeywordType(session.DataSourceName, keyNum)))
                {
                    keytypeOverriddenValues.Add(Meldanix.WorkView.Core.WorkViewUtility.NormalizeKeywordValue(currentKeyword)); // WorkView hackery, we need to save the actual value of the keyword
                }
                // With no keywords of that type totalPasses is 0, yet the loop still runs once: i
                // becomes 1 after the first pass, which ends it.
                totalPasses = keytypeOverriddenValues.Count;
            }
            else
            {
                // No keywords passed in, so we just need to do a single pass
                totalPasses = 1;
            }

            IObject wvObject = null;

            // We'll setup our input options here for this pass of the creation
            StoreObjectOptions inputOptions = 0;
            // Only the workflow-security bit of the caller's options reaches the create step; the
            // full options are used for the later UpdateObject.
            if ((options & StoreObjectOptions.CreateWithWorkflowSecurity) != 0)
                inputOptions |= StoreObjectOptions.CreateWithWorkflowSecurity;

            // The document decides the superuser's effective institution for every pass; the
            // finally block restores it.
            long originalObjectInstitution = _institutionService.DetermineInstitutionFromItemContextIfSuperuser(session, wvClass, document);

            try
            {
                if (originalObjectInstitution != -1)
                {
                    _institutionService.SetEffectiveInstitutionForSuperUser(session, originalObjectInstitution);
                }

                // i advances inside the body only in record and key-type modes, and
                // singlePassComplete is what ends the loop.
                for (int i = 0; !singlePassComplete; )
                {
                    if (i > totalPasses)
                    {
                        break;
                    }

                    diagnosticsHelper.WriteToLog(2, () =>
                     string.Format("Creating an inactive object of class: {0} (#{1})", wvClass.Name, wvClass.ID));
                    // Creates an empty inactive object (no values, no Activate in inputOptions); a
                    // failed create throws ApplicationException carrying the result's message.
                    var result = CreateObject(session, wvClass, null, inputOptions);
                    if (result.Code != CreateObjectReturnCode.RC_OK)
                    {
                        throw new ApplicationException(result.ErrorMessage);
                    }

                    wvObject = result.GetObject(session);

                    ICoreObjectList<IKeyTypeKeywordValue> documentKeywords = null;

                    if (keywordRecordID != 0 && bInvokeWorkflow)
                    {
                        // Record mode resolves keywords against the i-th record and then advances
                        // i; after the last record the loop ends.
                        documentKeywords = map.ResolveDocumentKeywords(session, document, false, keywordRecordsMatchingGroupID[i++]);
                        if (i >= totalPasses)
                        {
                            singlePassComplete = true;
                        }
                    }
                    else
                    {
                        // The other modes resolve keywords from the whole document, honouring the
                        // recursion flag.
                        documentKeywords = map.ResolveDocumentKeywords(session, document, bInvokeRecursion, null);

                        if (keyNum != 0 && bInvokeKeyNum)
                        {
                            // If we've got multiple passes for a single KT, we need an override keyword
                            if (totalPasses > 1)
                            {
                                // Modify the keyword value directly
                                for (int j = 0; j < documentKeywords.Count; j++)
                                {
                                    if (documentKeywords[j].KeyTypeNum == keyNum)
                                    {
                                        // With several passes, the first resolved keyword of the
                                        // key type takes the i-th document value; values A and B
                                        // give A on pass 0 and B on pass 1.
                                        documentKeywords[j].Value = keytypeOverriddenValues[i];
                                        break;
                                    }
                                }
                            }
                            i++;

                            // Now turn off full keyword processing if we're done
                            if (i >= totalPasses)
                            {
                                singlePassComplete = true;
                            }
                        }
                        else
                        {
                            // No keytypes, no keyword records, and no loops.. we're done
                            singlePassComplete = true;
                        }
                    }


                    // We build the attribute value list that is desired by the assignment of keyword values
                    // We need the minimum overhead, so we use the appropriate methods to build the attribute values list,
                    // based upon if this is a related value or a straight attribute value
                    AttributeValueList wvAttributeValues = new AttributeValueList();

                    // Each resolved keyword's DataAddress names the target: either a bare
                    // attribute id, or fromId.toId, meaning that relation attribute fromId is set
                    // to the related-class object whose attribute toId equals the keyword value.
                    // Empty addresses are skipped.
                    foreach (IKeyTypeKeywordValue currentKTKeywordValue in documentKeywords)
                    {
                        string dataAddress = currentKTKeywordValue.DataAddress;

                        if (dataAddress.Length > 0)
                        {
                            object attrValue = null;
                            IAttribute attribute = null;

                            int npos = dataAddress.IndexOf('.');
                            // npos > 0 means a dotted address such as "12.34": 12 is the relation
                            // attribute on this class and 34 the attribute matched on the related
                            // class. A second dot throws.
                            if (npos > 0)
                            {
                                string attrIDFrom = dataAddress.Substring(0, npos);
                                dataAddress = dataAddress.Remove(0, npos + 1);
                                if (dataAddress.IndexOf('.') > 0)
                                {
                                    throw diagnosticsHelper.LogException(new Exception("Cannot create/link multiple nested related Objects."));
                                }

                                // Both parts must be numeric; Convert.ToInt64 throws
                                // FormatException for any other text.
                                long attrIDTo = Convert.ToInt64(dataAddress);
                                IAttribute attrTo = AttributeProvider.FromID(session.DataSourceName, attrIDTo);
                                if (attrTo == null)
                                {
                                    throw diagnosticsHelper.LogException(new Exception("Unable to retrieve attribute from ID."));
                                }

                                long attrIDFromValue = Convert.ToInt64(attrIDFrom);
                                attribute = AttributeProvider.FromID(session.DataSourceName, attrIDFromValue);

                                // empty value matches as NULL FK
                                if (!string.IsNullOrEmpty(currentKTKeywordValue.Value))
                                {
                                    // lookup for an object with the related attribute ID matching the search value
                                    long objId = ObjectDataAccess.GetObjectIdForDefaultRelationship(session, attribute.RelatedClassID, dataAddress, currentKTKeywordValue.Value);

                                    // A found id becomes the relation value; otherwise a related
                                    // object may be created from the same document below.
                                    if (objId != 0)
                                    {
                                        attrValue = objId;
                                        diagnosticsHelper.WriteToLog(3, () =>
                                            string.Format("Found related object via related address lookup - object ID {0}", objId));
                                    }
                                    else
                                    {
                                        // Only related classes that are not external get a new
                                        // object; for an external class the value stays null and
                                        // the attribute is skipped further down.
                                        if (!ClassProvider.FromID(session, attrTo.ClassID).IsExternal)
                                        {
                                            // A relation back to the class being created is only
                                            // logged, not followed, and its value stays empty.
                                            if (attrTo.ClassID == wvClass.ID)
                                            {
                                                // Recurrsive relationship found
                                                ErrorViewerWriter.Write(-1, "Unable to create this object because the document and KeyType Map configuration would cause an infinite loop", LogLevel.Error);
                                                diagnosticsHelper.WriteToLog(1, () => "Unable to create this object because the document and KeyType Map configuration would cause an infinite loop");
                                            }
                                            else
                                            {
                                                // Looks for an association with the same document
                                                // type whose class is the related class; the first
                                                // match creates the related object by a recursive
                                                // call with the same options, and that call follows
                                                // its own association's pass flags.
                                                foreach (IDocTypeAssociation indta in _dataObjectHelperPrivate.ProviderAccess.DocTypeAssociationProvider.GetDocTypeAssociations(session.DataSourceName).Where(d => d.DocTypeID == originalDocTypeId))
                                                {
                                                    if (indta.KeyID == attrTo.ClassID)
                                                    {
                                                        diagnosticsHelper.WriteToLog(3, () =>
                                                            string.Format("Creating related object via related address and document - DTA {0} (#{1}", indta.Name, indta.ID));
                                                        IObject relatedObject = CreateObjectFromDocument(session, indta, documentId, null, options);
                                                        attrValue = relatedObject.ID;
                                                        diagnosticsHelper.WriteToLog(3, () =>
                                                            string.Format("Created new related object: {0}", attrValue));
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                diagnosticsHelper.WriteToLog(4, () =>
                                 string.Format("Obtaining keyword value using simple path."));

                                // Simple path: the whole address is an attribute id and the
                                // keyword value is used as given.
                                long attrIDTo = Convert.ToInt64(dataAddress);
                                attribute = AttributeProvider.FromID(session.DataSourceName, attrIDTo);
                                attrValue = currentKTKeywordValue.Value;
                            }

                            // Null or empty values, including an unresolved relation, add nothing,
                            // so that attribute keeps whatever the create step gave it.
                            if (!string.IsNullOrEmpty(Convert.ToString(attrValue)))
                            {
                                diagnosticsHelper.WriteToLog(2, () =>
                                    string.Format("Setting value for attribute {0} (#{1}) to \"{2}\"", attribute.Name, attribute.ID, attrValue));

                                IAttributeValue attributeValue = AttributeValue.CreateAttributeValue(session, attribute, attrValue, null);
                                wvAttributeValues.Add(attributeValue);
                            }
                            else
                            {
                                diagnosticsHelper.WriteToLog(2, () =>
                                    string.Format("Skipping NULL value for attribute {0} (#{1})", attribute.Name, attribute.ID));

                            }
                        }
                    }

                    // Caller values are appended after the keyword values; no de-duplication
                    // happens, so both may name the same attribute.
                    if (additionalValues != null)
                    {
                        diagnosticsHelper.WriteToLog(3, () =>
                            string.Format("Adding additional values pass in via API ({0}))", additionalValues.Count));

                        wvAttributeValues.AddRange(additionalValues);
                    }

                    // This store writes the values and, with the default options, activates the
                    // object; a failure is logged and thrown, and the object created for this pass
                    // is not removed here.
                    IUpdateObjectResult updateResult = UpdateObject(session, wvObject.Class, wvObject, wvAttributeValues, options);

                    if (updateResult.Code != UpdateObjectReturnCode.RC_OK)
                    {
                        throw diagnosticsHelper.LogException(new ApplicationException(updateResult.ErrorMessage));
                    }

                    diagnosticsHelper.WriteToLog(2, () =>
                        string.Format("Created object #{0}", wvObject.ID));

                    // With the build-association flag, the document is attached to the object of
                    // every pass.
                    if ((dta.Flags & DocTypeAssociationFlags.InvokeBuildAssociationCheck) != 0)
                    {
                        diagnosticsHelper.WriteToLog(3, () =>
                            string.Format("Attaching doc #{0} to object #{1}", documentId, wvObject.ID));

                        IDocument attachDoc = DocumentProvider.GetDocument(session, documentId);
                        wvObject.AttachDocument(attachDoc, true); // Set "replaceOnUniqueType" to true --  RM Desktop always does this
                    }
                    // When the options lacked Activate the object stays inactive and goes into the
                    // session's inactive list.
                    if (wvObject != null)
                    {
                        if (wvObject.ActiveStatus == ObjectStatus.Inactive)
                        {
                            addInactiveObjectToSessionCache(session, wvObject);
                        }
                    }

                }
            }
            finally
            {
                if (originalObjectInstitution != -1)
                {
                    _institutionService.RemoveEffectiveInstitutionForSuperUser(session);
                }
            }

            // Only the last pass's object is returned; objects from earlier passes are stored but
            // not reported.
            return wvObject;
        }

        /// <summary>
        /// Updates active objects linked to a document from its keywords. Targets are the objects
        /// attached to the document for the association's class or, with a filter association, the
        /// objects its query returns, whose class must be able to extend the update class. Each
        /// target gets one value per resolved keyword and is stored with UpdateObject; the returned
        /// ids are every target passed to UpdateObject.
        /// </summary>
        public long[] UpdateAttributesFromDocument(Meldanix.ISession session, IDocTypeAssociation updateAssoc, IDocument document, IDocTypeAssociation filterDTA, StoreObjectOptions options)
        {
            ISessionDiagnosticsHelper diagnosticsHelper = _dataObjectHelperPrivate.GetLoggingHelper(session, SessionLoggingType.CREATE_OBJECT);

            diagnosticsHelper.WriteToLog(1, () => string.Format("Updating attributes from DTA {0} (#{1} - filter DTA: {2} (#{3})", updateAssoc.Name, updateAssoc.ID, filterDTA?.Name, filterDTA?.ID));

            if (updateAssoc.Type != AssociationType.ClassAssociation)
            {
                throw diagnosticsHelper.LogException(new Exception("The specified DocTypeAssociation is not a ClassAssociation - UpdateAttributesFromDocument not supported."));
            }

            Meldanix.WorkView.Providers.IAttributeProvider attributeProvider = _dataObjectHelperPrivate.ProviderAccess.AttributeProvider;
            long classId = updateAssoc.KeyID;

            CoreObjectList<IObject> objects = new CoreObjectList<IObject>();

            if (filterDTA == null)
            {
                // use doc type association to get the objects eligible to be updated
                ICoreObjectList<IObjectDocument> docs = _dataObjectHelperPrivate.ProviderAccess.ObjectDocumentProvider.GetDocuments(session.DataSourceName, document.ID, classId);
                Meldanix.WorkView.Providers.IObjectProvider objectProvider = _dataObjectHelperPrivate.ProviderAccess.ObjectProvider;

                foreach (IObjectDocument objectDoc in docs)
                {
                    // Every linked object is loaded, but only active ones are kept as targets.
                    IObject wvObject = objectProvider.GetObject(session, objectDoc.ObjectID, GetObjectFlags.FORCE_MAIN_DBTABLE);

                    if (wvObject.ActiveStatus == ObjectStatus.Active)
                    {
                        objects.Add(wvObject);
                    }
                }
            }
            else
            {
                // use the filter doc type association to get the objects elgibline to be updated
                IFilterQuery filterQuery = _dataObjectHelperPrivate.ServiceAccess.FilterQueryService.CreateFilterQuery(new CreateDocTypeAssocFilterQueryProps(session, filterDTA, document.ID));

                // Refuses filters whose class cannot extend the update class, before the query
                // runs.
                if (!filterQuery.Filter.Class.CanExtend(updateAssoc.KeyID))
                {
                    throw diagnosticsHelper.LogException(new Exception("Cannot update objects of a different class."));
                }

                IQueryResults results = filterQuery.Execute();
                IViewData vd = results.GetNextViewData();

                while (vd != null)
                {
                    IObject wvObject = vd.GetObject();
                    if (wvObject.ActiveStatus == ObjectStatus.Active)
                    {
                        objects.Add(wvObject);
                    }
                    vd = results.GetNextViewData();
                }
            }

            diagnosticsHelper.WriteToLog(2, () =>
                string.Format("Objects found to update: {0}", objects.Count));

            // Keywords are resolved once, with recursion off, and reused for every target object.
            ICoreObjectList<IKeyTypeKeywordValue> documentKeywords = _dataObjectHelperPrivate.ProviderAccess.
                AttributeKeyTypeMapProvider.FromID(session.DataSourceName, updateAssoc.KeyMapID).
                ResolveDocumentKeywords(session, document.ID, false, null);

            ICoreObjectList<IAttribute> targetAttributes = _providerAccess.ClassProvider.FromID(session.DataSourceName, classId).Attributes;
            List<long> updatedObjectIds = new List<long>();

            // now loop for each object and update each attribute based on document keywords
            foreach (IObject wvObject in objects)
            {
                AttributeValueList list = new AttributeValueList();

                foreach (IKeyTypeKeywordValue documentKeyword in documentKeywords)
                {
                    string matchAddressOrValue = documentKeyword.DataAddress;
                    // Dotted addresses such as "12.34" set attribute 12 to the related object
                    // whose attribute 34 equals the keyword value; an empty keyword sets attribute
                    // 12 to an empty value. A second dot throws with an example of the expected
                    // form.
                    if (matchAddressOrValue.Contains("."))
                    {
                        int npos = matchAddressOrValue.IndexOf('.');
                        string foreignKeyAttrId = matchAddressOrValue.Substring(0, npos);

                        matchAddressOrValue = matchAddressOrValue.Remove(0, npos + 1);
                        if (matchAddressOrValue.Contains("."))
                        {
                            StringBuilder unsupportedMultiLevelJoinError = new StringBuilder(144);
                            unsupportedMultiLevelJoinError.AppendFormat(
                                "The configured dotted address ('{0}') is invalid. The address must only be to a single " +
                                "level related Object. ", documentKeyword.DataAddress);
                            unsupportedMultiLevelJoinError.AppendFormat("(Example: 'Manager.Name' or 'AssignedRep.Name'");
                            throw diagnosticsHelper.LogException(new ApplicationException(unsupportedMultiLevelJoinError.ToString()));
                        }

                        IAttribute matchedAttribute = attributeProvider.FromID(session.DataSourceName, Convert.ToInt64(matchAddressOrValue));
                        IAttribute targetAttribute = attributeProvider.FromID(session.DataSourceName, Convert.ToInt64(foreignKeyAttrId));
                        if (string.IsNullOrEmpty(documentKeyword.Value))
                        {
                            list.Add(AttributeValue.CreateAttributeValue(session, targetAttribute, "", 0, null));
                        }
                        else
                        {
                            long objId = ObjectDataAccess.GetObjectIdForDefaultRelationship(session, matchedAttribute.ClassID, matchAddressOrValue, documentKeyword.Value);
                            list.Add(AttributeValue.CreateAttributeValue(session, targetAttribute, objId, null));
                        }

                    }
                    else
                    {
                        // Plain addresses are looked up only among the update class's own
                        // attributes.
                        long matchAttrId = Convert.ToInt64(documentKeyword.DataAddress);
                        IAttribute matchedAttribute = targetAttributes.Find(matchAttrId);
                        list.Add(AttributeValue.CreateAttributeValue(session, matchedAttribute, documentKeyword.Value, 0));
                    }
                }

                // Under workflow security each object is marked as originating from workflow
                // before its update.
                if ((options & StoreObjectOptions.CreateWithWorkflowSecurity) == StoreObjectOptions.CreateWithWorkflowSecurity)
                {
                    wvObject.OriginatesFromWorkflow = true;
                }

                // Guarded so the per-value log lambdas are created only at logging level 2 or
                // higher.
                if (diagnosticsHelper.LoggingLevel >= 2)
                {
                    foreach (IAttributeValue av in list)
                    {
                        diagnosticsHelper.WriteToLog(2, () => string.Format("Setting object #{3}'s value for attribute {0} (#{1}) to \"{2}\"", av.Attribute.Name, av.Attribute.ID, av.Value, wvObject.ID));
                    }
                }

                UpdateObject(session, wvObject.Class, wvObject, list, options);
                updatedObjectIds.Add(wvObject.ID);
            }

            return updatedObjectIds.ToArray();
        }

        public long GetObjectIdForDefaultRelationship(Meldanix.ISession session, long relatedClassID, string dataAddress, string value)
        {
            return ObjectDataAccess.GetObjectIdForDefaultRelationship(session, relatedClassID, dataAddress, value);
        }

        /// <summary>
        /// Adds the object to the session's inactive list, creating the list on first use, and
        /// writes it back under InactiveObjectsSessionKey. It also makes sure a session-disconnect
        /// event is registered through _legacyWorkView.
        /// </summary>
        private void addInactiveObjectToSessionCache(Meldanix.ISession session, IObject wvObject)
        {
            if(session == null)
                throw new ArgumentNullException("Session");

            List<IObject> wvList = getInactiveObjectForUsersSession(session);
            if(wvList == null)
            {
                wvList = new List<IObject>();
            }

            // The Contains test stops an entry equal to one already listed from being added twice.
            if(wvList.Contains(wvObject) == false)
                wvList.Add(wvObject);

            // The list is written back even when it was read from session state, so a list created
            // above is stored too.
            this.SessionStateService.AddItem(session, InactiveObjectsSessionKey, wvList, true);

            _legacyWorkView.Module_EnsureSessionDisconnectEventIsRegistered(session);
        }

        /// <summary>
        /// Removes the first entry with the given object id and writes the list back; with no list
        /// yet it stores an empty one. classID takes no part in the matching.
        /// </summary>
        private void removeInactiveObjectToSessionCache(Meldanix.ISession session, long classID, long objectID)
        {
            if (session == null)
                throw new ArgumentNullException("Session");

            List<IObject> wvList = getInactiveObjectForUsersSession(session);
            if (wvList == null)
            {
                wvList = new List<IObject>();
            }
            else
            {
                IObject wvObject = wvList.FirstOrDefault(obj => obj.ID == objectID);
                if(wvObject != null)
                    wvList.Remove(wvObject);
            }

            this.SessionStateService.AddItem(session, InactiveObjectsSessionKey, wvList, true);
        }

        /// <summary>
        /// Adds to the tracked list unless an object with the same id is already there; the list is
        /// changed in place and not written back with AddItem.
        /// </summary>
        public void AddObjectToSessionTracking(Meldanix.ISession session, IObject wvObject)
        {
            if (session == null)
                throw new ArgumentNullException("Session");

            List<IObject> wvList = getUserTrackedObjectsForSession(session);
            if (wvList.Any(o => o.ID == wvObject.ID) == false)
            {
                wvList.Add(wvObject);
            }
        }

        /// <summary>
        /// Removes the first tracked entry with that id; an id not in the list is ignored.
        /// </summary>
        public void RemoveObjectFromSessionTracking(Meldanix.ISession session, long objectID)
        {
            if (session == null)
                throw new ArgumentNullException("Session");

            List<IObject> wvList = getUserTrackedObjectsForSession(session);
            IObject wvObject = wvList.FirstOrDefault(obj => obj.ID == objectID);
            if (wvObject != null)
                wvList.Remove(wvObject);
        }

        /// <summary>
        /// Takes the session's inactive list out of session state, keeps those objects the data
        /// access still reports as inactive for this user, and removes each of them from its
        /// configured life cycles.
        /// </summary>
        public void CleanupInactiveWorkflowObjects(Meldanix.ISession session)
        {
            if (session == null)
                throw new ArgumentNullException("Session");

            IReadOnlyList<IObject> objects = new List<IObject>();
            objects = getInactiveObjectForUsersSessionAndRemoveFromSessionCache(session);

            if (objects != null && objects.Count > 0)
            {
                foreach (IObject wvObject in objects)
                {
                    this.WorkflowUtility.RemoveFromConfiguredLifeCycles(session, wvObject.Class.ID, wvObject.ID);
                }
            }
        }

        /// <summary>
        /// Returns null when the session has no inactive list yet; callers create one in that case.
        /// </summary>
        private List<IObject> getInactiveObjectForUsersSession(Meldanix.ISession session)
        {
            if (session == null)
                throw new ArgumentNullException("Session");

            if (SessionStateService.TryGetItem(session, InactiveObjectsSessionKey, out object value))
            {
                return (List<IObject>)value;
            }
            return null;
        }

      
        /// <summary>
        /// Sends the listed ids to GetAllInactiveObjectsForUser as a comma-separated string in
        /// batches, each flushed at the batch size or at the list's last entry, with its trailing
        /// comma removed. The session entry is then removed, so a second call finds nothing and
        /// returns an empty list.
        /// </summary>
        private IReadOnlyList<IObject> getInactiveObjectForUsersSessionAndRemoveFromSessionCache(Meldanix.ISession session)
        {
            if (session == null)
                throw new ArgumentNullException("Session");

            if (SessionStateService.TryGetItem(session, InactiveObjectsSessionKey, out object value))
            {
                var wvResultObjects = (List<IObject>)value;
                long iCount = 0;

                StringBuilder objectIds = new StringBuilder();
                List<IObject> objectsToRemove = new List<IObject>();

                foreach(IObject o in wvResultObjects)
                {
                    objectIds.AppendFormat("{0},", o.ID);
                    iCount++;

                    // Execute query if its the last result set or if we've hit 500 objectIds (database limit)
                    if (iCount > 500 || o == wvResultObjects.Last())
                    {
                        // Remove the trailing comma
                        objectIds.Remove(objectIds.Length - 1, 1);

                        // Only objects the data access returns for the session user are kept for
                        // cleanup.
                        objectsToRemove.AddRange(ObjectDataAccess.GetAllInactiveObjectsForUser(session, session.User.Name, objectIds.ToString(), false, DateTime.Now));
                        objectIds.Clear();
                        iCount = 0;
                    }
                }

                this.SessionStateService.RemoveItem(session, InactiveObjectsSessionKey, true);

                return objectsToRemove;
            }
            return new List<IObject>();
        }

        /// <summary>
        /// Creates and stores an empty list on first access, so callers always receive a list.
        /// </summary>
        private List<IObject> getUserTrackedObjectsForSession(Meldanix.ISession session)
        {
            if (session == null)
                throw new ArgumentNullException("Session");

            if (SessionStateService.TryGetItem(session, UserTrackedObjectsSessionKey, out object value))
            {
                return (List<IObject>)value;
            }
            else
            {
                List<IObject> wvList = new List<IObject>();

                this.SessionStateService.AddItem(session, UserTrackedObjectsSessionKey, wvList, true);

                return wvList;
            }
        }

        /// <summary>
        /// Walks an association address starting from an object. The address is an optional
        /// relation prefix followed by colon-separated association class specs; each step replaces
        /// the current objects with those reached through that association class and can add the
        /// reverse direction for same-class links. An empty list is returned as soon as a step
        /// finds nothing.
        /// </summary>
        public ICoreObjectList<IObject> GetAssociatedObjects(Meldanix.ISession session, IObject wvObject, string address)
        {
            IObject expandObject = wvObject;
            CoreObjectList<IObject> objects = new CoreObjectList<IObject>();

            string matchAttrPrefix = "";
            string[] associationParts = parseAssociationSpecIntoParts(address, ref matchAttrPrefix);

            // An address with no colon at all is rejected.
            if (associationParts == null)
            {
                throw _dataObjectHelperPrivate.GetLoggingHelper(session, SessionLoggingType.EXECUTE_EVENTS).LogException(new ApplicationException(
                       "The address (" + address + ") is invalid; it must contain an association Class prefixed with a colon (':')"));
            }

            // Text before the first colon names a relation on the start object; traversal begins
            // at the related object, and an empty list is returned when there is none.
            if (matchAttrPrefix.IsNotNullOrEmpty())
            {
                // If the first attribute address is dotted, then
                // they're trying to resolve an associated
                // object starting from a related Object
                expandObject = expandObject.GetRelatedObject(matchAttrPrefix);
                if (expandObject == null)
                {
                    return objects;
                }
            }

            objects.Add(expandObject);

            ICoreObjectList<IObject> parents = objects;

            foreach (string associationPart in associationParts)
            {
                string associationSpec = associationPart;

                if (!parents.HasItems())
                {
                    return parents;
                }

                bool twoWaySameClassMatchRequested = true;
                IAttribute matchSourceAttribute = null;
                IAttribute expandTargetAttribute = null;

                // The class and both attributes of a step are resolved from the class of the first
                // current object only.
                IClass candidateAssociationClass = parseAndResolveAssociationPart(session, parents[0].Class,
                    ref associationSpec, ref matchSourceAttribute, ref expandTargetAttribute, ref twoWaySameClassMatchRequested);

                // Objects reached from the current set through the association class, using the
                // two attributes just resolved.
                parents = ObjectDataAccess.GetAssociatedObjects(session, candidateAssociationClass,
                    expandTargetAttribute, matchSourceAttribute, parents);

                // Check to see if user specified a match requires pairing or
                // the same class is in use (Example: first level reports
                // directory listing -- record syntax
                if (matchSourceAttribute.RelatedClassID == expandTargetAttribute.RelatedClassID &&
                    twoWaySameClassMatchRequested == true)
                {
                    // For a link between objects of one class, the same lookup runs with the
                    // attributes swapped and new objects are merged in, so both sides of a pair
                    // are returned. Without a bracketed spec the two-way flag stays true; with
                    // brackets it needs a + after the closing bracket.
                    CoreObjectList<IObject> matchList = new CoreObjectList<IObject>(parents);
                    foreach (IObject wvMatchObject in ObjectDataAccess.GetAssociatedObjects(session,
                                candidateAssociationClass, matchSourceAttribute, expandTargetAttribute, parents))
                    {
                        if (matchList.Contains(wvMatchObject) == false)
                        {
                            matchList.Add(wvMatchObject);
                        }
                    }
                    parents = matchList;
                }
            }

            return parents;
        }

        #region parse Association Address

        /// <summary>
        /// Splits an address into an optional prefix and its association parts. Examples: ":A:B"
        /// gives no prefix and parts A and B; "Rel:A" gives prefix Rel and part A; "Rel" gives
        /// null. Split keeps empty entries, so "Rel:A::B" yields an empty part between A and B.
        /// </summary>
        private string[] parseAssociationSpecIntoParts(string address, ref string attributeNamePrefix)
        {
            if (address.StartsWith(":"))
            {
                address = address.Substring(1);
            }
            else
            {
                int pos = address.IndexOf(':');
                if (pos != -1)
                {
                    attributeNamePrefix = address.Remove(pos);
                    address = address.Substring(pos + 1);
                }
                else
                {
                    return null;
                }
            }

            return address.Split(':');
        }

        /// <summary>
        /// Parses an optional bracket suffix of the form Class[Match/Expand]. Example:
        /// "Dir[Parent/Child]+" sets the names Parent and Child, sets the two-way flag and leaves
        /// associationSpec as "Dir". Returns false when ] is missing or the brackets hold other
        /// than exactly one slash; with no [ it returns true and changes nothing.
        /// </summary>
        private bool parseAssociationPart(ref string associationSpec, ref string matchSourceAttributeName, ref string expandTargetAttributeName, ref bool twoWaySameClassMatchRequested)
        {
            string original = associationSpec;

            int bracketStart = original.IndexOf('[');
            if (bracketStart != -1)
            {
                int bracketEnd = original.IndexOf(']');
                if (bracketEnd == -1)
                {
                    return false;
                }

                // Only a + at or after the closing bracket counts; without it the two-way merge in
                // GetAssociatedObjects is off for that step.
                twoWaySameClassMatchRequested = (original.IndexOf('+', bracketEnd) != -1);

                string bracketedRelationship = original.Substring(bracketStart + 1, bracketEnd - bracketStart - 1);

                original = original.Substring(0, bracketStart);
                string[] relSpec = bracketedRelationship.Split('/');

                if (relSpec.Length != 2)
                {
                    return false;
                }

                matchSourceAttributeName = relSpec[0];
                expandTargetAttributeName = relSpec[1];

                associationSpec = original;
            }
            return true;
        }

        /// <summary>
        /// Resolves one address part into its association class and two relation attributes. The
        /// class is looked up by name in the session context and then in the source class's
        /// application. Bracketed names are looked up on the association class; otherwise the
        /// attributes are chosen by the classes they relate to. Throws when the spec, the class or
        /// either attribute cannot be resolved.
        /// </summary>
        private IClass parseAndResolveAssociationPart(Meldanix.ISession session, IClass sourceClass, ref string associationPart, ref IAttribute matchSourceAttribute, ref IAttribute expandTargetAttribute, ref bool twoWaySameClassMatchRequested)
        {
            string matchSourceAttributeName = "";
            string expandTargetAttributeName = "";
            string associationClassName = associationPart;

            // Parsing works on a copy, so associationPart keeps the full text used in the error
            // messages below.
            if (!parseAssociationPart(ref associationClassName, ref matchSourceAttributeName, ref expandTargetAttributeName, ref twoWaySameClassMatchRequested))
            {
                throw _dataObjectHelperPrivate.GetLoggingHelper(session, SessionLoggingType.EXECUTE_EVENTS).LogException(new ApplicationException(
                    "Advanced Association spec must be of the form :ClassName[AttrName/AttrName]"));
            }

            // Class name must not be dotted...
            IClass associationClass = _dataObjectHelperPrivate.WorkViewContext.GetClass(session, associationClassName);
            // The application's own class list is the second place the class name is searched.
            if (associationClass == null)
            {
                // HACK for ED-D; retry getting the class from the application
                // instead; as only the View Classes and the Awared Views are added to
                // the context during the session creation.
                IApplication application = _dataObjectHelperPrivate.WorkViewContext.GetApplication(session, sourceClass, false);
                if (application != null)
                {
                    associationClass = application.Classes.Find(associationClassName);
                }
            }

            if (associationClass == null)
            {
                throw _dataObjectHelperPrivate.GetLoggingHelper(session, SessionLoggingType.EXECUTE_EVENTS).LogException(new ApplicationException(
                    string.Format("Error resolving token; could not find Class: '{0}' in configured address '{1}' for Class: '{2}' ({3})", associationClassName, associationPart, sourceClass.Name, sourceClass.ID)));
            }

            // Check if the caller has explicitly specified which relationships
            // they're expecting to expand on...
            if (matchSourceAttributeName.IsNotNullOrEmpty())
            {
                matchSourceAttribute = associationClass.Attributes.Find(matchSourceAttributeName);
                expandTargetAttribute = associationClass.Attributes.Find(expandTargetAttributeName);
            }
            else
            {
                // If not, we expand from the source Class to the related Class,
                // and get the appopriate Attribute for each...
                long classIDNeeded = associationClass.GetAssociatedClassId(sourceClass.ID);
                long classIDExpand = associationClass.GetAssociatedClassId(classIDNeeded);
                // classIDNeeded is what GetAssociatedClassId returns for the source class and
                // classIDExpand what it returns for classIDNeeded. The first relation attribute
                // pointing at classIDExpand becomes the match attribute and the first pointing at
                // classIDNeeded the expand attribute; when both ids are equal, the first such
                // attribute is the match and the second the expand.
                foreach (IAttribute candidateAttribute in associationClass.Attributes)
                {
                    if (candidateAttribute.RelatedClassID > 0)
                    {
                        if (candidateAttribute.RelatedClassID == classIDExpand &&
                            matchSourceAttribute == null)
                        {
                            matchSourceAttribute = candidateAttribute;
                        }
                        else if (candidateAttribute.RelatedClassID == classIDNeeded &&
                                expandTargetAttribute == null)
                        {
                            expandTargetAttribute = candidateAttribute;
                        }
                    }
                }
            }

            if (matchSourceAttribute == null || expandTargetAttribute == null)
            {
                throw _dataObjectHelperPrivate.GetLoggingHelper(session, SessionLoggingType.EXECUTE_EVENTS).LogException(new ApplicationException(
                   "Unable to resolve the attributes required to find any/all associated Objects " +
                   string.Format("for Class: {0} ({1}) and dotted address: {2}. ", sourceClass.Name, sourceClass.ID, associationPart) +
                   "The error was encountered at Association Class: " + associationClass.Name));
            }

            return associationClass;
        }

        #endregion

        /// <summary>
        /// Ids of objects in the attribute's class whose attribute, addressed by its id as text,
        /// equals value; maxResults goes to the query unchanged.
        /// </summary>
        public List<long> GetObjectIDsByValue(Meldanix.ISession session, IAttribute attribute, string value, long maxResults = -1)
        {
            List<long> objectIds = new List<long>();

            foreach (IViewData viewData in getObjectsByValue(session, attribute.Class, attribute.ID.ToString(), value, maxResults))
            {
                objectIds.Add(viewData.ID);
            }

            return objectIds;
        }

        /// <summary>
        /// Same as the attribute overload, but the caller gives the class and the data address
        /// directly.
        /// </summary>
        public List<long> GetObjectIDsByValue(Meldanix.ISession session, IClass wvClass, string dataAddress, string value, long maxResults = -1)
        {
            List<long> objectIds = new List<long>();

            foreach (IViewData viewData in getObjectsByValue(session, wvClass, dataAddress, value, maxResults))
            {
                objectIds.Add(viewData.ID);
            }

            return objectIds;
        }

        /// <summary>
        /// Runs the query with a limit of 1; objectID is 0 and the result false when nothing
        /// matches.
        /// </summary>
        public bool TryGetFirstObjectIDByValue(Meldanix.ISession session, IClass wvClass, string dataAddress, string value,  out long objectID)
        {
            List<long> objectIds = GetObjectIDsByValue(session, wvClass, dataAddress, value, 1);

            if (objectIds.Count > 0)
            {
                objectID = objectIds[0];
                return true;
            }

            objectID = 0;
            return false;
        }

        /// <summary>
        /// Builds a filter instance for the class, wraps it in a ClassFilterQuery and adds a single
        /// equality constraint on dataAddress.
        /// </summary>
        private IQueryResults getObjectsByValue(Meldanix.ISession session, IClass wvClass, string dataAddress, string value, long maxResults = -1)
        {
            IFilter filter = _filterService.CreateFilterInstance(session.DataSourceName, wvClass.ID, true);
            ClassFilterQuery filterQuery = new ClassFilterQuery(_dataObjectHelperPrivate, new CreateFilterQueryProps(session, filter), _coreAbsStrings, _legacyWorkView);
            filterQuery.AddConstraint(new FilterQueryConstraintProps(dataAddress, wvOperator.Equal, value));

            return filterQuery.Execute(maxResults);
        }

        /// <summary>
        /// Runs every notification configured on the class for the object, in the class's order.
        /// </summary>
        private void executeNotifications(Meldanix.ISession session, IClass objClass, IObject obj)
        {
            foreach (INotification notification in objClass.Notifications)
            {
                _notificationService.Execute(session, notification, obj, false);
            }
        }

        /// <summary>
        /// Returns the messages of the validation triggers for the event; an empty or null string
        /// means none.
        /// </summary>
        private string processValidationAggregates(Meldanix.ISession session, IObject wvObject, ObjectEventType eventType)
        {
            IClassTriggerManager manager = _triggerFactory.CreateClassTriggerManager(session, wvObject);
        
            return manager.ProcessValidationTriggers(eventType);
        }

        /// <summary>
        /// Checks each of the object's base classes and then the class itself, and returns the
        /// localized message for the first class that reports a duplicate; empty when all values
        /// are unique.
        /// </summary>
        private string performUniqueAttributeCheck(Meldanix.ISession session, IClass objClass, IObject wvObject, IAttributeValueList attributeValues)
        {
            CoreObjectList<IClass> classes = new CoreObjectList<IClass>(wvObject.BaseClasses);
            classes.Add(objClass);

            foreach (IClass cls in classes)
            {
                Tuple<string, string> failedAttribute = performUniqueAttributeCheckForClass(session, wvObject, cls, attributeValues);
                if (failedAttribute != null)
                {
                    return _strings.GetString("STR_RC_UNIQUE_ATTRIBUTE", failedAttribute.Item1, failedAttribute.Item2);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// For one class, checks each non-blank value of an attribute belonging to that class whose
        /// index type is Unique and which WorkViewUtility reports as unique-indexable. The whole
        /// list is walked, so when several values fail, the last failing one is returned as (value,
        /// display name).
        /// </summary>
        private Tuple<string, string> performUniqueAttributeCheckForClass(Meldanix.ISession session, IObject wvObject, IClass cls, IAttributeValueList attributeValues)
        {
            Tuple<string, string> failedResult = null;

            foreach (IAttributeValue av in attributeValues)
            {
                IAttribute attr = av.Attribute;
                // is this attribute in the class we are attempting to validate?
                if (cls.GetAttributes(false).Find(attr.ID) != null)
                {
                    if (!av.IsBlank)
                    {
                        // Logic numbers Unique = 2, others (no, dup, dir) > 2
                        if ((attr.IndexType == ((long)AttributeIndexType.Unique)))
                        {
                            if (this.WorkViewUtility.IsUniqueIndexable(attr))
                            {
                                if (!valueIsUnique(session, cls, wvObject.ID, attr.Name, av.Value))
                                {
                                    failedResult = new Tuple<string, string>(av.Value, attr.DisplayName);
                                }
                            }
                        }
                    }
                }
            }

            return failedResult;
        }

        private bool valueIsUnique(Meldanix.ISession session, IClass cls, long id, string attributeName, string value)
        {
            return _objectFacade.ObjectDataAccessFactory.CreateObjectDataAccess(cls)
                .GetValueIsUnique(session, cls, id, attributeName, value);
        }

        /// <summary>
        /// Two checks. For a level-3 class and an institutional superuser, the values must match
        /// the object's institution. Then, for an object that is not inactive, any system-required
        /// attribute whose value differs from the current one, or has no current value, is refused
        /// unless the superuser case applied and the attribute id is 56.
        /// </summary>
        private string performInstitutionCheck(Meldanix.ISession session, IClass wvClass, IObject wvObject, IAttributeValueList attributeValues)
        {
            bool bIsSystemAttributeAllowedChange = false;

            if (_institutionService.IsInstitutionalLevel3(session.DataSourceName, wvClass) && _institutionService.IsInstitutionalSuperUser(session))
            {
                bIsSystemAttributeAllowedChange = true;
                Tuple<string, string> failedAttribute = _institutionService.PerformMatchingInstitutionAttributeCheck(wvObject, wvClass, attributeValues);
                if (failedAttribute != null)
                {
                    return _strings.GetString("STR_RC_MISMATCHINSTITUTION_ATTRIBUTE", failedAttribute.Item1, wvObject.Institution, failedAttribute.Item2);
                }
            }

            // check to see if user is updating or creating a system attribute that they are not allowed to change
            if (wvObject.ActiveStatus != ObjectStatus.Inactive)
            {                
                // Inactive objects skip this loop, and every object being created is still
                // inactive here, so creation can set system attributes.
                foreach(var val in attributeValues)
                {
                    var currentAttrValue = wvObject.GetAttributeValue(val.Attribute);
                    if (val.Attribute.IsSystemRequired)
                    {
                        if (currentAttrValue == null || val.Value != currentAttrValue.Value)
                        {
                            // only the institution attribute may be changed, and only by an institutional super user
                            if (!bIsSystemAttributeAllowedChange || val.Attribute.ID != 56)
                            {
                                // cannot UPDATE/CREATE a system attribute
                                return _strings.GetString("STR_RC_CANNOT_MODIFY_SYSTEM_ATTRIBUTE_VALUE", val.Attribute.Name);
                            }
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Applies the store options to the object's status. An inactive object becomes active only
        /// with Activate: the level-3 institution marker is created, the root-class row is
        /// activated, the object joins deferred life cycles and save notifications run. An active
        /// object keeps history, carries an institution change into its marker and name, and runs
        /// update notifications. A deleted object with Activate is restored. Returns true only in
        /// the first case.
        /// </summary>
        private bool activate(Meldanix.ISession session, IClass wvClass, IObject wvObject, StoreObjectOptions options)
        {
            IObjectInstanceDataAccess dataAccess = _objectFacade.ObjectDataAccessFactory.CreateObjectDataAccess(wvClass);

            bool executeEvents = (options & StoreObjectOptions.SendNotifications) == StoreObjectOptions.SendNotifications;
            bool saveChangeHistory = (options & StoreObjectOptions.SaveHistoryChanges) == StoreObjectOptions.SaveHistoryChanges;
            bool performFullTextUpdate = ((options & StoreObjectOptions.CheckFullTextIndex) != 0);
            bool activateObject = (options & StoreObjectOptions.Activate) == StoreObjectOptions.Activate;

            bool wasNew=false;
            switch (wvObject.ActiveStatus)
            {
                case ObjectStatus.Inactive:
                    {
                        if (activateObject)
                        {
                            // Get the top-most base class as that is where the instance data is
                            IClass baseClass = wvClass;
                            // Walks ExtendsClassID up to the root, so C extending B extending A
                            // gives A.
                            while (baseClass.ExtendsClassID > 0)
                            {
                                baseClass = _providerAccess.ClassProvider.GetClasses(session.DataSourceName).Find(baseClass.ExtendsClassID);
                            }

                            // need to update the relevant Institution named marker
                            if (_institutionService.IsInstitutionalLevel3(session, wvClass))
                            {
                                // -1 is passed as the institution value for the new marker.
                                dataAccess.CreateObjectInstitutionMarker(session, wvObject.ID, -1);                      
                            }

                            wvObject.ActiveStatus = ObjectStatus.Active;
                            dataAccess.Activate(session, baseClass, wvObject);

                            _workflowUtility.AddToConfiguredLifeCycles(session, wvObject.ClassID, wvObject.ID, GetLifeCycleMode.DeferredAdd, true);

                            if (executeEvents)
                            {
                                wvObject.ExecuteNotifications(EventLogType.SAVEOBJECT);
                            }
                            wasNew = true;
                        }
                    }
                    break;
                case ObjectStatus.Active:
                    {
                        if (saveChangeHistory)
                        {
                            wvObject.SaveChangeHistory();
                        }

                        if (_institutionService.IsInstitutionalLevel3(session, wvClass))
                        {
                            // An institution change among the recent changes moves the object to
                            // the new institution, updates its marker and re-resolves its name.
                            var institutionChange = wvObject.RecentChanges.FindInstitutionChange();
                            if (institutionChange != null)
                            {
                                wvObject.Institution = Convert.ToInt64(institutionChange.EndValue);
                                dataAccess.UpdateObjectInstitutionMarker(session, wvObject.ID, wvObject.Institution);

                                updateObjectName(wvObject);
                            }

                        }

                        if (executeEvents)
                        {
                            wvObject.ExecuteNotifications(EventLogType.UPDATEOBJECT);
                        }
                    }
                    break;
                case ObjectStatus.Deleted:
                    {
                        if (activateObject)
                        {
                            // Get the top-most base class as that is where the instance data is
                            IClass baseClass = wvClass;
                            while (baseClass.ExtendsClassID > 0)
                            {
                                baseClass = _providerAccess.ClassProvider.GetClasses(session.DataSourceName).Find(baseClass.ExtendsClassID);
                            }

                            wvObject.ActiveStatus = ObjectStatus.Active;
                            dataAccess.Activate(session, baseClass, wvObject);

                            if (saveChangeHistory)
                            {
                                wvObject.SaveChangeHistory();
                            }

                            if (executeEvents)
                            {
                                wvObject.ExecuteNotifications(EventLogType.UPDATEOBJECT);
                            }

                            if (performFullTextUpdate)
                            {
                                wvClass.QueueObjectForFullText(session, wvObject.ID);
                            }
                        }
                    }
                    break;
            }

            // Cleared on every path, so the old-value snapshot does not outlive the store.
            wvObject.OldAttributeValues = null;

            return wasNew;
        }

        /// <summary>
        /// Fires the workflow after-save event unless BypassEventsAndPreUpdateBehavior is set;
        /// newObject tells the event whether activation just happened.
        /// </summary>
        private void onAfterSave(Meldanix.ISession session, IObject wvObject, StoreObjectOptions options, bool newObject)
        {
            if ((options & StoreObjectOptions.BypassEventsAndPreUpdateBehavior) != StoreObjectOptions.BypassEventsAndPreUpdateBehavior)
            {
                _workflowUtility.ExecuteWorkflowEvent(session, ObjectType.WORKVIEWOBJECT, EventType.WORKVIEWON_AFTERSAVE, wvObject, newObject, null);
            }
        }

        /// <summary>
        /// Maps the event-log type to its object event type and runs the class triggers for it.
        /// </summary>
        private void ProcessClassTriggers(Meldanix.ISession session, IObject wvObject, EventLogType eventLogType)
        {
            ObjectEventType objectEventType = eventLogType.ToObjectEventType ();
            _triggerFactory.CreateClassTriggerManager(session, wvObject).ProcessClassTriggers(objectEventType);
        }

        /// <summary>
        /// Runs class triggers by the status passed in: Inactive fires save triggers, Active update
        /// triggers and Deleted delete triggers.
        /// </summary>
        private void processAggregates(Meldanix.ISession session, IObject wvObject, ObjectStatus status, IAttributeValueList previousValuesToUse)
        {
            switch (status)
            {
                case ObjectStatus.Inactive:
                    ProcessClassTriggers(session, wvObject, EventLogType.SAVEOBJECT);
                    break;

                case ObjectStatus.Active:
                    // A kludge to let the aggregates know the prior values
                    IAttributeValueList previousValues = wvObject.PreviousAttributeValues;

                    // Update triggers see the values captured before the store as
                    // OldAttributeValues, and the earlier list is put back afterwards.
                    wvObject.OldAttributeValues = previousValuesToUse;
                    ProcessClassTriggers(session, wvObject, EventLogType.UPDATEOBJECT);
                    wvObject.OldAttributeValues = previousValues;
                    
                    break;

                case ObjectStatus.Deleted:
                    ProcessClassTriggers(session, wvObject, EventLogType.DELETEOBJECT);
                    break;
            }
        }

        /// <summary>
        /// Writes one component class's share of an object. Persisted values belonging to this
        /// class, plus attributes with id up to 100 when the class extends nothing, are compared
        /// with the object's current values; changed ones are collected, and long-text kinds are
        /// written to their own tables first. New objects get an insert for the class, existing
        /// ones an update. The name is re-resolved and full text queued when needed.
        /// </summary>
        private void manipulateObjectData(Meldanix.ISession session, IObject wvObject, IAttributeValueList attributeValues, IClass componentClass, bool baseClass, StoreObjectOptions options)
        {
            // Data access is created for the object's own class, and the component class is passed
            // to each call.
            IObjectInstanceDataAccess dataAccess = _objectFacade.ObjectDataAccessFactory.CreateObjectDataAccess(wvObject.Class);

            // If we're changing up the order of processing we'll need to get all the attribute values the data access needs first
            // and send them all at once as a batch
            AttributeValueList toBeUpdatedValues = new AttributeValueList();
            List<long> targetsFullTextUpdated = new List<long>();

            // Let's only do this if we're doing full text update
            bool fullTextUpdate = (options & StoreObjectOptions.CheckFullTextIndex) != 0 &&
                                   componentClass.IsFullTextIndexed;

            // If this isn't a block of attributes for a component class, but a block of attributes
            // for a Class which is a base Class, at some level then process the Attributes
            bool processBaseClass = ((componentClass.ExtendsClassID == 0));

            // Get new values for attributes that have changed...
            foreach (IAttributeValue attributeValue in attributeValues)
            {
                IAttribute attribute = attributeValue.Attribute;
                if (attribute.IsPersisted)
                {
                    // Example: for a component extending nothing, attribute 5 of any class
                    // qualifies; for an extending component, only attributes whose ClassID is that
                    // component's ID.
                    if ((attribute.ClassID == componentClass.ID) || ((attribute.ID <= 100) && (processBaseClass)))
                    {
                        long attributeId = attribute.ID;
                        string alias = attribute.Alias;

                        // Do a few special checks for things that gotta go into a different
                        // table other than our grid table... we do this scan here 
                        // because the attributes can come in in any random order...
                        switch (attribute.Type)
                        {
                            case AttributeType.Text:
                                {
                                    // New objects always insert a side record, even for a blank
                                    // value.
                                    if (wvObject.IsNewObject)
                                    {
                                        insertText_Memo(wvObject, attributeValue);
                                    }
                                    else
                                    {
                                        AttributeValueText oldAttrValue = wvObject.OldAttributeValues.FindBy(alias) as AttributeValueText;

                                        // For existing objects: old value non-blank and changed
                                        // reuses the old RelatedId, then deletes if the new value
                                        // is blank or updates otherwise; old value blank or
                                        // missing inserts only when the new value is non-blank; an
                                        // unchanged value does nothing.
                                        if (oldAttrValue != null && !oldAttrValue.IsBlank)
                                        {
                                            if (oldAttrValue.Value != attributeValue.Value)
                                            {
                                                (attributeValue as AttributeValueText).RelatedId = oldAttrValue.RelatedId;

                                                if (attributeValue.IsBlank)
                                                {
                                                    deleteText_Memo(wvObject, attributeValue);
                                                }
                                                else
                                                {
                                                    updateText_Memo(wvObject, attributeValue);
                                                }
                                            }
                                        }
                                        else if (!attributeValue.IsBlank)
                                        {
                                            insertText_Memo(wvObject, attributeValue);
                                        }
                                    }
                                }
                                break;

                            case AttributeType.LongAlphanumeric:
                                {
                                    // Only declared lengths above 256 use a side record; shorter
                                    // long alphanumerics are handled like any other value by the
                                    // comparison below.
                                    if (attribute.DataLen > 256)
                                    {
                                        if (wvObject.IsNewObject)
                                        {
                                            insertText_Memo(wvObject, attributeValue);
                                        }
                                        else
                                        {
                                            AttributeValueLongAlphanumeric oldAttrValue = wvObject.OldAttributeValues.FindBy(alias) as AttributeValueLongAlphanumeric;

                                            if (oldAttrValue != null && !oldAttrValue.IsBlank)
                                            {
                                                if (oldAttrValue.Value != attributeValue.Value)
                                                {
                                                    (attributeValue as AttributeValueLongAlphanumeric).RelatedId = oldAttrValue.RelatedId;

                                                    if (attributeValue.IsBlank)
                                                    {
                                                        deleteText_Memo(wvObject, attributeValue);
                                                    }
                                                    else
                                                    {
                                                        updateText_Memo(wvObject, attributeValue);
                                                    }
                                                }
                                            }
                                            else if (!attributeValue.IsBlank)
                                            {
                                                insertText_Memo(wvObject, attributeValue);
                                            }
                                        }
                                    }
                                }
                                break;
                            case AttributeType.FormattedText:
                                {
                                    if (wvObject.IsNewObject)
                                    {
                                        insertText_Memo(wvObject, attributeValue);
                                    }
                                    else
                                    {
                                        AttributeValueFormattedText oldAttrValue = wvObject.OldAttributeValues.FindBy(alias) as AttributeValueFormattedText;

                                        if (oldAttrValue != null && !oldAttrValue.IsBlank)
                                        {
                                            if (oldAttrValue.Value != attributeValue.Value)
                                            {
                                                (attributeValue as AttributeValueFormattedText).RelatedId = oldAttrValue.RelatedId;

                                                if (attributeValue.IsBlank)
                                                {
                                                    deleteText_Memo(wvObject, attributeValue);
                                                }
                                                else
                                                {
                                                    updateText_Memo(wvObject, attributeValue);
                                                }
                                            }
                                        }
                                        else if (!attributeValue.IsBlank)
                                        {
                                            insertText_Memo(wvObject, attributeValue);
                                        }
                                    }
                                }
                                break;
                            case AttributeType.EncryptedAlphanumeric:
                                {
                                    if (wvObject.IsNewObject)
                                    {
                                        insertText_Memo(wvObject, attributeValue);
                                    }
                                    else
                                    {
                                        AttributeValueEncryptedAlphanumeric oldAttrValue = 
                                            wvObject.OldAttributeValues.FindBy(alias) as AttributeValueEncryptedAlphanumeric;

                                        if (oldAttrValue != null && !oldAttrValue.IsBlank)
                                        {
                                            if (oldAttrValue.Value != attributeValue.Value)
                                            {
                                                (attributeValue as AttributeValueEncryptedAlphanumeric).RelatedId = oldAttrValue.RelatedId;

                                                if (attributeValue.IsBlank)
                                                {
                                                    deleteText_Memo(wvObject, attributeValue);
                                                }
                                                else
                                                {
                                                    updateText_Memo(wvObject, attributeValue);
                                                }
                                            }
                                        }
                                        else if (!attributeValue.IsBlank)
                                        {
                                            insertText_Memo(wvObject, attributeValue);
                                        }
                                    }
                                }
                                break;
                        }

                        // Now check to see if the Attribute in the new set has a
                        // different value from the earlier set, if so... we update
                        IAttributeValue currAttribValue = wvObject.AttributeValues.FindBy(alias);

                        // A root-row attribute missing from the object's list is fetched from the
                        // object, and a clone of it is added to OldAttributeValues before
                        // comparing.
                        if ((currAttribValue == null) && ((attribute.ID <= 100) && (processBaseClass)))
                        {
                            currAttribValue = wvObject.GetAttributeValue(attribute.ID);
                            wvObject.OldAttributeValues.Add(currAttribValue.Clone() as IAttributeValue);
                        }

                        // No current value: a non-blank input is added to the object and queued
                        // for the write; a blank input is ignored.
                        if (currAttribValue == null)
                        {
                            if (!attributeValue.IsBlank)
                            {
                                // No pre-existing attribute value, update/force the value...
                                currAttribValue = attributeValue;

                                // Note that old attribute values are not kept... RM 4.41

                                toBeUpdatedValues.Add(attributeValue);

                                wvObject.AttributeValues.Add(attributeValue);

                                // Track we changed a full-text attribute
                                if (fullTextUpdate)
                                {
                                    targetsFullTextUpdated.Add(attributeId);
                                }
                            }
                        }
                        else
                        {
                            // CompareTo returning 0 means unchanged; new objects write every value
                            // regardless, so defaults are inserted too.
                            bool isSame = (currAttribValue.CompareTo(attributeValue) == 0);

                            if (wvObject.IsNewObject || !isSame)
                            {
                                // The current value is changed in place, and the input is also
                                // added to the object's list.
                                currAttribValue.Value = attributeValue.Value;
                                toBeUpdatedValues.Add(attributeValue);

                                wvObject.AttributeValues.Add(attributeValue);


                                // Track we changed a full-text attribute
                                if (fullTextUpdate)
                                {
                                    targetsFullTextUpdated.Add(attributeId);
                                }
                            }
                        }
                    }
                }
            }

            // New object...
            if (wvObject.IsNewObject)
            {
                // Insert runs once per component; IsNewObject stays true until the last component
                // in the list is inserted, so each component gets its insert.
                dataAccess.InsertObject(session, componentClass, wvObject);
                if (baseClass)
                {
                    wvObject.IsNewObject = false;
                }
            }
            else // Object to be updated...
            {
                // The RM Client updates its ObjectInstanceData, even when nothing
                // but the geoposition of a document changes, [i.e., before we broke
                // the relationship between the changed attributes and the
                // object's revision date] so we were erroring out with a change
                // count of zero... we just always add an update query for the
                // base Class, since change counts are physically unimportant, and
                // what we want is to only update the full-text
                // index, not the object, when necessary...
                if (baseClass)
                {
                    // On the last component's pass the revision user and local time are stamped
                    // before the update.
                    wvObject.InstanceData.RevisionBy = session.User.Name;
                    wvObject.InstanceData.RevisionDate = DateTime.Now;
                }

                dataAccess.UpdateObject(session, componentClass, wvObject, toBeUpdatedValues);
            }

            // Runs on every component pass; a changed name returns true and forces full-text
            // queuing of the whole object.
            bool fullTextQueued = updateObjectName(wvObject);

            // All attributes done... now for full-text indexing, if needed
            // and withiin the same scope as the updating
            if (fullTextQueued || targetsFullTextUpdated.Count > 0)
            {
                // Null asks for the whole object when the name changed; otherwise only the ids of
                // changed full-text attributes are passed.
                componentClass.QueueObjectForFullText(session, wvObject.ID, fullTextQueued ? null : targetsFullTextUpdated);
            }
        }

        /// <summary>
        /// Only logs: a note for each calculated (transient) attribute in the input and for each
        /// aggregate-target attribute unless aggregate values were allowed. Each helper is created
        /// at most once per call, on first need.
        /// </summary>
        private void transientsAndAggregatesLogging(Meldanix.ISession session,
                                                    IClass wvClass,
                                                    IAttributeValueList attributeValues,
                                                    bool allowSettingAggregateValues)
        {
            ISessionDiagnosticsHelper transientHelper = null;
            ISessionDiagnosticsHelper targetHelper = null;

            foreach (IAttributeValue val in attributeValues)
            {
                if (val.Attribute.IsTransient)
                {
                    if (transientHelper == null)
                    {
                        transientHelper = _legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.SET_TRANSIENT);
                    }
                    transientHelper.WriteToLog(1,
                         () => string.Format("NOTE: Calculated attribute set via API: its value may be overwritten by event execution. Class: {0},  Attribute: {1}", wvClass.Name, val.Attribute.Name));
                }
                else if (val.Attribute.IsAggregateTarget && !allowSettingAggregateValues)
                {
                    if (targetHelper == null)
                    {
                        targetHelper = _legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.UPDATE_AGGREGATE_TARGET);
                    }

                    targetHelper.WriteToLog(1,
                        () => string.Format("NOTE: Class trigger target attribute set via API: its value may be overwritten by event execution. Class: {0},  Attribute: {1}", wvClass.Name, val.Attribute.Name));
                    // This behavior is 'ok' now for attributes of updating trigger target attribute
                }
            }
        }

        /// <summary>
        /// Deletes the object and then drops any cached copy of it, whatever the result.
        /// </summary>
        public IDeleteObjectResult DeleteObject(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, long objectId, Meldanix.WorkView.SecurityContext securityContext = SecurityContext.None)
        {
            IDeleteObjectResult deleteObjectResult = deleteObject(session, wvClass, objectId, securityContext);

            _objectCacheService.TryRemoveObject(session, wvClass.ID, objectId);

            return deleteObjectResult;
        }

        /// <summary>
        /// Delete pipeline with early returns: the class type must allow deletes, the object must
        /// exist, the user needs Delete rights, outside workflow the work item must not be locked,
        /// and validation triggers, the before-delete script and any on-delete workflow event may
        /// each refuse. Then the row, favorites and recent views go, the event is logged,
        /// notifications and delete triggers run, dependents are deleted, full text is queued and
        /// life cycles are updated.
        /// </summary>
        private IDeleteObjectResult deleteObject(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, long id, Meldanix.WorkView.SecurityContext securityContext)
        {
            IObjectInstanceDataAccess dataAccess = _objectFacade.ObjectDataAccessFactory.CreateObjectDataAccess(wvClass);

            if (!dataAccess.CanDeleteObjectType())
            {
                string msg = string.Format("Unable to delete {0} objects. Class type = {1}", wvClass.Name, wvClass.ClassType);
                ErrorViewerWriter.Write(0, msg, LogLevel.Error);

                return new DeleteObjectResult(id, wvClass, DeleteObjectReturnCode.ErrorCannotDeleteClassType, _strings.GetString("STR_RC_WV_CANNOT_DELETE_CLASS_TYPE_OBJECTS", wvClass.DisplayNameLocalized));
            }

            IObject wvObject = dataAccess.GetObject(session, id, GetObjectFlags.FORCE_MAIN_DBTABLE);

            if (wvObject == null)
            {
                throw new InvalidObjectException(_strings.GetString("STR_RC_WV_OBJECTDOESNOTEXIST", id));
            }

            if (!Meldanix.WorkView.AccessRightUtility.HasAccessRight(
                _securityResolverFactory.CreateSecurityResolver(session.DataSourceName, securityContext)
                    .GetAccessRights(session, wvClass, wvObject), AccessRight.Delete))
            {
                ErrorViewerWriter.Write(new InsufficientRightsException(
                        "The current User ({0} - {1}) does not have rights to 'Delete' objects of Class: {2}."
                            .Args(session.User.Name, session.User.ID, wvClass.Name)),
                    level: LogLevel.Error);

                return new DeleteObjectResult(id, wvClass, DeleteObjectReturnCode.ErrorInsufficientRights, _strings.GetString("STR_RC_USERNORIGHTSOPERATION"));
            }

            // Deletes under the workflow security context skip the lock check.
            if (securityContext != SecurityContext.WorkflowProcess)
            {
                IWorkViewWorkItem workViewWorkItem = _workViewWorkItemFactory.CreateWorkViewWorkItem(session, wvClass.ID, id);
                if (workViewWorkItem != null)
                {
                    IWorkflowLockService workflowLockService = _dataObjectHelperPrivate.WorkflowProviderAccess.WorkflowLockService;
                    if (workflowLockService != null && workflowLockService.IsLocked(session, workViewWorkItem))
                    {
                        string msg = _strings.GetString("STR_RC_WV_NOT_DELETED_LOCKED_OBJECT");
                        ErrorViewerWriter.Write(0, msg, LogLevel.Error);
                        return new DeleteObjectResult(id, wvClass, DeleteObjectReturnCode.ErrorLockedObject, msg);
                    }
                }
            }

            // An empty value list is passed, so the triggers see the object as it is.
            string errCode = checkForTriggerValidations(session, wvObject.Class, wvObject, new AttributeValueList(), ObjectEventType.WORKVIEWON_VALIDATE_DELETE);
            if (errCode.IsNotNullOrEmpty())
            {
                return new DeleteObjectResult(id, wvClass, DeleteObjectReturnCode.ErrorTriggerValidations, errCode);
            }

            IDeleteObjectResult unityResult = _unityScriptService.ExecuteOnBeforeDeleteObject(session, wvClass, wvObject);

            // Any code but Success, such as a script cancel, is returned and stops the delete.
            if (unityResult.Code != DeleteObjectReturnCode.Success)
            {
                return unityResult;
            }

            string message = string.Empty;
            // The workflow event runs only when one is configured for the class, and any message
            // it returns cancels the delete.
            if (_workflowUtility.IsThereWFEventForItem(session, ObjectType.WORKVIEWOBJECT, EventType.WORKVIEWON_DELETE, wvClass.ID))
            {
                message = _workflowUtility.ExecuteWorkflowEventForResults(session, ObjectType.WORKVIEWOBJECT, EventType.WORKVIEWON_DELETE, wvObject, false);
                if (message.IsNotNullOrEmpty())
                {
                    return new DeleteObjectResult(id, wvClass, DeleteObjectReturnCode.ErrorFromWorkflow, message);
                }
            }

            // From here on the delete has happened; later steps can only add a warning code.
            dataAccess.DeleteObject(session, id);

            // EventLog, notification...
            _eventLogService.StoreEventLogEntry(session, EventLogType.DELETEOBJECT, id, wvClass.ID, "");
            dataAccess.DeleteFavoriteAndRecentlyViewedObjects(session, id);

            // Needed for ObjectEventType.WORKVIEWON_EVENTLOG_DELETE trigger event
            wvObject.ActiveStatus = ObjectStatus.Deleted;

            // Notifications run on the in-memory object after its status was set to Deleted.
            executeNotifications(session, wvClass, wvObject);

            // This trigger manager is built from the id, not from the loaded object.
            IClassTriggerManager triggerManager = _triggerFactory.CreateClassTriggerManager(session, id);
            triggerManager.ProcessClassTriggers(ObjectEventType.WORKVIEWON_EVENTLOG_DELETE);

            DeleteObjectResult deleteObjResult = new DeleteObjectResult(id, wvClass, DeleteObjectReturnCode.Success);

            // And dependents? (Only one level; their code should handle their next level)
            if (deleteDependents(session, wvClass, id) == DeleteDependentsResult.DeleteDependentsFailed)
            {
                // A failed dependent turns success into a warning; the parent stays deleted.
                deleteObjResult.Code = DeleteObjectReturnCode.WarnChildDeleteFailedLeftOrphans;
            }

            wvClass.QueueObjectForFullText(session, id);

            //check life cycle, let workflowEngine know the object is removed from life cycle under this class
            _workflowUtility.RemoveFromConfiguredLifeCycles(session, wvClass.ID, id);
            return deleteObjResult;
        }

        /// <summary>
        /// Deletes first-level dependents through the public DeleteObject, so each one also handles
        /// its own dependents and leaves the cache. Returns NoDependentsToDelete when the class has
        /// no dependent classes or no dependents exist, DeleteDependentsFailed when any dependent
        /// ends with the orphan warning, no rights or a workflow error, and Success otherwise.
        /// </summary>
        private DeleteDependentsResult deleteDependents(Meldanix.ISession session, IClass objClass, long id,
            SecurityContext securityContext = SecurityContext.None)
        {
            DeleteDependentsResult deleteDependentsResult = DeleteDependentsResult.NoDependentsToDelete;

            if (objClass.GetDependentClasses(true).Count > 0)
            {
                ICoreObjectList<IObject> dependents = _providerAccess.ObjectProvider.GetFirstLevelDependents(session, objClass, id);

                if (dependents.Count > 0)
                {
                    deleteDependentsResult = DeleteDependentsResult.Success;

                    foreach (IObject dependentObj in dependents)
                    {
                        DeleteObjectReturnCode code = DeleteObject(session, dependentObj.Class, dependentObj.ID, securityContext).Code;
                        if (code == DeleteObjectReturnCode.WarnChildDeleteFailedLeftOrphans
                            || code == DeleteObjectReturnCode.ErrorInsufficientRights
                            || code == DeleteObjectReturnCode.ErrorFromWorkflow)
                        {
                            deleteDependentsResult = DeleteDependentsResult.DeleteDependentsFailed;
                        }
                    }
                }
            }

            return deleteDependentsResult;
        }

        /// <summary>
        /// Returns one object's data for a screen as address-to-text pairs. Script-sourced and
        /// external classes are read from their own source; other classes use a query item cached
        /// per screen id and built once. Returns null when no data is found.
        /// </summary>
        public IDictionary<string, string> GetObjectDataForScreen(Meldanix.ISession session, IScreen screen, long objectID)
        {
            ISessionDiagnosticsHelper diagnosticsHelper = _legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.DATA_ACCESS_QUERIES);

            DateTime start = DateTime.Now;

            if (diagnosticsHelper != null)
            {
                diagnosticsHelper.WriteToLog(1, () => string.Format("Begin Viewer Data Query for {0}", objectID));
            }

            IClass wvClass = ClassProvider.FromID(session, screen.DataSourceID);

            IViewData viewData = null;
            
            if (checkForExternalClassViewData(session, wvClass, objectID, out viewData))
            {
                if (viewData == null)
                {
                    return null;
                }

                return viewDataToDictionary(viewData);
            }
            else
            {
                // For a screen, we use the screen Query Info...
                IQueryCache cache = _queryItemService.GetScreenQueries(session);
                // The cache is read without the lock; the lock is taken only to build a missing
                // item, and the check is repeated inside so two threads do not both build it.
                IQueryItem qi = cache[screen.ID];

                if (qi == null)
                {
                    lock (cache.SyncRoot)
                    {
                        qi = cache[screen.ID];
                        if (qi == null)
                        {
                            // The query covers the distinct addresses of the screen's view items
                            // plus the transient sources that the class's transient resolver adds.
                            IDataAddressList viewerList = _componentManager.GetViewItemsForScreen(session, screen.ID).ToDistinctDataAddressList();
                            // This is absurd, we look up the class of the screen, make sure it's "OK"
                            // we only want the base stuff... (For a Screen, this is stupid too, in ED-D)
                            // Not that making this look like ED-D isn't absurd...
                            viewerList = Meldanix.Common.Core.ServiceProvider.GetRequiredService<ITransientResolverFactory>().CreateTransientResolver(session, wvClass).AddInTransientSources(viewerList);
                            IQueryInfoTree qit = _queryItemService.CreateQueryInfoTree(session, screen, wvClass, viewerList);

                            cache[screen.ID] = qit.CreateQueryItem();
                            qi = cache[screen.ID];
                        }
                    }
                }

                IViewData vd = _queryDataAccess.GetViewDataForObject(session, wvClass, objectID, qi);

                // OK... we return the information in a legacy format to make ED-D
                // happy... but hopefully someone else isn't too happy with this code...
                Dictionary<string, string> dicKeysToValues = vd == null ? null : viewDataToDictionary(vd);

                if (diagnosticsHelper != null)
                {
                    diagnosticsHelper.WriteToLog(1, () => string.Format("Viewer Data Query Complete for Object ID: {0} in {1}ms", objectID, (DateTime.Now - start).TotalMilliseconds));
                }
                return dicKeysToValues;
            }
        }

        /// <summary>
        /// Returns true when the class's data does not come from the normal query, tested in flag
        /// order: script-sourced, WCF, generic data, then plain external. Plain external classes
        /// give true with null data, which callers turn into a null result.
        /// </summary>
        private bool checkForExternalClassViewData(Meldanix.ISession session, IClass wvClass, long objectID, out IViewData viewData)
        {
            if (wvClass.IsAnyFlagSet(ClassFlags.UnityOperation))
            {
                viewData = getUnityScriptBasedObjectViewData(session, wvClass, objectID);
                return true;                
            }
            else if (wvClass.IsAnyFlagSet(ClassFlags.WCFEndpointActive))
            {
                viewData = getWCFExternalObjectViewData(session, wvClass, objectID);
                return true;
            }
            else if (wvClass.IsAnyFlagSet(ClassFlags.GenericDataActive))
            {
                viewData = getLOBExternalObjectViewData(session, wvClass, objectID);
                return true;
            }
            else if (wvClass.IsAnyFlagSet(ClassFlags.External))
            {
                // External classes aren't currently supported with scripting patterns
                viewData = null;
                return true;
            }

            viewData = null;
            return false;
        }

        /// <summary>
        /// Like GetObjectDataForScreen but for an explicit address list: for ordinary classes, a
        /// filter query over active objects is constrained on address "1" equal to the object id
        /// and executed for one row.
        /// </summary>
        public IDictionary<string, string> GetObjectDataForAttributeList(Meldanix.ISession session, long classID, long objectID, IEnumerable<string> attributeAddressList)
        {
            ISessionDiagnosticsHelper diagnosticsHelper = _legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.DATA_ACCESS_QUERIES);

            DateTime start = DateTime.Now;

            if (diagnosticsHelper != null)
            {
                diagnosticsHelper.WriteToLog(1, () => string.Format("Begin ObjectData Query for {0}", objectID));
            }

            IClass wvClass = ClassProvider.FromID(session, classID);

            IViewData viewData = null;

            if (checkForExternalClassViewData(session, wvClass, objectID, out viewData))
            {
                if (viewData == null)
                {
                    return null;
                }

                return viewDataToDictionary(viewData);
            }
            else
            {
                // For a list of attributes, we use our main class...
                IFilterQuery fq = _filterQueryService.CreateFilterQuery(session, wvClass, attributeAddressList, ObjectStatus.Active, true);
                fq.AddConstraint("1", wvOperator.Equal, objectID);
                IViewData vd = fq.Execute(1, false).GetNextViewData();

                // OK... we return the information in a legacy format to make ED-D
                // happy... but hopefully someone else isn't too happy with this code...
                Dictionary<string, string> dicKeysToValues = null;
                if (vd != null)
                {
                    dicKeysToValues = viewDataToDictionary(vd);
                }

                if (diagnosticsHelper != null)
                {
                    diagnosticsHelper.WriteToLog(1, () => string.Format("ObjectData Query Complete for Object ID: {0} in {1}ms", objectID, (DateTime.Now - start).TotalMilliseconds));
                }
                return dicKeysToValues;
            }
        }

        /// <summary>
        /// Turns result columns into address keys: underscores become dots and leading dots are
        /// dropped, so "_12_34" becomes "12.34". Null values are skipped and line endings
        /// normalized; two columns mapping to the same key would make Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, string> viewDataToDictionary(IViewData vd)
        {
            Dictionary<string, string> dicKeysToValues = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> cur in vd.GetResultDataObject)
            {
                if (cur.Value != null)
                {
                    dicKeysToValues.Add(cur.Key.Replace('_', '.').TrimStart('.'), normalizeLineEndings(cur.Value.ToString()));
                }
            }

            return dicKeysToValues;
        }

        /// <summary>
        /// Converts CRLF, lone CR and LF to Environment.NewLine. On Windows "a\rb\nc" becomes
        /// "a\r\nb\r\nc"; a value whose only breaks are LF is left as it is there, since neither
        /// test matches.
        /// </summary>
        private static string normalizeLineEndings(string value)
        {
            if (value.IsNotNullOrEmpty())
            {
                if(value.Contains(Environment.NewLine) || value.Contains('\r'))
                {
                    value = value.Replace(Environment.NewLine, "\n").Replace("\r", "\n").Replace("\n", Environment.NewLine);
                }
            }

            return value;
        }

        /// <summary>
        /// Runs the class's get-external-object script for the id and wraps the values it returns
        /// into view data. Throws when the class has no such script or its operation id is not
        /// positive; returns null when the script sets no external object.
        /// </summary>
        private IViewData getUnityScriptBasedObjectViewData(Meldanix.ISession session, IClass wvClass, long objectId)
        {
            IUnityScript script = wvClass.UnityScripts.FindBy(UnityScriptType.WORKVIEWON_GET_EXTERNAL_OBJECT);
            if (script == null)
            {
                throw new Exception("Unity script not configured for script-filled class: " + wvClass.Name);
            }

            long operationid = script.GetUnityOperationID(session.DataSourceName);
            if (operationid > 0)
            {
                IApplication application = _unityScriptService.GetApplication(session, wvClass);
                WorkViewGetExternalObjectScriptDescriptor descriptor = new WorkViewGetExternalObjectScriptDescriptor (session, _legacyWorkView);
                descriptor.Application = application;
                descriptor.Class = wvClass;
                descriptor.ObjectID = objectId;

                _unityScriptService.ExecuteUnityScript (session, operationid, descriptor, UnityScriptType.WORKVIEWON_GET_EXTERNAL_OBJECT);

                if(descriptor.ExternalObject != null)
                {
                    ExternalObject eo = descriptor.ExternalObject;

                    // The id is stored under three keys, _1, _objectID and _deleteID; boolean
                    // attributes use their database value, the others Value, each keyed by alias.
                    GenericDataObject dto = new GenericDataObject(null);
                    dto["_1"] = objectId;
                    dto["_objectID"] = objectId;
                    dto["_deleteID"] = objectId;

                    foreach(IAttributeValue value in eo.Values)
                    {
                        if (value.Attribute.Type == AttributeType.Boolean)
                        {
                            dto[value.Attribute.Alias] = ((AttributeValueBoolean)value).DBValue;
                        }
                        else
                        {
                            dto[value.Attribute.Alias] = value.Value;
                        }
                    }
                     
                    return _viewDataProvider.CreateViewData(session, wvClass, dto, null); 
                }

                return null;
            }

            throw new Exception("Unity script operationID not configured for Unity Script-Sourced class: " + wvClass.Name);
        }

        /// <summary>
        /// Same shape as the script path, with values from the class's WCF data manager; a null
        /// list gives null.
        /// </summary>
        private IViewData getWCFExternalObjectViewData(Meldanix.ISession session, IClass wvClass, long objectId)
        {
            IAttributeValueList list = _wcfDataManagerFactory.GetWcfDataManager(session, wvClass).GetObjectData(objectId, true);

            if (list == null)
            {
                return null;
            }

            GenericDataObject dto = new GenericDataObject(null);
            dto["_1"] = objectId;
            dto["_objectID"] = objectId;
            dto["_deleteID"] = objectId;

            foreach (IAttributeValue value in list)
            {
                if (value.Attribute.Type == AttributeType.Boolean)
                {
                    dto[value.Attribute.Alias] = ((AttributeValueBoolean)value).DBValue;
                }
                else
                {
                    dto[value.Attribute.Alias] = value.Value;
                }
            }

            return _viewDataProvider.CreateViewData(session, wvClass, dto, null);
        }

        /// <summary>
        /// Same shape again, with values from the class's generic data manager; a null list gives
        /// null.
        /// </summary>
        private IViewData getLOBExternalObjectViewData(Meldanix.ISession session, IClass wvClass, long objectId)
        {
            IAttributeValueList list = _lobDataManagerFactory.GetLobDataManager(session, wvClass).GetObjectData(objectId, true);

            if (list == null)
            {
                return null;
            }

            GenericDataObject dto = new GenericDataObject(null);
            dto["_1"] = objectId;
            dto["_objectID"] = objectId;
            dto["_deleteID"] = objectId;

            foreach (IAttributeValue value in list)
            {
                if (value.Attribute.Type == AttributeType.Boolean)
                {
                    dto[value.Attribute.Alias] = ((AttributeValueBoolean)value).DBValue;
                }
                else
                {
                    dto[value.Attribute.Alias] = value.Value;
                }
            }

            return _viewDataProvider.CreateViewData(session, wvClass, dto, null);
        }

        /// <summary>
        /// Main update entry: derives the security context from the options, runs the update, then
        /// drops any cached copy of the object whatever the outcome. The default options notify,
        /// keep history, activate and check full text.
        /// </summary>
        public IUpdateObjectResult UpdateObject(Meldanix.ISession session, IClass wvClass, IObject wvObject, IAttributeValueList attributeValues, StoreObjectOptions options = StoreObjectOptions.SendNotifications | StoreObjectOptions.SaveHistoryChanges | StoreObjectOptions.Activate | StoreObjectOptions.CheckFullTextIndex)
        {
            SecurityContext securityContext = GetSecurityContextForOptions(options);

            IUpdateObjectResult result = updateObject(session, wvClass, wvObject, attributeValues, options, securityContext);

            _objectCacheService.TryRemoveObject(session, wvClass.ID, wvObject.ID);

            return result;
        }

        /// <summary>
        /// Drops the cached copy before loading the object; a missing object throws
        /// InvalidObjectException, otherwise the object overload does the work.
        /// </summary>
        public IUpdateObjectResult UpdateObject(Meldanix.ISession session, IClass wvClass, long objectId, IAttributeValueList attributeValues, StoreObjectOptions options = StoreObjectOptions.SendNotifications | StoreObjectOptions.SaveHistoryChanges | StoreObjectOptions.Activate | StoreObjectOptions.CheckFullTextIndex)
        {
            _objectCacheService.TryRemoveObject(session, wvClass.ID, objectId);

            IObject wvObject = _providerAccess.ObjectProvider.GetObject(session, wvClass, objectId, GetObjectFlags.FORCE_MAIN_DBTABLE);

            if (wvObject == null)
            {
                throw new InvalidObjectException(_strings.GetString("STR_RC_WV_OBJECTDOESNOTEXIST", objectId));
            }

            IUpdateObjectResult result = UpdateObject(session, wvClass, wvObject, attributeValues, options);

            return result;
        }


        #region Internal

        /// <summary>
        /// Rights check first, then the store; a refused check is returned unchanged.
        /// </summary>
        private IUpdateObjectResult updateObject(Meldanix.ISession session, IClass wvClass, IObject wvObject, IAttributeValueList attributeValues, StoreObjectOptions options, SecurityContext securityContext)
        {
            UpdateObjectResult result = canUpdate(session, wvClass, wvObject, securityContext);

            if (result.Code != UpdateObjectReturnCode.RC_OK)
            {
                return result;
            }

            return storeAttributeData(session, wvClass, wvObject, attributeValues, options);
        }

        /// <summary>
        /// Refuses class types that cannot be updated, then checks rights: an inactive object needs
        /// Create, any other status needs Update. Both refusals log and return a result that still
        /// carries the object.
        /// </summary>
        private UpdateObjectResult canUpdate(Meldanix.ISession session, IClass wvClass, IObject wvObject, SecurityContext securityContext)
        {
            if (!_objectFacade.ObjectDataAccessFactory.CreateObjectDataAccess(wvClass).CanUpdateObjectType())
            {
                string msg = string.Format("Unable to update {0} objects. Class type = {1}", wvClass.Name, wvClass.ClassType);
                ErrorViewerWriter.Write(0, msg, LogLevel.Error);

                return new UpdateObjectResult(wvObject, UpdateObjectReturnCode.RC_ERROR, _strings.GetString("STR_RC_WV_CANNOT_UPDATE_CLASS_TYPE", wvClass.DisplayNameLocalized));
            }

            // Rights are resolved with the object's own session, not the session argument.
            AccessRight currentAccessRights = _securityResolverFactory.CreateSecurityResolver(wvObject.Session.DataSourceName, securityContext).
                GetAccessRights(wvObject.Session, wvClass, wvObject);
                
            bool hasRight;
            if (wvObject.ActiveStatus == ObjectStatus.Inactive)
            {
                hasRight = Meldanix.WorkView.AccessRightUtility.HasAccessRight(currentAccessRights, AccessRight.Create); 
            }
            else
            {
                hasRight = Meldanix.WorkView.AccessRightUtility.HasAccessRight(currentAccessRights, AccessRight.Update);
            }

            if (!hasRight)
            {
                ErrorViewerWriter.Write(new InsufficientRightsException(
                        "The current User ({0} - {1}) does not have rights to 'Update' objects of Class: {2}."
                            .Args(session.User.Name, session.User.ID, wvClass.Name)),
                    level: LogLevel.Error);

                return new UpdateObjectResult(wvObject, UpdateObjectReturnCode.RC_NORIGHTSFORUPDATE, _strings.GetString("STR_RC_USERNORIGHTSOPERATION"));
            }

            return new UpdateObjectResult(wvObject, UpdateObjectReturnCode.RC_OK);
        }

        /// <summary>
        /// Update counterpart of storeNewAttributeData. Unique and institution failures return
        /// RC_DBERROR and RC_INSTITUTIONMISMATCH. For existing objects without the bypass flag,
        /// validation triggers, the before-save workflow and the before-save script may refuse or
        /// change the values. The component writes, activation, triggers and after-save event then
        /// follow, and the result records the status before the store.
        /// </summary>
        private IUpdateObjectResult storeAttributeData(Meldanix.ISession session, IClass wvClass, IObject wvObject, IAttributeValueList attributeValues, StoreObjectOptions options)
        {
            // Captured before anything runs, so an update that activates the object can be told
            // apart from an ordinary one.
            ObjectStatus previousObjectStatus = wvObject.ActiveStatus;
            // Perform any Unique attribute checks
            string result = performUniqueAttributeCheck(session, wvClass, wvObject, attributeValues);
            if (result.IsNotNullOrEmpty())
            {
                return new UpdateObjectResult(wvObject, UpdateObjectReturnCode.RC_DBERROR, result);
            }

            result = performInstitutionCheck(session, wvClass, wvObject, attributeValues);
            if (result.IsNotNullOrEmpty())
            {
                return new UpdateObjectResult(wvObject, UpdateObjectReturnCode.RC_INSTITUTIONMISMATCH, result);
            }

            // if OldAttributeValues is null then give the object a clone of the AttributeValues for comparison later on.
            if(wvObject.OldAttributeValues == null)
            {
                wvObject.OldAttributeValues = wvObject.AttributeValues.Clone();
            }

            //Clear old attribute values can cause unexpected behavior when setting unique attributes

            // Only perform the following operations if this object is not new and the store was called
            // from a call to UpdateObject
            if ((options & StoreObjectOptions.BypassEventsAndPreUpdateBehavior) != StoreObjectOptions.BypassEventsAndPreUpdateBehavior &&
                !wvObject.IsNewObject)
            {
                // Validation triggers run only when the class has validation aggregates.
                if (wvClass.ValidationAggregates.Count > 0)
                {
                    result = checkForTriggerValidations(session, wvClass, wvObject, attributeValues, ObjectEventType.WORKVIEWON_VALIDATE_SAVE);

                    if (result.IsNotNullOrEmpty())
                    {
                        return new UpdateObjectResult(wvObject, UpdateObjectReturnCode.ErrorTriggerValidations, result);
                    }
                }

                // Process all the BeforeSave Workflow events
                result = executeWorkflowOnBeforeSaveObject(session, wvObject, ref attributeValues);

                if (result.IsNotNullOrEmpty())
                {
                    return new UpdateObjectResult(wvObject, UpdateObjectReturnCode.ErrorFromWorkflow, result);
                }

                // attributeValues is passed by ref, so the script may hand back a different list,
                // which the writes below then use.
                IUpdateObjectResult unityResult = _unityScriptService.ExecuteOnBeforeSaveObject(session, wvClass, wvObject, ref attributeValues);

                if (unityResult.Code != UpdateObjectReturnCode.RC_OK)
                {
                    return unityResult;
                }
            }

            // if OldAttributeValues is null then give the object a clone of the AttributeValues for comparison later on.
            if (wvObject.OldAttributeValues == null && !wvObject.IsNewObject)
            {
                // Set again because the hooks above reassign OldAttributeValues; a new object, or
                // one with no values, gets an empty list.
                wvObject.OldAttributeValues = wvObject.AttributeValues.Clone();
            }
            else if (wvObject.AttributeValues.Count == 0 || wvObject.OldAttributeValues == null)
            {
                wvObject.OldAttributeValues = new AttributeValueList();
            }

            // for any input attribute value of updating an aggregate of an object,
            // check if we need to allow updating this value:
            // allow updating if the systemEvent is TRIGGERED instead of USERUPDATED/WORKFLOWUPDATED
            bool allowSettingAggregateValues =
                (options & StoreObjectOptions.AllowSettingAggregateValues) == StoreObjectOptions.AllowSettingAggregateValues;
            transientsAndAggregatesLogging(session, wvClass, attributeValues, allowSettingAggregateValues);

            IAttributeValueList previousValuesToUse = wvObject.PreviousAttributeValues.Clone();
            // Iterate all the classes of this object to update or insert
            // values as required in our various tables.
            ICoreObjectList<IClass> componentClasses = wvClass.ComponentClasses;

            // We currently write into the object tables in order from base class -> class
            for (int nIndex = 0; nIndex < componentClasses.Count; ++nIndex)
            {
                IClass componentClass = componentClasses[nIndex];
                bool isBaseClass = (nIndex == componentClasses.Count - 1);

                // Perform the work of inserting or updating data unique to each class
                manipulateObjectData(session, wvObject, attributeValues, componentClass, isBaseClass, options);
            }

            wvObject.NewAttributeValues = attributeValues;

            bool wasNew = activate(session, wvClass, wvObject, options);

            // Clear the temporary old attribute values list.
            if ((options & StoreObjectOptions.Activate) != StoreObjectOptions.Activate)
            {
                wvObject.OldAttributeValues = null;
            }

            if (wvObject.ActiveStatus != ObjectStatus.Inactive)
            {
                if ((options & StoreObjectOptions.ResolveUniqueIndexAggregates) == 0)
                {
                    // An update that brings an inactive or deleted object to active fires save
                    // triggers as a create does; other updates fire update triggers with the
                    // pre-store values. Example: previous Deleted, now Active gives Inactive, so
                    // SAVEOBJECT triggers run.
                    bool isObjectActivatedByUpdate = previousObjectStatus == ObjectStatus.Inactive || previousObjectStatus == ObjectStatus.Deleted; 
                    processAggregates(session, wvObject, isObjectActivatedByUpdate ? ObjectStatus.Inactive : ObjectStatus.Active, previousValuesToUse); 
                }

                onAfterSave(session, wvObject, options, wasNew);
            }

            if (wvObject.ActiveStatus == ObjectStatus.Active)
            {
                removeInactiveObjectToSessionCache(session, wvClass.ID, wvObject.ID);
            }

            return new UpdateObjectResult(wvObject, UpdateObjectReturnCode.RC_OK) { PreviousStatus = previousObjectStatus };
        }

        /// <summary>
        /// When the class has a before-save workflow event, it lays the new values over the
        /// object's list so the event sees the state after the save, runs the event, restores the
        /// saved lists and returns the event's message. An exception from the event becomes that
        /// message. Values the workflow set on system attributes are put into the caller's list and
        /// then cleared on the object.
        /// </summary>
        private string executeWorkflowOnBeforeSaveObject(Meldanix.ISession session, IObject wvObject, ref IAttributeValueList attributeValues)
        {
            if (_workflowUtility.IsThereWFEventForItem(
                session, ObjectType.WORKVIEWOBJECT, EventType.WORKVIEWON_BEFORESAVE, wvObject.ClassID))
            {
                IAttributeValueList originalInstanceData = wvObject.PreviousAttributeValues;
                IAttributeValueList oldAttributeValues = wvObject.AttributeValues;

                // OldAttributeValues and InstanceData each get a Clone of the current list before
                // the loop below changes values.
                wvObject.OldAttributeValues = oldAttributeValues.Clone();
                wvObject.InstanceData.AttributeValues = oldAttributeValues.Clone();

                IAttributeValueList oldNewAttributeValues = wvObject.NewAttributeValues;
                wvObject.NewAttributeValues = attributeValues;

                // Looks ridiculous, but we create a copy of the wvObject, and then write our
                // attribute changes to it, and then switch back...
                foreach (IAttributeValue newAttribValue in attributeValues)
                {
                    // Matched by attribute name here, whereas manipulateObjectData matches by
                    // alias.
                    IAttributeValue attrValue = wvObject.AttributeValues.FindBy(newAttribValue.Attribute.Name);

                    if (attrValue == null)
                    {
                        wvObject.AttributeValues.Add(newAttribValue);
                    }
                    else
                    {
                        attrValue.Value = newAttribValue.Value;
                    }
                }

                string retMessage = string.Empty;

                try
                {
                    // The last argument is true for any object that is not yet active.
                    retMessage = _workflowUtility.ExecuteWorkflowEventForResults(
                        session, ObjectType.WORKVIEWOBJECT, EventType.WORKVIEWON_BEFORESAVE, wvObject, wvObject.ActiveStatus != ObjectStatus.Active);
                }
                catch (Exception ex)
                {
                    retMessage = ex.Message;
                }

                wvObject.NewAttributeValues = oldNewAttributeValues;
                wvObject.InstanceData.AttributeValues = oldAttributeValues;
                

                // Restore the value that were present before the BeforeSave events were run
                wvObject.OldAttributeValues = originalInstanceData;

                if (retMessage.IsNotNullOrEmpty())
                {
                    return retMessage;
                }

                // If Workflow set any system attributes allow for them
                if (wvObject.WorkflowSystemEventOnBeforeSaveAttributeValues != null)
                {
                    foreach (IAttributeValue changedAttributeValue in wvObject.WorkflowSystemEventOnBeforeSaveAttributeValues)
                    {
                        // Workflow-set system values are merged into the list the store will
                        // write, and the object's list is cleared afterwards so they are applied
                        // once.
                        attributeValues.SetAttributeValue(changedAttributeValue);
                    }
                    wvObject.WorkflowSystemEventOnBeforeSaveAttributeValues = null;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Runs validation triggers for the given event combined with WORKVIEWON_VALIDATE, only
        /// when the class has validation aggregates. With input values, the instance values are
        /// swapped for the current values overlaid with the inputs so the triggers see the result,
        /// and restored afterwards. Returns the trigger text followed by a newline, or an empty
        /// string.
        /// </summary>
        private string checkForTriggerValidations(Meldanix.ISession session, IClass wvClass, IObject wvObject, IAttributeValueList attributeValues, ObjectEventType eventType)
        {
            StringBuilder stringBuilder = new StringBuilder(256);

            if (wvClass.ValidationAggregates.Count > 0)
            {
                IAttributeValueList origNewValues = null;
                IAttributeValueList origOldValues = null;
                IAttributeValueList origPreviousValues = null;

                if (attributeValues.Count > 0)
                {
                    // Save/backup original
                    origPreviousValues = wvObject.PreviousAttributeValues;

                    origOldValues = wvObject.AttributeValues;
                    wvObject.OldAttributeValues = origOldValues.Clone();
                    wvObject.InstanceData.AttributeValues = origOldValues.Clone();

                    origNewValues = wvObject.NewAttributeValues;
                    wvObject.NewAttributeValues = attributeValues;

                    // Prepare for WVON_VALIDATE_SAVE
                    IAttributeValueList attributeValuesForProcessBeforeSaveValidationTriggers = new AttributeValueList();
                    attributeValuesForProcessBeforeSaveValidationTriggers.AddRange(wvObject.AttributeValues);

                    // Overwrite original
                    foreach (IAttributeValue newAttribValue in attributeValues)
                    {
                        IAttributeValue attrValue = wvObject.AttributeValues.FindBy(newAttribValue.Attribute.Name);

                        if (attrValue == null)
                        {
                            attributeValuesForProcessBeforeSaveValidationTriggers.Add(newAttribValue);
                        }
                        else
                        {
                            attrValue.Value = newAttribValue.Value;
                        }
                    }

                    // temporarily hacking the attributeValues of WVObject to what will be stored for the
                    // trigger manager to evaluate; but the instance's old and new attri value lists are not to be touched
                    wvObject.InstanceData.AttributeValues = attributeValuesForProcessBeforeSaveValidationTriggers;
                }

                object messagesObject =
                    _triggerFactory.CreateClassTriggerManager(session, wvObject)
                        .ProcessClassTriggers(ObjectEventType.WORKVIEWON_VALIDATE | eventType);
                if (messagesObject != null && messagesObject.ToString().Length > 0)
                {
                    stringBuilder.Append(messagesObject.ToString() + "\n");
                }

                if (attributeValues.Count > 0)
                {
                    // Restore backup
                    wvObject.NewAttributeValues = origNewValues;
                    wvObject.InstanceData.AttributeValues = origOldValues;
                    // OldAttributeValues is restored from the PreviousAttributeValues saved above,
                    // not from its own earlier value.
                    wvObject.OldAttributeValues = origPreviousValues;
                }

                return stringBuilder.ToString();
            }

            return string.Empty;
        }

        #endregion
    }
}
