/*
 * Inserts HL7 send queue rows. When the class is built from a Session, that session is handed to
 * the operation state through OnSessionAttach; when it is built from a data source name, no
 * session object is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
  internal class HL7SendQueueDataAccess : DataAccessBase
  {
    private Session _session;

    public HL7SendQueueDataAccess( string datasourceName )
      : base( datasourceName )
    {
    }

    public HL7SendQueueDataAccess( Session session )
      : base( session.DataSourceName )
    {
      this._session = session;
    }

    protected Session Session => this._session;

    /// <summary>
    /// Each insert runs on its own new data operation.
    /// </summary>
    internal void Insert( HL7SendQueue queue ) => this.NewDataOperation().Insert<HL7SendQueue>( queue );

    /// <summary>
    /// Returns early when no session was supplied, leaving the state's session object as it was.
    /// </summary>
    protected internal override void OnSessionAttach( ISessionState obj )
    {
      if ( this._session == null )
        return;
      obj.SessionObject = (object) this._session;
    }
  }
}
