/*
 * Builds an ISignatureDataAccess bound to the given data source name.
 */
namespace Meldanix.Core.Signatures
{
    public interface ISignatureDataAccessFactory
    {
        ISignatureDataAccess Create(string dataSource);
    }
}
