/*
 * Moves a filter's results to another page. Execute calls the inherited
 * writeFilterQueryResultsToJSON with the stored direction and page size and returns its result,
 * and ExecuteWithContext ignores the request and calls Execute.
 */
using Meldanix.Core;
using Meldanix.WorkView.InterfaceServices.Enumerations;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
    class PageFilterOperation : BatchFilterOperation
    {
        private long _baseClassId;
        private long _baseObjectId;
        private bool _bindToParent;
        private bool _isInlineEdit;
        private PaginationType _direction;
        private int _itemsPerPage;

        /// <summary>
        /// The constructor takes isInlineEdit before bindToParent, the reverse of
        /// InitializeFilterFilterOperation, so callers passing arguments by position must keep this
        /// order.
        /// </summary>
        public PageFilterOperation(Session session, string uuid, string filterGUID, long filterId, long screenId, long viewItemId, long baseClassId, long baseObjectId, bool isInlineEdit, bool bindToParent, PaginationType direction, int itemsPerPage, string sourceDottedAddress, string linkDottedAddress) :
                base(session, screenId, uuid, viewItemId, filterId, filterGUID, sourceDottedAddress, linkDottedAddress)
        {
            _baseClassId = baseClassId;
            _baseObjectId = baseObjectId;
            _bindToParent = bindToParent;
            _isInlineEdit = isInlineEdit;
            _direction = direction;
            _itemsPerPage = itemsPerPage;
            this.OperationType = BatchFilterOperationTypes.PageResults;
        }
        internal override bool ExecuteWithContext(BatchFilterRequest request)
        {
            return Execute();
        }
        internal override bool Execute()
        {
            // This is the same call as the initial load, except that the caller's PaginationType
            // replaces navigateRefresh.
            return writeFilterQueryResultsToJSON(_viewItemId, _baseClassId, _baseObjectId, _bindToParent, _isInlineEdit, null, bl,this._linkedDottedAddress, _direction, _itemsPerPage);
        }
    }
}
