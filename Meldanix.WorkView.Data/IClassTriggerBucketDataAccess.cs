/*
 * Declares one read returning the class trigger buckets of a data source.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IClassTriggerBucketDataAccess
    {
        ICoreObjectList<IClassTriggerBucket> GetClassTriggerBuckets(string dataSourceName);
    }
}
