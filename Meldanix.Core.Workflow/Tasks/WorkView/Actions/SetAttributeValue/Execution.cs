/*
 * Writes the configured attribute values onto the WorkView object behind a workflow item and
 * persists them. How it persists depends on whether the item is running inside a WorkView event.
 * Execute resolves the object and its class, then fills a value list through the base class's
 * SetAttributesValuesFromParameters. It then takes one of three paths: staging the values for an
 * OnBeforeSave event, updating with event-mode options for other events, or updating in
 * force-write mode with a result check. getWriteableAttributeValues supplies the cloned starting
 * list for the two update paths. Any exception is passed to HandleExecutionException, and success
 * writes an AttributeValuesChanged event log entry.
 */
using System;
using Meldanix.Common;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.ResultObjects;

namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.SetAttributeValue
{
    using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetAttributeValue;

    internal class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
    {
        private readonly IClassProvider _classProvider;
        private readonly IObjectService _objectService;
        private readonly IEventLogService _eventLogService;

        /// <summary>
        /// Three dependencies go to the base class and the other three are kept for Execute; a null
        /// argument makes construction throw.
        /// </summary>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IObjectProvider objectProvider,
            IAttributeProvider attributeProvider,
            IClassProvider classProvider,
            IObjectService objectService,
            IEventLogService eventLogService
            ) : base(taskExecutionUtils, objectProvider, attributeProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));
            Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider));
            Guard.VerifyArgumentNotNull(classProvider, nameof(classProvider));
            Guard.VerifyArgumentNotNull(objectService, nameof(objectService));
            Guard.VerifyArgumentNotNull(eventLogService, nameof(eventLogService));

            _classProvider = classProvider;
            _objectService = objectService;
            _eventLogService = eventLogService;
        }

        public override ExecutionResult Execute(Meldanix.ISession sessionIn, IWorkItem itemIn, Meldanix.Workflow.IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(itemIn, nameof(itemIn));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // This cast runs outside the try block, so a session of another ISession type throws
            // to the caller instead of reaching HandleExecutionException.
            Meldanix.Core.Session session = (Meldanix.Core.Session)sessionIn;
            SessionDiagnosticsHelper loggingHelper = GetLoggingHelper(session, "SetAttributeValue");

            try
            {
                args.LastExecutionStatus = LastExecutionStatus.None;

                var attrValueList = configuration.Attributes;

                // A null or empty setter list is a configuration error, thrown inside the try so
                // that the exception handler below processes it.
                if (attrValueList == null || attrValueList.Count == 0)
                {
                    throw new TaskTypeConfigurationException("No Attributes found in setter list.");
                }

                // Special case for work item object - may not need this.
                IWorkItem workItem = args.WorkItem;

                IObject workViewObject = GetWorkviewObject(session, itemIn);

                long classID = workViewObject.ClassID;
                // The class is looked up by the object's ClassID in the session's data source, and
                // both the setter and UpdateObject need it.
                IClass clazz = _classProvider.FromID(session.DataSourceName, classID);

                if (ExecutingInEventMode(itemIn))
                {
                    EventType executingEvent = (itemIn as IWorkViewWorkItem).ExecutingEvent;

                    // In OnBeforeSave the object is not stored here; the values are written both
                    // to the staged before-save list and to the object's own attribute values.
                    if (executingEvent == EventType.OnBeforeSave)
                    {
                        // The staged list is created only once, so values from repeated runs of
                        // this task in the same event accumulate on it.
                        if (workViewObject.WorkflowSystemEventOnBeforeSaveAttributeValues == null)
                        {
                            workViewObject.WorkflowSystemEventOnBeforeSaveAttributeValues = new Meldanix.WorkView.Core.AttributeValueList();
                        }

                        // A fresh empty list makes sure only the configured values are staged, not
                        // the object's other attributes.
                        var valueList = new Meldanix.WorkView.Core.AttributeValueList();
                        SetAttributesValuesFromParameters(session, configuration.PropertyBagType, args, clazz, valueList, attrValueList, itemIn);

                        var workflowAttributes = workViewObject.WorkflowSystemEventOnBeforeSaveAttributeValues;
                        foreach (IAttributeValue attributeValue in valueList)
                        {
                            workflowAttributes.SetAttributeValue(attributeValue);
                            workViewObject.AttributeValues.SetAttributeValue(attributeValue);
                        }
                    }
                    else
                    {
                        // OnBeforeCreateObject keeps plain EventMode; every other event also gets
                        // DisableEvents and AuditContent.
                        var saveActions = StoreObjectOptions.EventMode;

                        if (executingEvent != EventType.OnBeforeCreateObject)
                        {
                            // Avoid re-firing events when executing in other modes
                            saveActions = saveActions | StoreObjectOptions.DisableEvents | StoreObjectOptions.AuditContent;
                        }

                        // The list starts from clones of the object's writeable values, so the
                        // configured setters overwrite entries in it and the update carries the
                        // full set.
                        var valueList = getWriteableAttributeValues(workViewObject);
                        SetAttributesValuesFromParameters(session, configuration.PropertyBagType, args, clazz, valueList, attrValueList, itemIn);

                        _objectService.UpdateObject(session, clazz, workViewObject, valueList, saveActions);
                    }
                }
                else
                {
                    // WorkViewExecutionServiceBase.GetWorkViewObject will have properly obtained the WorkView object, Get it if need to force write mode
                    var valueList = getWriteableAttributeValues(workViewObject);
                    SetAttributesValuesFromParameters(session, configuration.PropertyBagType, args, clazz, valueList, attrValueList, itemIn);

                    // Now, update the object and save in force write mode
                    var saveActions = StoreObjectOptions.ForceWriteMode | StoreObjectOptions.DisableEvents | StoreObjectOptions.AuditContent |
                                     StoreObjectOptions.IgnoreMode;

                    // A non-success code is turned into an ApplicationException carrying the
                    // service's message, which the catch below handles like any other failure.
                    IUpdateObjectResult result = _objectService.UpdateObject(session, clazz, workViewObject, valueList, saveActions);
                    if (result.Code != UpdateObjectReturnCode.Success)
                    {
                        throw new System.ApplicationException(result.ErrorMessage);
                    }
                }

                //Store Audit for Attribute Value events
                _eventLogService.StoreEventLogEntry(session, EventLogType.AttributeValuesChanged, workViewObject.ID, workViewObject.ClassID, "");

                // Reached only after one of the three branches completed without throwing, so the
                // event log entry above is written for each of them.
                return Meldanix.Workflow.Tasks.ExecutionResult.True;
            }
            catch (Exception e)
            {
                // Every exception is handed to the base handler together with the queue and args,
                // and its result is returned instead of rethrowing.
                return HandleExecutionException("SetAttributeValue execution failed", queue, args, e, loggingHelper);
            }
        }

        /// <summary>
        /// Returns clones of the item's attribute values, skipping transient and aggregate-target
        /// attributes; an empty attribute list yields an empty result.
        /// </summary>
        private AttributeValueList getWriteableAttributeValues(IObject item)
        {
            var writableList = new AttributeValueList();

            foreach (IAttributeValue attributeValue in item.AttributeValues)
            {
                var attribute = attributeValue.Attribute;
                // For example, an object with three values where one attribute is transient yields
                // a list of two clones.
                if (!attribute.IsTransient && !attribute.IsAggregateTarget)
                {
                    // clone as to not affect the attribute values on the object being saved
                    writableList.Add(attributeValue.Clone() as IAttributeValue);
                }
            }

            return writableList;
        }
    }
}
