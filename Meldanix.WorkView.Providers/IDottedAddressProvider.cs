/*
 * Builds an IDottedAddress from a class and a dotted address string, scoped by ISession or by data
 * source name.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IDottedAddressProvider
    {
        IDottedAddress CreateDottedAddress(ISession session, IClass wvClass, string dottedAddress);
        IDottedAddress CreateDottedAddress(string dataSourceName, IClass wvClass, string dottedAddress);
    }
}
