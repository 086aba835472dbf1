/*
 * Reruns a filter's query and writes its results as JSON. The constructor stores the row context,
 * page size and client constraints, and Execute hands them to the inherited
 * writeFilterQueryResultsToJSON with navigateRefresh. Both entry points lead to that same call.
 */
using Meldanix.Core;
using Meldanix.WorkView.InterfaceServices.Enumerations;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
    /// <summary>
    /// Reruns the filter with constraints the client sends, replacing those stored on the base.
    /// </summary>
    class RefreshFilterOperation : BatchFilterOperation
    {
        private long _baseClassId;
        private long _baseObjectId;
        private bool _bindToParent;
        private bool _isInlineEdit;
        private int _itemsPerPage;

        /// <summary>
        /// The JSON and API constraints are assigned to inherited fields in the body rather than
        /// passed to the base constructor, so they are set only after base construction finishes.
        /// </summary>
        public RefreshFilterOperation(Session session,  string uuid, string filterGUID, long filterId, long screenId, long viewItemId, long baseClassId, long baseObjectId, bool bindtoparent, bool isInlineEdit, int itemsPerPage, string jsonConstraints, System.Collections.Generic.List<APIConstraintModel> apiConstraints, string sourceDottedAddress, string linkDottedAddress) : 
                base(session, screenId, uuid, viewItemId, filterId, filterGUID, sourceDottedAddress, linkDottedAddress)
        {
            _baseClassId = baseClassId;
            _baseObjectId = baseObjectId;
            _bindToParent = bindtoparent;
            _isInlineEdit = isInlineEdit;
            _itemsPerPage = itemsPerPage;
            _jsonConstraints = jsonConstraints;
            _baseAPIConstraints = apiConstraints;
            this.OperationType = BatchFilterOperationTypes.Refresh;
        }

        /// <summary>
        /// The batch request is ignored, so a refresh gives the same result with or without request
        /// context.
        /// </summary>
        internal override bool ExecuteWithContext(BatchFilterRequest request)
        {
            return Execute();
        }
        /// <summary>
        /// The null argument and bl are passed unchanged for every refresh.
        /// </summary>
        internal override bool Execute()
        {
            // Uses navigateRefresh, like initialize, so the new constraints are applied through
            // the shared JSON writer.
            return writeFilterQueryResultsToJSON(_viewItemId, _baseClassId, _baseObjectId, _bindToParent, _isInlineEdit, null, bl, this._linkedDottedAddress, PaginationType.navigateRefresh, _itemsPerPage);
        }
    }
}
