using Meldanix.WorkView.Providers;
using System;
using Meldanix.WorkView.Services;
using Meldanix.Common.Core;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
    /// <summary>
    /// A filter operation is to add existing items
    /// </summary>
    internal class AddExistingItemsOperation : BatchFilterOperation
    {
        /// <summary>
        /// Class Id of the base object
        /// </summary>
        private long _baseClassId;
        /// <summary>
        /// Object Id of the base object
        /// </summary>
        private long _baseObjectId;
        /// <summary>
        /// Whether to bind to parent
        /// </summary>
        private bool _bindToParent;
        /// <summary>
        /// Whether filter is being edited in the ViewItem grid inline
        /// </summary>
        private bool _isInlineEdit;

        /// <summary>
        /// Built by BatchFilterRequest for each AddExistingItems entry, using the request's class
        /// id, object id and flags as the base object.
        /// </summary>
        public AddExistingItemsOperation(
            Meldanix.Core.Session session, 
            string uuid,
            string filterGUID, 
            long filterId, 
            long screenId, 
            long viewItemId, 
            long baseClassId, 
            long baseObjectId, 
            bool bindtoparent, 
            bool isInlineEdit,
            string sourceDottedAddress,
            string linkDottedAddress)
            : base(session, screenId, uuid, viewItemId, filterId,  filterGUID, sourceDottedAddress, linkDottedAddress)
        {
            _baseClassId = baseClassId;
            _baseObjectId = baseObjectId;
            _bindToParent = bindtoparent;
            _isInlineEdit = isInlineEdit;
            OperationType = Enumerations.BatchFilterOperationTypes.AddExistingItems;
        }

        internal override bool ExecuteWithContext(BatchFilterRequest request)
        {
            // The request context is not used; the operation runs only from the values captured in
            // the constructor.
            return Execute();
        }

        /// <summary>
        /// Execute the add existing items operation
        /// </summary>
        /// <returns></returns>
        internal override bool Execute()
        {
            // No sorts and no pagination are passed, so the defaults None and 0 apply; the source
            // address comes from the base field bl.
            return writeFilterQueryResultsToJSON( _viewItemId,
                                                     _baseClassId,
                                                     _baseObjectId,
                                                     _bindToParent,
                                                     _isInlineEdit,
                                                     null,
                                                     bl,
                                                     _linkedDottedAddress);
        }
    }
}
