/*
 * Fetches a single history memo row by memo ID from a named data source and returns it as a
 * HistMemo tied to that source, or null when no row matches. The query is built once per instance
 * and run on a new database context for each call.
 */
using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.WorkView.Data;
using System.Linq;

namespace Meldanix.WorkView.Core.DataAccess
{
	/// <summary>
	/// Provides database functionality for <see cref="IHistMemo"/>.
	/// </summary>
	class HistMemoDataAccess : DataAccessBase<Schema.rmhistmemo>, IHistMemoDataAccess
	{
		private Meldanix.Data.StaticQuery.IQuery _queryHistMemoById = Meldanix.Data.StaticQuery.Select.From<Schema.rmhistmemo>()
																  .Where.Column(Schema.rmhistmemo.Columns.MEMOID)
																  .Equals.Value.EndQuery;

		/// <summary>
		/// Creates and instance of HistMemoDataAccess.
		/// </summary>
		public HistMemoDataAccess(IDBCommandDataAccess dbCommandDataAccess)
			: base(dbCommandDataAccess) { }

		#region IHistMemoDataAccess Members

    public IHistMemo GetHistoryMemo(string dataSourceName, long histMemoId)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
      // Only the first returned row is used; FirstOrDefault yields null for an unknown ID, and the
      // next check turns that into a null result.
      var dataObj = GetNewDatabaseContext(dataSourceName).Execute(_queryHistMemoById, histMemoId).FirstOrDefault();
      if (dataObj == null)
      {
        return null;
      }

      Schema.rmhistmemo histResult = dataObj.GetDataObject<Schema.rmhistmemo>();
      return new HistMemo(dataSourceName, histResult);
    }
		
		#endregion
	}
}
