/*
 * A collection of S3Bucket objects with only a parameterless constructor.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class S3BucketList : DataObjectList<S3Bucket>
    {
        public S3BucketList() : base() { }
    }
}
