/*
 * Reads, adds and removes mrcasexitemdata rows that link cases to items, through a DatabaseContext
 * the caller supplies instead of one created here.
 */
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Healthcare.Data
{
    internal class CaseXItemDataDataAccess
	{
		public CaseXItemDataDataAccess(DatabaseContext databaseContext)
		{
			_databaseContext = databaseContext;
		}

		internal void Insert(mrcasexitemdata mrcasexitemdata)
		{
			_databaseContext.Insert(mrcasexitemdata);
		}

		/// <summary>
		/// The case IDs are split into slices, and each slice runs as its own IN-list query. The
		/// rows from all slices are wrapped as CaseXItemData and concatenated into one list.
		/// </summary>
		internal IEnumerable<CaseXItemData> GetCaseXItemData(IEnumerable<long> caseIDs)
		{
			var caseXItemData = new List<CaseXItemData>();
			var caseIDSlices = caseIDs.Slice().AsInClauseList();

			foreach (var caseIDSlice in caseIDSlices)
			{
				caseXItemData.AddRange(
					_databaseContext.Execute(_getCaseXItemData, caseIDSlice)
									.Convert(ado => new CaseXItemData(ado.GetDataObject<mrcasexitemdata>()))
					);
			}
			return caseXItemData;
		}

		/// <summary>
		/// Deletes every link row for the item, across all cases.
		/// </summary>
		internal void RemoveDocumentFromCases(long docID)
		{
			_databaseContext.Execute(_removeDocumentFromCases, docID);
		}

		private static IQuery _getCaseXItemData =
			Select.From<mrcasexitemdata>()
				.Where.Column(mrcasexitemdata.Columns.CASENUM).In.Values
				.EndQuery;

		private static IModifierQuery<mrcasexitemdata> _removeDocumentFromCases =
			Delete<mrcasexitemdata>.Where
				.Column(mrcasexitemdata.Columns.ITEMNUM).Equals.Value
				.EndQuery;

		private readonly DatabaseContext _databaseContext;
	}
}
