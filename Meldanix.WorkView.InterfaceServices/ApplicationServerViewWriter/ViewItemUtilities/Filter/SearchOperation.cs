/*
 * Batch filter operation that reruns a filter search: the constructor keeps the base object
 * context and base constraints, and Execute writes the filter query results to JSON with no sort
 * and no pagination.
 */
using System;
using System.Collections.Generic;
using Meldanix.WorkView.InterfaceServices.Enumerations;
using Meldanix.Core;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
	class SearchOperation : BatchFilterOperation
	{
		#region Private Member Variables

		private long _baseClassId;
		private long _baseObjectId;
		private bool _bindToParent;
		private bool _isInlineEdit;

		#endregion

		#region Constructors

		public SearchOperation(Session session, string uuid, string filterGUID, long filterId, long screenId, long viewItemId,
			long baseClassId, long baseObjectId, bool bindToParent, bool isInlineEdit, string jsonConstraints,
			List<APIConstraintModel> baseConstraints, String sourceDottedAddress, string linkDottedAddress) : base(session, screenId, uuid, viewItemId, filterId, filterGUID, sourceDottedAddress, linkDottedAddress, jsonConstraints)
		{
			this._baseClassId = baseClassId;
			this._baseObjectId = baseObjectId;
			this._bindToParent = bindToParent;
			this._isInlineEdit = isInlineEdit;
			// _baseAPIConstraints belongs to the base class and is set here, after the base
			// constructor has run with jsonConstraints.
			this._baseAPIConstraints = baseConstraints;

			this.OperationType = BatchFilterOperationTypes.SearchFilter;
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// The batch request is not used; this runs the same path as a direct Execute call.
		/// </summary>
		internal override bool ExecuteWithContext(BatchFilterRequest request)
		{
			return this.Execute();
		}

		internal override bool Execute()
		{
			return this.writeFilterQueryResultsToJSON(this._viewItemId, this._baseClassId, this._baseObjectId,
				this._bindToParent, this._isInlineEdit, null, this.bl, this._linkedDottedAddress, PaginationType.NONE, 0);
		}

		#endregion
	}
}
