/*
 * Loads every row of the compchtitrules table as manual-complete document type rules, with no
 * filter and no ordering. The Session constructor keeps only the session's data source name and
 * stores no session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Core.Healthcare;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
  internal class ManualCompleteDocumentTypeRuleDataAccess : DataAccessBase
  {
    /// <summary>
    /// The query has no where or order clause, so the database decides the row order.
    /// </summary>
    private static IQuery _getAllRules = (IQuery) Select.From<compchtitrules>().EndQuery;

    public ManualCompleteDocumentTypeRuleDataAccess( string datasourceName )
      : base( datasourceName )
    {
    }

    public ManualCompleteDocumentTypeRuleDataAccess( Session session )
      : base( session.DataSourceName )
    {
    }

    public ManualCompleteDocumentTypeRuleList GetAllRules()
    {
      return _getAllRules.ExecuteListAs<ManualCompleteDocumentTypeRuleList>( this.NewDataOperation(), new object[ 0 ] );
    }
  }
}
