/*
 * Names two encryption suites: Fips is 0 and FipsApproved is 1.
 */
namespace Meldanix.Common.Core
{
    public enum EncryptionSuite
    {

        Fips,
        FipsApproved,
    }
}
