/*
 * Data access for the master patient index over a named data source. It keeps an optional session
 * and sets it on each object as the object attaches. The constructor that takes a data source name
 * leaves the session null, so objects then get no session.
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
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.Data
{
  public class MasterPatientIndexDataAccess : DataAccessBase
  {
    protected Session _session;

    public MasterPatientIndexDataAccess(string datasourceName) : base(datasourceName)
    {
    }

    public MasterPatientIndexDataAccess(Session session)
      : base(session.DataSourceName)
    {
      this._session = session;
    }

    /// <summary>
    /// Protected so subclasses share the same session binding; with no session nothing is attached.
    /// </summary>
    protected internal override void OnSessionAttach(ISessionState obj)
    {
      // With a null session the method returns at once and leaves SessionObject untouched.
      if (this._session == null)
        return;
      obj.SessionObject = (object) this._session;
    }
  }
}
