/*
 * Supplies the cells that make up object headers and footers, taken from the per-data-source
 * cache. The cells for one header are found through a header-ID-to-cell-ID map in the cache. The
 * resulting list is stored in an association map, so later calls for the same header skip the
 * rebuild. GetDefaultHeaderCells instead builds a fixed layout from a class and an optional screen
 * on every call, outside the cache.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Providers
{
	/// <summary>
	/// Concrete implementation of the <c>IObjectHeaderFooterCellProvider</c> interface
	/// </summary>
	internal class ObjectHeaderFooterCellProvider : ProviderBase, IObjectHeaderFooterCellProvider
	{
		/// <summary>
		/// Turns raw cell rows into cell objects for a data source; this file uses it only for the
		/// default layout.
		/// </summary>
		private readonly IHelperObjectFactory _helperObjectFactory;
		private readonly ICoreAbsStrings _strings;

		public ObjectHeaderFooterCellProvider(IDataSourceCacheProvider dataSourceCacheProvider, IHelperObjectFactory helperObjectFactory, ICoreAbsStrings strings)
			: base(dataSourceCacheProvider)
		{
			_helperObjectFactory = helperObjectFactory;
			_strings = strings;
		}

		#region IObjectHeaderFooterCellProvider Members

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return this.DataSourceCollectionCacheKey<IObjectHeaderFooterCell>();
			// This key must stay identical to the literal used in
			// GetObjectHeaderFooterCells(dataSourceName, headerId) for that cached map to be among
			// the keys cleared.
			yield return "ObjectHeaderFooterID2ObjectHeaderFooterCells";
			yield return "ObjectHeaderFooterCellsByObjectHeaderFooterIDMapCacheKey";
		}

		/// <summary>
		/// Retrieves a collection of all <c>IObjectHeaderFooterCell</c>s within the system.
		/// </summary>
		/// <param name="dataSourceName">The data source name.</param>
		/// <returns><c>ICoreObjectList</c> containing all members of <c>IObjectHeaderFooterCell</c>s for the given data source.</returns>
		/// <exception cref="Meldanix.WorkView.WorkViewException">When WorkView encounters an underlying system error.</exception>
		public ICoreObjectList<IObjectHeaderFooterCell> GetObjectHeaderFooterCells(string dataSourceName)
		{
			return GetDataSourceCache(dataSourceName).GetObjectHeaderFooterCells();
		}

		/// <summary>
		/// Retrieves a collection of all <c>IObjectHeaderFooterCell</c> objects for the given <c>IObjectHeaderFooter</c>.
		/// </summary>
		/// <param name="dataSourceName">The specified data source.</param>
		/// <param name="headerId"><c>IObjectHeaderFooter</c> unique internal identifier.</param>
		/// <returns><c>ICoreObjectList</c> containing the <c>IObjectHeaderFooterCell</c> objects of the given <c>IObjectHeaderFooter</c>.</returns>
		public ICoreObjectList<IObjectHeaderFooterCell> GetObjectHeaderFooterCells(string dataSourceName, long headerId)
		{
			// Get-or-add by header ID: the delegate rebuilds the list only when none is stored yet
			// for this header.
			return GetPrivateDataSourceCacheInterface(dataSourceName).GetOrAddAssociationMap("ObjectHeaderFooterID2ObjectHeaderFooterCells", headerId,
				() => getObjectHeaderFooterCellsForObjectHeaderFooter_NotCached(dataSourceName, headerId));
		}

		public ICoreObjectList<IObjectHeaderFooterCell> GetDefaultHeaderCells(string dataSourceName, IClass wvClass, IScreen screen)
		{
			// The header text falls back in three steps: the screen's display name, then the
			// class's localized object name pattern, then its localized display name. An empty
			// value at any step moves on to the next.
			string name = string.Empty;

			if (screen != null)
				name = screen.DisplayName;

			if (string.IsNullOrEmpty(name))
				name = wvClass.ObjectNamePatternLocalized;

			if (string.IsNullOrEmpty(name))
				name = wvClass.DisplayNameLocalized;



			CoreObjectList<IObjectHeaderFooterCell> columnList = new CoreObjectList<IObjectHeaderFooterCell>();

			// set up object name
			rmobjheadfootcell headerFooterCell = new rmobjheadfootcell();
			// The name cell sits at column 1, row 1 and spans 3 columns and 2 rows. It fills
			// columns 1 to 3 of both rows and leaves column 4 for the creation cells.
			headerFooterCell.columnindex = 1;
			headerFooterCell.rowindex = 1;
			headerFooterCell.columnspan = 3;
			headerFooterCell.rowspan = 2;
			headerFooterCell.content = name;
			columnList.Add(_helperObjectFactory.CreateObjectHeaderFooterCell(dataSourceName, headerFooterCell));

			// now set up created by stuff if required
			if (screen != null && screen.IsShowCreationInformation)
			{
				// Creation cells are added only when a screen is given and asks for them, so with
				// no screen the list holds just the name cell. The chosen macro token is written
				// into the content as literal text, after the localized created-by label and a
				// colon. IsShowRealNameVsUserName switches the token from %U1 to %U3.
				string createdByMacro = "%U1";
				if (screen.IsShowRealNameVsUserName == true)
				{
					createdByMacro = "%U3";
				}

				rmobjheadfootcell headerFooterCell4 = new rmobjheadfootcell();
				headerFooterCell4.columnindex = 4;
				headerFooterCell4.rowindex = 1;
				headerFooterCell4.columnspan = 1;
				headerFooterCell4.rowspan = 1;
				headerFooterCell4.content = String.Format("{0}: {1}", _strings.GetString("STR_RC_CREATEDBY"), createdByMacro);
				columnList.Add(_helperObjectFactory.CreateObjectHeaderFooterCell(dataSourceName, headerFooterCell4));

				// Placed under the created-by cell at column 4, row 2; its content is a macro
				// token alone.
				rmobjheadfootcell headerFooterCell5 = new rmobjheadfootcell();
				headerFooterCell5.columnindex = 4;
				headerFooterCell5.rowindex = 2;
				headerFooterCell5.columnspan = 1;
				headerFooterCell5.rowspan = 1;
				headerFooterCell5.content = "%D1";
				columnList.Add(_helperObjectFactory.CreateObjectHeaderFooterCell(dataSourceName, headerFooterCell5));
			}

			return columnList;

		}

		private ICoreObjectList<IObjectHeaderFooterCell> getObjectHeaderFooterCellsForObjectHeaderFooter_NotCached(string dataSourceName, long objectHeaderFooterID)
		{
			// A header absent from the map gets an empty list, and cell IDs not found in the full
			// collection are skipped, with the map's order kept. Example: header 7 mapped to cells
			// 10 and 12, with only cell 10 in the collection, gives a list holding cell 10.
			var cells = GetObjectHeaderFooterCells(dataSourceName);
			var cellAssociationMap = getObjectHeaderFooterCellsByObjectHeaderFooterIDMap(dataSourceName);
			List<long> cellIDs = null;
			if (!cellAssociationMap.TryGetValue(objectHeaderFooterID, out cellIDs))
			{
				cellIDs = new List<long>();
			}
			var retVal = new CoreObjectList<IObjectHeaderFooterCell>();
			foreach (var cellID in cellIDs)
			{
				var cell = cells.Find(cellID);
				if (cell != null) retVal.Add(cell);
			}
			return retVal;
		}

		private IDictionary<long, List<long>> getObjectHeaderFooterCellsByObjectHeaderFooterIDMap(string dataSourceName)
		{
			return GetPrivateDataSourceCacheInterface(dataSourceName).GetObjectHeaderFooterCellsByObjectHeaderFooterIDMap();
		}
		#endregion
	}
}
