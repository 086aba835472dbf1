/*
 * Creates records data access for the named data source.
 */
namespace Meldanix.Core.Records
{
    public interface IRecordsDataAccessFactory
    {
        IRecordsDataAccess Create(string dataSource);
    }
}
