/*
 * Tests whether a document work item's document type is one of a set of document type IDs,
 * returning ExecutionResult.True on the first match. Execute takes the IDs either from the
 * configured array or, when IsDocFromProp is set, from property bag values.
 * GetDocumentTypeIDListFromProperty resolves those values through the document type provider for
 * the session's data source. Both sources must yield at least one ID, or a
 * TaskTypeConfigurationException is thrown.
 */
using Meldanix.Logging;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckDocumentType;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Core.Tasks.Rules.CheckDocumentType
{
    // Inside the namespace, so that these interfaces win over the same names in namespace Meldanix.
    using Meldanix.Providers;

    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;
        private readonly IDocumentTypeProvider _documentTypeProvider;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, IDocumentTypeProvider documentTypeProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");
            Guard.VerifyArgumentNotNull(documentTypeProvider, "documentTypeProvider");

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _documentTypeProvider = documentTypeProvider;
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
            IEnumerable<long> docTypeIdsToCheck;

            if (configuration.IsDocFromProp)
            {
                docTypeIdsToCheck = GetDocumentTypeIDListFromProperty(session, configuration, args, item);
            }
            else
            {
                // A null array and an empty one fail the same way, the latter through the Any
                // check below.
                if (configuration.DocumentTypeIDArray == null)
                {
                    throw new TaskTypeConfigurationException("Document type has not been configured");
                }
                docTypeIdsToCheck = configuration.DocumentTypeIDArray;
            }

            // When IDs come from the property, this also throws if every value failed to resolve,
            // since unresolved values are dropped rather than added.
            if (!docTypeIdsToCheck.Any())
            {
                throw new TaskTypeConfigurationException("Document type has not been configured");
            }

            // Duplicate IDs are harmless; the loop returns on the first one equal to the document
            // type's ID.
            foreach (long id in docTypeIdsToCheck)
            {
                if (document.DocumentType.ID == id)
                {
                    return ExecutionResult.True;
                }
            }
            return ExecutionResult.False;
        }

        private List<long> GetDocumentTypeIDListFromProperty(
            Meldanix.ISession session,
            TaskConfiguration configuration,
            ITaskExecutionArgs args,
            IWorkItem item)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(item, "item");

            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
            // The property may hold several values, and each is resolved independently, so some
            // can resolve while others are reported and skipped.
            string[] docID = _propertyBagService.GetPropertyArray<string>(propertyBag, args.WorkflowTrace, configuration.DocPropertyName);
            List<long> docIDList = new List<long>();

            if (docID.Length != 0)
            {
                foreach (string id in docID)
                {
                    // Each value is first looked up as given. Only if that finds nothing and the
                    // text parses as a long is it looked up again as a number. For example, "42"
                    // that matches nothing as text is retried as 42, while "abc" that matches
                    // nothing is reported.
                    IDocumentType documentType = _documentTypeProvider.GetDocumentTypes(session.DataSourceName).Find(id);
                    if (documentType == null && long.TryParse(id, out long docGUID))
                    {
                        documentType = _documentTypeProvider.GetDocumentTypes(session.DataSourceName).Find(docGUID);
                    }
                    if (documentType != null)
                    {
                        docIDList.Add(documentType.ID);
                    }
                    else
                    {
                        // An unresolved value is written both to the error log at Error level and
                        // to the workflow trace, and contributes no ID.
                        string message = "The value '" + id + "' of property " + configuration.DocPropertyName + " does not contain a valid document name/id";
                        // This method call writes to the Unity Application/Process logs
                        ErrorViewerWriter.Write(
                            0,
                            message,
                            Microsoft.Extensions.Logging.LogLevel.Error);
                        args.WorkflowTrace.Write(message);
                    }
                }
            }
            // An empty result, from an empty property or from values that all failed to resolve,
            // is turned into a configuration exception by Execute.
            return docIDList;
        }
    }
}
