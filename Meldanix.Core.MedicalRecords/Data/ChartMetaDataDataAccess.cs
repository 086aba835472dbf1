/*
 * Reads chart metadata definitions and reads or updates their extension rows, which are keyed by
 * field number. Lock changes are read-modify-write: the extension row is loaded, its flag word is
 * checked, and the new value is written back with a separate operation only when it actually
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
  internal class ChartMetaDataDataAccess : DataAccessBase
  {
    /// <summary>
    /// Null when the instance is built from a data source name, so OnSessionAttach then attaches
    /// nothing.
    /// </summary>
    private Session _session;
    public ChartMetaDataDataAccess(string datasourceName) : base(datasourceName)
    {
    }

    public ChartMetaDataDataAccess(Session session) : base(session.DataSourceName)
    {
      _session = session;
    }
    protected Session Session => _session;
    protected internal override void OnSessionAttach(ISessionState obj)
    {
      if (_session != null)
      {
        obj.SessionObject = _session;
      }
    }

    public ChartMetaDataList GetChartMetaData()
    {
      // The loaded list is sorted by ID in memory before it is returned.
      ChartMetaDataList list = NewDataOperation().SelectList<ChartMetaDataList>();
      list.SortByID();
      return list;
    }

    public Meldanix.Data.Legacy.DataObjectList<chartmetadataext> GetChartMetaDataExtensions()
    {
      return _getAllChartMetaDataExtension.ExecuteList<chartmetadataext>(NewDataOperation());
    }
    public void UpdateAssigningAuthorityConfiguration(long fieldID, long flags, string defaultValue)
    {
      // Values bind in clause order: flags, then the default HL7 root, then the field number used
      // in WHERE.
      _updateAssigningAuthorityConfiguration.Execute(NewDataOperation(), flags, defaultValue, fieldID);
    }
    public void UpdateAssigningAuthorityValueLockStatus(long fieldID, bool locked)
    {
      chartmetadataext data = _getChartMetaDataExtension.Execute<chartmetadataext>(NewDataOperation(), fieldID);
      // Writes only when the requested lock state differs from the stored bit. Example: locked =
      // true with the bit already set skips the update. Passing false instead clears just that bit
      // and keeps the other flags as they were read.
      if (locked != FlagUtility.IsFlagSet(data.flags, ChartMetaDataExtensionFlagTypes.LockAssigningAuthorityValue))
      { 
        data.flags = FlagUtility.SetFlag(data.flags, ChartMetaDataExtensionFlagTypes.LockAssigningAuthorityValue, locked);
        _updateChartMetaDataExtensionFlags.Execute(NewDataOperation(), data.flags, fieldID);
      }
    }

    #region Queries
    private static IModifierQuery<chartmetadataext> _updateAssigningAuthorityConfiguration = Meldanix.Data.Update<chartmetadataext>.Set.Column(chartmetadataext.Columns.FLAGS).Equals.Value.Column(chartmetadataext.Columns.DEFAULTHL7ROOT).Equals.Value.Where.Column(chartmetadataext.Columns.FIELDNUM).Equals.Value.EndQuery;
    private static IQuery _getChartMetaDataExtension = Select.From<chartmetadataext>().Where.Column(chartmetadataext.Columns.FIELDNUM).Equals.Value.OrderAscendingBy.Column(chartmetadataext.Columns.FIELDNUM).EndQuery;
    private static IModifierQuery<chartmetadataext> _updateChartMetaDataExtensionFlags = Meldanix.Data.Update<chartmetadataext>.Set.Column(chartmetadataext.Columns.FLAGS).Equals.Value.Where.Column(chartmetadataext.Columns.FIELDNUM).Equals.Value.EndQuery;
    /// <summary>
    /// Returns every extension row, ordered by field number.
    /// </summary>
    private static IQuery _getAllChartMetaDataExtension = Select.From<chartmetadataext>().OrderAscendingBy.Column(chartmetadataext.Columns.FIELDNUM).EndQuery;
    #endregion
  }
}
