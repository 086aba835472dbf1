/*
 * Creates a WorkView object from the document carried by the current work item. It uses the first
 * configured document-type association whose document type matches the document's. Execute
 * resolves the document, loads every association for the session's data source, and walks the
 * configured association IDs in their configured order. It then asks the object service to build
 * the object from the matching association. When an object is created, Execute can store its ID in
 * a property bag and return a suspended task that asks the client to display it. Resume only
 * acknowledges that display.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateWorkViewObjectFromDocument;
using Meldanix.Logging.Legacy;
using Meldanix.Workflow;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;


namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.CreateWorkViewObjectFromDocument;

using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateWorkViewObjectFromDocument.Configuration;

/// <summary>
/// Default implementation of <see cref="IExecutionService" /> for the
/// <see cref="Configuration" /> task.
/// </summary>
internal class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
{
    /// <summary>
    /// Supplies the conversion of a work item to a document and access to property bags.
    /// </summary>
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    /// <summary>
    /// Loads the document-type associations defined for a data source.
    /// </summary>
    private readonly IDocTypeAssociationProvider _docTypeAssociationProvider;

    /// <summary>
    /// Builds the WorkView object from the matched association and the document's ID.
    /// </summary>
    private readonly IObjectService _objectService;

    /// <summary>
    /// Initializes a new instance of the <see cref="Execution" /> class.
    /// </summary>
    /// <param name="taskExecutionUtils">
    /// The <see cref="ITaskExecutionUtils" /> provider for this service.
    /// </param>
    public Execution(
        ITaskExecutionUtils taskExecutionUtils,
        IObjectProvider objectProvider,
        IAttributeProvider attributeProvider,
        IDocTypeAssociationProvider docTypeAssociationProvider,
        IObjectService objectService)
        : base(taskExecutionUtils, objectProvider, attributeProvider)
    {
        // The base constructor has already received objectProvider and attributeProvider, but they
        // are checked here as well, so a null in any of the five arguments fails construction.
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
        Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));
        Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider));
        Guard.VerifyArgumentNotNull(docTypeAssociationProvider, nameof(docTypeAssociationProvider));
        Guard.VerifyArgumentNotNull(objectService, nameof(objectService));

        _taskExecutionUtils = taskExecutionUtils;
        _docTypeAssociationProvider = docTypeAssociationProvider;
        _objectService = objectService;
    }

    public override ExecutionResult Execute(ISession sessionIn, IWorkItem itemIn, IQueue queue,
        Configuration configuration, ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
        Guard.VerifyArgumentNotNull(itemIn, nameof(itemIn));
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        // The cast requires the concrete Session type; any other ISession implementation throws
        // InvalidCastException before any work is done.
        var session = (Session) sessionIn;
        SessionDiagnosticsHelper logger =
            SessionDiagnosticsHelper.GetHelper(session, SessionLoggingType.CreateWorkViewObjectFromDocument);

        logger.WriteToLog((long)OnDemandLoggingLevel.Debug, () => "Executing CreateWorkviewObjectFromDocument");
        TraceEx(session, logger, "Executing CreateWorkviewObjectFromDocument");

        // Starts from the base class's default result for this action. It is replaced only when a
        // display suspended task is built, so no match or a failed creation returns this default.
        ExecutionResult result = GetDefaultExecutionResultForAction(args);

        // The work item is converted to IDocument and cast to the concrete Document, which
        // supplies the ID and DocumentTypeID used below.
        var documentObject = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(itemIn);
        ICoreObjectList<IDocTypeAssociation>? docTypeAssociations =
            _docTypeAssociationProvider.GetDocTypeAssociations(session.DataSourceName);
        // If the configuration has no association list, this is empty, the loop finds nothing, and
        // no object is created.
        List<long>? dtaList = GetDTAList(configuration);

        IDocTypeAssociation? dta = null;
        // The first match wins. For example, with configured IDs [5, 9], where 5 belongs to
        // another document type and 9 matches, the loop stops at 9 and checks no later entries.
        foreach (var dtaId in dtaList)
        {
            // A configured ID missing from the data source makes current null here; that entry is
            // skipped.
            var current = docTypeAssociations.Find(dtaId);
            if (current != null && current.DocTypeID == documentObject.DocumentTypeID)
            {
                dta = current;
                break;
            }
        }

        IObject? wvObject = null;
        if (dta != null)
        {
            // The fourth argument is passed as true. A null result skips display and saving,
            // leaving the default result.
            wvObject = _objectService.CreateObjectFromDocument(session, dta, documentObject.ID, true);
            if (wvObject != null)
            {
                // Display requires both the configuration flag and client support for this
                // suspended task type. Without either, the object still exists but the default
                // result is returned.
                if (configuration.IsWViewObjectDisplayed &&
                    args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.DisplayWorkViewObject))
                {
                    result = new ExecutionResult(
                        new DisplayWorkViewObjectSuspendedTask(documentObject)
                        {
                            ObjectID = wvObject.ID, ClassID = wvObject.ClassID
                        });
                }

                // Saving the ID does not depend on display, so it runs whether or not a suspended
                // task was built. An empty or null property name skips it with no error.
                if (configuration.SaveObjectIDToProperty)
                {
                    string? propertyName = configuration.ObjectIDPropertyName;
                    if (StringUtils.IsNotNullOrEmpty(propertyName))
                    {
                        // The bag is resolved from args.Session and the configured bag type for
                        // this work item, and the new object's ID is written under the configured
                        // name.
                        _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session,
                                configuration.PropertyBagType, itemIn, args)
                            .Set(propertyName, wvObject.ID);
                    }
                }
            }
        }

        return result;
    }

    public override ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue,
        Configuration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));
        Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

        // Runs when the display task returns; its outcome is not inspected, and the status is
        // always set to true with no further result.
        args.LastExecutionStatus = LastExecutionStatus.True;
        return ExecutionResult.None;
    }


    /// <summary>
    /// Copies the configured IDs into a new list, so Execute always iterates a non-null collection,
    /// possibly an empty one.
    /// </summary>
    private List<long> GetDTAList(Configuration configuration)
    {
        var dtaList = new List<long>();

        if (configuration.DocTypeAssociations is not null)
        {
            foreach (long num in configuration.DocTypeAssociations)
            {
                dtaList.Add(num);
            }
        }

        return dtaList;
    }
}
