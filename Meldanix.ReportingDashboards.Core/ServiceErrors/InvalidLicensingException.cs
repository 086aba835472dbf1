/*
 * Error for invalid licensing that carries the code "INVALID_LICENSING" plus the HRESULT the
 * shared error table gives for an invalid license.
 */
using Meldanix.Common.Core;
using Meldanix.Types;

namespace Meldanix.ReportingDashboards.Core.ServiceErrors
{
    public class InvalidLicensingException : MeldanixException
    {
        private const string _errorCode = "INVALID_LICENSING";

        public InvalidLicensingException(string message) : base(message, _errorCode, MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.InvalidLicense)) { }
    }
}
