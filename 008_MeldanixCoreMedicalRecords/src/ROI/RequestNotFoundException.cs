using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// An exception indicating that an ROI request was not found.
    /// </summary>
    public class RequestNotFoundException : MedicalRecordsException
    {
        /// <summary>
        /// Constructs a new instance of <see cref="RequestNotFoundException"/>/
        /// </summary>
        public RequestNotFoundException(long requestID) : base(Strings.GetString("STR_RC_ROI_REQUEST_NOT_FOUND", requestID)) { }
    }
}
