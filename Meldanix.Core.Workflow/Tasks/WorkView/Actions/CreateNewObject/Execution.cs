/*
 * Creates a new WorkView object of a configured class from a workflow task, fills it from the
 * current item and the task's attribute parameters, and can store its ID in a property, copy the
 * item's documents and ask the client to show it. Execute first checks the configuration and
 * refuses to create an object of the item's own class during a Before/After Saved event. It then
 * creates a bare object with triggers deactivated, builds an attribute value list and saves it
 * with a second UpdateObject call. While the object is created and updated, a superuser may be
 * given an effective institution, which a finally block removes. Every exception inside Execute's
 * try block becomes an ExecutionResult through HandleExecutionException.
 */
namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.CreateNewObject;

using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateNewObject;
using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateNewObject.Configuration;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.Services;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using IClassProvider = Meldanix.WorkView.Providers.IClassProvider;
using Guard = Meldanix.Common.Guard;
using AttributeValueParameters = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.AttributeValueParameters;

/// <summary>
/// Workflow action that creates one object per run and returns a display suspended task or
/// ExecutionResult.True on success; Resume accepts the client's answer and moves on.
/// </summary>
internal class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
{
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    private readonly IClassProvider _classProvider;

    private readonly IObjectService _objectService;

    private readonly IEventLogService _eventLogService;

    private readonly IInstitutionService _institutionService;

    public Execution(
        ITaskExecutionUtils taskExecutionUtils,
        IObjectProvider objectProvider,
        IAttributeProvider attributeProvider,
        IClassProvider classProvider,
        IObjectService objectService,
        IEventLogService eventLogService,
        IInstitutionService institutionService)
        : base(taskExecutionUtils, objectProvider, attributeProvider)
    {
        // The base constructor has already received objectProvider and attributeProvider by the
        // time these checks run, so a null there is only rejected after the base call.
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
        Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));
        Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider));
        Guard.VerifyArgumentNotNull(classProvider, nameof(classProvider));
        Guard.VerifyArgumentNotNull(objectService, nameof(objectService));
        Guard.VerifyArgumentNotNull(eventLogService, nameof(eventLogService));
        Guard.VerifyArgumentNotNull(institutionService, nameof(institutionService));
        this._taskExecutionUtils = taskExecutionUtils;
        this._classProvider = classProvider;
        this._objectService = objectService;
        this._eventLogService = eventLogService;
        this._institutionService = institutionService;
    }

    public override ExecutionResult Execute(Meldanix.ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
        Guard.VerifyArgumentNotNull(itemIn, nameof(itemIn));
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));
        // The cast to the concrete Session sits outside the try block, so an ISession of another
        // type throws here instead of going to HandleExecutionException.
        var session = (Session)sessionIn;
        // Created before the try block so the catch handler can pass it to
        // HandleExecutionException.
        var sessionDiagnostics = this.GetLoggingHelper(session, nameof(CreateNewObject));

        try
        {
            // Set to Ok before any work; none of the return paths in this method set it to
            // anything else.
            args.LastExecutionStatus = LastExecutionStatus.Ok;

            var targetClassID = configuration.ClassID;
            // A ClassID of 0 means no target class was configured.
            if (targetClassID == 0)
            {
                throw new TaskTypeConfigurationException("No class specified - can't create a new object.");
            }

            // In event mode, creating an object of the same class from a BeforeSaved or AfterSaved
            // event would save a new object of that class and raise the same event again; events
            // of other types, or a different target class, pass this check.
            if (this.ExecutingInEventMode(itemIn) && targetClassID == itemIn.ClassID)
            {
                var workviewWorkItem = itemIn as IWorkViewWorkItem;
                var triggerEvent = workviewWorkItem.ExecutingEvent;
                if (triggerEvent == EventType.AfterSaved || triggerEvent == EventType.BeforeSaved)
                {
                    throw new TaskTypeConfigurationException(
                        @"You cannot create an object in a Before/After Saved event for an object of the same class - infinite recursion will result.");
                }
            }

            var autoRelateToParent = configuration.AutoRelatedToParent;
            var copyCommonAttributeValues = configuration.CopyCommonAttributeValues;
            var copyAttachedDocuments = configuration.CopyAttachedDocuments;
            var createAsInactiveObject = configuration.CreateAsInactiveObject;

            // Stays null when the configuration has no attribute list, which skips the parameter
            // step further down.
            List<AttributeValueParameters> attributeValueParameters = null;
            if (configuration.Attributes != null)
            {
                attributeValueParameters = configuration.Attributes;
            }

            // The class is resolved in the session's data source; an unknown ID is reported as a
            // configuration error.
            var targetClass = this._classProvider.FromID(session.DataSourceName, targetClassID);
            if (targetClass == null)
            {
                throw new TaskTypeConfigurationException($"Invalid Target Class: class with ID {targetClassID} could not be found");
            }

            // The object behind the triggering item, used as the source for common attribute
            // values, institution detection and attached documents.
            var thisItemObject = GetWorkviewObject(session, itemIn);

            IObject newObject = null;

            // Uses TDDEACT since to have a valid object the required attributes
            // need to be loaded BEFORE we can perform the updates in the if
            // statement below.
            long institutionId = this._institutionService
                                     .DetermineInstitutionFromItemContextIfSuperuser(session, targetClass, thisItemObject);
            try
            {
                // -1 means no institution override; any other value is applied to the session only
                // for the create and update below.
                if (institutionId != -1)
                {
                    this._institutionService.SetEffectiveInstitutionForSuperUser(session, institutionId);
                }

                // The first store creates an empty object with triggers deactivated, so the object
                // gets an ID and its attribute values before the real values are written by
                // UpdateObject further down.
                newObject = this._objectService
                               .CreateObject(session, targetClass, new AttributeValueList(), StoreObjectOptions.TriggersDeactivated)
                               .GetObject(session);
                // Records a PreSaveCreate event for the new object's ID and class, with empty
                // text, before its values are saved.
                this._eventLogService.StoreEventLogEntry(
                    session,
                    EventLogType.PreSaveCreate,
                    newObject.ID,
                    newObject.ClassID,
                    string.Empty);
                newObject.OriginatesFromWorkflow = true;

                // The auto-relate step reads its class and ID from args.WorkItem, not from itemIn.
                var itemContext = args.WorkItem;
                var sourceClassID = newObject.ClassID;
                // Resolved from the new object's own class ID; the common-attribute copy tests
                // target attribute names against this class's attributes.
                var sourceClass = this._classProvider.FromID(session.DataSourceName, sourceClassID);
                if (sourceClass == null)
                {
                    throw new TaskTypeConfigurationException(
                        $"Invalid Source Class: class with ID {sourceClassID} could not be found");
                }

                // Edits go into a clone of the new object's values, and the object itself only
                // changes when this list is passed to UpdateObject.
                var attributeValueList = newObject.AttributeValues.Clone();

                // Copy the values of the attributes both classes have in common
                if (copyCommonAttributeValues)
                {
                    var sourceAttributeValueList = thisItemObject.AttributeValues.Clone();

                    foreach (var targetAttr in targetClass.Attributes)
                    {
                        // An attribute is copied only when its name also exists in sourceClass, it
                        // is not an aggregate target, its IndexType is 0 or 1, and its default
                        // value does not contain "%S"; for example, an attribute with IndexType 2
                        // is never copied.
                        if (sourceClass.Attributes.Find(targetAttr.Name) != null && !targetAttr.IsAggregateTarget && targetAttr.IndexType < 2 &&
                            !targetAttr.DefaultValue.Contains("%S"))
                        {
                            var strValue = string.Empty;
                            var av = sourceAttributeValueList.FindByAttributeName(targetAttr.Name);
                            // Attributes whose source value is missing or null are skipped,
                            // leaving whatever value the new object already has.
                            if (av != null && av.Value != null)
                            {
                                strValue = av.Value;

                                var newAttr = attributeValueList.FindByAttributeName(targetAttr.Name);
                                if (newAttr == null)
                                {
                                    // Added as a new entry when the cloned list has no value for
                                    // this attribute yet.
                                    newAttr = AttributeValue.CreateAttributeValue(session, targetAttr, strValue, 0);
                                    attributeValueList.Add(newAttr);
                                }
                                else
                                {
                                    newAttr.Value = strValue;
                                }
                            }
                        }
                    }
                }

                if (autoRelateToParent)
                {
                    var foundRelatedClassMatch = false;
                    // Only the first attribute related to the item's class gets the item's ID; if
                    // two attributes relate to that class, the loop breaks after the first.
                    foreach (var attr in targetClass.Attributes)
                    {
                        var oAttrClassID = itemContext.ClassID;
                        if (attr.IsRelatedToClass(oAttrClassID))
                        {
                            foundRelatedClassMatch = true;
                            var avValue = attributeValueList.FindByAttributeName(attr.Name);
                            if (avValue == null)
                            {
                                avValue = AttributeValue.CreateAttributeValue(
                                    session,
                                    attr,
                                    itemContext.ID);
                                attributeValueList.Add(avValue);
                                break;
                            }

                            // An existing value is overwritten with the item ID as a string.
                            avValue.Value = itemContext.ID.ToString();
                            break;
                        }
                    }

                    // Throwing here skips the UpdateObject call; the finally block still removes
                    // any institution override.
                    if (!foundRelatedClassMatch)
                    {
                        throw new TaskTypeConfigurationException(
                            "No eligible related attribute found to fulfill auto-relate to current item requirement.");
                    }
                }

                // Runs after the common-attribute copy and auto-relate steps, on the same list.
                if (attributeValueParameters != null)
                {
                    this.SetAttributesValuesFromParameters(
                            session,
                            configuration.PropertyBagType,
                            args,
                            targetClass,
                            attributeValueList,
                            attributeValueParameters,
                            itemIn);
                }

                StoreObjectOptions storeOptions;
                // An inactive object is stored with StoreObjectOptions.None, so no index update,
                // full-text update or expression calculation takes place; otherwise all three
                // flags are set.
                if (createAsInactiveObject)
                {
                    storeOptions = StoreObjectOptions.None;
                }
                else
                {
                    storeOptions = StoreObjectOptions.UpdateIndex | StoreObjectOptions.UpdateFullTextSearch | StoreObjectOptions.CalculateExpressions;
                }

                // Any code other than Success becomes an ApplicationException carrying the
                // service's error message, which the outer catch turns into an ExecutionResult.
                var updateResult = this._objectService.UpdateObject(session, newObject.Class, newObject, attributeValueList, storeOptions);
                if (updateResult.Code != UpdateObjectReturnCode.Success)
                {
                    throw new ApplicationException(updateResult.ErrorMessage);
                }
            }
            finally
            {
                // Reset override super user institution flag.
                if (institutionId != -1)
                {
                    // Being in finally, the override is removed whether the create and update
                    // succeeded or threw.
                    this._institutionService.RemoveEffectiveInstitutionForSuperUser(session);
                }
            }

            // Save the object id to a property
            var newObjectIdPropToUpdate = configuration.SaveIDToPropertyName;
            // Reached only after a successful update; an empty or null property name skips saving
            // the ID.
            if (StringUtils.IsNotNullOrEmpty(newObjectIdPropToUpdate))
            {
                // The property bag is chosen by the configured PropertyBagType for the current
                // item and arguments.
                var propertyBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, itemIn, args);
                propertyBag.Set(newObjectIdPropToUpdate, newObject.ID);
            }

            // Documents are attached after the object is saved, one per document of the source
            // object, by ItemNum; each entry must be an ObjectDocument for the cast to succeed.
            if (copyAttachedDocuments)
            {
                foreach (var irow in thisItemObject.Documents)
                {
                    var row = (ObjectDocument)irow;
                    newObject.AttachDocument(row.ItemNum);
                }
            }

            // The object is shown only when the configuration asks for it and the client supports
            // that suspended task type; otherwise the task returns ExecutionResult.True.
            if (configuration.DisplayNewObject && args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.DisplayWorkViewObject))
            {
                return new ExecutionResult(
                    new DisplayWorkViewObjectSuspendedTask(itemIn) { ObjectID = newObject.ID, ClassID = newObject.ClassID });
            }

            return ExecutionResult.True;
        }
        catch (Exception ex)
        {
            // Configuration errors, failed updates and all other exceptions from the try block end
            // up here.
            return HandleExecutionException(
                "CreateNewObject execution failed",
                queue,
                args,
                ex,
                sessionDiagnostics);
        }
    }

    /// <summary>
    /// Called when the Workflow Client was unable to properly display the task that created the suspended scenario.
    /// This method is an opportunity for the WorkViewExecutionService to rollback or chance the result of the
    /// execution and properly continue execution to the next step in the execution plan.  In general, the
    /// execution service should respect the client's limitation and continue execution despite the failure.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="item">The item.</param>
    /// <param name="queue">The queue.</param>
    /// <param name="configuration">The task configuration returned in <see cref="M:Meldanix.Workflow.Tasks.IWorkflowTask.SaveState(Meldanix.Workflow.SuspendedTasks.SuspendedTask@)" /></param>
    /// <param name="args">The execution args.</param>
    /// <param name="resumedTask">The suspended task that's being resumed.</param>
    /// <returns>
    /// The execution result of the suspended task type.
    /// </returns>
    public override ExecutionResult Resume(
        Meldanix.ISession session,
        IWorkItem item,
        IQueue queue,
        Configuration configuration,
        ITaskExecutionArgs args,
        ISuspendedTask resumedTask)
    {
        // The resumed task and configuration are only null-checked; the method reports Ok and
        // returns ExecutionResult.None so the workflow continues after the display step.
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));
        Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

        args.LastExecutionStatus = LastExecutionStatus.Ok;
        return ExecutionResult.None;
    }
}
