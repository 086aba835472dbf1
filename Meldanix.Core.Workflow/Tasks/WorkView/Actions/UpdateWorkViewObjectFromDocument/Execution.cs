/*
 * Updates a WorkView object's attributes from the document behind the running work item, using a
 * document type association chosen by the document's type. Execute builds three index-aligned
 * lists from the configuration through GetDTALists. It takes the first entry whose document type
 * matches the document and resolves that entry's update association and optional filter
 * association from all associations of the session's data source. It hands them to the object
 * service, can write the returned object IDs to a property bag, and reports the outcome through
 * args.LastExecutionStatus rather than the returned ExecutionResult.
 */
namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.UpdateWorkViewObjectFromDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Common;
    using Meldanix.Common.Core.OnDemandDiagnostics;
    using Meldanix.WorkView;
    using Meldanix.WorkView.Providers;
    using Meldanix.WorkView.Services;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Tasks;
    using Meldanix.WorkView.Enumerations;

    using Config = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.UpdateWorkViewObjectFromDocument.Configuration;

    /// <summary>
    /// Implements the execution for the Work View UpdateWorkViewObjectFromDocument task.
    /// </summary>
    internal class Execution : WorkViewExecutionServiceBase<Config, IWorkItem>
    {
        /// <summary>
        /// Kept from the constructor; Execute reads work items and property bags through this copy
        /// even though the base class also receives it.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IDocTypeAssociationProvider _docTypeAssociationProvider;
        private readonly IObjectService _objectService;

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution"/> class.
        /// </summary>
        /// <param name="taskExecutionUtils">The wrapped Workflow properties of this <see cref="Task"/></param>
        /// <param name="objectProvider">The object provider to use</param>
        /// <param name="attributeProvider">The attribute provider to use</param>
        /// <param name="docTypeAssociationProvider">The Doctype Association provider to use</param>
        /// <param name="objectService">The object service to use</param>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IObjectProvider objectProvider,
            IAttributeProvider attributeProvider,
            IDocTypeAssociationProvider docTypeAssociationProvider,
            IObjectService objectService
            ) : base(taskExecutionUtils, objectProvider, attributeProvider)
        {
            // The base constructor call runs before this body, so these checks happen only after
            // the base class has already received the first three arguments.
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(objectProvider, "objectProvider");
            Guard.VerifyArgumentNotNull(attributeProvider, "attributeProvider");
            Guard.VerifyArgumentNotNull(docTypeAssociationProvider, "docTypeAssociationProvider");
            Guard.VerifyArgumentNotNull(objectService, "objectService");
            _taskExecutionUtils = taskExecutionUtils;
            _docTypeAssociationProvider = docTypeAssociationProvider;
            _objectService = objectService;
        }

        /// <summary>
        /// This task will update a WorkView object with the attributes stored for a specific
        ///         document type in the primary alias.
        /// </summary>
        /// <param name="sessionIn">Session Object</param>
        /// <param name="itemIn">Work Item Object</param>
        /// <param name="queue">Indicates the work flow queue</param>
        /// <param name="configuration">Defines how the implementation of <see cref="Execution"/> should be configured.</param>
        /// <param name="args">Information about the execution state for the running task.</param>
        /// <returns>ExecutionResult Object</returns>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem itemIn, IQueue queue, Config configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(itemIn, "itemIn");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // A direct cast, so an ISession implementation other than Session throws
            // InvalidCastException here.
            Session session = (Session)sessionIn;

            // Set to False before any work, so an early exit, a missing association or an
            // exception thrown further down leaves the status False.
            args.LastExecutionStatus = LastExecutionStatus.False;

            var executionResult = ExecutionResult.None;

            var diagHelper = OnDemandDiagnostics.SessionDiagnosticsHelper.GetHelper(
                session,
                SessionLoggingType.Workflow | SessionLoggingType.Data);
            diagHelper.WriteToLog(SessionLoggingType.Workflow,
                () => "Executing UpdateWorkviewObjectFromDocument");
            TraceEx(session, diagHelper, "Executing UpdateWorkviewObjectFromDocument");

            // The work item must resolve to a Document, since its DocumentTypeID drives the
            // association lookup below.
            Document document = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(itemIn);

            GetDTALists(configuration, out var docTypeDTAList, out var filterDTAList, out var updateDTAList);

            ICoreObjectList<IDocTypeAssociation> allDocTypeAssociations = _docTypeAssociationProvider.GetDocTypeAssociations(session.DataSourceName);
            IDocTypeAssociation filter = null;
            IDocTypeAssociation updateDocTypeAssociation = null;
            // Index i addresses all three lists together; the first matching document type wins
            // and later duplicates of that type are ignored.
            for (int i = 0; i < docTypeDTAList.Count; i++)
            {
                if (docTypeDTAList[i] == document.DocumentTypeID)
                {
                    // A filter ID of 0 means no filter, so filter stays null for that entry.
                    if (filterDTAList[i] != 0)
                    {
                        filter = allDocTypeAssociations.Find(filterDTAList[i]);
                    }

                    updateDocTypeAssociation = allDocTypeAssociations.Find(updateDTAList[i]);
                    break;
                }
            }

            // When no configured document type matches, no update happens and the status stays
            // False.
            if (updateDocTypeAssociation != null)
            {
                // These store flags are passed unchanged to UpdateAttributesFromDocument for every
                // update made by this task.
                var options = StoreObjectOptions.DoNotVerifyLastChangeDateTime | StoreObjectOptions.StoreNulls | StoreObjectOptions.UseStorageLocations;

                long[] objectIDs = _objectService
                    .UpdateAttributesFromDocument(
                        session,
                        updateDocTypeAssociation,
                        document,
                        filter,
                        options);

                // The IDs are saved only when the flag is on and a property name is set; otherwise
                // they are discarded without error.
                if (configuration.SaveObjectIDToProperty)
                {
                    string propertyName = configuration.ObjectIDPropertyName;
                    if (StringUtils.IsNotNullOrEmpty(propertyName))
                    {
                        var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                            args.Session,
                            configuration.PropertyBagType,
                            itemIn,
                            args);
                        // The whole ID array is stored under one property name in the configured
                        // property bag.
                        propertyBag.Set(propertyName, objectIDs);
                    }
                }

                // Reached only when an association was found and the update call returned without
                // throwing.
                args.LastExecutionStatus = LastExecutionStatus.True;
            }

            // The same ExecutionResult.None value is returned on every path; callers read success
            // from args.LastExecutionStatus.
            return executionResult;
        }

        /// <summary>
        /// Copies the configuration into three parallel lists, where entry i of DocumentTypes pairs
        /// with entry i of Filters and DocTypeAssocs, and DocumentTypes alone sets the count.
        /// Example: DocumentTypes {101, 102}, Filters {0, 7}, DocTypeAssocs {5, 6} make a type-102
        /// document use association 6 filtered by 7, and a type-101 document use association 5 with
        /// no filter.
        /// </summary>
        private void GetDTALists(Config configuration, out List<long> docTypeDTAList, out List<long> filterDTAList, out List<long> updateDTAList)
        {
            // The lists are created before the early return so the out parameters are always
            // assigned; empty lists simply produce no match in Execute.
            docTypeDTAList = new List<long>();
            filterDTAList = new List<long>();
            updateDTAList = new List<long>();
            long[] docTypes = configuration.DocumentTypes.ToArray();
            long[] filters = configuration.Filters.ToArray();
            long[] docTypeAssocs = configuration.DocTypeAssocs.ToArray();

            if (docTypes == null || filters == null || docTypeAssocs == null)
            {
                return;
            }

            var size = docTypes.Length;
            for (var i = 0; i < size; i++)
            {
                docTypeDTAList.Add(docTypes[i]);
                filterDTAList.Add(filters[i]);
                updateDTAList.Add(docTypeAssocs[i]);
            }
        }
    }
}
