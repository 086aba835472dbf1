/*
 * Loads one formatless text record from a named data source by its memo ID and wraps it in a
 * FormatlessText bound to that source. A single prebuilt query selects all columns where MEMOID
 * equals the supplied value. The lookup runs it on a fresh database context and returns null when
 * no row comes back.
 */
using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using System.Linq;

namespace Meldanix.WorkView.Core.DataAccess
{
  /// <summary>
  /// Provides data functions for <see cref="Meldanix.WorkView.IFormatlessText"/>.
  /// </summary>
  internal class FormatlessTextDataAccess : DataAccessBase<Schema.rmformatlesstext>, IFormatlessTextDataAccess
  {
    private readonly IDataObjectHelper _dataObjectHelper;
    /// <summary>
    /// Built once per instance and reused by every lookup; its single value slot is filled by the
    /// memo ID passed to Execute.
    /// </summary>
    private Meldanix.Data.StaticQuery.IQuery _getFormatlessTextByID = Meldanix.Data.StaticQuery.Select.Columns(Schema.rmformatlesstext.Columns.All)
                                                                                   .From<Schema.rmformatlesstext>()
                                                                                   .Where.Column(Schema.rmformatlesstext.Columns.MEMOID)
                                                                                         .Equals.Value
                                                                                         .EndQuery;

    public FormatlessTextDataAccess(IDataObjectHelper dataObjectHelper, IDBCommandDataAccess dbCommandDataAccess)
      : base(dbCommandDataAccess)
    {
      Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
      _dataObjectHelper = dataObjectHelper;
    }

    /// <summary>
    /// Gets a <see cref="Meldanix.WorkView.IFormatlessText"/> object by ID.
    /// </summary>
    public IFormatlessText GetFormatlessTextByID(string dataSourceName, long memoID)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
      // FirstOrDefault takes the first matching row, or null when the ID has no row; any further
      // rows are ignored.
      var dataObj = GetNewDatabaseContext(dataSourceName).Execute(_getFormatlessTextByID, 
        memoID).FirstOrDefault();

      if (dataObj != null)
      {
        Schema.rmformatlesstext formatlessTextSchema = dataObj.GetDataObject<Schema.rmformatlesstext>();
        return new FormatlessText(dataSourceName, formatlessTextSchema);
      }

      return null;
    }
  }
}
