/*
 * Builds a new cross reference data access object for the given data source on each call.
 */
namespace Meldanix.Core.Data
{
    internal class CrossReferenceDataAccessFactory : ICrossReferenceDataAccessFactory
    {
        public ICrossReferenceDataAccess Create(string dataSource)
        {
            return new CrossReferenceDataAccess(dataSource);
        }
    }
}
