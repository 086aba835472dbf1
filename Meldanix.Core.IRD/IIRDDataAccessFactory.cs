/*
 * Builds an IIRDDataAccess that reads from the data source with the given name.
 */
namespace Meldanix.Core.IRD
{
    public interface IIRDDataAccessFactory
    {
        IIRDDataAccess Create(string datasourceName);
    }
}
