/*
 * Tests whether a document work item's document type belongs to one of a set of document type
 * groups, returning ExecutionResult.True on the first group ID that equals the type's
 * DocumentTypeGroupID. GetDocumentTypeGroupFromConfig supplies the group IDs either from the
 * configured list or, when IsDocTypeGroupFromProp is set, from property bag values. Those values
 * are resolved through the document type group provider for the session's data source. Execute
 * throws a TaskTypeConfigurationException when that list comes back empty.
 */
using Meldanix.Logging;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckDocumentTypeGroup;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.Tasks.Rules.CheckDocumentTypeGroup
{
    // Inside the namespace, so that these interfaces win over the same names in namespace Meldanix.
    using Meldanix.Providers;

    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;
        private readonly IDocumentTypeGroupProvider _documentTypeGroupProvider;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, IDocumentTypeGroupProvider documentTypeGroupProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");
            Guard.VerifyArgumentNotNull(documentTypeGroupProvider, "documentTypeGroupProvider");

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _documentTypeGroupProvider = documentTypeGroupProvider;
        }

        public override ExecutionResult Execute(
            Meldanix.ISession session,
            IWorkItem item,
            IQueue queue,
            TaskConfiguration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            IDocument document = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            List<long> docTypeGroupIDList = GetDocumentTypeGroupFromConfig(session, args, item, configuration);
            // Count is never negative, so this throws only for an empty list: no configured
            // groups, a null configured list, an empty property, or property values that all
            // failed to resolve.
            if (docTypeGroupIDList.Count <= 0)
            {
                throw new TaskTypeConfigurationException("Document type group has not been configured");
            }

            // Duplicate group IDs do no harm; the first equal one ends the loop.
            foreach (long docTypeGroupID in docTypeGroupIDList)
            {
                if (document.DocumentType.DocumentTypeGroupID == docTypeGroupID)
                {
                    return ExecutionResult.True;
                }
            }
            return ExecutionResult.False;
        }

        private List<long> GetDocumentTypeGroupFromConfig(Meldanix.ISession session,
            ITaskExecutionArgs args,
            IWorkItem item,
            TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Starts empty so that a null configured list or an empty property still yields a list
            // that Execute can count.
            List<long> docTypeGroupIDList = new List<long>();
            if (!configuration.IsDocTypeGroupFromProp)
            {
                if (configuration.DocumentTypeGroup != null)
                {
                    // The configured list object itself is returned, not a copy, so anything that
                    // changes the result also changes the configuration's list.
                    docTypeGroupIDList = configuration.DocumentTypeGroup;
                }
            }
            else
            {
                IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
                string[] docID = _propertyBagService.GetPropertyArray<string>(propertyBag, args.WorkflowTrace, configuration.DocTypeGroupPropertyName);
                if (docID.Length != 0)
                {
                    foreach (string id in docID)
                    {
                        // Lookup runs in two steps: the raw string first, then the numeric value,
                        // but only when the string lookup finds nothing and the string parses as a
                        // long. For example, "15" unmatched as text is retried as 15, while an
                        // unmatched "Sales" that doesn't parse is reported.
                        IDocumentTypeGroup documentTypeGroup = _documentTypeGroupProvider.GetDocumentTypeGroups(session.DataSourceName).Find(id);
                        if (documentTypeGroup == null && long.TryParse(id, out long docGUID))
                        {
                            documentTypeGroup = _documentTypeGroupProvider.GetDocumentTypeGroups(session.DataSourceName).Find(docGUID);
                        }
                        if (documentTypeGroup != null)
                        {
                            docTypeGroupIDList.Add(documentTypeGroup.ID);
                        }
                        else
                        {
                            // Unresolved values go to the error log at Error level and to the
                            // workflow trace, and are otherwise skipped so the remaining values
                            // still count.
                            string message = (string.Format("The value '" + id + "' of property " + configuration.DocTypeGroupPropertyName + " does not contain a valid document name/id"));
                            // This method call writes to the Unity Application/Process logs
                            ErrorViewerWriter.Write(
                                0,
                                message,
                                Microsoft.Extensions.Logging.LogLevel.Error);
                            args.WorkflowTrace.Write(message);
                        }
                    }
                }
            }
            // Holds only IDs of groups that resolved, in property order, possibly with repeats.
            return docTypeGroupIDList;
        }
    }
}
