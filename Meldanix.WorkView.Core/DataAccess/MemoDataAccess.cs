/*
 * Looks up one memo row by its memo ID in a named data source and returns it as a Memo bound to
 * that source. The selecting query is built once per instance, and each lookup runs it on a new
 * database context.
 */
using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.WorkView.Data;
using System.Linq;

namespace Meldanix.WorkView.Core.DataAccess
{
  /// <summary>
  /// Provides data access functions for memo objects.
  /// </summary>
  internal class MemoDataAccess : DataAccessBase<Schema.rmmemo>, IMemoDataAccess
  {
    #region Fields

    //This query is not optimal since it returns all the columns.
    private Meldanix.Data.StaticQuery.IQuery _getMemoByID = Meldanix.Data.StaticQuery.Select.Columns(Schema.rmmemo.Columns.All)
                                                              .From<Schema.rmmemo>()
                                                              .Where.Column(Schema.rmmemo.Columns.MEMOID)
                                                              .Equals.Value
                                                              .EndQuery;

    
		#endregion
    
    #region Constructor

    /// <summary>
    /// Creates an instance of <see cref="MemoDataAccess"/>.
    /// </summary>
    public MemoDataAccess(IDBCommandDataAccess dbCommandDataAccess)
      : base(dbCommandDataAccess)
    { }

		#endregion

    public IMemo GetMemoByID(string dataSourceName, long memoID)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
      // FirstOrDefault keeps the first matching row or gives null, which makes the method return
      // null for an ID with no memo.
      var dataObj = GetNewDatabaseContext(dataSourceName).Execute(_getMemoByID,
        memoID).FirstOrDefault();
      if (dataObj != null)
      {
        Schema.rmmemo memoSchema = dataObj.GetDataObject<Schema.rmmemo>();
        // The Memo receives both the data source name and the row's schema object.
        return new Memo(dataSourceName, memoSchema);
      }

      return null;
    }
  }
}
