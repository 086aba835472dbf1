/*
 * Carries the outcome of a license check as two values fixed by the constructor: the licensed
 * count and whether the check passed. A passing result may carry zero.
 */
namespace Meldanix.Core.AppEnabler
{
    public class ValidateApplicationsResult
    {
        private long _numberOfLicensedApplication;
        private bool _valid;

        public ValidateApplicationsResult(long numberOfLicensedApplication, bool valid)
        {
            _numberOfLicensedApplication = numberOfLicensedApplication;
            _valid = valid;
        }

        public long NumberOfLicensedApplication
        {
            get { return _numberOfLicensedApplication; }
        }

        public bool Valid
        {
            get { return _valid; }
        }
    }
}
