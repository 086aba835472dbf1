/*
 * Copies email metadata, such as header values, into workflow properties according to the mappings
 * configured for the task. After ValidateEmailContent passes, Execute parses the mapping
 * configuration and looks up the target property bag. It then opens the message metadata of the
 * latest revision's default rendition and feeds each mapping through an EmailMappingFactory.
 * Scalar mappings set one string, and enumerable mappings set an array of non-empty strings. A
 * mapping that yields nothing removes the property instead, so no stale value is left behind. The
 * status becomes Success only after every mapping has run. An InvalidOperationException is traced
 * and leaves Failure, and with no mappings configured nothing is read and the status stays
 * Failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using Meldanix.Common;
using Meldanix.Common.Core.Email.Mapping;
using Meldanix.Core.Email.Mapping;
using Meldanix.Core.Email.Metadata;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Logging.Legacy;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Email.Actions.SetPropertyFromEmailMetadata
{
    /// <summary>
    /// Provides an execution pathway for the Set Property From Email Metadata task.
    /// </summary>
    /// <seealso cref="IbpmTaskTypeExecution{IWorkItem, Configuration}" />
    internal class Execution : EmailExecutionBase<
        Configuration.Email.Actions.SetPropertyFromEmailMetadata.Configuration,
        IWorkItem>
    {
        #region Private Fields

        /// <summary>
        /// Used for the work item and property bag lookups.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Writes the mapped values into the property bag.
        /// </summary>
        private readonly IPropertyBagService _propertyBagService;

        #endregion

        /// <summary>
        /// Initializes an instance of <see cref="Execution"/> class with the specified task execution utils.
        /// </summary>
        /// <param name="taskExecutionUtils">The task execution utilities.</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
            : base(taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <param name="sessionIn">The session.</param>
        /// <param name="item">The item.</param>
        /// <param name="queue">The queue.</param>
        /// <param name="configuration">The configuration.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>Meldanix.Workflow.Tasks.ExecutionResult.None.</returns>
        public override ExecutionResult Execute(ISession sessionIn,
            IWorkItem item,
            IQueue queue,
            Configuration.Email.Actions.SetPropertyFromEmailMetadata.Configuration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            #region local variable declarations

            var session = (Session)sessionIn;
            // Failure is set up front, so only a run that finishes the mapping loop changes it.
            args.LastExecutionStatus = LastExecutionStatus.Failure;

            #endregion

            var sourceDocument = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            if (ValidateEmailContent(session, args.WorkflowTrace, sourceDocument, args))
            {
                // The task configuration is parsed into mappings on each execution, so changes to
                // the configuration take effect on the next run.
                var metadataConfiguration = Configuration.Email.Actions.SetPropertyFromEmailMetadata.EmailMetadataConfiguration.FromConfiguration(configuration.TaskConfiguration);
                if (metadataConfiguration.PropertyMappings.HasItems())
                {
                    // The bag is chosen by the configured PropertyBagType for this work item, so
                    // the same mappings can target different bags.
                    var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                        args.Session,
                        configuration.PropertyBagType, 
                        item, 
                        args);

                    using (session.Security.OverrideDocumentTypePrivilegeChecks(
                        DocumentPrivilege.ExpandedViewAnnotationHistory | DocumentPrivilege.ViewPages))
                    {
                        // The metadata object is disposed when this block ends, so the mapping
                        // factory built on it must only be used inside it.
                        using (var mailMetadata = sourceDocument.DefaultRenditionOfLatestRevision.ToMailMetadata(session))
                        {
                            var emailMappingFactory = new EmailMappingFactory(mailMetadata);
                            try
                            {
                                // This trace is taken from the session and goes to the property
                                // bag service, while messages written by this method go to
                                // args.WorkflowTrace.
                                var workflowTrace = WorkflowTrace.GetWorkflowTrace(session);
                                foreach (IPropertyMapping propertyMapping in metadataConfiguration.PropertyMappings)
                                {
                                    if (propertyMapping.PropertyType == PropertyType.Scalar)
                                    {
                                        var result = emailMappingFactory.ExecuteMapping(propertyMapping);
                                        // A null or empty result counts as missing metadata. In
                                        // that case the property is removed rather than set to an
                                        // empty string.
                                        if (!string.IsNullOrEmpty(result))
                                        {
                                            args.WorkflowTrace.Write("Setting property {0} to {1}.",
                                                propertyMapping.PropertyName, result);
                                            _propertyBagService.SetProperty(
                                                propertyBag,
                                                workflowTrace,
                                                propertyMapping.PropertyName,
                                                result);
                                        }
                                        else
                                        {
                                            // The trace line is written only when Remove reports
                                            // that the property was actually there.
                                            if (propertyBag.Remove(propertyMapping.PropertyName))
                                            {
                                                args.WorkflowTrace.Write("Removing property {0} from property bag because metadata does not exist.",
                                                    propertyMapping.PropertyName);
                                            }
                                        }
                                    }
                                    else if (propertyMapping.PropertyType == PropertyType.Enumerable)
                                    {
                                        // Empty entries are dropped before deciding. For example,
                                        // the values "a", "", "b" become "a", "b", and a sequence
                                        // of only empty strings is treated as missing. Where is
                                        // deferred, so this filtered sequence is enumerated again
                                        // by Any and by ConvertResultsToArray.
                                        var results = emailMappingFactory.ExecuteEnumerableMapping(propertyMapping)
                                            .Where(r => !string.IsNullOrEmpty(r));
                                        if (results.Any())
                                        {
                                            // The bag receives a string array typed as Array
                                            // rather than the lazy sequence.
                                            var resultArray = ConvertResultsToArray(results);
                                            args.WorkflowTrace.Write("Setting property {0} to {1}.",
                                                propertyMapping.PropertyName, resultArray);
                                            _propertyBagService.SetProperty(
                                                propertyBag,
                                                workflowTrace,
                                                propertyMapping.PropertyName,
                                                resultArray);
                                        }
                                        else
                                        {
                                            if (propertyBag.Remove(propertyMapping.PropertyName))
                                            {
                                                args.WorkflowTrace.Write("Removing property {0} from property bag because metadata does not exist.",
                                                    propertyMapping.PropertyName);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // NotImplementedException is not caught below, so it ends
                                        // the task. Properties set by earlier mappings in the loop
                                        // stay set.
                                        throw new NotImplementedException(string.Format("Mapping of property type '{0}' is not implemented by the execution service.", propertyMapping.PropertyType));
                                    }
                                }

                                // Reached only when every mapping completed without throwing.
                                args.LastExecutionStatus = LastExecutionStatus.Success;
                            }
                            catch (InvalidOperationException ex)
                            {
                                // An InvalidOperationException from a mapping or from the property
                                // bag service stops the loop at that mapping. Earlier changes are
                                // kept and the status stays Failure.
                                args.WorkflowTrace.Write(ex.Message);
                            }
                        }
                    }
                }
            }

            return ExecutionResult.None;
        }

        #region Private Methods

        /// <summary>
        /// Materialises the mapping results. An empty input becomes a one-element array holding
        /// string.Empty, so the result never has length 0. Execute only calls it after Any is true,
        /// so there the first branch is taken; for example, "x", "y" gives an array of length 2.
        /// </summary>
        private Array ConvertResultsToArray(IEnumerable<string> mappingResults)
        {
            string[] mappingResultArray;
            if (mappingResults.HasItems())
            {
                mappingResultArray = mappingResults.ToArray();
            }
            else
            {
                mappingResultArray = new string[] { string.Empty };
            }
            return mappingResultArray;
        }

        #endregion
    }

}
