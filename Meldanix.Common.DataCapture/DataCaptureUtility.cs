using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// Helpers over the data capture data types that the capture services share.
    /// </summary>
    public static partial class DataCaptureUtility
    {
        private static readonly CaptureDataTypes[] _companyCaptureTypes = { CaptureDataTypes.CompanyID };

        /// <summary>
        /// The capture data type numbers that hold a company (as stored in aikeywordmap.capturedatatypenum).
        /// </summary>
        public static List<long> GetCompanyCaptureTypes()
        {
            return _companyCaptureTypes.Select(t => (long)t).ToList();
        }

        /// <summary>
        /// Whether a mapping of this capture data type maps a company.
        /// </summary>
        public static bool IsCompanyCaptureTypeMapping(long captureDataTypeID)
        {
            return _companyCaptureTypes.Any(t => (long)t == captureDataTypeID);
        }
    }
}
