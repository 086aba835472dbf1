using System;
using System.Collections.Generic;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Core.Query;

namespace Meldanix.WorkView.Core.Services
{
	internal class ViewDataService : IViewDataService
	{
		public ViewDataService(
			IProviderAccess providerAccess,
			IQueryItemService queryItemService,
			IQueryDataAccess queryDataAccess,
			ILegacyWorkView legacyWorkView )
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull(providerAccess, nameof(providerAccess));
			Meldanix.Common.Guard.VerifyArgumentNotNull(queryItemService, nameof(queryItemService));
			Meldanix.Common.Guard.VerifyArgumentNotNull(queryDataAccess, nameof(queryDataAccess));
			Meldanix.Common.Guard.VerifyArgumentNotNull(legacyWorkView, nameof(legacyWorkView));
			_providerAccess = providerAccess;
			_legacyWorkView = legacyWorkView;
			_queryDataAccess = queryDataAccess;
			_queryItemService = queryItemService;
		}

		/// <summary>
		/// Returns a dictionary of column name/value pairs for the given related object in the given Class based on its attributes and their DataAddresses.  Returns null if there are no corresponding rows
		/// </summary>
		/// <param name="session">The session containing the datasourceName and the userNum.  Attribute reads are secured.</param>
		/// <param name="rowWvClass">The class containing the attributes to read.</param>
		/// <param name="attributes">A collection of attributes that this method should read and return the dataAddress and resultObject value of.  Other IViewAttribute properties will be ignored (e.g., ColumnName).</param>
		/// <param name="relatedObjectId">The ID of the object to return data for.</param>
		/// <returns>Returns a dictionary of column name/value pairs for the given related object in the given Class based on its attributes and their DataAddresses.  Returns null if there are no corresponding rows</returns>
		public System.Collections.Generic.Dictionary<string, string> GetEmbeddedFilterRowViewData(ISession session, IClass rowWvClass, ICoreObjectList<IFilterViewAttribute> attributes, long relatedObjectId ) {
			// Only each attribute's DataAddress is used; the addresses keep the order of the
			// attributes.
			string[] selectDataAddresses = null;
			var dataAddresses = new System.Collections.Generic.List<string>();

			foreach (IFilterViewAttribute filterAttribute in attributes) {
				dataAddresses.Add(filterAttribute.DataAddress);
			}
			selectDataAddresses = dataAddresses.ToArray();
			// The result dictionary leaves out columns whose value is null.
			IViewData viewData = GetViewDataForObject(session, rowWvClass, relatedObjectId, selectDataAddresses);
			return viewData == null ? null : viewDataToDictionary(viewData);
		}

		public IViewData GetViewDataForObject(ISession session, IClass relatedClass, long relatedObjectId, string[] addressList) {
			// The address list becomes a query tree and then a single query item, which is read
			// for just this object.
			IQueryItem queryInfo = this._queryItemService.CreateQueryInfoTree(session, relatedClass, addressList).CreateQueryItem();

            return _queryDataAccess.GetViewDataForObject( session, relatedClass, relatedObjectId, queryInfo );
		}

		private static System.Collections.Generic.Dictionary<string, string> viewDataToDictionary( IViewData vd ) {
			System.Collections.Generic.Dictionary<string, string> returnValue = new System.Collections.Generic.Dictionary<string, string>();
			foreach (System.Collections.Generic.KeyValuePair<string, object> columnPair in vd.GetResultDataObject) {
				if (columnPair.Value != null) {
					// Dictionary.Add throws if two columns map to the same key after underscores
					// become dots and leading dots are trimmed.
					returnValue.Add(
						//Replace underscores with dots
						(columnPair.Key.Replace('_', '.'))
						//TrimStart removes the starting dot from this-class-related columns: Test.category.1 --> category.1
						.TrimStart('.'),
						//Add the value with normalized line endings
						normalizeLineEndings(columnPair.Value.ToString())
					);
				}
			}
			return returnValue;
		}

		#region Normalize Line Endings

		/// <summary>
		/// Converts CR LF, lone CR and lone LF to CR LF, so "a\rb\nc" becomes "a\r\nb\r\nc". Text
		/// with only LF is left as is, and null or empty is returned unchanged.
		/// </summary>
		private static string normalizeLineEndings ( string value ) {
			if (StringUtils.IsNotNullOrEmpty(value)) {
				 if (value.Contains("\r\n") || value.Contains("\r")) {
					value = value.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\r\n");
				}
			}
			return value;
		}

		#endregion

		private readonly IProviderAccess _providerAccess;
		private readonly ILegacyWorkView _legacyWorkView;
		private readonly Core.IQueryDataAccess _queryDataAccess;
		private readonly Core.IQueryItemService _queryItemService;

	}
}
