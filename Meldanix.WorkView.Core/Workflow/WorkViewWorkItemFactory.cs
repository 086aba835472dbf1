/*
 * Builds WorkViewWorkItem instances, checking its five dependencies for null once at construction
 * and passing the same instances to every item it creates. Each call reads WorkflowUtility from
 * the utility factory at that moment. The ID overload gives an item that loads its data lazily.
 * The plain reader and results overloads pass no display items, no assignment retrieval and no
 * encrypted-attribute map, so none of their columns are decrypted. Only the reader overload with
 * display items passes a map through.
 */
using System.Collections.Generic;
using System.Data;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Workflow;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Workflow
{
    public class WorkViewWorkItemFactory : IWorkViewWorkItemFactory
    {
        private readonly IProviderAccess _providerAccess;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly IWorkflowProviderAccess _workflowProviderAccess;
        private readonly IWorkflowUtilityFactory _workflowUtilityFactory;
        private readonly IAttributeEncryptionService _attributeEncryptionService;

        public WorkViewWorkItemFactory(IProviderAccess providerAccess,
            IWorkflowProviderAccess workflowProviderAccess,
            ILegacyWorkView legacyWorkView,
            IWorkflowUtilityFactory workflowUtilityFactory,
            IAttributeEncryptionService attributeEncryptionService)
        {
            // A null dependency fails here, at construction, instead of when an item first uses
            // it.
            Guard.VerifyArgumentNotNull(
                providerAccess, "providerAccess");
            Guard.VerifyArgumentNotNull(
                legacyWorkView, "legacyWorkView");
            Guard.VerifyArgumentNotNull(
                workflowProviderAccess, "workflowProviderAccess");
            Guard.VerifyArgumentNotNull(
                workflowUtilityFactory, "workflowUtilityFactory");
            Guard.VerifyArgumentNotNull(
                attributeEncryptionService, "attributeEncryptionService");
            _legacyWorkView = legacyWorkView;
            _providerAccess = providerAccess;
            _workflowProviderAccess = workflowProviderAccess;
            _workflowUtilityFactory = workflowUtilityFactory;
            _attributeEncryptionService = attributeEncryptionService;
        }

        public IWorkViewWorkItem CreateWorkViewWorkItem(
            ISession session, long classID, long objectID)
        {
            // Uses the ID constructor, which takes no encryption service because it reads no row
            // values.
            return new WorkViewWorkItem(
                 session, classID, objectID,
                 _providerAccess, _workflowProviderAccess, _legacyWorkView, _workflowUtilityFactory.WorkflowUtility);
        }

        public IWorkViewWorkItem CreateWorkViewWorkItem(
            ISession session, IDataReader reader)
        {
            // Passes a null encryption map, so no column of this row is decrypted.
            return new WorkViewWorkItem(session, reader, null, _providerAccess, _workflowProviderAccess,
                _legacyWorkView, _workflowUtilityFactory.WorkflowUtility, this._attributeEncryptionService);
        }

        public IWorkViewWorkItem CreateWorkViewWorkItem(
            ISession session, IDisposableResults result)
        {
            // Results counterpart of the reader overload, with the same null encryption map.
            return new WorkViewWorkItem(session, result, null, _providerAccess, _workflowProviderAccess,
                _legacyWorkView, _workflowUtilityFactory.WorkflowUtility, this._attributeEncryptionService);
        }

        /// <summary>
        /// The only overload that forwards display items, the assignment flag and an
        /// encrypted-attribute map; results-based rows have no overload of this kind here.
        /// </summary>
        public IWorkViewWorkItem CreateWorkViewWorkItem(
            ISession session, System.Data.IDataReader reader,
            IEnumerable<IWorkItemDisplayItem> displayitems, bool retrieveassignments,
            Dictionary<string, IAttribute> mapOfEncryptedAttributes)
        {
            return new WorkViewWorkItem(session, reader, displayitems, retrieveassignments, mapOfEncryptedAttributes,
                _providerAccess, _workflowProviderAccess, _legacyWorkView, _workflowUtilityFactory.WorkflowUtility, this._attributeEncryptionService);
        }
    }
}
