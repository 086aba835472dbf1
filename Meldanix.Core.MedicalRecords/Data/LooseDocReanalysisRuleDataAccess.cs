/*
 * Reads the rule rows of one facility from the loosedocitrules table, filtered by facility number.
 * A constructor given a Session keeps it, and OnSessionAttach hands it to each data operation;
 * when built from a data source name alone, operations run without an attached session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Core.Healthcare;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
  internal class LooseDocReanalysisRuleDataAccess : DataAccessBase
  {
    /// <summary>
    /// Stays null when the instance is built from a data source name.
    /// </summary>
    private Session __Session;

    public LooseDocReanalysisRuleDataAccess( string datasourceName )
      : base( datasourceName )
    {
    }

    /// <summary>
    /// A null session throws here, since its data source name is read before the body runs.
    /// </summary>
    public LooseDocReanalysisRuleDataAccess( Session session )
      : base( session.DataSourceName )
    {
      this.__Session = session;
    }

    protected internal override void OnSessionAttach( ISessionState obj )
    {
      if ( this.__Session == null )
        return;
      obj.SessionObject = (object) this.__Session;
    }

    /// <summary>
    /// The query has no ordering clause, so rules come back in no set order.
    /// </summary>
    public LooseDocReanalysisRuleList ForFacility( MedicalFacility facility )
    {
      // Reads facility.ID directly, so a null facility throws before the query runs.
      return _getRulesByFacilityNum.ExecuteListAs<LooseDocReanalysisRuleList>( this.NewDataOperation(), new object[]{(object) facility.ID});
    }

    /// <summary>
    /// Only rules whose facility number equals the single bound value are returned.
    /// </summary>
    private static IQuery _getRulesByFacilityNum = (IQuery) Select.From<loosedocitrules>().Where.Column( (DatabaseColumn) loosedocitrules.Columns.FACILITYNUM ).Equals.Value.EndQuery;
  }
}
