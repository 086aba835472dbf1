/*
 * Batch filter operation that reruns a filter query ordered by one column: the constructor keeps
 * the data address and direction, and Execute turns them into a sort map passed to the shared JSON
 * writer along with the query context, without pagination.
 */
using System.Collections.Generic;
using Meldanix.WorkView.InterfaceServices.Enumerations;
using Meldanix.Core;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
	class SortFilterOperation : BatchFilterOperation
	{
		#region Private Member Variables

		private long _baseClassId;
		private long _baseObjectId;
		private bool _bindToParent;
		private bool _isInlineEdit;
		private string _dataAddress;
		private SortType _direction;

		#endregion

		#region Constructors

		public SortFilterOperation(Session session, string uuid, string filterGUID, long filterId, long screenId, long viewItemId,
			long baseClassId, long baseObjectId, bool bindToParent, bool isInlineEdit, string dataaddress, SortType direction, string sourceDottedAddress,
			string linkDottedAddress) : base(session, screenId, uuid, viewItemId, filterId, filterGUID, sourceDottedAddress,
			linkDottedAddress, null)
		{
			this._baseClassId = baseClassId;
			this._baseObjectId = baseObjectId;
			this._bindToParent = bindToParent;
			this._isInlineEdit = isInlineEdit;
			this._direction = direction;
			this._dataAddress = dataaddress;

			this.OperationType = BatchFilterOperationTypes.SortResults;
		}

		#endregion

		#region Internal Methods

		internal override bool ExecuteWithContext(BatchFilterRequest request)
		{
			return this.Execute();
		}

		internal override bool Execute()
		{
			// The shared writer takes a map from data address to direction, so a single sort
			// becomes a one-entry map; for address "A" and direction d the map holds just A → d.
			Dictionary<string, SortType> sort = new Dictionary<string, SortType>();

			//add the sorts to the map to be used in the common code
			if (this._dataAddress != null)
			{
				// With a null address the map stays empty rather than null, unlike
				// SearchOperation, which passes null for the sort.
				sort.Add(this._dataAddress, this._direction);
			}

			return this.writeFilterQueryResultsToJSON(this._viewItemId, this._baseClassId,
				this._baseObjectId, this._bindToParent, this._isInlineEdit, sort, this.bl, this._linkedDottedAddress, PaginationType.NONE, 0);
		}

		#endregion
	}
}
