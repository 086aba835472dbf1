/*
 * Supplies the report services add-in base with three query engines; as an iterator it creates new
 * engine instances, in this fixed order, on each enumeration.
 */
using Meldanix.Core.ReportCapture.ReportServices.QueryEngines;
using Meldanix.Core.ReportServices;
using Meldanix.Core.ReportServices.QueryEngines;
using System.Collections.Generic;

namespace Meldanix.Core.ReportCapture.TestingServerRepServices
{
    public class AddIn : ReportServicesAddInBase
    {
        public override IEnumerable<QueryEngine> GetQueryEngines()
        {
            yield return new ReportCaptureEngine();
            yield return new ReportCaptureROIEngine();
            yield return new ReportCaptureAdminEngine();
        }
    }
}
