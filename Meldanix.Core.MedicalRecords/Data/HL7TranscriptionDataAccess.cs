/*
 * Looks up the HL7 transcription row for one transcription item type. When built from a Session,
 * the class passes that session on through OnSessionAttach; when built from a name alone, it sets
 * no session object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
  internal class HL7TranscriptionDataAccess : DataAccessBase
  {
    private Session _session;

    public HL7TranscriptionDataAccess( string datasourceName )
      : base( datasourceName )
    {
    }

    public HL7TranscriptionDataAccess( Session session )
      : base( session.DataSourceName )
    {
      this._session = session;
    }

    protected Session Session => this._session;

    internal HL7Transcription GetMessageInfo( long documentTypeID )
    {
      WhereClause filterClause = new WhereClause();
      // The parameter is matched against the TRANSITEMTYPENUM column by equality, and the single
      // Select returns one HL7Transcription for that value.
      filterClause.Add(  (string)hl7transcription.Columns.TRANSITEMTYPENUM, (object) documentTypeID );
      return this.NewDataOperation().Select<HL7Transcription>( filterClause );
    }

    /// <summary>
    /// The session object is set only when the Session constructor was used, because _session stays
    /// null otherwise.
    /// </summary>
    protected internal override void OnSessionAttach( ISessionState obj )
    {
      if ( this._session == null )
        return;
      obj.SessionObject = (object) this._session;
    }
  }
}
