/*
 * Loads every item-type clinic metadata row, sorted by item type and then by sequence number, so
 * each item type's rows come back together in order. The query is static and takes no parameters.
 * A Session given to the constructor is passed on through OnSessionAttach.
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
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Core;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
  internal class ItemTypeXClinicMetadataDataAccess : DataAccessBase
  {
    /// <summary>
    /// Two ascending sort keys are used, ITEMTYPENUM first and SEQNUM second. For example, rows
    /// (2,1), (1,3), (1,1) come back as (1,1), (1,3), (2,1).
    /// </summary>
    private static IQuery _getItemTypeClinicMetadata = (IQuery) Select.From<itemtypexclinicmetadata>().OrderAscendingBy.Column( (DatabaseColumn) itemtypexclinicmetadata.Columns.ITEMTYPENUM).OrderAscendingBy.Column((DatabaseColumn) itemtypexclinicmetadata.Columns.SEQNUM).EndQuery;

    private Session _session;

    internal ItemTypeXClinicMetadataDataAccess( string dataSourceName )
      : base( dataSourceName )
    {
    }

    public ItemTypeXClinicMetadataDataAccess( Session session )
      : base( session.DataSourceName )
    {
      this._session = session;
    }

    public ItemTypeXClinicMetadataList GetItemTypeClinicMetadata(string dataSourceName)
    {
      // Runs on this instance's data operation. The empty argument array matches a query with no
      // placeholders.
      return _getItemTypeClinicMetadata.ExecuteListAs<ItemTypeXClinicMetadataList>(NewDataOperation(), new object[0]);
    }

    /// <summary>
    /// The session object is set only when the Session constructor was used.
    /// </summary>
    protected internal override void OnSessionAttach( ISessionState obj )
    {
      if ( this._session == null )
        return;
      obj.SessionObject = (object) this._session;
    }
  }
}
