/*
 * Lists three billing levels, from read-only through contribute to full access.
 */
namespace Meldanix.Integrations.Server
{
    public enum BillingType
    {
        ReadOnly = 0,
        Contribute = 1,
        FullAccess = 2,
    }
}
