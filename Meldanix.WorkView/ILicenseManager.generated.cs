/*
 * Three AcquireLicense overloads for a session, each adding one bool in turn,
 * consumeDeferredClientLicense then throwOnUnableToAcquireLicense; all return bool.
 */
namespace Meldanix.WorkView
{
    public interface ILicenseManager
    {
        bool AcquireLicense(Meldanix.ISession session);
        bool AcquireLicense(Meldanix.ISession session, bool consumeDeferredClientLicense);
        bool AcquireLicense(Meldanix.ISession session, bool consumeDeferredClientLicense, bool throwOnUnableToAcquireLicense);
    }
}
