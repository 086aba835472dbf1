/*
 * Reads the journal entries for one object, oldest first. An entry matches only when both its
 * object ID and its object type ID match. The only constructor takes a Session, whose data source
 * the base uses and which is passed on through OnSessionAttach.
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
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
  public class JournalDataAccess : DataAccessBase
  {
    /// <summary>
    /// Has two Value placeholders, filled in order with OBJECTID and then OBJECTTYPEID. Results are
    /// sorted ascending by DATECREATED.
    /// </summary>
    private static IQuery _getJournalEntries = (IQuery) Select.From<mrjournal>().Where.Column( (DatabaseColumn) mrjournal.Columns.OBJECTID ).Equals.Value.And.Column( (DatabaseColumn) mrjournal.Columns.OBJECTTYPEID ).Equals.Value.OrderAscendingBy.Column( (DatabaseColumn) mrjournal.Columns.DATECREATED ).EndQuery;

    private Session _session;

    public JournalDataAccess( Session session )
      : base( session.DataSourceName)
    {
      this._session = session;
    }

    /// <summary>
    /// Arguments are passed in placeholder order, so swapping them would compare each value against
    /// the other column.
    /// </summary>
    public JournalList GetJournalEntries(long objectId, long objectTypeId) => _getJournalEntries.ExecuteListAs<JournalList>(NewDataOperation(), (object)objectId, (object)objectTypeId);


    /// <summary>
    /// Returns early when _session is null, and otherwise stores the session as the state's session
    /// object.
    /// </summary>
    protected internal override void OnSessionAttach( ISessionState obj )
    {
      if ( this._session == null )
        return;
      obj.SessionObject = (object) this._session;
    }
  }
}
