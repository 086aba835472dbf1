/*
 * Checks whether any WorkView objects exist for the work item's document, optionally narrowed by a
 * document type association picked from configuration. Filters and DocumentTypes are read as
 * parallel arrays: the position of the document's type in DocumentTypes selects the filter at the
 * same position, and that filter finds the association. With SaveObjectIDToProperty set, the
 * objects are fetched and stored in a property; otherwise only their existence is queried. The
 * status starts as Invalid and becomes Successful only at the end. There is no try/catch here, so
 * an exception propagates and leaves the status Invalid.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView;
using Meldanix.WorkView.Services;
using IWorkItem = Meldanix.Workflow.IWorkItem;
using SessionLoggingLevel = Meldanix.WorkView.Fake.SessionLoggingLevel;

using Meldanix.Workflow.Shared;

namespace Meldanix.Core.Workflow.Tasks.WorkView.Rules.WorkViewObjectExists
{
    using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.WorkViewObjectExists;
    using System.Linq;

    class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IDocTypeAssociationProvider _docTypeAssociationProvider;
        private readonly IObjectService _objectService;

        [Activated]
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IObjectProvider objectProvider,
            IAttributeProvider attributeProvider,
            IDocTypeAssociationProvider docTypeAssociationProvider,
            IObjectService objectService)
            : base(taskExecutionUtils, objectProvider, attributeProvider)
        {
            taskExecutionUtils.VerifyArgumentNotNull(nameof(taskExecutionUtils));
            objectProvider.VerifyArgumentNotNull(nameof(objectProvider));
            attributeProvider.VerifyArgumentNotNull(nameof(attributeProvider));
            docTypeAssociationProvider.VerifyArgumentNotNull(nameof(docTypeAssociationProvider));
            objectService.VerifyArgumentNotNull(nameof(objectService));

            _taskExecutionUtils = taskExecutionUtils;
            _docTypeAssociationProvider = docTypeAssociationProvider;
            _objectService = objectService;
        }

        public override ExecutionResult Execute(Meldanix.ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            sessionIn.VerifyArgumentNotNull(nameof(sessionIn));
            itemIn.VerifyArgumentNotNull(nameof(itemIn));
            configuration.VerifyArgumentNotNull(nameof(configuration));
            args.VerifyArgumentNotNull(nameof(args));

            var session = (Session)sessionIn;
            var loggingHelper = SessionDiagnosticsHelper.GetHelper(session, SessionLoggingType.WorkflowDebug);

            loggingHelper.WriteToLog(SessionLoggingLevel.Information, () => "Executing WorkviewObjectExists");
            TraceEx(session, loggingHelper, "Executing WorkviewObjectExists");
            // Stays Invalid unless the method reaches its final assignment.
            args.LastExecutionStatus = LastExecutionStatus.Invalid;
            
            var result = ExecutionResult.False;
            // The work item is read as a Document because its DocumentTypeID drives the filter
            // lookup below.
            var document = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(itemIn);
            IDocTypeAssociation association = null;
            var associations = _docTypeAssociationProvider.GetDocTypeAssociations(session.DataSourceName);

            if (configuration.Filters != null)
            {
                var temp = configuration.Filters.ToArray(); // Store temp Array to ensure we have sufficient data to avoid an out of range exception
                // The two lists must have the same length, or no association is chosen; with
                // DocumentTypes [10, 20], Filters [a, b] and document type 20, counter reaches 1
                // and filter b is used.
                if (configuration.DocumentTypes != null && temp.Length == configuration.DocumentTypes.ToArray().Length)
                {
                    long[] docTypes = configuration.DocumentTypes.ToArray();
                    int counter = 0;
                    // The first matching document type wins, and a document whose type is absent
                    // leaves association null for the object service calls.
                    foreach (long docType in docTypes)
                    {
                        if (docType == document.DocumentTypeID)
                        {
                            association = associations.Find(temp[counter]);
                            break;
                        }
                        counter++;
                    }
                }
            }
            
            // Saving fetches the objects themselves; otherwise the cheaper existence check decides
            // the result.
            if(configuration.SaveObjectIDToProperty)
            {
                // An empty array leaves the result False.
                var objectsFound = _objectService.GetObjectsForDocument(session, document, association);
                if(objectsFound.Length != 0)
                {
                    result = ExecutionResult.True;
                    // The whole array of found objects is stored under the configured name, and
                    // nothing is written when the name is empty.
                    if(configuration.ObjectIDPropertyName.IsNotNullOrEmpty())
                    {
                        _taskExecutionUtils.PropertyBags
                                           .GetPropertyBag(args.Session, configuration.PropertyBagType, itemIn, args)
                                           .Set(configuration.ObjectIDPropertyName, objectsFound);
                    }
                }
            }
            else if(_objectService.ObjectsExists(session, document, association))
            {
                result = ExecutionResult.True;
            }
            
            args.LastExecutionStatus = LastExecutionStatus.Successful;
            return result;
        }
    }
}
