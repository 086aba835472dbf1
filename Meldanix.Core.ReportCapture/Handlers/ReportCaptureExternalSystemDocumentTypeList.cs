/*
 * List of external-system document type mappings returned by the lookups.
 */
using System.Collections.Generic;

namespace Meldanix.Core.ReportCapture.Handlers
{
    public class ReportCaptureExternalSystemDocumentTypeList : List<ReportCaptureExternalSystemDocumentType>
    { }
}
