/*
 * Sets one workflow property from a WorkView object, taking the value either from one of the
 * object's attributes or from a template expanded against the object. Execute validates the target
 * property name and the source type, then loads the object behind the queued item (skipped when
 * its class id is 0) and the configured property bag. It then writes the single resolved string.
 * Configuration problems are thrown as TaskTypeConfigurationException inside the try and, like any
 * other failure, are turned into a result by HandleExecutionException.
 */
using System;
using Meldanix.Common;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetPropertyValue;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Enumerations;
using Meldanix.WorkView.Providers;

namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.SetPropertyFromWorkview
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetPropertyValue.Configuration;

    internal class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        private readonly IPropertyBagService _propertyBagService;

        private readonly IReportProcessorFactory _reportProcessorFactory;

        /// <summary>
        /// Only the utils, the property bag service and the report processor factory are kept here;
        /// the object and attribute providers go only to the base.
        /// </summary>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IObjectProvider objectProvider,
            IAttributeProvider attributeProvider,
            IPropertyBagService propertyBagService,
            IReportProcessorFactory reportProcessorFactory)
            : base(taskExecutionUtils, objectProvider, attributeProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(objectProvider, "objectProvider");
            Guard.VerifyArgumentNotNull(attributeProvider, "attributeProvider");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");
            Guard.VerifyArgumentNotNull(reportProcessorFactory, "reportProcessorFactory");
            this._taskExecutionUtils = taskExecutionUtils;
            this._propertyBagService = propertyBagService;
            this._reportProcessorFactory = reportProcessorFactory;
        }

        /// <summary>
        /// Returns ExecutionResult.True on success, including when the source type is neither
        /// Attribute nor Template and nothing is written.
        /// </summary>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(itemIn, "itemIn");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // This cast, like the guards above it, sits outside the try, so an
            // InvalidCastException here is not passed to HandleExecutionException.
            var session = (Session) sessionIn;
            var loggingHelper = this.GetLoggingHelper(session, "SetPropertyFromWorkview");

            try
            {
                // The status is reset to NoError at the start of every run, before any
                // configuration check.
                args.LastExecutionStatus = LastExecutionStatus.NoError;
                var sourceType = SourceType.Unknown;

                if (StringUtils.IsNullOrEmpty(configuration.PropertyName))
                {
                    throw new TaskTypeConfigurationException("No target property was configured");
                }

                string propertyname = configuration.PropertyName;

                // Unknown counts as unconfigured. The check runs before the WorkView object or the
                // property bag is fetched.
                if (configuration.SourceType == SourceType.Unknown)
                {
                    throw new TaskTypeConfigurationException("No source type was configured");
                }

                sourceType = configuration.SourceType;

                string dataAddress;
                string template;
                var previousAttributeValue = configuration.PreviousAttributeValue;
                var instance = itemIn.ID;
                var classId = itemIn.ClassID;

                // queueObject is null when the item's ClassID is 0. The attribute branch calls
                // CheckObjectContextForNull with that class id before it reads from the object.
                var queueObject = (classId == 0) ? null : this.GetWorkviewObject(session, itemIn);
                var wfPropBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, itemIn, args);

                if (sourceType == SourceType.Attribute)
                {
                    this.CheckObjectContextForNull(classId, instance);
                    if (StringUtils.IsNullOrEmpty(configuration.DataAddress))
                    {
                        throw new TaskTypeConfigurationException("No source attribute was configured");
                    }

                    dataAddress = configuration.DataAddress;
                    // PreviousAttributeValue selects the attribute's earlier value. A null result
                    // is stored as an empty string, so the property is still written.
                    string valueString = previousAttributeValue ? queueObject.GetPreviousAttributeValueBy(dataAddress, false) : queueObject.GetAttributeValueBy(dataAddress, false);
                    if (valueString == null)
                    {
                        valueString = "";
                    }

                    this.TraceEx(session, loggingHelper, "Setting property {0} to '{1}' from attribute {2}", propertyname, valueString, dataAddress);

                    this._propertyBagService.SetProperty(wfPropBag, args.WorkflowTrace, propertyname, valueString);
                }
                else if (sourceType == SourceType.Template)
                {
                    if (StringUtils.IsNullOrEmpty(configuration.Template))
                    {
                        throw new TaskTypeConfigurationException("No template was configured");
                    }

                    template = configuration.Template;

                    // A new report processor, given the same bag it will write into, expands the
                    // template against queueObject, and the expanded text is stored as returned.
                    var reportProcessor = this._reportProcessorFactory.CreateReportProcessor(session);
                    reportProcessor.SourceWFPropertyBag = wfPropBag;
                    var resolvedTemplate = reportProcessor.FilterString(template, queueObject);
                    this.TraceEx(session, loggingHelper, "Setting property {0} to '{1}' from template {2}", propertyname, resolvedTemplate, template);

                    this._propertyBagService.SetProperty(wfPropBag, args.WorkflowTrace, propertyname, resolvedTemplate);
                }

                return ExecutionResult.True;
            }
            catch (Exception exception)
            {
                return this.HandleExecutionException(
                    "SetPropertyValue execution failed",
                    queue,
                    args,
                    exception,
                    loggingHelper);
            }
        }
    }
}
