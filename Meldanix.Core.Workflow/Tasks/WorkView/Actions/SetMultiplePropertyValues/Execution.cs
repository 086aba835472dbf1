/*
 * Fills several workflow properties from one WorkView object in a single action. Execute resolves
 * the object behind the queued item and the configured property bag once. It then walks the
 * configured entries in order, turns each entry's source (an attribute, a template, a macro
 * constant, a class trigger or a calculation) into a string, and writes that string into the bag.
 * Each entry that needs a helper gets a new one from the matching factory, bound to the same
 * session and object. Any exception, including a configuration error on one entry, ends the loop
 * and goes to HandleExecutionException, so entries written before the failing one stay written.
 */
using System;
using Meldanix.Common;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetMultiplePropertyValues;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.SetMultiplePropertyValues
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetMultiplePropertyValues.Configuration;

    /// <summary>
    /// Dependencies beyond the three handed to the base are kept in the fields below, and each
    /// factory is asked for a new helper per entry rather than one shared across the loop.
    /// </summary>
    internal class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        private readonly IPropertyBagService _propertyBagService;

        private readonly IClassProvider _classProvider;

        private readonly IReportProcessorFactory _reportProcessorFactory;

        /// <summary>
        /// Used by the Constant case to resolve macros against the WorkView object.
        /// </summary>
        private readonly IMacroStringManagerFactory _macroStringManagerFactory;

        /// <summary>
        /// Used by the ClassTrigger case to evaluate a trigger on the WorkView object.
        /// </summary>
        private readonly IClassTriggerManagerFactory _classTriggerManagerFactory;

        private readonly IEquationProcessorFactory _equationProcessorFactory;

        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IObjectProvider objectProvider,
            IAttributeProvider attributeProvider,
            IPropertyBagService propertyBagService,
            IClassProvider classProvider,
            IReportProcessorFactory reportProcessorFactory,
            IMacroStringManagerFactory macroStringManagerFactory,
            IClassTriggerManagerFactory classTriggerManagerFactory,
            IEquationProcessorFactory equationProcessorFactory)
            : base(taskExecutionUtils, objectProvider, attributeProvider)
        {
            // Every dependency is checked here, including the three that the base also receives,
            // so a missing service fails when the object is built rather than when an entry first
            // needs it.
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(objectProvider, "objectProvider");
            Guard.VerifyArgumentNotNull(attributeProvider, "attributeProvider");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");
            Guard.VerifyArgumentNotNull(classProvider, "classProvider");
            Guard.VerifyArgumentNotNull(reportProcessorFactory, "reportProcessorFactory");
            Guard.VerifyArgumentNotNull(macroStringManagerFactory, "macroStringManagerFactory");
            Guard.VerifyArgumentNotNull(classTriggerManagerFactory, "classTriggerManagerFactory");
            Guard.VerifyArgumentNotNull(equationProcessorFactory, "equationProcessorFactory");
            this._taskExecutionUtils = taskExecutionUtils;
            this._propertyBagService = propertyBagService;
            this._classProvider = classProvider;
            this._reportProcessorFactory = reportProcessorFactory;
            this._macroStringManagerFactory = macroStringManagerFactory;
            this._classTriggerManagerFactory = classTriggerManagerFactory;
            this._equationProcessorFactory = equationProcessorFactory;
        }

        /// <summary>
        /// Returns the base's default result for the action on success, and the result of
        /// HandleExecutionException on any failure inside the try. The argument guards and the
        /// Session cast come before the try, so whatever they raise is not passed to that handler.
        /// </summary>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(itemIn, "itemIn");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // The cast throws InvalidCastException for any ISession that is not a Session.
            var session = (Session) sessionIn;
            var loggingHelper = this.GetLoggingHelper(session, "SetPropertyFromWorkview");

            try
            {
                // A missing or empty list is a configuration error, not a no-op. It is thrown
                // inside the try, so it reaches HandleExecutionException like any other failure.
                if (configuration.PropertyValueParameters == null || configuration.PropertyValueParameters.Count == 0)
                {
                    throw new TaskTypeConfigurationException("Invalid configuration - SetMultiplePropertyValues action was not fully configured - No property values found");
                }

                var valueParams = configuration.PropertyValueParameters;

                // The property bag lookup and ExecutingInEventMode use the item from args, while
                // the WorkView object is resolved from itemIn.
                IWorkItem workItem = args.WorkItem;
                var wvObj = this.GetWorkviewObject(session, itemIn);
                var classId = wvObj.ClassID;
                this._classProvider.FromID(session.DataSourceName, classId);
                var propBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, workItem, args);

                this.ExecutingInEventMode(workItem);

                foreach (var valueParam in valueParams)
                {
                    string propertyName = valueParam.PropertyName;
                    var sourceType = valueParam.SourceType;
                    string dataAddress = valueParam.DataAddress;
                    bool previousAttributeValue = valueParam.PreviousAttributeValue;
                    long triggerID = valueParam.TriggerID;
                    string constantValue = valueParam.ConstantValue;
                    string template = valueParam.Template;
                    string calculation = valueParam.Calculation;

                    // An entry whose SourceType matches none of the cases below sets nothing and
                    // raises no error, and the loop moves on to the next entry.
                    switch (sourceType)
                    {
                        case Core.Workflow.Tasks.Configuration.WorkView.PropertySetterType.SourceAttribute:
                        {
                            // Only this branch calls CheckObjectContextForNull; the other sources
                            // use the object without that call.
                            this.CheckObjectContextForNull(classId, workItem.ID);
                            if (StringUtils.IsNullOrEmpty(dataAddress))
                            {
                                throw new TaskTypeConfigurationException("No source attribute was configured for setting " + propertyName);
                            }

                            // PreviousAttributeValue selects the attribute's earlier value instead
                            // of its current one. A null result is stored as an empty string, so
                            // the property is still written rather than skipped.
                            var valueString = previousAttributeValue ? wvObj.GetPreviousAttributeValueBy(dataAddress, false) : wvObj.GetAttributeValueBy(dataAddress, false);
                            if (valueString == null)
                            {
                                valueString = "";
                            }

                            this.TraceEx(session, loggingHelper, "Setting property {0} to '{1}' from attribute {2}", propertyName, valueString, dataAddress);

                            this._propertyBagService.SetProperty(propBag, args.WorkflowTrace, propertyName, valueString);
                            break;
                        }
                        case Core.Workflow.Tasks.Configuration.WorkView.PropertySetterType.Template:
                        {
                            if (StringUtils.IsNullOrEmpty(template))
                            {
                                throw new TaskTypeConfigurationException("No template was configured for setting " + propertyName);
                            }

                            // Each template entry gets its own report processor. It is handed the
                            // same bag that this loop writes into and expands the template against
                            // the object; the expanded text is stored exactly as returned, with no
                            // null-to-empty mapping.
                            var reportProcessor = this._reportProcessorFactory.CreateReportProcessor(session);
                            reportProcessor.SourceWFPropertyBag = propBag;
                            var resolvedTemplate = reportProcessor.FilterString(template, wvObj);
                            this.TraceEx(session, loggingHelper, "Setting property {0} to '{1}' from template {2}", propertyName, resolvedTemplate, template);

                            this._propertyBagService.SetProperty(propBag, args.WorkflowTrace, propertyName, resolvedTemplate);
                            break;
                        }
                        case Core.Workflow.Tasks.Configuration.WorkView.PropertySetterType.Constant:
                        {
                            // Macros in the constant are resolved against the object. Unlike the
                            // attribute and template cases, an empty constant is not rejected.
                            var resolvedConstantValue = this._macroStringManagerFactory.CreateMacroStringManager(wvObj).ResolveMacros(constantValue);
                            this.TraceEx(session, loggingHelper, "Setting property {0} to '{1}' from constant: {2}", propertyName, resolvedConstantValue, constantValue);

                            this._propertyBagService.SetProperty(propBag, args.WorkflowTrace, propertyName, resolvedConstantValue);
                            break;
                        }
                        case Core.Workflow.Tasks.Configuration.WorkView.PropertySetterType.ClassTrigger:
                        {
                            var classTriggerManager = this._classTriggerManagerFactory.CreateClassTriggerManager(session, wvObj);
                            // The trigger named by TriggerID runs in Evaluate mode, and its return
                            // value is turned into a string with null becoming empty; for example,
                            // a trigger that returns 42 stores "42".
                            var triggerValue = classTriggerManager.ProcessClassTriggers(ObjectEventType.Evaluate, triggerID);
                            var payload = (triggerValue == null) ? "" : triggerValue.ToString();
                            this.TraceEx(session, loggingHelper, "Setting property {0} to '{1}' from trigger {2}", propertyName, payload, triggerID);

                            this._propertyBagService.SetProperty(propBag, args.WorkflowTrace, propertyName, payload);
                            break;
                        }
                        case Core.Workflow.Tasks.Configuration.WorkView.PropertySetterType.Calculation:
                        {
                            // The processor is built for the object's class and the object itself,
                            // then evaluates the configured calculation with null as its third
                            // argument. A null result becomes an empty string.
                            var equationProcessor = this._equationProcessorFactory.CreateEquationProcessor(session, wvObj.Class, wvObj);
                            var calcValue = equationProcessor.ResolveEquation(wvObj, calculation, null);
                            var value = (calcValue == null) ? "" : calcValue.ToString();
                            this.TraceEx(session, loggingHelper, "Setting property {0} to '{1}' from calculation {2}", propertyName, value, calculation);

                            this._propertyBagService.SetProperty(propBag, args.WorkflowTrace, propertyName, value);
                            break;
                        }
                    }
                }

                // Reached only after every entry has been processed without an exception.
                return this.GetDefaultExecutionResultForAction(args);
            }
            catch (Exception exception)
            {
                return this.HandleExecutionException(
                    "SetMultiplePropertyValues execution failed",
                    queue,
                    args,
                    exception,
                    loggingHelper);
            }
        }
    }
}
