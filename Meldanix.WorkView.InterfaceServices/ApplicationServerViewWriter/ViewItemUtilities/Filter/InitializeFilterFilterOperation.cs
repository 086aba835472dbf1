/*
 * Handles a filter's first load. The constructor stores the base class and object, the binding and
 * inline-edit flags, the page size, and the JSON and API constraints. Execute passes these to the
 * inherited writeFilterQueryResultsToJSON with PaginationType.navigateRefresh and returns its
 * result. ExecuteWithContext ignores the request and calls Execute.
 */
using Meldanix.Core;
using Meldanix.WorkView.InterfaceServices.Enumerations;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
    class InitializeFilterFilterOperation : BatchFilterOperation
    {
        private long _baseClassId;
        private long _baseObjectId;
        private bool _isInlineEdit;
        private bool _bindToParent;
        private int _itemsPerPage;

        public InitializeFilterFilterOperation(Session session, string uuid, string filterGUID ,
            long filterId, long screenId, long viewItemId, long baseClassId, long baseObjectId, bool bindToParent, bool isInlineEdit, int itemsPerPage, string jsonConstraints, System.Collections.Generic.List<APIConstraintModel> apiConstraints, string sourceDottedAddress, string linkDottedAddress) : 
                base(session, screenId, uuid, viewItemId, filterId, filterGUID, sourceDottedAddress, linkDottedAddress)
        {
            _baseClassId = baseClassId;
            _baseObjectId = baseObjectId;
            _bindToParent = bindToParent;
            _isInlineEdit = isInlineEdit;
            _itemsPerPage = itemsPerPage;
            // _jsonConstraints and _baseAPIConstraints are inherited fields, set here rather than
            // through the base constructor.
            _jsonConstraints = jsonConstraints;
            _baseAPIConstraints = apiConstraints;
            this.OperationType = BatchFilterOperationTypes.InitializeFilter;
        }

        internal override bool ExecuteWithContext(BatchFilterRequest request)
        {
            return Execute();
        }
        internal override bool Execute()
        {
            return writeFilterQueryResultsToJSON(_viewItemId, _baseClassId, _baseObjectId, _bindToParent, _isInlineEdit, null, bl, this._linkedDottedAddress, PaginationType.navigateRefresh, _itemsPerPage);
        }
    }
}
