/*
 * Contract for a data provider's display column: a display name, a column ID and the owning
 * provider's ID, all settable. Clone returns an IDataProviderDisplayColumn, and GetDataBaseObject
 * returns an rptdataproviderxcols object for the column.
 */
using System;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.Data;
using Meldanix.Public;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Enumerations;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.Interfaces {
    public interface IDataProviderDisplayColumn {
        String DisplayName { get; set; }
        String ColumnID { get; set; }
        long DataProviderID { get; set; }
        IDataProviderDisplayColumn Clone();
        rptdataproviderxcols GetDataBaseObject();
    }
}
