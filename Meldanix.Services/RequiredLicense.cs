/*
 * Holds the ServerProductCode list from a RequiredLicenseAttribute or from the caller, keeping
 * that same list instance and returning it from License.
 */
using System.Collections.Generic;

namespace Meldanix.Services
{
    public class RequiredLicense
    {
        private List<ServerProductCode> _lic;

        internal RequiredLicense(RequiredLicenseAttribute Attribute)
        {
            _lic = Attribute.License;
        }

        internal RequiredLicense(List<ServerProductCode> Licenses)
        {
            _lic = Licenses;
        }

        public List<ServerProductCode> License { get { return _lic; } }
    }
}
